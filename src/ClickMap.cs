/*
 * Map button that accepts clicks only once the saved unlock count reaches its index; a click hides
 * the IAS object and loads that map's level scene.
 */
using UnityEngine;

public class ClickMap : MonoBehaviour {

	public GameObject ias;

	public int mapIndex;

	public GameObject[] maps;

	public GameObject[] show;

	public GameObject[] hide;

	public static int unlocked;

	private void Start () {
		ias = IAS.Instance.gameObject;
	}

	private void OnEnable () {
		unlocked = PlayerPrefs.GetInt("Unlock");
		if ( unlocked >= mapIndex ) {
			renderer.enabled = false;
			collider.enabled = true;
		} else {
			renderer.enabled = true;
			collider.enabled = false;
		}
	}

	private void Update () {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Application.Quit();
		}
	}

	public void Click () {
		OnMouseDown();
	}

	private void OnMouseDown () {
		ias.SetActive(false);
		// Levels are one-based, so mapIndex 0 loads scene level_1.
		Manage.level = mapIndex+1;
		Application.LoadLevel("level_" + Manage.level.ToString());
	}

}
