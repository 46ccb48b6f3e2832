/*
 * Opens the url field via Application.OpenURL when the object is clicked.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

	public string url = "http://play.google.com/store/apps/developer?id=Sample+Studio";

	// Use this for initialization
	void Start () 
	{
	}
	
	void OnMouseDown () 
	{
		Application.OpenURL (url);
	}
}
