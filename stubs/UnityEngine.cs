// Stand-in for the Unity engine: a plain replacement with only the members the game's scripts
// call, plus Engine, the frame loop that a host (the start, the tests) drives one frame at a time.
// Nothing is drawn, no physics runs and sounds are only recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		// Converts to false once destroyed, as the engine's objects do.
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;

		internal Object Copy () => (Object)MemberwiseClone ();

		public static Object Instantiate (Object original)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var clone = Engine.Clone (source, null);
			clone.name = source.name + "(Clone)";
			Engine.AwakeTree (clone);
			return original is Component c ? clone.components [source.components.IndexOf (c)] : clone;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var o = Instantiate (original);
			var t = (o as GameObject ?? ((Component)o).gameObject).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}

		// Removed at the end of the frame.
		public static void Destroy (Object o) => Engine.doomed.Add (o);

		public static void DestroyImmediate (Object o) => Engine.DestroyNow (o);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; }
		internal List<Component> components = new List<Component> ();
		bool self = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool active => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			self = value;
			Engine.AwakeTree (this);
		}

		public T GetComponent<T> () where T : class => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			Engine.AwakeTree (this);
			return c;
		}

		public void SendMessage (string methodName, object value)
		{
			// A component without the method is skipped with nothing logged, unlike Unity, whose
			// SendMessage by default logs an error when no component receives the call.
			foreach (var c in components.ToList ())
				Engine.Call (c, methodName, value);
		}

		// Only active objects of the scene are found, so prefabs kept under an inactive object are not.
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		// The method runs once delay seconds of game time have passed.
		public void Invoke (string methodName, float delay) => Engine.invokes.Add (new Engine.Timer { owner = this, method = methodName, due = Time.time + delay });

		// Runs to its first yield at once; each `yield return` resumes it on the next frame.
		public void StartCoroutine (string methodName)
		{
			var routine = new Engine.Routine { owner = this, method = methodName, steps = (IEnumerator)Engine.Call (this, methodName) };
			if (routine.steps.MoveNext ())
				Engine.routines.Add (routine);
		}

		public void StopCoroutine (string methodName) => Engine.routines.RemoveAll (r => r.owner == this && r.method == methodName);
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			// Only the parents' positions are added, and rotation and scale play no part, unlike
			// Unity, where a parent's rotation and scale also move its children.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		// Keeps the world position, as the engine does.
		public Transform parent {
			get => parentTransform;
			set {
				var p = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
			}
		}

		public Transform FindChild (string name) => children.FirstOrDefault (c => c.gameObject.name == name);

		/// <summary>
		/// Adds to the local position as given, unlike Unity, which by default turns the move by
		/// the object's own rotation.
		/// </summary>
		public void Translate (Vector3 translation) => localPosition = localPosition + translation;
	}

	public struct Vector2
	{
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Quaternion
	{
		/// <summary>
		/// All four parts are zero here, unlike Unity's identity, whose w is 1.
		/// </summary>
		public static Quaternion identity => new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color (1, 1, 1, 1);
		public static Color red => new Color (1, 0, 0, 1);
		public static Color green => new Color (0, 1, 0, 1);
		public static bool operator == (Color a, Color b) => a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
		public static bool operator != (Color a, Color b) => !(a == b);
		public override bool Equals (object o) => o is Color c && this == c;
		public override int GetHashCode () => (r, g, b, a).GetHashCode ();
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color (Color32 c) => new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public static class Time
	{
		// Game time: it stands still while timeScale is 0.
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Random
	{
		static System.Random source = new System.Random ();

		// The upper bound is left out.
		public static int Range (int min, int max) => source.Next (min, max);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) => Engine.keysDown.Contains (key);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Mathf
	{
		public static float Abs (float f) => Math.Abs (f);
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public class Camera : Component
	{
		public float fov = 60;
		public static Camera mainCamera => GameObject.FindGameObjectsWithTag ("MainCamera").FirstOrDefault ()?.GetComponent<Camera> ();
	}

	public class Material : Object
	{
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		public float startWidth, endWidth;
		Vector3 start, end;
		public void SetPosition (int index, Vector3 position) { if (index == 0) start = position; else end = position; }
		public Vector3 GetPosition (int index) => index == 0 ? start : end;
		public void SetWidth (float start, float end) { startWidth = start; endWidth = end; }
	}

	public class AudioClip : Object
	{
	}

	// Playing is only recorded: Played lists what was played or paused, for the host to show.
	public class AudioSource : Component
	{
		public static List<string> Played = new List<string> ();
		public AudioClip clip;
		public void Play () => Played.Add (clip.name);
		public void Pause () => Played.Add ("pause " + clip.name);
		public void PlayOneShot (AudioClip c) => Played.Add (c.name);
	}

	public static class Application
	{
		// Set once Quit is called; the host stops then.
		public static bool hasQuit;

		public static void Quit ()
		{
			PlayerPrefs.Save ();
			hasQuit = true;
		}
	}

	// Kept in a file: its path is the environment variable PLAYERPREFS_FILE (PlayerPrefs.txt in the
	// working folder without it), or whatever a host sets in path. Save writes it, and so does Quit.
	public static class PlayerPrefs
	{
		static string file = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
		static Dictionary<string, object> entries;

		public static string path {
			get => file;
			set { file = value; entries = null; }
		}

		static Dictionary<string, object> Entries => entries ??= Load ();

		static Dictionary<string, object> Load ()
		{
			var loaded = new Dictionary<string, object> ();
			if (!File.Exists (file))
				return loaded;
			foreach (var line in File.ReadAllLines (file)) {
				var part = line.Split ('\t', 3);
				loaded [part [1]] = part [0] == "int" ? int.Parse (part [2]) : part [0] == "float" ? float.Parse (part [2], CultureInfo.InvariantCulture) : (object)part [2];
			}
			return loaded;
		}

		public static void Save () => File.WriteAllLines (file, Entries.Select (e => (e.Value is int ? "int" : e.Value is float ? "float" : "string") + "\t" + e.Key + "\t" + Convert.ToString (e.Value, CultureInfo.InvariantCulture)));

		public static bool HasKey (string key) => Entries.ContainsKey (key);
		public static void SetInt (string key, int value) => Entries [key] = value;
		public static void SetFloat (string key, float value) => Entries [key] = value;
		public static void SetString (string key, string value) => Entries [key] = value;
		public static int GetInt (string key, int defaultValue = 0) => Entries.TryGetValue (key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat (string key, float defaultValue = 0) => Entries.TryGetValue (key, out var v) && v is float f ? f : defaultValue;
		public static string GetString (string key, string defaultValue = "") => Entries.TryGetValue (key, out var v) && v is string s ? s : defaultValue;
	}

	// The engine's frame loop, for the host: Frame runs one frame of the given length.
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float due; }
		internal class Routine { public MonoBehaviour owner; public string method; public IEnumerator steps; }

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Timer> invokes = new List<Timer> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<Object> doomed = new List<Object> ();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		// The scene's objects in the order they were made, for the host to show.
		public static IEnumerable<GameObject> Objects => objects;

		// The key counts as pressed down during the next frame.
		public static void PressKey (KeyCode key) => keysDown.Add (key);

		public static void Frame (float seconds)
		{
			foreach (var b in Live ().Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Live ().Where (b => b.started))
				Call (b, "Update");
			foreach (var t in invokes.Where (t => t.due <= Time.time).ToList ()) {
				invokes.Remove (t);
				if (t.owner)
					Call (t.owner, t.method);
			}
			foreach (var r in routines.ToList ())
				if (routines.Contains (r) && (!r.owner || !r.steps.MoveNext ()))
					routines.Remove (r);
			keysDown.Clear ();
			foreach (var o in doomed.ToList ())
				DestroyNow (o);
			doomed.Clear ();
		}

		static List<MonoBehaviour> Live () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();

		// Awake for each component of an object that has become active in the hierarchy.
		internal static void AwakeTree (GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (var b in g.components.OfType<MonoBehaviour> ().Where (b => !b.awoken).ToList ()) {
				b.awoken = true;
				Call (b, "Awake");
			}
			foreach (var child in g.transform.children.ToList ())
				AwakeTree (child.gameObject);
		}

		// Calls a script's method by name; like the engine, it logs an exception and goes on.
		internal static object Call (Component c, string methodName, params object[] args)
		{
			var m = c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select (a => a.GetType ()).ToArray (), null);
			try {
				return m?.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
				return null;
			}
		}

		internal static GameObject Clone (GameObject source, Transform parent)
		{
			var g = new GameObject (source.name) { tag = source.tag };
			g.SetActive (source.activeSelf);
			g.transform.parent = parent;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.rotation = source.transform.rotation;
			g.transform.localScale = source.transform.localScale;
			foreach (var c in source.components) {
				// A shallow copy: fields that point at objects in the copied hierarchy still point
				// at the originals, unlike Unity, which redirects them to the matching copies.
				var copy = (Component)c.Copy ();
				copy.gameObject = g;
				if (copy is MonoBehaviour b)
					b.awoken = b.started = false;
				g.components.Add (copy);
			}
			foreach (var child in source.transform.children)
				Clone (child.gameObject, g.transform);
			return g;
		}

		internal static void DestroyNow (Object o)
		{
			if (o is Component c) {
				c.gameObject.components.Remove (c);
				c.destroyed = true;
				return;
			}
			var g = (GameObject)o;
			foreach (var child in g.transform.children.ToList ())
				DestroyNow (child.gameObject);
			g.transform.parent = null;
			g.components.ForEach (k => k.destroyed = true);
			g.destroyed = true;
			objects.Remove (g);
		}
	}
}
