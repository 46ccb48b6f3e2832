/*
 * Menu button whose click activates every object in show, deactivates every object in hide, then
 * requests an interstitial ad; Escape quits.
 */
using UnityEngine;

public class ClickMenu : MonoBehaviour {

	public GameObject[] show;

	public GameObject[] hide;

	private void Update () {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Application.Quit();
		}
	}

	private void OnMouseDown () {
		foreach ( GameObject g in show ) {
			g.SetActive(true);
		}
		foreach ( GameObject g in hide ) {
			g.SetActive(false);
		}
		AdmobAd.Instance().LoadInterstitialAd(false);
	}
}
