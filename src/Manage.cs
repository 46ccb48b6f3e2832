using UnityEngine;

public class Manage : MonoBehaviour {

	public GameObject menu;
	public GameObject maps;
	public GameObject gui;
    public GameObject paused;

    public GameObject finish;

    static public int screen = 0;
	static public int level = 0;

	public Transform cars;
	private AsyncOperation asc;
	public static bool soundIsOn=true;
	public static GameObject ias;

	public CreateTreeInRuntime[] treeholder;

	// Use this for initialization
	void Start () {
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom);
        Screen.sleepTimeout =SleepTimeout.NeverSleep;
		ias=IAS.Instance.gameObject;
	}

	public void ResetScene()
	{

		// Screen 0, or passing the last level (20), goes back to the menu; otherwise level_N
		// loads.
		if(screen==0 || level > 20) // return to main menu
		{
			ias.SetActive(true);
			Application.LoadLevel("menu");
		}
		else // load a new level
		{
			ias.SetActive(false);
			Application.LoadLevel ("level_" + level);
		}
	}

	void Activate()
	{ // activate menu screens

		switch (screen) {
		
		case 0 :
						menu.SetActive (true);
						break;
						
		case 1 : // level starts gameplay
						ias.SetActive(false);
						gui.SetActive (true);
						break;
						
		case 2 :
						maps.SetActive (true);
						break;
				
		}
		


		
	}


	// Update is called once per frame
	void Update () {


		// The checks run in sequence, so one Escape press goes through every matching branch in
		// turn.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if(menu.activeSelf)
			{
				Application.Quit();
			}

            if (maps.activeSelf)
            {
                menu.SetActive(true);
                maps.SetActive(false);
            }

			if(paused.activeSelf)
			{
				gui.SetActive(true);
				Time.timeScale=1;
				paused.SetActive(false);
				ias.SetActive(false);
			}

			// Escape while paused resumes the game; only while racing does it pause.
			else if(gui.activeSelf)
			{
				paused.SetActive(true);
				Time.timeScale=0;
				gui.SetActive(false);
				ias.SetActive(true);
			}
		}
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.Save ();
	}
}
