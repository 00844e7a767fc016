// Stand-in for the Unity engine (UnityEngine), which is not rebuilt: only the members that the
// scripts call, and Engine, the loop that a host program drives in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		/// <summary>
		/// Here only an exact zero length gives zero; Unity's normalized also returns zero for
		/// lengths up to 1e-5.
		/// </summary>
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// A rotation, held here as its Euler angles in degrees.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class HideInInspector : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only the bool conversion sees destruction. The == operator is not overloaded, so a
		/// destroyed object still compares unequal to null, unlike in Unity.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original)
		{
			Transform t = Root(original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Root(original).Clone(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Load(copy);
			return original is Component c ? copy.components[Root(original).components.IndexOf(c)] : copy;
		}

		static GameObject Root(Object original) { return original as GameObject ?? ((Component)original).gameObject; }

		public static void Destroy(Object o)
		{
			// Destruction happens at once here: the component or object leaves the scene
			// immediately. Unity defers it to the end of the frame.
			if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			if (!(o is GameObject g)) return;
			g.destroyed = true;
			g.transform.parent = null;
			Engine.scene.Remove(g);
			g.components.ForEach(k => k.destroyed = true);
			foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.scene.Where(g => g.active).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.active && g.name == name); }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { active = active };
			copy.components = components.Select(c => c.Copy(copy)).ToList();
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
			return copy;
		}

		// Calls the method on each component that has it; one that returns IEnumerator starts as a coroutine.
		internal bool Call(string method, object arg)
		{
			bool found = false;
			foreach (Component c in components.ToArray()) found |= Engine.Call(c, method, arg);
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(t => t.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string method, object arg = null) { Send("SendMessage", method, arg, new[] { gameObject }); }

		public void SendMessageUpwards(string method, object arg = null)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
			Send("SendMessageUpwards", method, arg, chain);
		}

		public void BroadcastMessage(string method, object arg = null)
		{
			Send("BroadcastMessage", method, arg, GetComponentsInChildren<Transform>().Select(t => t.gameObject));
		}

		static void Send(string kind, string method, object arg, IEnumerable<GameObject> targets)
		{
			bool found = false;
			foreach (GameObject g in targets.ToArray()) found |= g.Call(method, arg);
			if (!found) Debug.Log(kind + " " + method + " has no receiver!");
		}

		internal Component Copy(GameObject owner)
		{
			// MemberwiseClone makes the original and the copy share array and list fields. Unity's
			// Instantiate gives the copy its own serialized arrays and lists.
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation.eulerAngles = value; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// position stays a plain world value here: reparenting does not move it, and
				// children do not follow their parent, unlike in Unity's hierarchy.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string name in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.gameObject.name == name)) == null) return null;
			return t;
		}
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		// null waits a frame, WaitForSeconds game time, a Coroutine its end; a WWW is done at once.
		internal void Step()
		{
			if (wait is Coroutine c && !c.done || wait is WaitForSeconds && Time.time < resumeAt) return;
			if (!routine.MoveNext()) { done = true; return; }
			wait = routine.Current;
			if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue;
		public Material(Shader shader) { this.shader = shader; renderQueue = shader.renderQueue; }
		public Material(Material source) { name = source.name; shader = source.shader; renderQueue = source.renderQueue; }
	}

	public class Shader : Object
	{
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material own;

		// The renderer's own copy of its shared material, made on first use.
		public Material material
		{
			// The copy keeps the shared material's name, where Unity appends (Instance) to the
			// instance's name.
			get { return own ?? (own = new Material(sharedMaterial)); }
			set { own = value; }
		}
	}

	public class Camera : Component
	{
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component { }
	public class Rigidbody : Component { }
	public class Collider : Component { }

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight;
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { Debug.Log("Gizmos: icon " + name + " at " + center); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { None, Z }

	public static class Input
	{
		internal static KeyCode pressed;
		public static bool GetKeyDown(KeyCode key) { return key == pressed; }
	}

	public static class Application
	{
		public static int targetFrameRate, loadedLevel;
		public static string loadedLevelName = string.Empty;
		// What LoadLevel asked for (a name or an index): the host loads it.
		public static object levelToLoad;
		/// <summary>
		/// Both overloads only record and log the request: nothing loads and loadedLevel stays the
		/// same. Unity loads the level itself.
		/// </summary>
		public static void LoadLevel(string name) { levelToLoad = name; Debug.Log("LoadLevel " + name); }
		public static void LoadLevel(int index) { levelToLoad = index; Debug.Log("LoadLevel " + index); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	}

	// Answers at once from the folder that the environment variable WWW_ROOT names:
	// scheme://host/path?query reads $WWW_ROOT/host/path?query where that file exists, else $WWW_ROOT/host/path.
	public class WWW
	{
		public string text = string.Empty, error;
		public bool isDone = true;

		public WWW(string url)
		{
			string root = Environment.GetEnvironmentVariable("WWW_ROOT");
			if (root == null) { error = "Could not resolve host: no network"; return; }
			string rest = url.Substring(url.IndexOf("://") + 3);
			string file = Path.Combine(root, Uri.UnescapeDataString(rest));
			if (!File.Exists(file)) file = Path.Combine(root, Uri.UnescapeDataString(rest.Split('?')[0]));
			if (File.Exists(file)) text = File.ReadAllText(file);
			else error = "404 Not Found";
		}
	}

	// The engine's part, driven by the host: load a scene, run frames, send the application's messages.
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Takes an object and its children out of the scene: a prefab, to be instantiated.
		public static GameObject Prefab(GameObject prefab)
		{
			scene.Remove(prefab);
			foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
			return prefab;
		}

		// Awake on each active object of the scene (or of one object and its children) not yet awake.
		public static void Load(GameObject root = null)
		{
			IEnumerable<GameObject> objects = root == null ? scene : root.transform.GetComponentsInChildren<Transform>().Select(t => t.gameObject);
			foreach (Component c in Behaviours(objects)) if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
		}

		// Start on those not started yet, Update on each, then the coroutines go on.
		public static void Frame(float seconds = 0.1f, KeyCode key = KeyCode.None)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			Input.pressed = key;
			foreach (Component c in Behaviours(scene)) if (c && !c.started) { c.started = true; Call(c, "Start", null); }
			foreach (Component c in Behaviours(scene)) if (c) Call(c, "Update", null);
			foreach (Coroutine r in coroutines.ToArray()) if (r.frame < Time.frameCount && r.owner) r.Step();
			coroutines.RemoveAll(r => r.done || !r.owner);
			Input.pressed = KeyCode.None;
		}

		// Sends a message such as OnApplicationPause or OnDrawGizmos to every object of the scene.
		public static void SendToAll(string method, object arg = null)
		{
			foreach (GameObject g in scene.ToArray()) g.Call(method, arg);
		}

		// Unloads the scene: its objects are destroyed and their coroutines end.
		public static void Clear()
		{
			foreach (GameObject g in scene.ToArray()) Object.Destroy(g);
			coroutines.Clear();
		}

		static Component[] Behaviours(IEnumerable<GameObject> objects)
		{
			return objects.Where(g => g.active).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine r = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
			coroutines.Add(r);
			r.Step();
			return r;
		}

		internal static bool Call(Component c, string method, object arg)
		{
			MethodInfo m = c.GetType().GetMethod(method, Any);
			if (m == null) return false;
			object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			return true;
		}
	}
}
