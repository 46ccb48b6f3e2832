// Stand-in for the Unity engine (Unity 4 API): only what src/ and the example call, doing the engine's part for them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Project(Vector3 v, Vector3 n)
		{
			float nn = n.x * n.x + n.y * n.y + n.z * n.z;
			return nn < 1e-10f ? zero : n * ((v.x * n.x + v.y * n.y + v.z * n.z) / nn);
		}
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		static Quaternion Axis(float deg, float ax, float ay, float az)
		{
			double h = deg * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}
		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1); }
		// With Vector3.up as up, so the result has no roll.
		public static Quaternion LookRotation(Vector3 f)
		{
			if (f.magnitude < 1e-5f) return identity;
			f = f.normalized;
			return Euler((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			float wa = 1 - t, wb = t;
			if (d < 0.9995f)
			{
				double th = Math.Acos(d), s = Math.Sin(th);
				wa = (float)(Math.Sin((1 - t) * th) / s);
				wb = (float)(Math.Sin(t * th) / s);
			}
			var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return rng.Next(min, max); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct LayerMask { }

	public class HideInInspector : Attribute { }

	public class AnimationCurve
	{
		float t0, v0, t1, v1;
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve { t0 = t0, v0 = v0, t1 = t1, v1 = v1 }; }
		public float Evaluate(float t) { return v0 + (v1 - v0) * Math.Clamp((t - t0) / (t1 - t0), 0f, 1f); }
	}

	public class Object
	{
		string own;
		public virtual string name { get { return own; } set { own = value; } }
		public static T FindObjectOfType<T>() where T : Component { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
		// Copies the object with its components and children, placed at position and rotation.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var g = Copy((GameObject)original, null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		static GameObject Copy(GameObject o, Transform parent)
		{
			var g = new GameObject(o.name);
			g.activeSelf = false;
			g.transform.parent = parent;
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localRotation = o.transform.localRotation;
			foreach (var c in o.components.Skip(1))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = g;
				if (k is Behaviour b) b.awake = b.live = b.started = false;
				g.components.Add(k);
			}
			foreach (var t in o.transform.children) Copy(t.gameObject, g.transform);
			g.SetActive(o.activeSelf);
			return g;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			foreach (var b in GetComponentsInChildren<Behaviour>(true)) b.Refresh();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is Behaviour b) b.Refresh();
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
		// Calls the method on every script of the object, disabled ones too, as Unity does.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform up;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		// Keeps the world pose, as Unity's setter does.
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return up == null ? this : up.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public Transform FindChild(string n) { return children.FirstOrDefault(t => t.name == n); }
		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}
		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Quaternion.Inverse(rotation) * (p - position); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awake, live, started;
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; Refresh(); } }
		}
		internal bool isLive { get { return on && gameObject.activeInHierarchy; } }
		// Awake once the object is active, then OnEnable or OnDisable on a change, as Unity does.
		internal void Refresh()
		{
			if (Engine.loading || !gameObject.activeInHierarchy && !live) return;
			if (!awake) { awake = true; Call("Awake"); }
			if (live != isLive) { live = !live; Call(live ? "OnEnable" : "OnDisable"); }
		}
		internal virtual void Call(string method, object value = null) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void Call(string method, object value = null)
		{
			var m = GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
		public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		internal HashSet<Collider> inside = new HashSet<Collider>();
		// Force for a mass of 1 over one fixed step.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		// The stand-in's own: every collider is a sphere of this radius.
		public float radius = 1;
	}

	public class WheelCollider : Collider
	{
		public bool isGrounded = true;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		// The stand-in's own: how long a clip plays.
		public float length = 1;
		float end = -1;
		public bool isPlaying { get { return isLive && Time.time < end; } }
		public void Play() { if (isLive) end = Time.time + length; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Collision
	{
		public Transform transform;
	}

	// Orthographic, one world unit a pixel, looking along the camera's forward.
	public class Camera : Component
	{
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position + transform.right * p.x + transform.rotation * Vector3.up * p.y, transform.forward); }
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object whose sphere the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
			{
				Vector3 to = c.transform.position - ray.origin;
				Vector3 along = Vector3.Project(to, ray.direction);
				float d = along.magnitude * Math.Sign(along.x * ray.direction.x + along.y * ray.direction.y + along.z * ray.direction.z);
				if ((to - along).magnitude <= c.radius && d >= 0 && d <= best) { best = d; hit.transform = c.transform; }
			}
			return hit.transform != null;
		}
		// Moves the non-kinematic bodies one fixed step and sends OnTriggerEnter as one comes inside a trigger.
		internal static void Step(float dt)
		{
			var triggers = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.isTrigger).ToArray();
			foreach (var r in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
			{
				Vector3 w = r.angularVelocity * (float)(dt * 180 / Math.PI);
				r.transform.position += r.velocity * dt;
				r.transform.rotation = Quaternion.Euler(w.x, w.y, w.z) * r.transform.rotation;
				foreach (var c in triggers.Where(c => c.gameObject != r.gameObject))
				{
					if (Vector3.Distance(r.transform.position, c.transform.position) > c.radius) r.inside.Remove(c);
					else if (r.inside.Add(c)) r.gameObject.SendMessage("OnTriggerEnter", c);
				}
			}
		}
	}

	public enum KeyCode { Escape, Space }

	public struct Touch
	{
		public Vector2 position;
	}

	// Set by the example or a test; keysDown holds this frame's presses.
	public static class Input
	{
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Touch[] touches = new Touch[0];
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public class AsyncOperation { }

	public static class Application
	{
		public static string loadedLevelName, openedURL;
		public static bool quit;
		internal static string pending;
		public static void LoadLevel(string name) { pending = name; }
		public static void Quit() { quit = true; }
		public static void OpenURL(string url) { openedURL = url; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		// Held in memory only.
		public static void Save() { }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout = -2;
	}

	public static class Gizmos
	{
		public static Color color;
		public static List<string> drawn = new List<string>();
		public static void DrawRay(Vector3 from, Vector3 direction) { drawn.Add("ray " + from + " " + direction + " " + color); }
		public static void DrawSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " " + radius + " " + color); }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("wire " + center + " " + radius + " " + color); }
	}

	// The stand-in's own: what the Unity player does for the game (scene loads, the frame loop, taps).
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static bool loading;
		static float steps;
		// Builds a scene by name, as its scene file would.
		public static Action<string> scenes;

		// A new start: no scene, nothing saved, no input, time running.
		public static void Reset()
		{
			PlayerPrefs.ints.Clear();
			Input.keysDown.Clear(); Input.keys.Clear(); Input.axes.Clear(); Input.touches = new Touch[0];
			Gizmos.drawn.Clear();
			Time.time = steps = 0; Time.timeScale = 1;
			Application.quit = false; Application.openedURL = null;
		}

		// Drops the scene's objects, builds the named scene, then wakes what is active in it.
		public static void Load(string name)
		{
			objects.Clear(); invokes.Clear();
			Application.loadedLevelName = name;
			Application.pending = null;
			loading = true;
			scenes(name);
			loading = false;
			foreach (var g in objects.ToArray()) foreach (var b in g.components.OfType<Behaviour>().ToArray()) b.Refresh();
		}

		static MonoBehaviour[] Live() { return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray(); }

		// One frame of dt seconds, in Unity's order.
		public static void Frame(float dt)
		{
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			foreach (var b in Live()) if (!b.started && b.isLive) { b.started = true; b.Call("Start"); }
			Time.deltaTime = Time.fixedDeltaTime;
			for (steps += scaled; Time.timeScale > 0 && steps >= Time.fixedDeltaTime - 1e-5f; steps -= Time.fixedDeltaTime)
			{
				foreach (var b in Live()) if (b.isLive) b.Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			foreach (var b in Live()) if (b.isLive) b.Call("Update");
			foreach (var i in invokes.Where(i => i.Item3 <= Time.time + 1e-5f).ToArray()) { invokes.Remove(i); i.Item1.Call(i.Item2); }
			Input.keysDown.Clear();
			if (Application.pending != null) Load(Application.pending);
		}

		// A tap reaches an active object with an enabled collider, as Unity's pointer does.
		public static void Tap(GameObject g)
		{
			if (g.activeInHierarchy && g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled) g.SendMessage("OnMouseDown");
		}

		// What the editor does to draw gizmos.
		public static void DrawGizmos()
		{
			foreach (var b in Live()) b.Call("OnDrawGizmos");
		}
	}
}
