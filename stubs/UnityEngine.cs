// Stands in for the Unity engine's core: objects, components, math, time, input, 2D triggers and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Live(Object o) => o is not null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);
		public static bool operator ==(Object a, Object b) => Live(a) || Live(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object b && this == b;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o) {
			if (o is not null) o.destroyed = true;
		}

		/// <summary>
		/// Clones are awoken and started on the next Frame in this stub, unlike Unity, which calls
		/// Awake during Instantiate.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var g = original as GameObject;
			var clone = new GameObject(g.name + "(Clone)") { tag = g.tag };
			clone.transform.position = position;
			foreach (var c in g.components) clone.components.Add(c.CopyTo(clone));
			return clone as T;
		}

		public static T FindObjectOfType<T>() where T : Object => Engine.Live().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);

		internal Component CopyTo(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class Transform {
		public Vector3 position;
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.Live().FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
	}

	/// <summary>A box of width x height around its object's position.</summary>
	public class Collider2D : Behaviour {
		public float width = 1, height = 1;
		public bool isTrigger;

		internal bool Overlaps(Collider2D o) {
			Vector3 a = transform.position, b = o.transform.position;
			return Math.Abs(a.x - b.x) < (width + o.width) / 2 && Math.Abs(a.y - b.y) < (height + o.height) / 2;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application {
		public static bool quit;
		/// <summary>
		/// This stub only sets a flag that the example's loops check, whereas Unity's
		/// Application.Quit closes the player.
		/// </summary>
		public static void Quit() => quit = true;
	}

	public static class Time {
		public static int frameCount;
		/// <summary>
		/// The step is fixed at 0.02 s in this stub, unlike Unity, where deltaTime is the measured
		/// length of the last frame; here 50 frames are exactly one second.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time => frameCount * deltaTime;
	}

	public enum KeyCode { Space, LeftArrow, RightArrow, UpArrow, DownArrow, LeftControl, Escape, F1 }

	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> before = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		/// <summary>
		/// Gives only -1, 0 or 1 from the arrow keys in this stub, unlike Unity's Horizontal axis,
		/// which is smoothed and also read from other keys and controllers.
		/// </summary>
		public static float GetAxis(string axis) =>
			axis == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class HideInInspector : Attribute { }

	/// <summary>The player loop: the scene's objects and the frames run over them.</summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new();
		static HashSet<(Collider2D, Collider2D)> touching = new();

		public static IEnumerable<GameObject> Live() => objects.Where(o => o.activeSelf && !o.destroyed);
		static List<Component> Started() => Live().SelectMany(o => o.components).Where(c => c.started && (c is not Behaviour b || b.enabled)).ToList();

		public static void Reset() {
			Time.frameCount = 0;
			Application.quit = false;
			Input.held.Clear();
			Input.before.Clear();
		}

		public static void Load(int scene) {
			objects.Clear();
			routines.Clear();
			touching.Clear();
			SceneManager.active = scene;
			SceneManager.scenes[scene].build();
		}

		/// <summary>Calls a script's method by name, private or public; an exception is printed and the frame goes on.</summary>
		public static void Send(Component c, string method, params object[] args) {
			try {
				c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			try {
				if (routine.MoveNext())
					routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
			} catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}

		public static void Frame() {
			var fresh = Live().SelectMany(o => o.components).Where(c => !c.started).ToList();
			foreach (var c in fresh.Where(c => !c.awoken)) { c.awoken = true; Send(c, "Awake"); }
			foreach (var c in fresh) { c.started = true; Send(c, "Start"); }

			// FixedUpdate runs once per frame here, unlike Unity, which calls it as many times as
			// fixed steps fit into the frame, possibly none.
			foreach (var c in Started()) Send(c, "FixedUpdate");

			var colliders = Started().OfType<Collider2D>().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (var t in colliders.Where(t => t.isTrigger))
				foreach (var o in colliders.Where(o => o != t && o.Overlaps(t))) {
					now.Add((t, o));
					foreach (var c in t.gameObject.components)
						Send(c, touching.Contains((t, o)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", o);
				}
			touching = now;

			foreach (var c in Started()) Send(c, "Update");

			foreach (var r in routines.Where(r => r.wake <= Time.time).ToList()) {
				routines.Remove(r);
				if (r.owner != null) Resume(r.owner, r.routine);
			}

			foreach (var c in Started()) Send(c, "LateUpdate");

			Input.before = new HashSet<KeyCode>(Input.held);
			objects.RemoveAll(o => o.destroyed);
			Time.frameCount++;
			if (SceneManager.pending >= 0) {
				Load(SceneManager.pending);
				SceneManager.pending = -1;
			}
		}
	}
}
