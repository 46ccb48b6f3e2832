// The start: does Unity's part. It builds each scene in code, as its scene file would hold it, and plays the game.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Example
{
	// The built scene's objects by name, as a player would pick them out.
	public static Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();

	public static void Main()
	{
		Open("splash");
		while (Application.loadedLevelName == "splash")
			Engine.Frame(0.1f);
		Say("splash: \"menu\" loaded at " + Time.time + " s");
		Play(0.1f);
		Say("menu: " + Label("sound") + ", ads panel shown: " + IAS.Instance.gameObject.activeSelf);
		Tap("sound");
		Say("sound tapped: " + Label("sound"));
		Tap("sound");
		Say("sound tapped: " + Label("sound"));
		Tap("more games");
		Say("more games tapped: opened " + Application.openedURL);
		for (int i = 0; i < 8; i++)
			Say("fly-through camera at " + Play(2));
		Tap("play");
		Say("play tapped: map shown " + scene["maps"].activeSelf + ", menu shown " + scene["menu"].activeSelf);
		Tap("map 2");
		Say("locked map 2 tapped: still in \"" + Application.loadedLevelName + "\"");
		Tap("map 1");
		Say("map 1 tapped: \"" + Application.loadedLevelName + "\" loaded, ads panel shown: " + IAS.Instance.gameObject.activeSelf);
		Say("ads asked for: " + string.Join(", ", AdmobAd.Instance().asked));
	}

	static void Say(string line)
	{
		Console.WriteLine(line);
	}

	static string Label(string name)
	{
		return scene[name].GetComponent<TextMesh>().text;
	}

	// A tap, then half a second as a player's next move would take.
	static void Tap(string name)
	{
		Engine.Tap(scene[name]);
		Play(0.5f);
	}

	// Plays frames of 0.02 s for the given seconds; returns where the camera is then.
	static Vector3 Play(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 0.02f)
			Engine.Frame(0.02f);
		return scene.ContainsKey("camera") ? scene["camera"].transform.position : Vector3.zero;
	}

	// A new start in the named scene.
	public static void Open(string name)
	{
		Engine.Reset();
		Engine.scenes = Build;
		Engine.Load(name);
	}

	static void Build(string name)
	{
		scene.Clear();
		if (name == "splash")
			Obj("splash", null).AddComponent<AutoLoad>();
		else if (name == "menu")
			Menu();
	}

	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		scene[name] = g;
		return g;
	}

	// A tappable object: a collider of the given radius.
	static GameObject Button(string name, Transform parent, float x, float y, float radius = 1, bool active = true)
	{
		var g = Obj(name, parent, x, y, 0, active);
		g.AddComponent<Collider>().radius = radius;
		return g;
	}

	// The Manage root with its screens; the menu screen shown or not.
	static Manage Root(bool menu)
	{
		var m = Obj("manage", null).AddComponent<Manage>();
		m.menu = Obj("menu", m.transform, 0, 0, 0, menu);
		m.maps = Obj("maps", m.transform, 0, 0, 0, false);
		m.paused = Obj("paused", m.transform, 0, 0, 0, false);
		m.finish = Obj("finish", m.transform, 0, 0, 0, false);
		return m;
	}

	static void Menu()
	{
		var m = Root(true);
		m.gui = Obj("gui", m.transform, 0, 0, 0, false);
		var play = Button("play", m.menu.transform, 0, 0).AddComponent<ClickMenu>();
		play.show = new[] { m.maps };
		play.hide = new[] { m.menu };
		Button("sound", m.menu.transform, 0, -3).AddComponent<ManageSound>().gameObject.AddComponent<TextMesh>();
		Button("more games", m.menu.transform, 0, -6).AddComponent<MoreGamesButton>();
		for (int i = 0; i < 3; i++)
		{
			var map = Button("map " + (i + 1), m.maps.transform, i * 3, 0);
			map.AddComponent<Renderer>();
			map.AddComponent<ClickMap>().mapIndex = i;
		}
		Obj("music", null).AddComponent<AudioSource>();
		Obj("camera", null, 0, 20, -40).AddComponent<Camera>().gameObject.AddComponent<FlyCam>().rotateSpeed = 2;
		var path = Obj("path", null, 0, 20, 0).AddComponent<WaypointCam>();
		Obj("view 1", path.transform, 40, 0, 0);
		Obj("view 2", path.transform, 40, 0, 40);
		Obj("view 3", path.transform, 0, 0, 40);
		Obj("sensors", null).AddComponent<AiDriveCtrl>();
	}
}
