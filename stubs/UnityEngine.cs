// A plain stand-in for the Unity engine, so that the game's scripts build and run without it. It
// keeps a scene of GameObjects in memory and has only the engine calls the scripts make, plus what
// the host (example/) needs to build a scene and feed input. It renders nothing and keeps no frame
// time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Copies the original's GameObject with its components and children, as a new root of
		/// the scene, and returns the same kind of component on the copy.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Component {
			GameObject myCopy = original.gameObject.Copy (null);
			myCopy.transform.localPosition = position;
			return (T) myCopy.GetComponent (original.GetType ());
		}

		public static void Destroy (GameObject obj) {
			obj.transform.Siblings.Remove (obj.transform);
		}

		/// <summary>
		/// The components of type T on every object active in the hierarchy, in scene order.
		/// </summary>
		public static T[] FindObjectsOfType<T> () {
			List<T> myList = new List<T> ();
			foreach (Transform t in Transform.roots.ToArray ())
				t.Collect (myList);
			return myList.ToArray ();
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			AddComponent<RectTransform> ();
			Transform.roots.Add (transform);
		}

		public Transform transform { get { return (Transform) components [0]; } }

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component {
			return (T) AddComponent (typeof(T));
		}

		public Component AddComponent (Type type) {
			Component myComponent = (Component) Activator.CreateInstance (type);
			myComponent.gameObject = this;
			components.Add (myComponent);
			return myComponent;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault (type.IsInstanceOfType);
		}

		/// <summary>
		/// An object of that name that is active in the hierarchy, or null.
		/// </summary>
		public static GameObject Find (string name) {
			Transform myFound = FindObjectsOfType<Transform> ().FirstOrDefault (t => t.name == name);
			return myFound == null ? null : myFound.gameObject;
		}

		internal GameObject Copy (Transform parent) {
			GameObject myCopy = (GameObject) MemberwiseClone ();
			myCopy.components = components.Select (c => c.CopyTo (myCopy)).ToList ();
			myCopy.transform.SetParent (parent, false);
			foreach (Transform child in transform.children)
				child.gameObject.Copy (myCopy.transform);
			return myCopy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (Type type) {
			return gameObject.GetComponent (type);
		}

		internal Component CopyTo (GameObject owner) {
			Component myCopy = (Component) MemberwiseClone ();
			myCopy.gameObject = owner;
			myCopy.Renew ();
			return myCopy;
		}

		/// <summary>
		/// Gives a copy its own lists and events in place of the original's.
		/// </summary>
		protected virtual void Renew () {
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Runs the routine through at once; nothing it yields waits.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			while (routine.MoveNext ()) {
			}
		}
	}

	public class Transform : Component {
		public static List<Transform> roots = new List<Transform> ();
		internal List<Transform> children = new List<Transform> ();
		Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
		}

		internal List<Transform> Siblings { get { return parent == null ? roots : parent.children; } }

		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 myPos = position;
			Siblings.Remove (this);
			parent = p;
			Siblings.Add (this);
			if (worldPositionStays)
				localPosition = myPos - (p == null ? new Vector3 () : p.position);
		}

		public void SetAsLastSibling () {
			SetParent (parent, false);
		}

		public Transform Find (string n) {
			return children.FirstOrDefault (c => c.name == n);
		}

		public void Translate (float x, float y, float z) {
			localPosition = localPosition + new Vector3 (x, y, z);
		}

		internal void Collect<T> (List<T> found) {
			if (!gameObject.activeSelf)
				return;
			found.AddRange (gameObject.GetComponents<T> ());
			foreach (Transform child in children.ToArray ())
				child.Collect (found);
		}

		protected override void Renew () {
			children = new List<Transform> ();
			parent = null;
		}
	}

	/// <summary>
	/// The anchors are kept but not laid out: anchoredPosition is the local position, and the rect
	/// is centred on it.
	/// </summary>
	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchorMin;
		public Vector2 anchorMax;

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Rect rect {
			get { return new Rect (-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
		}

		public void GetWorldCorners (Vector3[] corners) {
			Rect r = rect;
			corners [0] = position + new Vector3 (r.x, r.y, 0f);
			corners [1] = position + new Vector3 (r.x, r.y + r.height, 0f);
			corners [2] = position + new Vector3 (r.x + r.width, r.y + r.height, 0f);
			corners [3] = position + new Vector3 (r.x + r.width, r.y, 0f);
		}
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (); } }

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0f);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) {
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	/// <summary>
	/// Kept in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		static Dictionary<string, string> strings = new Dictionary<string, string> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return ints.TryGetValue (key, out int v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			return strings.TryGetValue (key, out string v) ? v : defaultValue;
		}

		public static void SetString (string key, string value) {
			strings [key] = value;
		}

		public static void DeleteAll () {
			ints.Clear ();
			strings.Clear ();
		}
	}

	public enum RuntimePlatform { Android }

	/// <summary>
	/// Prints what it is asked. A scene asked for is left in requestedLevel for the host to load.
	/// </summary>
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName;
		public static string requestedLevel;

		public static void LoadLevel (int index) {
			LoadLevel (index.ToString ());
		}

		public static void LoadLevel (string name) {
			Console.WriteLine ("LoadLevel " + name);
			requestedLevel = name;
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit () {
			Console.WriteLine ("Quit");
		}
	}

	public static class Screen {
		public static bool fullScreen = true;
	}

	public static class Time {
		/// <summary>
		/// A fixed step: the host plays frames as fast as they come.
		/// </summary>
		public static float deltaTime = 0.1f;
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// What the host sets for the next frame.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;
		public static KeyCode keyDown;

		public static bool GetKeyDown (KeyCode key) {
			return keyDown == key;
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseButtonDown;
		}
	}

	/// <summary>
	/// Screen and world share one space.
	/// </summary>
	public class Camera {
		public static Camera main = new Camera ();

		public Vector3 ScreenToWorldPoint (Vector3 point) {
			return point;
		}
	}

	public class Collider2D : Component {
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D {
		/// <summary>
		/// The last active collider, in scene order, whose object's rect holds the point.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			RaycastHit2D myHit = new RaycastHit2D ();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D> ()) {
				RectTransform t = (RectTransform) c.transform;
				if (t.rect.Contains (origin - (Vector2) t.position))
					myHit.collider = c;
			}
			return myHit;
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("PlayOneShot " + clip.name);
		}
	}

	public class WaitForSeconds {
		public WaitForSeconds (float seconds) {
		}
	}

	/// <summary>
	/// A real HTTP GET, done when it is made.
	/// </summary>
	public class WWW {
		public string text;
		public string error;

		public WWW (string url) {
			try {
				using (System.Net.Http.HttpClient myClient = new System.Net.Http.HttpClient ())
					text = myClient.GetStringAsync (url).Result;
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}
}
