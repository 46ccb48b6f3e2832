/*
 * Turns input into steering and throttle for the player's Drive and refreshes the rank and lap
 * labels. On PC it copies the Horizontal and Vertical axes. On touch devices it raycasts every
 * touch against the four control buttons and the pause button, then ramps hor and ver toward ±1 or
 * back to 0. SetTexts ranks the player against every Drive found at Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileCtrl : MonoBehaviour
{

	public Drive drive;
	public bool isPC;

	public Transform left;
	public Transform right;
	public Transform gas;
	public Transform brake;
	public Transform pauseButton;
	
	private bool isleft;
	private bool isright;
	private bool isgas;
	private bool isbrake;
	public TextMesh laptext;
	public TextMesh ranktext;

	public GameObject ias;

	private float hor;
	private float ver;
	public float inputSpeed=2;

	/// <summary>
	/// Filled once in Start, so it holds the player's own car and only the cars active at that
	/// moment.
	/// </summary>
	List<Drive> cars=new List<Drive>();

	void Start ()
	{
		ias=IAS.Instance.gameObject;
		cars.AddRange(UnityEngine.Object.FindObjectsOfType<Drive> ());

	}

	void OnEnable ()
	{

		ias.SetActive (false);
	}

	/// <summary>
	/// The first label refresh comes after 0.5 s of updates, then every 0.1 s.
	/// </summary>
	private float timer = 0.5f;

	void Update ()
	{
		if (isPC) {

						drive.hor = Input.GetAxis ("Horizontal");
						drive.ver = Input.GetAxis ("Vertical");

				} else {

						// Button flags are rebuilt each frame, so a control counts as held only
						// while a touch ray hits it.
						isleft = false;
						isright = false;
						isgas = false;
						isbrake = false;

						foreach (Touch tt in Input.touches) {

								Vector2 pos = tt.position;

								Ray ray = transform.parent.camera.ScreenPointToRay (pos);

								RaycastHit hit;

								if (Physics.Raycast (ray, out hit, 100)) {

										if (hit.transform == left) {
												isleft = true;
										}

										if (hit.transform == right) {
												isright = true;
										}

										if (hit.transform == gas) {
												isgas = true;
										}

										if (hit.transform == brake) {
												isbrake = true;
										}
										// Touching pause freezes time, shows the paused panel and
										// disables these controls, which also stops this Update.
										if(hit.transform == pauseButton)
										{
											Time.timeScale=0;
											transform.root.GetComponent<Manage>().paused.SetActive(true);
											gameObject.SetActive(false);
											ias.SetActive(true);
										}
								}
						}

						// Each frame hor moves inputSpeed*dt toward the pressed side, with right
						// winning over left; once released, it decays by the same step and snaps
						// to 0. With inputSpeed 2, full lock takes 0.5 s.
						if (isright) {
								hor += Time.deltaTime * inputSpeed;
						} else if (isleft) {
								hor -= Time.deltaTime * inputSpeed;
						} else if (hor > Time.deltaTime * inputSpeed) {
								hor -= Time.deltaTime * inputSpeed;
						} else if (hor < -Time.deltaTime * inputSpeed) {
								hor += Time.deltaTime * inputSpeed;
						} else {
								hor = 0;
						}

						// Throttle follows the same ramp, with gas winning over brake.
						if (isgas) {
								ver += Time.deltaTime * inputSpeed;
						} else if (isbrake) {
								ver -= Time.deltaTime * inputSpeed;
						} else if (ver > Time.deltaTime * inputSpeed) {
								ver -= Time.deltaTime * inputSpeed;
						} else if (ver < -Time.deltaTime * inputSpeed) {
								ver += Time.deltaTime * inputSpeed;
						} else {
								ver = 0;
						}

						if (hor < -1)
								hor = -1;
						if (hor > 1)
								hor = 1;

						if (ver < -1)
								ver = -1;
						if (ver > 1)
								ver = 1;

						drive.hor = hor;
						drive.ver = ver;
				}

		if (timer < 0) {
			
			SetTexts();
			
			timer=0.1f;
			
		} else {

			timer-=Time.deltaTime;
		}


	}

	void SetTexts ()
	{

		// Rank starts at 4th and moves up one for each unfinished rival that is behind on lap, or
		// on the same lap behind on waypoint or distance to the next waypoint.
		int rank = 4;

		// Levels 6 to 15 run waypoints in descending order in Drive, so there a rival with a
		// higher curWay is behind.
		if (Manage.level < 6 || Manage.level > 15) {

			foreach (Drive item in cars) {

				if (item != drive) {

					if (item.curLap < drive.curLap && !item.isFinished) {
						rank -= 1;
					} else if (item.curLap == drive.curLap && item.curWay < drive.curWay &&!item.isFinished) {
						rank -= 1;
					} else if (item.curLap == drive.curLap && item.curWay == drive.curWay && item.curWay != 0 && !item.isFinished && drive.nextway != null && Vector3.Distance (drive.transform.position, drive.nextway.transform.position) < Vector3.Distance (item.transform.position, item.nextway.transform.position)) {
						rank -= 1;
					}
					
				}
			}
		} else {

			foreach (Drive item in cars) {

				if (item != drive) {

					if (item.curLap < drive.curLap && !item.isFinished) {
						rank -= 1;
					}else if (item.curLap == drive.curLap && item.curWay > drive.curWay && !item.isFinished) {
						rank -= 1;
					} else if (item.curLap == drive.curLap && item.curWay == drive.curWay && !item.isFinished && drive.nextway != null && Vector3.Distance (drive.transform.position, drive.nextway.transform.position) < Vector3.Distance (item.transform.position, item.nextway.transform.position)) {
						rank -= 1;
					}
					
				}
			}
		}

		// Labels show rank out of 4 and lap out of 2; the first child TextMesh of each gets the
		// same text.
		ranktext.text = rank + "/4";
		laptext.text = drive.curLap + "/2";
		ranktext.transform.GetChild (0).GetComponent<TextMesh> ().text = rank + "/4";
		laptext.transform.GetChild (0).GetComponent<TextMesh> ().text = drive.curLap + "/2";
	}
}
