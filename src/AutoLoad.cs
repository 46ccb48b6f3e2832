/*
 * On its first Update, schedules loading the menu scene after 0.5 s, then disables itself.
 */
using UnityEngine;

public class AutoLoad : MonoBehaviour 
{
	private void Start () 
	{
	
	}
	
	private void Update () 
	{
		Invoke("Load", 0.5f);
		enabled = false;
	}

	private void Load()
	{
		Application.LoadLevel ("menu");
	}
}
