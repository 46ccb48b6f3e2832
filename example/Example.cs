// The start: does Unity's part. It builds each scene in code, as its scene file would hold it, and plays the game.
using System;
using UnityEngine;

public static class Example
{
	public static void Main()
	{
		Open("splash");
		while (Application.loadedLevelName == "splash")
			Engine.Frame(0.1f);
		Console.WriteLine("splash: \"" + Application.loadedLevelName + "\" loaded at " + Time.time + " s");
	}

	// A new start in the named scene.
	public static void Open(string scene)
	{
		Engine.Reset();
		Engine.scenes = Build;
		Engine.Load(scene);
	}

	static void Build(string scene)
	{
		if (scene == "splash")
			Splash();
	}

	public static void Splash()
	{
		new GameObject("splash").AddComponent<AutoLoad>();
	}
}
