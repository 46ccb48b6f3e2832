/*
 * Sound toggle label that shows the shared flag; a click flips the flag and enables or disables
 * every AudioSource found in the scene.
 */
using System;
using UnityEngine;

public class ManageSound : MonoBehaviour
{

	void OnEnable ()
	{
	
		if (Manage.soundIsOn) {
			GetComponent<TextMesh> ().text = "Sound (on)";
		} else {
			GetComponent<TextMesh> ().text = "Sound (off)";
		}
	}

	void OnMouseDown ()
	{

		Manage.soundIsOn = !Manage.soundIsOn;

		AudioSource[] sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>();

		foreach (AudioSource a in sounds)
		{
			a.enabled=Manage.soundIsOn;
		}
		OnEnable ();
	}
}
