// The host's part for the tests: a fresh engine, fresh script statics and a fresh server stand-in for
// each test; scenes are laid out, as far as their scripts look objects up, when a script loads them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract partial class GameTest : IDisposable
{
	protected readonly GameServer Server = new GameServer().Start();
	protected readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

	// The scripts' static fields as the program starts, put back before each test.
	static readonly Dictionary<FieldInfo, object> Statics = typeof(Main).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));

	protected GameTest()
	{
		Host.PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
		Host.Reset();
		foreach (KeyValuePair<FieldInfo, object> field in Statics) field.Key.SetValue(null, field.Value);
		Main.URL = Server.Url;
		SceneManager.sceneLoaded += (scene, mode) => { if (Scenes.TryGetValue(scene.name, out Action layout)) layout(); };
	}

	public void Dispose()
	{
		Server.Stop();
		CultureInfo.CurrentCulture = Culture;
	}

	static readonly CultureInfo Culture = CultureInfo.CurrentCulture;

	/// <summary>A device whose language writes decimals with a comma.</summary>
	protected static void CommaLocale() { CultureInfo.CurrentCulture = new CultureInfo("fr-FR"); }

	/// <summary>Points Main.URL at a server that answers the next post with the text given.</summary>
	protected static void Answering(string reply)
	{
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		Main.URL = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		System.Net.HttpListener listener = new System.Net.HttpListener();
		listener.Prefixes.Add(Main.URL);
		listener.Start();
		System.Threading.Tasks.Task.Run(async () =>
		{
			System.Net.HttpListenerContext context = await listener.GetContextAsync();
			context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(reply));
			context.Response.Close();
			listener.Close();
		});
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	protected void Load(string scene)
	{
		SceneManager.LoadScene("Scenes/" + scene);
		Host.Frame();
		Host.Frame();
	}

	protected static int Count(string line) { return Host.Output.Count(l => l == line); }

	protected static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

	/// <summary>Posts a form to the server stand-in, as a script would.</summary>
	protected string Post(params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
			return client.PostAsync(Server.Url, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Publishes a stage of a block and two balls, as the editor would.</summary>
	protected void Publish(string user, string version = "1.0", string name = "")
	{
		Post("PRG", "SaveStage", "DATA", user + "," + version + "," + name + ",\nBallA,-10.5,10,10,0,0,\nBallB,10,10,10,0,0,\nBlock,0,0,10,0,0,\n");
	}

	protected static GameObject Obj(string path, GameObject parent = null) { return Host.Obj(path, parent); }
	protected static T Add<T>(string path, GameObject parent = null, Action<T> set = null) where T : Component, new() { return Host.Add(path, parent, set); }

	/// <summary>A prefab of one sprite with the given script, such as the fades.</summary>
	protected static T SpritePrefab<T>(string path) where T : Component, new()
	{
		GameObject g = Host.Prefab(path);
		g.AddComponent<SpriteRenderer>();
		return g.AddComponent<T>();
	}

	/// <summary>The Initialize scene, as the example lays it out.</summary>
	protected static Main LayoutInitialize()
	{
		Host.Add<Camera>("Main Camera").tag = "MainCamera";
		Host.Obj("Canvas");
		Host.Obj("WaitBar");
		Host.Add<Text>("TextInitialize");
		Main main = Host.Add<Main>("Main Script");
		for (int i = 0; i < 14; i++) main.audioClip.Add(new AudioClip { name = "sound" + i });
		main.gameObject.AddComponent<ShareController>();
		Host.Add<CameraControl>("Main Camera");
		Host.Add<Initialize>("Initialize");
		return main;
	}
}
