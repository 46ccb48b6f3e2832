/*
 * On click, hides its parent menu, optionally advances the level, unpauses, sets the target screen
 * and has Manage reload.
 */
using UnityEngine;

public class GotoScreen : MonoBehaviour {

	public int screen;
	public bool nextLvl;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown () {

        transform.parent.gameObject.SetActive(false);
		if (nextLvl)
			Manage.level++;
		
		Time.timeScale=1;
		Manage.screen=screen;

		UnityEngine.Object.FindObjectOfType<Manage>().ResetScene();

	}
}
