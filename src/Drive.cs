/*
 * Moves one arcade car, player or AI, by editing its rigidbody velocity each physics step from hor
 * and ver, which MobileCtrl writes for the player and Ai sets for AI cars. While all four wheels
 * are grounded, stiring applies throttle, braking, reverse, handbrake and side grip, and trailing
 * runs the slip effects. Trigger waypoints advance curWay and curLap until Finish stops the car.
 */
using System;
using UnityEngine;

public class Drive : MonoBehaviour
{
	public GameObject ias;
	public GoogleAnalyticsV3 googleAnalytics;

	public Vector3 startPos;
	public Vector3 startRot;

	public bool isAI;

	public bool isFinished;

	public Transform map;
	public Transform nextway;

	public int curWay;
	public int curLap = 1;

	public Transform[] frontWheels;
	public Transform[] backWheels;

	public float aceleration;
	public float maxSpeed;
	private bool back;

	public Transform[] slipFx;
	public Transform[] trails;

	private bool sliping;

	public AudioSource engine;
	public AudioSource slip;
	public AudioSource hited;

	[HideInInspector]
	public float hor;

	[HideInInspector]
	public float ver;
	private RaycastHit hit;
	public float curSpeed;
	private float rotation;
	public float wheelRadius = 0.8f;
	public float sleepFactor = 2.0f;

    /// <summary>
    /// AI cars get 5, 6 or 7 here, since Random.Range with int arguments excludes its maximum.
    /// </summary>
    private float aiSteering = 2.0f;

	public AnimationCurve rotationSpeed = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float rotationFactor = 0.02f;

    private GameObject[] clone = new GameObject[2];

	void OnEnable ()
	{
		isFinished = false;
		map=null;
		nextway=null;
		curWay = 0;
        curLap = 1;
		curSpeed=0;
		Time.fixedDeltaTime = 0.02f;
		
		if (isAI) {
				sleepFactor = UnityEngine.Random.Range (0.5f, 1.5f);
				aiSteering = UnityEngine.Random.Range (5, 8);
				
		}
		curWay=0;
        curLap=1;
	}

	void OnDisable ()
	{
		curWay=0;
        curLap=1;
	}

	void FixedUpdate ()
	{
		engine.pitch = 0.4f + (curSpeed / maxSpeed * 0.2f);

		if (!isAI && sliping) {
				if (!slip.isPlaying) {
						slip.Play ();
				}
		}

		if (isAI) {
				Ai ();
		}

		frontWheels [0].localEulerAngles = new Vector3 (0, hor * 30f, 0);
		frontWheels [1].localEulerAngles = new Vector3 (0, hor * 30f, 0);

		for (int i = 0; i < frontWheels.Length; i++) {
			frontWheels [i].GetChild (0).Rotate (curSpeed, 0, 0);
		}
		
		for (int i = 0; i < backWheels.Length; i++) {
			backWheels [i].GetChild (0).Rotate (curSpeed, 0, 0);
		}

		// Forces apply only while all four wheel colliders are grounded; in the air the car is
		// pushed down and slip particles stop.
		if (backWheels [0].GetComponent<WheelCollider>().isGrounded && backWheels [1].GetComponent<WheelCollider>().isGrounded && frontWheels [0].GetComponent<WheelCollider>().isGrounded && frontWheels [1].GetComponent<WheelCollider>().isGrounded) {
			
						stiring ();
						wheelTurn ();
						trailing ();
				} else {
			rigidbody.AddForce(2000*Vector3.down);

			for (int i=0; i<slipFx.Length; i++) {
				slipFx [i].renderer.particleEmitter.emit = false;
			}
		}
	}

