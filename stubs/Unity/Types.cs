// Stand-in for the Unity engine (not Unity itself): values, math, time, input, camera, 2D physics,
// rendering, audio, settings, assets and the web request, only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	/// <summary>A turn about z only, which is all that a 2D game uses.</summary>
	public struct Quaternion
	{
		internal float angle;
		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return new Vector3(0, 0, ((angle % 360) + 360) % 360); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// The result can equal min but never max, since NextDouble stays below 1; Unity's float
		/// Range can return max as well.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>Follows the real clock, as the frame loop does.</summary>
	public static class Time
	{
		public static float time { get { return Host.now; } }
		/// <summary>
		/// The same value as time, fixed at the frame's start; Unity's realtimeSinceStartup keeps
		/// counting within a frame and ignores the time scale.
		/// </summary>
		public static float realtimeSinceStartup { get { return Host.now; } }
		public static float deltaTime { get { return Host.delta; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(Convert.ToString(message)); }
	}

	public enum SystemLanguage { English, Japanese, Unknown }
	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static string version { get { return Host.Version; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static void OpenURL(string url) { Host.Print("[OpenURL] " + url); }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
	}

	public static class Input
	{
		public static int touchCount { get { return Host.Touches.Length; } }
		/// <summary>
		/// fingerId is just the index into Host.Touches, so a finger's id shifts when an earlier
		/// touch ends; Unity keeps one id per finger for the life of its touch.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { position = Host.Touches[index], fingerId = index }; }
		public static Vector3 mousePosition { get { return Host.MousePosition; } }
	}

	public enum TouchScreenKeyboardType { Default, NamePhonePad }

	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			Host.Print("[Keyboard] " + type);
			return new TouchScreenKeyboard();
		}
	}

	/// <summary>Orthographic, over Screen.width x Screen.height.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return Host.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / w + 1) / 2 * Screen.width, ((p.y - c.y) / h + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		/// <summary>
		/// Nothing reads this, so bodies never turn by it here, unlike in Unity.
		/// </summary>
		public float angularVelocity;
		/// <summary>
		/// The turn applies at once; Unity's MoveRotation takes effect at the next physics step.
		/// </summary>
		public void MoveRotation(float angle) { transform.rotation = new Quaternion { angle = angle }; }
	}

	public class Collider2D : Behaviour
	{
		/// <summary>
		/// Only CircleCollider2D overrides this, so Raycast never hits a collider of any other kind
		/// in this stub.
		/// </summary>
		internal virtual bool Holds(Vector2 point) { return false; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool Holds(Vector2 point)
		{
			Vector3 s = transform.localScale;
			return Vector2.Distance(transform.position, point) <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	/// <summary>A contact as the host reports it: the other object of the two.</summary>
	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody { get { return gameObject.GetComponent<Rigidbody2D>(); } }
		public Collider2D collider { get { return gameObject.GetComponent<Collider2D>(); } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		// Only the point query that the scripts make: the enabled collider, drawn last, that holds the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = Host.SceneObjects().Reverse().SelectMany(g => g.components.OfType<Collider2D>())
				.FirstOrDefault(c => c.enabled && !c.destroyed && c.Holds(origin));
			return new RaycastHit2D { collider = hit };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }

	/// <summary>Prints what it would play, as the device's speaker.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		public void Play()
		{
			// isPlaying stays true until Stop is called; in Unity it turns false when a clip that
			// doesn't loop ends.
			isPlaying = true;
			Host.Print("[Audio] play " + clip + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			isPlaying = false;
			Host.Print("[Audio] stop " + clip);
		}

		public void PlayOneShot(AudioClip sound) { Host.Print("[Audio] one-shot " + sound); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Host.assets.TryGetValue(path, out Object o) ? o : null;
		}

		// Art that nobody registered comes back as a blank placeholder named after its path.
		public static T Load<T>(string path) where T : Object
		{
			if (Host.assets.TryGetValue(path, out Object o)) return o as T;
			if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(Font) && typeof(T) != typeof(AudioClip)) return null;
			T blank = (T)Activator.CreateInstance(typeof(T));
			blank.name = path;
			Host.assets[path] = blank;
			return blank;
		}
	}

	/// <summary>A typed value per key; Save writes them to Host.PrefsFile, from which the first use reads them.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(Host.PrefsFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Host.PrefsFile)) : new Store();
				return store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Data.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Data.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; }
		public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; }
		public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; }
		public static void DeleteAll() { store = new Store(); }

		/// <summary>
		/// Nothing reaches the file except through this call; Unity also writes PlayerPrefs when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PrefsFile)));
			File.WriteAllText(Host.PrefsFile, JsonSerializer.Serialize(Data));
		}

		static void Remove(string key)
		{
			Data.Ints.Remove(key);
			Data.Floats.Remove(key);
			Data.Strings.Remove(key);
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>Posts its form for real, without blocking the frame.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string failure, body = string.Empty;

		public WWW(string url, WWWForm form) { System.Threading.Tasks.Task.Run(() => Send(url, form)); }

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public string text { get { return done ? body : string.Empty; } }

		async System.Threading.Tasks.Task Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		/// <summary>Raised once a scene has loaded, so that the host can lay out its objects.</summary>
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName.Substring(sceneName.LastIndexOf('/') + 1); }
		public static Scene GetActiveScene() { return new Scene { name = Host.sceneName }; }
		internal static void Loaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
		internal static void Reset() { sceneLoaded = null; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour { }

	public class InputField : Behaviour
	{
		public string text = string.Empty;
		/// <summary>
		/// Does nothing in this stub; Unity focuses the field and, on a phone, opens the keyboard.
		/// </summary>
		public void ActivateInputField() { }
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition = 1f;
	}
}

namespace UnityEngine.EventSystems
{
	// MultiTouch names this namespace in a using and calls nothing from it.
	internal static class Namespace { }
}
