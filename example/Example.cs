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
		PlayMenu();
		Race();
	}

	static void PlayMenu()
	{
		Play(0.1f);
		Say("menu: " + Label("sound") + ", ads panel shown: " + IAS.Instance.gameObject.activeSelf);
		Tap("sound");
		Say("sound tapped: " + Label("sound"));
		Tap("sound");
		Say("sound tapped: " + Label("sound"));
		Tap("more games");
		Say("more games tapped: opened " + Application.openedURL);
		for (int i = 0; i < 8; i++)
		{
			Play(2);
			Say("fly-through camera at " + scene["camera"].transform.position);
		}
		Tap("play");
		Say("play tapped: map shown " + scene["maps"].activeSelf + ", menu shown " + scene["menu"].activeSelf);
		Tap("map 2");
		Say("locked map 2 tapped: still in \"" + Application.loadedLevelName + "\"");
		Tap("map 1");
		Say("map 1 tapped: \"" + Application.loadedLevelName + "\" loaded, ads panel shown: " + IAS.Instance.gameObject.activeSelf);
	}

	// The example's hands hold the throttle and steer, through the "Horizontal" and "Vertical" axes.
	static void Race()
	{
		var count = scene["count"];
		for (string shown = ""; count.activeSelf; Engine.Frame(0.02f))
			if (count.GetComponent<TextMesh>().text != shown)
				Say("countdown: " + (shown = count.GetComponent<TextMesh>().text));
		var player = scene["car 0"].GetComponent<Drive>();
		for (int s = 1; !scene["finish"].activeSelf; s++)
		{
			for (int f = 0; f < 50 && !scene["finish"].activeSelf; f++)
			{
				Steer(player, scene["track"].transform);
				Engine.Frame(0.02f);
			}
			Say("race " + s + " s: lap " + Label("lap") + ", rank " + Label("rank") + ", heading for " + player.nextway?.name + "; rivals on lap " + Lap(1) + ", " + Lap(2) + ", " + Lap(3));
		}
		Say("finish: " + Label("finish") + " Unlock saved: " + PlayerPrefs.GetInt("Unlock") + ", ads panel shown: " + IAS.Instance.gameObject.activeSelf);
		Engine.Tap(scene["next"]);
		Engine.Frame(0.02f);
		Say("next tapped: \"" + Application.loadedLevelName + "\" loaded");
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

	static string Lap(int car)
	{
		var d = scene["car " + car].GetComponent<Drive>();
		return d.curLap + " at waypoint " + d.curWay;
	}

	// A tap, then half a second as a player's next move would take.
	static void Tap(string name)
	{
		Engine.Tap(scene[name]);
		Play(0.5f);
	}

	// Plays frames of 0.02 s for the given seconds.
	public static void Play(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += 0.02f)
			Engine.Frame(0.02f);
	}

	// The player's hands: full throttle, steering toward the next waypoint.
	static void Steer(Drive car, Transform track)
	{
		Vector3 to = (car.nextway ?? track.GetChild(0)).position - car.transform.position, d = -car.transform.forward;
		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = Math.Clamp((to.x * d.z - to.z * d.x) / to.magnitude * 3, -1, 1);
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
		else
			Level();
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

	static void Level()
	{
		var m = Root(false);
		var hud = Obj("gui", Obj("camera", m.transform, 0, 1000, 0).AddComponent<Camera>().transform).AddComponent<MobileCtrl>();
		m.gui = hud.gameObject;
		hud.isPC = true;
		hud.ias = IAS.Instance.gameObject;
		hud.left = Button("left", hud.transform, -300, -200, 40).transform;
		hud.right = Button("right", hud.transform, -200, -200, 40).transform;
		hud.brake = Button("brake", hud.transform, 200, -200, 40).transform;
		hud.gas = Button("gas", hud.transform, 300, -200, 40).transform;
		hud.pauseButton = Button("pause", hud.transform, 300, 200, 40).transform;
		hud.laptext = Text("lap", hud.transform, -300);
		hud.ranktext = Text("rank", hud.transform, 0);
		Button("continue", m.paused.transform, 0, 0).AddComponent<Continue>();
		m.finish.AddComponent<TextMesh>();
		m.finish.AddComponent<ManagePlace>().rank = hud.ranktext;
		Goto("retry", m.finish, 1, false);
		Goto("next", m.finish, 1, true);
		Goto("menu button", m.finish, 0, false);
		var count = Obj("countdown", null).AddComponent<CountDown>();
		count.tm = Obj("count", count.transform).AddComponent<TextMesh>();
		m.cars = count.transform;
		for (int i = 0; i < 4; i++)
			Car(i, count.transform);
		hud.drive = scene["car 0"].GetComponent<Drive>();
		var track = Obj("track", null).transform;
		for (int i = 0; i < 8; i++)
		{
			var w = Obj("waypoint " + i, track, (float)(40 * Math.Cos(i * Math.PI / 4) - 40), 0, (float)(40 * Math.Sin(i * Math.PI / 4))).AddComponent<Collider>();
			w.isTrigger = true;
			w.radius = 6;
		}
	}

	// A label with its shadow copy as its child.
	static TextMesh Text(string name, Transform parent, float x)
	{
		var t = Obj(name, parent, x, 200).AddComponent<TextMesh>();
		Obj(name + " shadow", t.transform).AddComponent<TextMesh>();
		return t;
	}

	static void Goto(string name, GameObject panel, int screen, bool next)
	{
		var g = Button(name, panel.transform, scene.Count, -100).AddComponent<GotoScreen>();
		g.screen = screen;
		g.nextLvl = next;
	}

	// Four lanes behind waypoint 0, facing away from it: the cars drive along -forward.
	static void Car(int i, Transform parent)
	{
		var d = Obj("car " + i, parent).AddComponent<Drive>();
		d.gameObject.AddComponent<Rigidbody>();
		d.isAI = i > 0;
		d.ias = IAS.Instance.gameObject;
		d.aceleration = 40;
		d.maxSpeed = 45;
		d.rotationFactor = 1.5f;
		d.startPos = new Vector3(3 - 2 * i, 0, -10);
		d.startRot = new Vector3(0, 180, 0);
		d.frontWheels = new[] { Wheel(d, -1, -1.5f), Wheel(d, 1, -1.5f) };
		d.backWheels = new[] { Wheel(d, -1, 1.5f), Wheel(d, 1, 1.5f) };
		d.slipFx = new[] { Fx(d, -1), Fx(d, 1) };
		d.trails = new[] { Obj("trail", d.transform, -1, 0, 1.5f, false).transform, Obj("trail", d.transform, 1, 0, 1.5f, false).transform };
		d.engine = d.gameObject.AddComponent<AudioSource>();
		d.slip = d.gameObject.AddComponent<AudioSource>();
		d.hited = d.gameObject.AddComponent<AudioSource>();
	}

	static Transform Wheel(Drive d, float x, float z)
	{
		var w = Obj("wheel", d.transform, x, 0, z);
		w.AddComponent<WheelCollider>();
		Obj("tyre", w.transform);
		return w.transform;
	}

	static Transform Fx(Drive d, float x)
	{
		var f = Obj("slip fx", d.transform, x, 0, 1.5f);
		f.AddComponent<Renderer>();
		f.AddComponent<ParticleEmitter>();
		return f.transform;
	}
}
