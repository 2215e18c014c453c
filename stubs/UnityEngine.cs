// Stand-in for the Unity engine (not Unity's code): the objects, components, player loop, time,
// saved prefs, scene loads, input and UI types that the game's scripts, the example and the tests
// call, working in memory. Unity_Host is not Unity API: it runs frames and presses keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity's == treats a destroyed object as null.
		public static bool operator == (Object a, Object b)
		{
			if (a is null || a.destroyed)
				return b is null || b.destroyed;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => base.Equals (o);
		public override int GetHashCode () => base.GetHashCode ();
		public override string ToString () => name;

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object> ();
			// Only a GameObject can be copied here: a component original fails the cast, where
			// Unity clones the component's GameObject.
			GameObject copy = Copy ((GameObject)(Object)original, null, map);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// A field pointing inside the original points at the copy's own.
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object v && map.TryGetValue (v, out Object own))
							f.SetValue (c, own);
			Unity_Host.Wake ();
			return (T)(Object)copy;
		}

		static GameObject Copy (GameObject o, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (o.name) { tag = o.tag, active = o.active };
			map [o] = copy;
			map [o.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = o.transform.localPosition;
			copy.transform.rotation = o.transform.rotation;
			foreach (Component c in o.components) {
				// A shallow copy, so a list or array field stays shared with the original, where
				// Unity gives the clone its own serialized copy.
				var n = (Component)c.MemberwiseClone ();
				map [c] = n;
				copy.components.Add (n);
			}
			foreach (Transform child in o.transform.children)
				Copy (child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Destruction is immediate, where Unity waits for the end of the frame; a component passed
		/// here fails the cast, where Unity removes just that component.
		/// </summary>
		public static void Destroy (Object obj, float t = 0)
		{
			var g = (GameObject)obj;
			if (t > 0) {
				Unity_Host.After (t, g, () => Destroy (g));
				return;
			}
			g.destroyed = true;
			g.components.ForEach (c => c.destroyed = true);
			Unity_Host.Scene.Remove (g);
			foreach (Transform child in g.transform.children)
				Destroy (child.gameObject);
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			return Unity_Host.Active ()
				.SelectMany<GameObject, Object> (g => type == typeof (GameObject) ? new Object[] { g } : g.components.Where (type.IsInstanceOfType))
				.ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Object => (T)FindObjectsOfType (typeof (T)).FirstOrDefault ();

		/// <summary>
		/// A component passed here fails the cast, where Unity keeps the component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) => Unity_Host.Kept.Add ((GameObject)target);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Unity_Host.Scene.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public T GetComponent<T> () => GetComponents<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		/// <summary>
		/// Awake waits for the host's next Wake, where Unity calls it inside AddComponent on an
		/// active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			components.Add (c);
			return c;
		}

		/// <summary>
		/// A name no component has is skipped silently, where Unity by default logs an error.
		/// </summary>
		public void SendMessage (string methodName) => components.ForEach (c => Unity_Host.Call (c, methodName));
		public static GameObject Find (string name) => Unity_Host.Active ().FirstOrDefault (g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Unity_Host.Active ().Where (g => g.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) => Unity_Host.Step (this, routine);
		public void StopCoroutine (IEnumerator routine) => Unity_Host.Timers.RemoveAll (t => t.Routine == routine);
		public void Invoke (string methodName, float time) => Unity_Host.After (time, this, () => Unity_Host.Call (this, methodName));
		public static void print (object message) => Debug.Log (message);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation;
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform> ();

		// A child's position follows its parent's.
		public Vector3 position {
			// Positions just add: a parent's rotation and scale are ignored, unlike Unity.
			get => parent_ == null ? localPosition : parent_.position + localPosition;
			set => localPosition = parent_ == null ? value : value - parent_.position;
		}

		public Transform parent {
			get => parent_;
			set {
				Vector3 p = position;
				parent_?.children.Remove (this);
				parent_ = value;
				value?.children.Add (this);
				position = p;
			}
		}

		public Transform GetChild (int index) => children [index];

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			rotation = Quaternion.Euler (-MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)) * 57.29578f, MathF.Atan2 (d.x, d.z) * 57.29578f, 0);
		}
	}

	public record struct Vector3 (float x, float y, float z)
	{
		public static readonly Vector3 up = new Vector3 (0, 1, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static float Distance (Vector3 a, Vector3 b) => MathF.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance (current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}

		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	// Held as Euler angles in degrees.
	public record struct Quaternion (Vector3 eulerAngles)
	{
		public static Quaternion identity => default;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (new Vector3 (x, y, z));
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> Saved = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue = 0) => Saved.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat (string key, float defaultValue = 0) => Saved.TryGetValue (key, out object v) && v is float f ? f : defaultValue;
		public static string GetString (string key, string defaultValue = "") => Saved.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt (string key, int value) => Saved [key] = value;
		public static void SetFloat (string key, float value) => Saved [key] = value;
		public static void SetString (string key, string value) => Saved [key] = value;
		public static void DeleteAll () => Saved.Clear ();
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		// The scene's objects go, except those kept across loads, and the host's builder makes scene n.
		public static void LoadLevel (int index)
		{
			// The old scene goes and the new one is built inside this call, where Unity completes
			// a load in the next frame.
			foreach (GameObject root in Unity_Host.Scene.Where (g => g.transform.parent == null).Except (Unity_Host.Kept).ToList ())
				Object.Destroy (root);
			loadedLevel = index;
			Unity_Host.Scene_Builder (index);
			Unity_Host.Wake ();
		}
	}

	public static class Random
	{
		static readonly System.Random Generator = new System.Random ();
		public static int Range (int min, int max) => Generator.Next (min, max);
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		internal static KeyCode Pressed;
		public static bool GetKeyDown (KeyCode key) => key == Pressed;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class HideInInspector : Attribute
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// No sound plays and isPlaying stays true, where Unity's turns false when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) => Bools [name] = value;
	}

	public class Collider : Behaviour
	{
	}

	/// <summary>Not Unity API: runs Unity's player loop for the example and the tests.</summary>
	public static class Unity_Host
	{
		internal record Timer (float Due, Object Owner, IEnumerator Routine, Action Act);
		internal static readonly List<GameObject> Scene = new List<GameObject> ();
		internal static readonly List<GameObject> Kept = new List<GameObject> ();
		internal static readonly List<Timer> Timers = new List<Timer> ();
		public static Action<int> Scene_Builder;

		// A prefab: out of the scene, copied by Instantiate.
		public static void Make_Prefab (GameObject prefab)
		{
			Scene.Remove (prefab);
			foreach (Transform child in prefab.transform.children)
				Make_Prefab (child.gameObject);
		}

		public static void Press (KeyCode key) => Input.Pressed = key;

		// Start, Update, then what is due on scaled time.
		public static void Run_Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Wake ();
			foreach (MonoBehaviour m in Live ())
				if (!m.started && m.enabled) {
					m.started = true;
					Call (m, "Start");
				}
			foreach (MonoBehaviour m in Live ())
				if (m.started && m.enabled && m.gameObject.activeInHierarchy)
					Call (m, "Update");
			foreach (Timer t in Timers.Where (t => t.Due <= Time.time).ToList ())
				if (Timers.Remove (t) && t.Owner != null)
					t.Act ();
			Input.Pressed = KeyCode.None;
		}

		internal static IEnumerable<GameObject> Active () => Scene.Where (g => g.activeInHierarchy);
		static List<MonoBehaviour> Live () => Active ().SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();

		// Awake and OnEnable for new components of active objects.
		internal static void Wake ()
		{
			foreach (MonoBehaviour m in Live ())
				if (!m.awoken) {
					m.awoken = true;
					Call (m, "Awake");
					Call (m, "OnEnable");
				}
		}

		// Act runs after seconds of scaled time, unless its owner is destroyed first.
		internal static void After (float seconds, Object owner, Action act, IEnumerator routine = null) => Timers.Add (new Timer (Time.time + seconds, owner, routine, act));

		// Runs a coroutine to its next yield, then waits on scaled time.
		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ())
				After (routine.Current is WaitForSeconds w ? w.seconds : 0, owner, () => Step (owner, routine), routine);
		}

		internal static void Call (object target, string methodName)
		{
			target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
				?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}
}