	void stiring ()
	{
		// Positive throttle gives a negative a, so cars are pushed along -transform.forward; Ai
		// and the gizmo ray follow the same convention.
		float a = -ver * aceleration;
		rotation = hor * rotationSpeed.Evaluate (transform.rigidbody.velocity.magnitude) * rotationFactor;
		curSpeed = transform.rigidbody.velocity.magnitude * 3;

		a *= Time.deltaTime;

		if (ver > 0) {
			if (curSpeed < maxSpeed) {
				// Thrust is divided by 0.7 plus current speed, so it fades as the car speeds up;
				// at speed 0.3 the divisor is exactly 1.
				transform.rigidbody.velocity += transform.forward * a / (0.7f + transform.rigidbody.velocity.magnitude);
			}

			back = false;

		} else if (!back) {
				if (transform.rigidbody.velocity.magnitude > 1) {
					// With no throttle, the car brakes by 0.07 minus 0.4 times ver per step (0.47
					// at ver -1); below speed 1 it stops and switches into reverse mode.
					transform.rigidbody.velocity -= transform.rigidbody.velocity.normalized * (0.07f - ver * 0.4f);
			} else {
					transform.rigidbody.velocity *= 0;
					back = true;
			}
		} else {
			
			// In reverse mode a negative ver adds speed along +forward until curSpeed reaches 30,
			// sideways drift is removed and steering is mirrored.
			if(curSpeed<30)
			transform.rigidbody.velocity -= transform.forward * ver*0.5f;

			transform.rigidbody.velocity -= transform.rigidbody.velocity.normalized*0.1f;
			//un-roll
			transform.rigidbody.velocity -= Vector3.Project(transform.rigidbody.velocity,-transform.right);
			rotation *= -1;
		}

		if (Input.GetKey (KeyCode.Space) && !isAI) {
						if (transform.rigidbody.velocity.magnitude > 0.5f) {

								// Handbrake removes a share 1/(speed*sleepFactor) of the
								// along-body velocity; speed 4 with sleepFactor 2 removes one
								// eighth.
								transform.rigidbody.velocity -= Vector3.Project (transform.rigidbody.velocity, transform.forward) / (transform.rigidbody.velocity.magnitude * sleepFactor);

						}
				}

		if (transform.rigidbody.velocity.magnitude>0 && !back) {
				// Side grip works the same way on the sideways component, so a lower sleepFactor
				// grips harder.
				transform.rigidbody.velocity -= Vector3.Project (transform.rigidbody.velocity, transform.right) / (transform.rigidbody.velocity.magnitude * sleepFactor);
		}

		if (rotation!=0)
			transform.rigidbody.angularVelocity = new Vector3(0,rotation,0);

		if (((Input.GetKey (KeyCode.Space) && !isAI) || (ver < 0 && !back ||
		                                                Vector3.Project(transform.rigidbody.velocity,transform.right).magnitude>5)) && transform.rigidbody.velocity.magnitude > 0) {
						sliping = true;
				} else {
						sliping = false;
				}

		if (transform.rigidbody.velocity.magnitude < 1 && ver >= 0)
						transform.rigidbody.velocity *= 0;
	}

	void wheelTurn ()
	{

		

	}

	void trailing ()
	{
		// When a slide starts the emitters are still off, so new trail copies are spawned; while
		// it continues, the copies follow the trail points.
		if (sliping) {
			if(slipFx[0].renderer.particleEmitter.emit)
			{
				for (int i=0; i<clone.Length; i++) {
					clone[i].transform.position=trails[i].position;
				}
			}
			else
			{
				for (int i=0; i<trails.Length; i++) {
					clone[i]=UnityEngine.Object.Instantiate (trails[i].gameObject,trails[i].position,trails[i].rotation) as GameObject;
					clone [i].SetActive (true);
				}

			}
				}
		
		
		

		for (int i=0; i<slipFx.Length; i++) {
			slipFx [i].renderer.particleEmitter.emit = sliping;
		}	
	}

	void OnCollisionEnter (Collision other)
	{
		if (!isAI && other.transform.name != "Terrain" && !hited.isPlaying) {
						hited.Play ();
				}
	}

	void OnTriggerEnter (Collider other)
	{
		// A trigger counts only if it is named after curWay or is the expected next waypoint;
		// since nextway starts null, the first one counted is waypoint 0.
		if (other.name == "waypoint " + (curWay) || other.transform == nextway) {
			if (other.transform.name == "waypoint 0") {
				curWay=0;
			}

			if(map==null)
			{
				map= other.transform.parent;
			}
			else if(curWay==0)
			{
				// Returning to waypoint 0 the first time raises curLap to 2; the next return calls
				// Finish.
				if(curLap<2)
					curLap++;
				else
					Finish();
			}

			if (Manage.level>5 && Manage.level<16) {
				
				curWay--;
				if(curWay <0)
				{
					curWay=map.childCount-1;
				}
				
				nextway = map.FindChild ("waypoint " + curWay);

			}else{
				
				curWay++;
				// Past the last child, curWay stays at childCount while nextway points to waypoint
				// 0, whose name check then resets curWay.
				if(curWay >= map.childCount)
				{
					nextway = map.FindChild("waypoint 0");
				}
				else
				{
					nextway = map.FindChild("waypoint " + curWay);
				}
			}
		
			
		}

	}

	void Ai ()
	{
		ver = 1f;
		hor = 0f;
		
		if (nextway != null) {
			Vector3 lookp = nextway.position;
			
			// Negated because cars drive along -forward; the y component comes from the car's own
			// forward, not from the target height.
			Vector3 lookPos = -new Vector3 (
            lookp.x - transform.position.x,
            transform.forward.y,
            lookp.z - transform.position.z
            );

			transform.rotation = Quaternion.Slerp (
                transform.rotation,
                Quaternion.LookRotation (lookPos),
                Time.deltaTime * aiSteering
            );
		}
	}

	/// <summary>
	/// Stops the car and marks it finished; for the player it also freezes time and swaps the race
	/// GUI for the finish panel.
	/// </summary>
	void Finish ()
	{
		if (!isAI) {
			Time.timeScale=0;
			UnityEngine.Object.FindObjectOfType<Manage>().finish.SetActive(true);
			UnityEngine.Object.FindObjectOfType<Manage>().gui.SetActive(false);
			ias.SetActive(true);
				}
		

				ver = 0;
				isFinished = true;
				rigidbody.velocity *= 0;
	}
}
