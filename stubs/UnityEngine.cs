// Stand-in for the Unity engine (Unity 4 API): only what src/ and the example call, doing the engine's part for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 down => new Vector3(0, -1, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => a * -1;
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	public static Vector3 operator *(float f, Vector3 a) => a * f;
	public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
	static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public float magnitude => (float)Math.Sqrt(Dot(this, this));
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Project(Vector3 v, Vector3 n) => Dot(n, n) < 1e-10f ? zero : n * (Dot(v, n) / Dot(n, n));
	public override string ToString() => string.Format("({0:F1}, {1:F1}, {2:F1})", x + 0f, y + 0f, z + 0f);
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	static Quaternion Axis(double deg, float ax, float ay, float az) {
		float s = (float)Math.Sin(deg * Math.PI / 360);
		return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(deg * Math.PI / 360));
	}
	// Unity's order: z first, then x, then y.
	public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
	// Up is the world up, so there is no roll.
	public static Quaternion LookRotation(Vector3 f) {
		f = f.normalized;
		return Euler((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
	}
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
		t = Math.Clamp(t, 0f, 1f);
		double d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, s = d < 0 ? -1 : 1, th = Math.Acos(Math.Min(1, d * s));
		double wa = th < 1e-4 ? 1 - t : Math.Sin((1 - t) * th) / Math.Sin(th), wb = s * (th < 1e-4 ? t : Math.Sin(t * th) / Math.Sin(th));
		var q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
		float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}
}

public static class Mathf {
	public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Random {
	static System.Random rng = new System.Random();
	public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	public static int Range(int min, int max) => rng.Next(min, max);
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
}

public struct LayerMask { }

public class HideInInspector : Attribute { }

public class AnimationCurve {
	float t0, v0, t1, v1;
	public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve { t0 = t0, v0 = v0, t1 = t1, v1 = v1 };
	public float Evaluate(float t) => v0 + (v1 - v0) * Math.Clamp((t - t0) / (t1 - t0), 0f, 1f);
}

public class Object {
	public virtual string name { get; set; }
	public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() where T : Component =>
		Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	// Copies the object and its components.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var o = (GameObject)original;
		var g = new GameObject(o.name) { activeSelf = false };
		g.transform.position = position;
		g.transform.rotation = rotation;
		foreach (var c in o.components.Skip(1)) {
			var k = (Component)c.MemberwiseClone();
			k.gameObject = g;
			if (k is Behaviour b) b.awake = b.live = b.started = false;
			g.components.Add(k);
		}
		g.SetActive(o.activeSelf);
		return g;
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	public bool activeSelf { get; internal set; } = true;
	public Transform transform => (Transform)components[0];
	public GameObject(string name) {
		this.name = name;
		components.Add(new Transform { gameObject = this });
		Engine.objects.Add(this);
	}
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) {
		if (activeSelf == value) return;
		activeSelf = value;
		foreach (var b in GetComponentsInChildren<Behaviour>(true)) b.Refresh();
	}
	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		(c as Behaviour)?.Refresh();
		return c;
	}
	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => !includeInactive && !activeInHierarchy ? new T[0] :
		components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
	// To every script of the object, disabled ones too, as in Unity.
	public void SendMessage(string methodName, object value = null) {
		foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component => gameObject.GetComponentsInChildren<T>(includeInactive);
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Renderer renderer => GetComponent<Renderer>();
	public Collider collider => GetComponent<Collider>();
	public Camera camera => GetComponent<Camera>();
	public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
}

public class Transform : Component {
	internal List<Transform> children = new List<Transform>();
	Transform up;
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	// Keeps the world pose, as Unity's setter does.
	public Transform parent {
		get => up;
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			up?.children.Remove(this);
			up = value;
			up?.children.Add(this);
			position = p;
			rotation = r;
		}
	}
	public Transform root => up == null ? this : up.root;
	public int childCount => children.Count;
	public Transform GetChild(int i) => children[i];
	public Transform FindChild(string n) => children.FirstOrDefault(t => t.name == n);
	public Vector3 position {
		get => up == null ? localPosition : up.position + up.rotation * localPosition;
		set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
	}
	public Quaternion rotation {
		get => up == null ? localRotation : up.rotation * localRotation;
		set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
	}
	public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
	public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 right => rotation * Vector3.right;
	public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
	public Vector3 TransformDirection(Vector3 d) => rotation * d;
}

public class Behaviour : Component {
	bool on = true;
	internal bool awake, live, started;
	public bool enabled {
		get => on;
		set { if (on != value) { on = value; Refresh(); } }
	}
	internal bool isLive => on && gameObject.activeInHierarchy;
	// Awake once the object is active, then OnEnable or OnDisable on a change.
	internal void Refresh() {
		if (Engine.loading || !gameObject.activeInHierarchy && !live) return;
		if (!awake) { awake = true; Call("Awake"); }
		if (live != isLive) { live = !live; Call(live ? "OnEnable" : "OnDisable"); }
	}
	internal virtual void Call(string method, object value = null) { }
}

public class MonoBehaviour : Behaviour {
	internal override void Call(string method, object value = null) {
		var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
	}
	public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
}

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public bool isKinematic;
	internal HashSet<Collider> inside = new HashSet<Collider>();
	// For a mass of 1, over one fixed step.
	public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
}

public class Collider : Component {
	public bool enabled = true, isTrigger;
	// The stand-in's own: every collider is a sphere.
	public float radius = 1;
}

public class WheelCollider : Collider {
	public bool isGrounded = true;
}

public class Renderer : Component {
	public bool enabled = true;
}

public class ParticleEmitter : Component {
	public bool emit;
}

