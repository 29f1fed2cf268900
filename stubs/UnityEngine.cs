/*
 * Stand-in for the Unity engine, which can't be had here. It is not the engine: it holds only the
 * types and members the game's scripts call, plus the Engine class through which a host (example/,
 * tests/) builds scenes, registers resources, sets the input and steps the frame loop. Nothing is
 * drawn; positions, sprites, colours and playing clips are plain values a host can read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public enum KeyCode { None, Escape }

	public class Object {
		string ownName;
		public virtual string name { get { return ownName; } set { ownName = value; } }
		internal bool destroyed;

		// A null or destroyed object tests false, as in the engine.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Only a GameObject can be copied here, and without its children; Unity also clones a
		/// component's object and a whole hierarchy. A component passed here throws an invalid
		/// cast.
		/// </summary>
		public static Object Instantiate(Object original) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform)))
				copy.Add(c.CloneTo(copy));
			return copy;
		}

		/// <summary>
		/// A component passed here dooms its whole object, unlike Unity, which then removes only
		/// that component.
		/// </summary>
		public static void Destroy(Object o) {
			var go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) Engine.doomed.Add(go);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool join) {
			this.name = name;
			transform = new Transform();
			Add(transform);
			inScene = join;
			if (join) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name);
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(string className) {
			return AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + className));
		}

		public Component AddComponent(Type type) {
			return Add((Component)Activator.CreateInstance(type));
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			// Only OnEnable is sent on adding, and Awake never is, unlike Unity, which sends Awake
			// before OnEnable.
			if (inScene && c is MonoBehaviour b) {
				Engine.behaviours.Add(b);
				Engine.Send(b, "OnEnable");
			}
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual Component CloneTo(GameObject owner) { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// A plain field: position ignores the parent, unlike Unity, where a child moves with its
		/// parent.
		/// </summary>
		public Transform parent;
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUISkin : Object { }

	public static class GUI {
		public static GUISkin skin;
	}

	/// <summary>A box of the given size around its object's position plus offset, in world units.</summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal Vector2 centre { get { return (Vector2)transform.position + offset; } }

		internal bool Contains(Vector2 p) {
			return Math.Abs(p.x - centre.x) <= size.x / 2 && Math.Abs(p.y - centre.y) <= size.y / 2;
		}

		internal bool Overlaps(Collider2D o) {
			return Math.Abs(centre.x - o.centre.x) < (size.x + o.size.x) / 2
				&& Math.Abs(centre.y - o.centre.y) < (size.y + o.size.y) / 2;
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	/// <summary>Integer parameters; the current state is named from "state" through the scene's table.</summary>
	public class Animator : Component {
		public Dictionary<int, string> stateNames = new Dictionary<int, string>();
		Dictionary<string, int> parameters = new Dictionary<string, int>();

		public void SetInteger(string name, int value) { parameters[name] = value; }

		public int GetInteger(string name) {
			int v;
			return parameters.TryGetValue(name, out v) ? v : 0;
		}

		public string currentState {
			get {
				string s;
				return stateNames.TryGetValue(GetInteger("state"), out s) ? s : "";
			}
		}

		/// <summary>
		/// The layer argument is ignored, unlike Unity, where each layer has its own state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) {
			return new AnimatorStateInfo { nameHash = StringToHash("Base Layer." + currentState) };
		}

		public static int StringToHash(string name) {
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		internal override Component CloneTo(GameObject owner) {
			var a = (Animator)base.CloneTo(owner);
			a.parameters = new Dictionary<string, int>(parameters);
			return a;
		}
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		/// <summary>
		/// Nothing here plays a clip on awake, unlike Unity, where a set playOnAwake starts the
		/// clip when the source is enabled.
		/// </summary>
		public bool playOnAwake = true;
		double startedAt;
		double scheduledAt = -1;

		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			scheduledAt = -1;
			startedAt = AudioSettings.dspTime;
		}

		public void PlayScheduled(double time) {
			isPlaying = false;
			scheduledAt = time;
		}

		public void Stop() {
			isPlaying = false;
			scheduledAt = -1;
		}

		internal void Advance() {
			if (scheduledAt >= 0 && AudioSettings.dspTime >= scheduledAt) {
				isPlaying = true;
				startedAt = scheduledAt;
				scheduledAt = -1;
			}
			if (isPlaying && !loop && clip != null && AudioSettings.dspTime - startedAt >= clip.length)
				isPlaying = false;
		}
	}

	public static class AudioSettings {
		public static double dspTime { get; internal set; }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static System.Random generator = new System.Random();
		/// <summary>
		/// NextDouble never reaches 1, unlike Unity, whose value can be 1 as well as 0.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }
		public static void InitState(int seed) { generator = new System.Random(seed); }
	}

	public static class Input {
		internal static bool held, wasHeld;
		internal static KeyCode keyUp;

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
	}

	public static class Application {
		public static bool isQuitting { get; private set; }
		public static void Quit() { isQuitting = true; }
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
	}

	/// <summary>Whatever the host registered under a name: prefabs kept out of the scene, sprite sheets, clips.</summary>
	public static class Resources {
		static Dictionary<string, Object[]> items = new Dictionary<string, Object[]>();

		public static void Add(string name, params Object[] assets) { items[name] = assets; }

		/// <summary>A prefab: an object kept out of the scene, copied in by Instantiate.</summary>
		public static GameObject AddPrefab(string name, params Type[] components) {
			var go = new GameObject(name, false);
			foreach (var t in components) go.AddComponent(t);
			Add(name, go);
			return go;
		}

		public static Object Load(string name) {
			Object[] found;
			return items.TryGetValue(name, out found) ? found[0] : null;
		}

		public static T[] LoadAll<T>(string name) where T : Object {
			Object[] found;
			return items.TryGetValue(name, out found) ? found.OfType<T>().ToArray() : new T[0];
		}
	}

	/// <summary>Saved in a plain text file, key=value a line; PLAYERPREFS_FILE names another file.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> values;

		static string file {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, int> all {
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file)) {
							var kv = line.Split('=');
							if (kv.Length == 2) values[kv[0]] = int.Parse(kv[1]);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return all.ContainsKey(key); }

		public static int GetInt(string key) {
			int v;
			return all.TryGetValue(key, out v) ? v : 0;
		}

		/// <summary>
		/// Each set rewrites the whole file at once, unlike Unity, which writes on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) {
			all[key] = value;
			File.WriteAllLines(file, all.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	/// <summary>
	/// The host's side of the stand-in: scenes, input and the frame loop. A frame starts every
	/// behaviour not yet started (in the order added), sends mouse messages, updates the behaviours,
	/// then sends triggers and OnGUI, and last removes destroyed objects and loads a requested scene.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static string levelToLoad;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static Collider2D pressed, hovered;
		static bool mouseDown;
		static KeyCode keyToRelease;

		/// <summary>The pointer, in world units.</summary>
		public static Vector2 pointer;

		public static IEnumerable<GameObject> sceneObjects { get { return objects; } }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) {
			foreach (var o in objects.ToList()) Remove(o);
			touching.Clear();
			pressed = hovered = null;
			scenes[name]();
		}

		public static void SetMouseButton(bool down) { mouseDown = down; }

		public static void ReleaseKey(KeyCode key) { keyToRelease = key; }

		public static IEnumerable<T> FindAll<T>() where T : Component {
			return sceneObjects.SelectMany(o => o.components.OfType<T>());
		}

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			AudioSettings.dspTime += deltaTime;
			Input.wasHeld = Input.held;
			Input.held = mouseDown;
			Input.keyUp = keyToRelease;
			keyToRelease = KeyCode.None;
			foreach (var source in FindAll<AudioSource>()) source.Advance();

			var frame = behaviours.ToList();
			foreach (var b in frame.Where(b => !b.started)) {
				b.started = true;
				if (b.gameObject) Send(b, "Start");
			}
			// As in the engine, input events come before the Updates, and physics after them.
			SendMouse();
			foreach (var b in frame) if (b.gameObject) Send(b, "Update");

			SendTriggers();
			foreach (var b in frame) if (b.gameObject) Send(b, "OnGUI");

			foreach (var o in doomed.ToList()) Remove(o);
			doomed.Clear();
			if (levelToLoad != null) {
				var name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}

		/// <summary>
		/// Every overlapping pair triggers, unlike Unity, which needs the trigger flag and a
		/// Rigidbody2D on one of the two; no exit or stay message is sent.
		/// </summary>
		static void SendTriggers() {
			var colliders = FindAll<Collider2D>().ToList();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var a = colliders[i];
					var b = colliders[j];
					if (!a.Overlaps(b)) {
						touching.Remove((a, b));
					} else if (touching.Add((a, b))) {
						SendAll(a.gameObject, "OnTriggerEnter2D", b);
						SendAll(b.gameObject, "OnTriggerEnter2D", a);
					}
				}
		}

		static void SendMouse() {
			var under = FindAll<Collider2D>().Where(c => c.Contains(pointer))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			if (under != hovered) {
				if (hovered) SendAll(hovered.gameObject, "OnMouseExit");
				if (under) SendAll(under.gameObject, "OnMouseEnter");
				hovered = under;
			}
			if (Input.GetMouseButtonDown(0)) {
				pressed = under;
				if (under) SendAll(under.gameObject, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0)) {
				if (under && under == pressed) SendAll(under.gameObject, "OnMouseUpAsButton");
				pressed = null;
			}
		}

		static void SendAll(GameObject go, string message, params object[] args) {
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
		}

		internal static void Send(MonoBehaviour b, string message, params object[] args) {
			MethodInfo method;
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out method))
				messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || method.GetParameters().Length != args.Length) return;
			try {
				method.Invoke(b, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static void Remove(GameObject o) {
			if (o.destroyed) return;
			o.destroyed = true;
			objects.Remove(o);
			// Only OnDisable is sent, unlike Unity, which follows it with OnDestroy.
			foreach (var b in o.components.OfType<MonoBehaviour>()) {
				behaviours.Remove(b);
				Send(b, "OnDisable");
			}
		}
	}
}
