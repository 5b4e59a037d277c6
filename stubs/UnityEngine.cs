// Stand-in for the Unity engine: the members the game calls, run for real on frames that Host steps,
// plus Host, the small API through which example/ plays the engine's part. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float width, height;
		/// <summary>
		/// The x and y of the rectangle are dropped; only its size is kept.
		/// </summary>
		public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
	}

	public class Object {
		public string name;

		/// <summary>Copies the object with its children and components; references inside the copy point into the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, map);
			copy.transform.position = position;
			List<MonoBehaviour> scripts = map.Values.OfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour script in scripts) Host.Remap(script, map);
			// Awake runs on every copied script, even on inactive children, where Unity wakes only
			// scripts on active objects. OnEnable is never called.
			foreach(MonoBehaviour script in scripts) Host.Call(script, "Awake");
			return map[original];
		}

		public static void Destroy(Object obj) {
			// A game object and its children are removed at once here, where Unity waits until
			// after the current frame's updates. Any other object is only logged and stays
			// attached.
			if(obj is GameObject go) go.Remove();
			else Host.Log(obj.GetType().Name + " destroyed");
		}

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool prefab, destroyed;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InPrefab => prefab || (transform.parent != null && transform.parent.gameObject.InPrefab);

		/// <summary>
		/// Only the flag changes. Unity would also send OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			if(!Host.building && c is MonoBehaviour) Host.Call(c, "Awake");
			return c;
		}

		/// <summary>Calls the method of that name, whatever its access, on every component that has one.</summary>
		public void SendMessage(string methodName, object value = null) {
			// A component with no such method is skipped silently. Unity logs an error by default
			// when nothing receives the message.
			foreach(Component c in components.ToArray()) Host.Call(c, methodName, value);
		}

		/// <summary>
		/// A tag that no active object carries gives null, as in Unity. An undefined tag also gives
		/// null here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			foreach(Component c in components.Where(c => c != transform)) {
				Component k = (Component)c.Clone();
				k.gameObject = go;
				go.components.Add(k);
				map[c] = k;
			}
			foreach(Transform child in transform.children) child.gameObject.Copy(go.transform, map);
			return go;
		}

		internal void Remove() {
			foreach(Transform child in transform.children.ToArray()) child.gameObject.Remove();
			destroyed = true;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
	}

	/// <summary>Positions add up along the parents; rotation and scale do not move children.</summary>
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine(string methodName) => Host.StartCoroutine(this, methodName);
		public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}

	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class TextMesh : Component {
		public string text = "";
	}

	/// <summary>A box of size around its object's position; Host sends OnTriggerEnter2D when two begin to overlap.</summary>
	public class Collider2D : Component {
		/// <summary>
		/// Here the size belongs to Collider2D itself. In Unity only BoxCollider2D has a size.
		/// </summary>
		public Vector3 size = new Vector3(1, 1, 0);

		internal bool Touches(Collider2D other) {
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component {
		/// <summary>
		/// Nothing is played: the clip name is logged, marked muted when the listener volume is 0.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Host.Log("sound " + clip.name + (AudioListener.volume == 0 ? " (muted)" : ""));
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Time {
		public static float timeScale = 1, time, deltaTime, smoothDeltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool mouseDown;
		internal static KeyCode? keyDown;
		/// <summary>
		/// Only button 0 is ever pressed here; buttons 1 and 2 always read false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application {
		/// <summary>
		/// The platform stays Android unless changed by hand, where Unity reports the device the
		/// game runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		public static void OpenURL(string url) => Host.Log("open " + url);
		/// <summary>
		/// The process does not end: Host.quit is set, and Program's loop stops reading commands.
		/// </summary>
		public static void Quit() { Host.quit = true; Host.Log("quit"); }
		public static void LoadLevel(string name) { Host.pendingScene = name; }
	}

	public static class Screen {
		/// <summary>
		/// The screen is a fixed 720 by 1280 rather than the device's size.
		/// </summary>
		public static int sleepTimeout, width = 720, height = 1280;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class SystemInfo {
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public static class Random {
		internal static System.Random generator = new System.Random();
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public enum TextureFormat { RGB24 }

	/// <summary>There is no renderer, so a capture holds only its size.</summary>
	public class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { width = (int)source.width; height = (int)source.height; }
		public void Apply() { Host.Log("screen captured " + width + "x" + height); }
	}

	/// <summary>Kept as KEY=value lines in PlayerPrefs.txt beside the program, written on every change.</summary>
	public static class PlayerPrefs {
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
		public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()), CultureInfo.InvariantCulture);
		public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

		public static void SetString(string key, string value) {
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}

		internal static void DeleteAll() {
			values = new Dictionary<string, string>();
			File.Delete(path);
		}
	}

	/// <summary>The engine's loop for example/ and the tests: scenes, frames of 1/60 s, presses and keys.</summary>
	public static class Host {
		internal class Routine { internal MonoBehaviour owner; internal string name; internal IEnumerator steps; internal float wake; internal int frame; }

		public static Action<string> output;
		public static readonly List<string> log = new List<string>();
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static bool building;
		internal static string pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static Action resets;
		static int frame;
		static GameObject pressed, released;

		public static void Log(string text) {
			log.Add(text);
			output?.Invoke(text);
		}

		/// <summary>Stand-ins register here how to forget what a run left behind.</summary>
		public static void OnReset(Action reset) { resets += reset; }

		/// <summary>A new start: empty prefs, default platform and sound, a seeded Random, no stand-in state.</summary>
		public static void Reset(int seed) {
			PlayerPrefs.DeleteAll();
			Random.generator = new System.Random(seed);
			log.Clear();
			quit = false;
			Application.platform = RuntimePlatform.Android;
			AudioListener.volume = 1;
			resets?.Invoke();
			resets = null;
		}

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Replaces every object with the scene's, then wakes its scripts once their fields are set.</summary>
		public static void LoadScene(string name) {
			foreach(GameObject o in objects) o.destroyed = true;
			objects.Clear();
			routines.Clear();
			touching.Clear();
			DG.Tweening.DOTween.Clear();
			Time.timeScale = 1;
			building = true;
			scenes[name]();
			building = false;
			foreach(GameObject o in objects.Where(o => !o.InPrefab).ToList()) {
				foreach(MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList()) Call(script, "Awake");
			}
		}

		public static GameObject Prefab(GameObject go) {
			go.prefab = true;
			return go;
		}

		public static IEnumerable<GameObject> Active => objects.Where(o => o.activeInHierarchy);

		public static GameObject Find(string name) => Active.LastOrDefault(o => o.name == name);

		public static void Step() {
			// smoothDeltaTime equals deltaTime here: every frame is 1/60 s scaled by timeScale.
			// Unity smooths it and uses the real frame time.
			Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			GameObject down = pressed, up = released;
			pressed = released = null;
			if(down != null && down.activeInHierarchy) down.SendMessage("OnMouseDown");
			if(up != null && up.activeInHierarchy) up.SendMessage("OnMouseUpAsButton");
			List<MonoBehaviour> scripts = Active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour script in scripts.Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start");
			}
			foreach(MonoBehaviour script in scripts.Where(s => s.gameObject.activeInHierarchy)) Call(script, "Update");
			foreach(Routine r in routines.ToArray()) {
				if(routines.Contains(r) && (r.frame < frame || r.steps.Current is WaitForEndOfFrame) && Time.time >= r.wake) Advance(r);
			}
			DG.Tweening.DOTween.Step(Time.deltaTime);
			Physics();
			Input.mouseDown = false;
			Input.keyDown = null;
			frame++;
			if(pendingScene != null) {
				string next = pendingScene;
				pendingScene = null;
				LoadScene(next);
			}
		}

		public static void Run(float seconds) {
			for(int i = 0; i < Math.Round(seconds * 60); i++) Step();
		}

		/// <summary>A press on the object (or on empty screen when null), held 0.1 s, then released over it.</summary>
		public static void Tap(GameObject go) {
			Input.mouseDown = true;
			pressed = go;
			Step();
			Run(0.1f);
			released = go;
			Step();
		}

		public static void PressKey(KeyCode key) {
			Input.keyDown = key;
			Step();
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name) {
			Routine r = new Routine { owner = owner, name = name, steps = (IEnumerator)Call(owner, name) };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r) {
			if(r.owner.gameObject.destroyed || !r.steps.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
		}

		/// <summary>
		/// Every newly overlapping pair of boxes gets OnTriggerEnter2D, with no trigger flag or
		/// Rigidbody2D needed. This happens after Update and the tweens, rather than in the physics
		/// step before Update as in Unity.
		/// </summary>
		static void Physics() {
			List<Collider2D> colliders = Active.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					if(colliders[i].Touches(colliders[j])) now.Add((colliders[i], colliders[j]));
				}
			}
			foreach((Collider2D a, Collider2D b) in now.Except(touching).ToList()) {
				a.gameObject.SendMessage("OnTriggerEnter2D", b);
				b.gameObject.SendMessage("OnTriggerEnter2D", a);
			}
			touching = now;
		}

		internal static object Call(object target, string method, object value = null) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for(Type t = target.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, flags);
				if(m != null) return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
			return null;
		}

		/// <summary>Points a copied script's references to originals inside the copied hierarchy at their copies.</summary>
		internal static void Remap(MonoBehaviour script, Dictionary<Object, Object> map) {
			for(Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(script);
					if(v is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(script, copy);
					if(v is Object[] array) {
						Array copies = (Array)array.Clone();
						for(int i = 0; i < array.Length; i++) {
							if(array[i] != null && map.TryGetValue(array[i], out Object c)) copies.SetValue(c, i);
						}
						f.SetValue(script, copies);
					}
				}
			}
		}
	}
}
