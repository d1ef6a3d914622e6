// Stand-in for the Unity engine (not Unity itself): the objects, components, frame loop and coroutines
// that src/ calls, kept plain, and the Host API with which a test or the example plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name; }

		// As in Unity, a destroyed object tests false and equals null.
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object o) { if (o) Host.destroyQueue.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			// The mark goes on the root of the object's hierarchy, so passing a child keeps its
			// whole tree; Unity keeps only root objects and, for a child, just logs a warning.
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Host.Clone(source, map);
			Host.Remap(map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.AwakeAll(copy);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		internal bool InScene { get { return !transform.root.gameObject.asset; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool wake = value && !active;
			active = value;
			// Only Awake runs on waking, and only for scripts not yet awoken; Unity also calls
			// OnEnable on each activation and OnDisable on deactivation, which this stub never
			// does.
			if (wake) Host.AwakeAll(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (InScene && activeInHierarchy && c is MonoBehaviour b) Host.Awake(b);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			return transform.Walk().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		// Calls the named method on each script of this object, as Unity does for contacts and mouse events.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A method that no script has is skipped without a word, where Unity's default
				// options log an error that the message had no receiver.
				if (m != null && !b.destroyed) Host.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public static GameObject Find(string path)
		{
			return Host.SceneObjects().FirstOrDefault(g => g.transform.Path == path || g.transform.Path.EndsWith("/" + path));
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// No list of defined tags is kept, so an undefined tag matches nothing and gives an
			// empty array here, unlike Unity, which throws for a tag that is not defined.
			return Host.SceneObjects().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: changing it calls no OnEnable or OnDisable, as setting Unity's
		/// enabled property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal bool done;
		internal int frame;
	}

	// Position is the parent's position plus localPosition; the parent's rotation and scale are not applied.
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		float angle;

		public Transform parent { get { return parentTransform; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		internal string Path { get { return parentTransform == null ? name : parentTransform.Path + "/" + name; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation { get { return new Quaternion { angle = angle }; } set { angle = value.angle; } }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { angle = value.z; } }
		/// <summary>
		/// Only the z part of eulers is used; Unity turns about all three axes.
		/// </summary>
		public void Rotate(Vector3 eulers) { angle += eulers.z; }
		public void Translate(Vector3 translation) { position += translation; }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) position = world;
		}

		public void SetAsLastSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal IEnumerable<GameObject> Walk()
		{
			yield return gameObject;
			foreach (Transform child in children.ToList())
				foreach (GameObject g in child.Walk()) yield return g;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>
	/// What Unity has no name for: the host lays out objects, registers assets, plays the player and runs frames.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static float now, delta;
		internal static int frame;
		internal static string sceneName = string.Empty, pendingScene;

		/// <summary>Every line the engine and the scripts printed, in order.</summary>
		public static readonly List<string> Output = new List<string>();
		/// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does this.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static Vector2[] Touches = new Vector2[0];
		public static Vector3 MousePosition;
		public static int ScreenWidth = 720, ScreenHeight = 1280;
		public static SystemLanguage Language = SystemLanguage.English;
		public static string Version = "1.0";
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string PrefsFile = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE")
			?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.json");

		public static void Print(string line)
		{
			Console.WriteLine(line);
			Output.Add(line);
		}

		/// <summary>Finds or makes the scene objects along a path of names, under parent when one is given.</summary>
		public static GameObject Obj(string path, GameObject parent = null)
		{
			Transform t = parent?.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = t != null ? t.Find(part)
					: objects.Where(g => !g.destroyed && g.InScene && g.transform.parent == null && g.name == part).Select(g => g.transform).FirstOrDefault();
				if (next == null)
				{
					next = new GameObject(part).transform;
					if (t != null) next.SetParent(t, false);
				}
				t = next;
			}
			return t.gameObject;
		}

		/// <summary>Makes the object at path (see Obj) and adds a script or component to it; set, where given,
		/// fills its fields before Awake, as a scene's saved values are.</summary>
		public static T Add<T>(string path, GameObject parent = null, Action<T> set = null) where T : Component, new()
		{
			GameObject g = Obj(path, parent);
			bool active = g.active;
			g.active = false;
			T c = g.AddComponent<T>();
			set?.Invoke(c);
			g.SetActive(active);
			return c;
		}

		/// <summary>Makes a prefab registered under a Resources path: it is in no scene, so nothing wakes or finds it.</summary>
		public static GameObject Prefab(string resourcePath)
		{
			GameObject g = new GameObject(resourcePath.Substring(resourcePath.LastIndexOf('/') + 1)) { asset = true };
			assets[resourcePath] = g;
			return g;
		}

		public static void Register(string resourcePath, Object asset) { assets[resourcePath] = asset; }

		/// <summary>Runs one frame: pending Starts, Updates, physics, coroutines, destroys, then a requested scene load.</summary>
		public static void Frame()
		{
			float wait = 1f / 60f - ((float)clock.Elapsed.TotalSeconds - now);
			if (wait > 0) Thread.Sleep((int)(wait * 1000));
			float t = (float)clock.Elapsed.TotalSeconds;
			delta = t - now;
			now = t;
			frame++;
			foreach (MonoBehaviour b in Scripts().Where(b => !b.started))
			{
				if (!Live(b)) continue;
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Scripts().Where(b => b.started))
				if (Live(b)) Call(b, "Update");
			// Bodies only fall and move by their velocity, once per frame after Update and with
			// the frame's delta; Unity steps physics at fixed intervals and resolves contacts,
			// neither of which happens here.
			foreach (Rigidbody2D body in SceneObjects().SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
			{
				body.velocity += Physics2D.gravity * body.gravityScale * delta;
				body.transform.position += (Vector3)(body.velocity * delta);
			}
			foreach (Coroutine c in coroutines.Where(c => c.frame < frame).ToList()) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingScene != null) LoadScene();
		}

		public static void Run(float seconds)
		{
			float end = now + seconds;
			while (now < end) Frame();
		}

		/// <summary>Runs frames until the condition holds; false if it still doesn't after the given seconds.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds = 10f)
		{
			float end = now + seconds;
			while (!condition())
			{
				if (now >= end) return false;
				Frame();
			}
			return true;
		}

		/// <summary>Destroys every object and forgets assets, input, settings, output and PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			assets.Clear();
			Output.Clear();
			Errors.Clear();
			SceneManager.Reset();
			sceneName = string.Empty;
			pendingScene = null;
			Touches = new Vector2[0];
			MousePosition = Vector3.zero;
			ScreenWidth = 720;
			ScreenHeight = 1280;
			Language = SystemLanguage.English;
			Version = "1.0";
			Platform = RuntimePlatform.Android;
			Physics2D.gravity = new Vector2(0, -9.81f);
			Advertisements.Advertisement.initialized = false;
			PlayerPrefs.DeleteAll();
			now = (float)clock.Elapsed.TotalSeconds;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(g => !g.destroyed && g.InScene && g.activeInHierarchy).ToList();
		}

		static List<MonoBehaviour> Scripts()
		{
			return SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void AwakeAll(GameObject root)
		{
			foreach (GameObject g in root.transform.Walk().Where(g => g.InScene && g.activeInHierarchy))
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
		}

		static void Call(MonoBehaviour b, string method)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m))
				methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) Call(b, m, null);
		}

		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}

		static void Fail(Exception e)
		{
			Errors.Add(e);
			Print("Exception: " + e);
		}

		// Copies an object with its children and scripts, field by field; references into the copied
		// hierarchy are pointed at the copies, as Unity does.
		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			g.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component copy = c.Copy();
				copy.gameObject = g;
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToList())
				Clone(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		internal static void Remap(Dictionary<Object, Object> map)
		{
			foreach (Component copy in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
				for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(copy) is Object v && map.TryGetValue(v, out Object mapped))
							f.SetValue(copy, mapped);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, frame = frame };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.done) return;
			if (!c.owner) { c.done = true; return; }
			if (c.waitFor != null && !c.waitFor.done) return;
			c.waitFor = null;
			try
			{
				// Only a yielded Coroutine is waited on; any other value, including an IEnumerator
				// that Unity would run as a nested coroutine, just resumes the routine on the next
				// frame.
				if (c.routine.MoveNext()) c.waitFor = c.routine.Current as Coroutine;
				else c.done = true;
			}
			catch (Exception e) { c.done = true; Fail(e); }
		}

		static void DestroyNow(Object o)
		{
			if (o is GameObject g)
			{
				foreach (GameObject x in g.transform.Walk().ToList())
				{
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
					objects.Remove(x);
				}
				g.transform.SetParent(null);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in objects.Where(g => g.InScene && g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			coroutines.RemoveAll(c => !c.owner);
			sceneName = name;
			Print("Scene: " + name);
			SceneManager.Loaded(new Scene { name = name });
		}
	}
}
