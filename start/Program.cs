// The start: plays the host's part that Unity plays on a phone. It lays out the objects of the
// Initialize scene that its scripts look up, runs the frame loop, and ends once Title has opened.
// Argument: the game server's address (default the stand-in's on port 8085), which Main.URL is pointed at.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	static int Main(string[] args)
	{
		global::Main.URL = args.Length > 0 ? args[0] : "http://127.0.0.1:8085/";
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name != "Initialize") return;
			Host.Add<Camera>("Main Camera").tag = "MainCamera";
			Host.Obj("Canvas");
			Host.Obj("WaitBar").transform.localScale = new Vector3(100, 4, 1);
			Host.Add<Text>("TextInitialize").text = "Loading...";
			global::Main main = Host.Add<global::Main>("Main Script");
			for (int i = 0; i < 14; i++) main.audioClip.Add(new AudioClip { name = "sound" + i });
			main.gameObject.AddComponent<ShareController>();
			Host.Add<CameraControl>("Main Camera");
			Host.Add<Initialize>("Initialize");
		};
		SceneManager.LoadScene("Scenes/Initialize");
		bool opened = Host.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 10f);
		Host.Print(opened ? "Title opened." : "Title did not open.");
		return opened ? 0 : 1;
	}
}