public class TextMesh : Component {
	public string text = "";
}

public class AudioSource : Behaviour {
	public float pitch = 1;
	// The stand-in's own: how long a clip plays.
	public float length = 1;
	float end = -1;
	public bool isPlaying => isLive && Time.time < end;
	public void Play() { if (isLive) end = Time.time + length; }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
	public Transform transform;
}

public class Collision {
	public Transform transform;
}

// Orthographic, one unit a pixel, along the camera's forward.
public class Camera : Component {
	public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position + transform.rotation * new Vector3(p.x, p.y, 0), transform.forward);
}

public static class Physics {
	// The nearest enabled collider of an active object whose sphere the ray meets.
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
		hit = new RaycastHit();
		foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled)) {
			Vector3 to = Quaternion.Inverse(Quaternion.LookRotation(ray.direction)) * (c.transform.position - ray.origin);
			if (new Vector3(to.x, to.y, 0).magnitude <= c.radius && to.z >= 0 && to.z <= distance) {
				distance = to.z;
				hit.transform = c.transform;
			}
		}
		return hit.transform != null;
	}
	// Moves the non-kinematic bodies one step; OnTriggerEnter as a body comes inside a trigger.
	internal static void Step(float dt) {
		var triggers = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.isTrigger).ToArray();
		foreach (var r in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic)) {
			Vector3 w = r.angularVelocity * (float)(dt * 180 / Math.PI);
			r.transform.position += r.velocity * dt;
			r.transform.rotation = Quaternion.Euler(w.x, w.y, w.z) * r.transform.rotation;
			foreach (var c in triggers) {
				if (Vector3.Distance(r.transform.position, c.transform.position) > c.radius) r.inside.Remove(c);
				else if (r.inside.Add(c)) r.gameObject.SendMessage("OnTriggerEnter", c);
			}
		}
	}
}

public enum KeyCode { Escape, Space }

public struct Touch {
	public Vector2 position;
}

// Set by the example or a test; keysDown are this frame's presses.
public static class Input {
	public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static Touch[] touches = new Touch[0];
	public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	public static bool GetKey(KeyCode key) => keys.Contains(key);
	public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Time {
	public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
}

public class AsyncOperation { }

public static class Application {
	public static string loadedLevelName, openedURL;
	public static bool quit;
	internal static string pending;
	public static void LoadLevel(string name) { pending = name; }
	public static void Quit() { quit = true; }
	public static void OpenURL(string url) { openedURL = url; }
}

// Held in memory.
public static class PlayerPrefs {
	internal static Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) => ints.GetValueOrDefault(key);
	public static void SetInt(string key, int value) { ints[key] = value; }
	public static void Save() { }
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
}

public static class Screen {
	public static int sleepTimeout;
}

public static class Gizmos {
	public static Color color;
	public static List<string> drawn = new List<string>();
	public static void DrawRay(Vector3 from, Vector3 direction) { Draw("ray", from, direction); }
	public static void DrawSphere(Vector3 center, float radius) { Draw("sphere", center, radius); }
	public static void DrawWireSphere(Vector3 center, float radius) { Draw("wire", center, radius); }
	static void Draw(params object[] call) { drawn.Add(string.Join(" ", call) + " " + color); }
}

// The stand-in's own: what the Unity player does for the game (scene loads, the frame loop, taps).
public static class Engine {
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
	internal static bool loading;
	static float steps;
	// Builds a scene by name, as its scene file would.
	public static Action<string> scenes;

	// A new start: nothing saved, no input, time running.
	public static void Reset() {
		PlayerPrefs.ints.Clear();
		Input.keys.Clear();
		Input.axes.Clear();
		Input.touches = new Touch[0];
		Gizmos.drawn.Clear();
		Time.time = steps = 0;
		Time.timeScale = 1;
		Application.quit = false;
	}

	// Drops the scene's objects, builds the named one, then wakes what is active in it.
	public static void Load(string name) {
		objects.Clear();
		invokes.Clear();
		Application.loadedLevelName = name;
		Application.pending = null;
		loading = true;
		scenes(name);
		loading = false;
		foreach (var b in objects.ToArray().SelectMany(g => g.components.OfType<Behaviour>().ToArray())) b.Refresh();
	}

	static MonoBehaviour[] Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

	// One frame of dt seconds, in Unity's order.
	public static void Frame(float dt) {
		float scaled = dt * Time.timeScale;
		Time.time += scaled;
		foreach (var b in Live()) if (!b.started && b.isLive) { b.started = true; b.Call("Start"); }
		Time.deltaTime = Time.fixedDeltaTime;
		for (steps += scaled; Time.timeScale > 0 && steps >= Time.fixedDeltaTime - 1e-5f; steps -= Time.fixedDeltaTime) {
			foreach (var b in Live()) if (b.isLive) b.Call("FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
		}
		Time.deltaTime = scaled;
		foreach (var b in Live()) if (b.isLive) b.Call("Update");
		foreach (var i in invokes.Where(i => i.Item3 <= Time.time + 1e-5f).ToArray()) {
			invokes.Remove(i);
			i.Item1.Call(i.Item2);
		}
		Input.keysDown.Clear();
		if (Application.pending != null) Load(Application.pending);
	}

	// Reaches an active object with an enabled collider, as Unity's pointer does.
	public static void Tap(GameObject g) {
		if (g.activeInHierarchy && g.GetComponent<Collider>()?.enabled == true) g.SendMessage("OnMouseDown");
	}

	// What the editor does to draw gizmos.
	public static void DrawGizmos() {
		foreach (var b in Live()) b.Call("OnDrawGizmos");
	}
}
