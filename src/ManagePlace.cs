/*
 * On enable, shows the IAS object, builds the finish message from the rank label and loads an
 * interstitial ad.
 */
using UnityEngine;

public class ManagePlace : MonoBehaviour
{
	public TextMesh rank;

	void Start () {
		Manage.ias.SetActive (true);
	}
	
	void OnEnable () {

		Manage.ias.SetActive (true);

		GetComponent<TextMesh> ().text = "You finished " + rank.text + "!";

        AdmobAd.Instance().LoadInterstitialAd(false);

        // Only the newest level unlocks another: finishing level 3 with unlocked at 2 saves 3.
        if (ClickMap.unlocked == Manage.level-1) {
			ClickMap.unlocked++;
			
			PlayerPrefs.SetInt("Unlock",ClickMap.unlocked);
		}

    }
	
	void Update () {
	
	}
}
