/*
 * Runs the pre-race countdown each time it is enabled: child Drive cars are reset to their start
 * pose and frozen, the label counts down, then the cars are released once count seconds have
 * passed.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {

	public TextMesh tm;
	public int count = 3;
	private float time = 0f;



	void OnEnable () {
	
		time = 0f;
		tm.gameObject.SetActive(true);

		foreach (Drive item in transform.GetComponentsInChildren<Drive>(true))
		{
			item.rigidbody.isKinematic=true;
			item.enabled=false;
			item.transform.position = item.startPos;
			item.transform.eulerAngles = item.startRot;
		}
			
	}
	
	// Update is called once per frame
	void Update () {

		if (time < count) {

						time += Time.deltaTime;

						// Elapsed time is rounded: with count 3, a time of 2.6 rounds to 3, so Go!
						// shows for the last half second.
						if ((count - Mathf.RoundToInt (time)).ToString () != "0") {
								tm.text = (count - Mathf.RoundToInt (time)).ToString ();
						} else {
								tm.text = "Go!";
						}
				} else {
					tm.gameObject.SetActive(false);

					foreach (Drive item in transform.GetComponentsInChildren<Drive>()) {
						item.enabled = true;
						item.rigidbody.isKinematic=false;
					}
				}
	}
}
