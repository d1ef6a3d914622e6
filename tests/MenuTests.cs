// Title screen, episode menu, player name, stage select.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests set Main statics and PlayerPrefs before Load, so the values are in place when the scene's
/// scripts start.
/// </summary>
public class MenuTests : GameTest
{
	void LayoutTitle()
	{
		Add<Camera>("Main Camera").tag = "MainCamera";
		SpritePrefab<FadeIn>("Prefabs/FadeIn");
		foreach (string name in new[] { "BallA", "BallB" })
		{
			GameObject ball = Obj(name);
			ball.transform.position = new Vector3(name == "BallA" ? -10 : 10, 0, 0);
			ball.AddComponent<Rigidbody2D>();
			// The eye and mouth parts are made on paths under each ball, so later lookups such as
			// BallA/FaceControl/EyeBlack find them.
			foreach (string part in new[] { "FaceControl/Mouth", "FaceControl/EyeBlack/EyeBL", "FaceControl/EyeBlack/EyeBR" }) Add<SpriteRenderer>(part, ball);
			ball.AddComponent<Ball>();
			ball.AddComponent<BallTitle>();
			ball.AddComponent<BallEye>();
		}
		GameObject title = Obj("Title1");
		title.transform.position = new Vector3(30, 50, 0);
		title.AddComponent<SpriteRenderer>();
		title.AddComponent<Title>();
		Add<Title_JP>("TitleJP");
		Add<Image>("ButtonSound");
		// Both calls use the path ButtonSound, and the sound test reads the Image and the
		// ButtonSound from that one object; the sprites are named on and off so the test can see
		// which one the Image shows.
		Add<ButtonSound>("ButtonSound", null, b => { b._on = new Sprite { name = "on" }; b._off = new Sprite { name = "off" }; });
		Add<ButtonReel>("ButtonReel");
		Add<ButtonTitle>("ButtonStart");
		// ButtonStart waits 0.1 and ButtonReel 0.8, yet both are expected at scale 1.14 after 1.7
		// seconds of play.
		Add<ButtonAnimation>("ButtonStart", null, b => b.DELAY = 0.1f);
		Add<ButtonAnimation>("ButtonReel", null, b => b.DELAY = 0.8f);
		Add<Text>("Credits").text = "Version";
		Add<Credits>("Credits");
		Add<SpriteRenderer>("Finger/Image");
		Add<TutorialCircle>("Finger");
		Add<AdMob>("AdMob");
	}

	[Fact]
	public void TitleSlidesInThrowsTheBallsAndOpensGroup()
	{
		Main.UserID = "abc123";
		Scenes["Title"] = LayoutTitle;
		Load("Title");
		// At 0.3 seconds the eye is expected one unit right of its ball, to two decimals, with
		// TitleJP already gone and Finger below y 9999.
		Host.Run(0.3f);
		GameObject ballA = GameObject.Find("BallA");
		Assert.Equal(ballA.transform.position.x + 1, GameObject.Find("BallA/FaceControl/EyeBlack").transform.position.x, 2);
		Assert.Null(GameObject.Find("TitleJP"));
		Assert.True(GameObject.Find("Finger").transform.position.y < 9999);
		Host.Run(1.4f);
		Assert.Equal(30f, GameObject.Find("Title1").transform.position.x, 1);
		Assert.Equal(1.14f, GameObject.Find("ButtonStart").transform.localScale.x, 2);
		Assert.Equal(1.14f, GameObject.Find("ButtonReel").transform.localScale.x, 2);
		Rigidbody2D body = ballA.GetComponent<Rigidbody2D>();
		Assert.Equal(14f, body.gravityScale);
		// RunUntil gives up after 2 seconds; with gravity scale 14 the ball must be moving up at
		// 60 or faster by then.
		Assert.True(Host.RunUntil(() => body.velocity.y >= 60f, 2f), "the ball bounces back up from the floor");
		Assert.True(ballA.transform.position.y >= -30.5f);
		// The layout's "Version" text is expected back followed by the version and the UserID set
		// at the start.
		Assert.Equal("Version 1.0     User ID:abc123", Find<Text>("Credits").text);
		Assert.Equal(1, Count("[Audio] play music (loop)"));

		Find<ButtonReel>("ButtonReel").OnClick();
		Assert.Contains("[OpenURL] http://www.gamemaker.example/", Host.Output);
		// After this reload the log still holds a single banner load line, so reloading Title does
		// not request a second banner.
		Load("Title");
		Host.Run(0.2f);
		Assert.Equal(1, Count("[AdMob] banner load YOUR_ADMOB_BANNER_UNIT_ID"));
		Find<ButtonTitle>("ButtonStart").OnClick();
		// A frame runs before Scene is read, as after each click below that changes scene.
		Host.Frame();
		Assert.Equal("Group", Scene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutesAndStoresSound()
	{
		Scenes["Title"] = LayoutTitle;
		Load("Title");
		ButtonSound sound = Find<ButtonSound>("ButtonSound");
		Image image = Find<Image>("ButtonSound");
		Assert.Equal("on", image.sprite.name);
		Host.Run(0.3f);
		// SOUND 1 is the muted state: the off sprite shows and the music stops.
		sound.OnClick();
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal("off", image.sprite.name);
		Assert.Contains("[Audio] stop music", Host.Output);
		// While muted, 0.3 more seconds log no second music start; unmuting stores 0 and starts it
		// again, bringing the count to 2.
		Host.Run(0.3f);
		Assert.Equal(1, Count("[Audio] play music (loop)"));
		sound.OnClick();
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal("on", image.sprite.name);
		Assert.Equal(2, Count("[Audio] play music (loop)"));
	}

	/// <summary>
	/// Six episode buttons: 001 to 005 with GROUP 1 to 5, and USER with GROUP 100.
	/// </summary>
	void LayoutGroup()
	{
		foreach ((string name, int group) in new[] { ("001", 1), ("002", 2), ("003", 3), ("004", 4), ("005", 5), ("USER", 100) })
		{
			GameObject button = Obj("ButtonGroup_" + name);
			button.AddComponent<Image>();
			foreach (string child in new[] { "Lock", "Unlock/ImageNew", "UnlockComp", "AddHeart" }) Obj(child, button);
			Add<Text>("TextNumber", button);
			Add<Text>("TextGroup", button);
			button.AddComponent<ButtonGroup>().GROUP = group;
		}
		Add<Text>("ButtonGroup_Editor/TextGroup");
		Add<EditButtons>("ButtonGroup_Editor");
		Add<GroupManager>("GroupManager");
		Add<ButtonBack>("ButtonBack");
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this tells whether the object at the path is
	/// active.
	/// </summary>
	static bool Active(string path) { return GameObject.Find(path) != null; }

	[Fact]
	public void EpisodeMenuLocksUnlocksCountsAndOpensTheChosenGroup()
	{
		// Group 1 is complete, group 2 has 3 clears and no unlock animation yet, group 3 has none,
		// and the user group stores USER_STAGES 1.
		PlayerPrefs.SetInt("Complete/Group_001", 1);
		PlayerPrefs.SetInt("Group_001/CLEAR", 40);
		PlayerPrefs.SetInt("Group_002/CLEAR", 3);
		PlayerPrefs.SetInt("USER_STAGES", 1);
		PlayerPrefs.SetInt("Group_100/STAGE_1", 1);
		// Three published stages give the server a count of 3 against the stored 1.
		for (int i = 0; i < 3; i++) Publish("user" + i);
		Scenes["Group"] = LayoutGroup;
		Load("Group");
		Assert.True(Active("ButtonGroup_001/UnlockComp") && !Active("ButtonGroup_001/Unlock") && !Active("ButtonGroup_001/Lock"));
		Assert.Equal("40/40", Find<Text>("ButtonGroup_001/TextNumber").text);
		Assert.True(Active("ButtonGroup_002/Unlock/ImageNew") && !Active("ButtonGroup_002/Lock"));
		Assert.Equal("3/40", Find<Text>("ButtonGroup_002/TextNumber").text);
		// Showing group 2 unlocked records it in UNLOCK_ANIMATION.
		Assert.Equal(1, PlayerPrefs.GetInt("Group_002/UNLOCK_ANIMATION"));
		Assert.True(Active("ButtonGroup_003/Lock") && !Active("ButtonGroup_003/Unlock"));
		Assert.False(Find<Image>("ButtonGroup_003").enabled);
		Assert.Equal("0/1", Find<Text>("ButtonGroup_USER/TextNumber").text);

		// The user count moves from 0/1 to 1/2 and then 1/3, each step within 3 seconds, and ends
		// stored as 3.
		Assert.True(Host.RunUntil(() => Find<Text>("ButtonGroup_USER/TextNumber").text == "1/2", 3f));
		Assert.True(Host.RunUntil(() => Find<Text>("ButtonGroup_USER/TextNumber").text == "1/3", 3f));
		Assert.Equal(3, PlayerPrefs.GetInt("USER_STAGES"));

		// Locked group 3 does not leave Group; group 2 opens Select with GroupStr Group_002.
		Find<ButtonGroup>("ButtonGroup_003").OnClick();
		Host.Frame();
		Assert.Equal("Group", Scene);
		Find<ButtonGroup>("ButtonGroup_002").OnClick();
		Host.Frame();
		Assert.Equal("Select", Scene);
		Assert.Equal("Group_002", Main.GroupStr);
		// Group is reloaded before each further click, since the last one left the scene.
		Load("Group");
		Find<ButtonGroup>("ButtonGroup_USER").OnClick();
		Host.Frame();
		Assert.Equal("Users", Scene);
		Load("Group");
		Find<EditButtons>("ButtonGroup_Editor").OnClick_EditStart();
		Host.Frame();
		Assert.Equal("Editor", Scene);
		Assert.Equal("Group_100", Main.GroupStr);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SecondVisitSkipsTheUnlockAnimationAndFirstCountDoesNotPulse()
	{
		PlayerPrefs.SetInt("Complete/Group_001", 1);
		// With UNLOCK_ANIMATION already 1, group 2 shows Unlock without ImageNew.
		PlayerPrefs.SetInt("Group_002/UNLOCK_ANIMATION", 1);
		Publish("user0");
		Publish("user1");
		Main.Language = "Japanese";
		Scenes["Group"] = LayoutGroup;
		Load("Group");
		Assert.True(Active("ButtonGroup_002/Unlock") && !Active("ButtonGroup_002/Unlock/ImageNew"));
		Assert.Equal("エピソード ２", Find<Text>("ButtonGroup_002/TextGroup").text);
		Assert.Equal("ステージを作ってみよう", Find<Text>("ButtonGroup_Editor/TextGroup").text);
		// With no stored count, the two published stages show at once as 0/2, and PlaySound stays
		// -1.
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("USER_STAGES") == 2, 3f));
		Assert.Equal("0/2", Find<Text>("ButtonGroup_USER/TextNumber").text);
		Assert.Equal(-1, Main.PlaySound);
	}

	[Fact]
	public void PlayerNameIsShownStoredAndSentAndFallsBackToTheUserId()
	{
		// No scene is loaded: the components are added directly and one frame starts them.
		Main.UserID = "xyz789";
		Add<Text>("TextUserName");
		InputField field = Add<InputField>("InputField");
		InputName input = field.gameObject.AddComponent<InputName>();
		ButtonPencil pencil = Add<ButtonPencil>("ButtonPencil");
		Host.Frame();
		// The field waits at y 9999 until the pencil moves it to x 15 and asks for the
		// NamePhonePad keyboard.
		Assert.Equal(9999f, field.transform.localPosition.y);
		pencil.OnClick();
		Assert.Equal(15f, field.transform.localPosition.x);
		Assert.Contains("[Keyboard] NamePhonePad", Host.Output);
		field.text = "Bob";
		input.OnEditEnd();
		Assert.Equal("Bob", Find<Text>("TextUserName").text);
		Assert.Equal("Bob", PlayerPrefs.GetString("USERNAME"));
		// The name reaches the server inside the progress line, next to "1.0" and "Android".
		Assert.True(Host.RunUntil(() => Server.Progress("xyz789") != null, 3f));
		Assert.Contains(",Bob,1.0,Android,", Server.Progress("xyz789"));
		// An empty name falls back to the first three characters of UserID, "xyz789" giving "xyz";
		// an empty UserID leaves it empty.
		field.text = string.Empty;
		input.OnEditEnd();
		Assert.Equal("xyz", Find<Text>("TextUserName").text);
		Assert.Equal("xyz", PlayerPrefs.GetString("USERNAME"));
		Main.UserID = string.Empty;
		input.OnEditEnd();
		Assert.Equal(string.Empty, PlayerPrefs.GetString("USERNAME"));
	}

	void LayoutSelect()
	{
		Add<Camera>("Main Camera").tag = "MainCamera";
		Add<Text>("TextGroup");
		Add<SpriteRenderer>("Fader");
		// The stage button template lives in the Prefabs/StageSelect prefab; the tests find its
		// copies as StageSelect_n.
		GameObject button = Obj("ButtonStage", Host.Prefab("Prefabs/StageSelect"));
		foreach (string image in new[] { "Bg0", "Bg1", "Star0", "Star1", "Lock", "Const", "IconPin" }) Add<Image>(image, button);
		Add<Text>("Text", button);
		button.AddComponent<ButtonStage>();
		Add<ButtonBack>("ButtonBack");
		Add<StageSelect>("StageSelect");
	}

	static ButtonStage Stage(int n) { return Find<ButtonStage>("StageSelect_" + n + "/ButtonStage"); }

	[Fact]
	public void StageSelectOpensStagesInFivesAndATapOpensGame()
	{
		// Five cleared stage flags but CLEAR 4: the header is expected at 5/40, and STAGE_OPENED
		// grows by five, from 5 to 10.
		Main.Group = 1;
		Main.GroupStr = "Group_001";
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("Group_001/STAGE_" + i, 1);
		PlayerPrefs.SetInt("Group_001/CLEAR", 4);
		PlayerPrefs.SetInt("Group_001/STAGE_OPENED", 5);
		// The test waits for HeartTargetStage to drop to 0 once the cleared stage's heart has
		// bounced.
		Main.HeartTargetStage = 5;
		Scenes["Select"] = LayoutSelect;
		Load("Select");
		Assert.Equal("5/40", Find<Text>("TextGroup").text);
		Assert.Equal(10, PlayerPrefs.GetInt("Group_001/STAGE_OPENED"));
		Assert.Equal("DONE", Stage(3).STATUS);
		Assert.True(Active("StageSelect_3/ButtonStage/Star1") && !Active("StageSelect_3/ButtonStage/Star0"));
		Assert.Equal("LOCK", Stage(6).STATUS);
		Assert.Equal("6", Find<Text>("StageSelect_6/ButtonStage/Text").text);

		Assert.True(Host.RunUntil(() => Main.HeartTargetStage == 0, 2f), "the cleared stage's heart bounces");
		// After 1.5 more seconds stages 6 to 10 open as NOTYET with Lock hidden and Bg1 shown,
		// while 11 stays LOCK.
		Host.Run(1.5f);
		for (int n = 6; n <= 10; n++)
		{
			Assert.Equal("NOTYET", Stage(n).STATUS);
			Assert.False(Find<Image>("StageSelect_" + n + "/ButtonStage/Lock").enabled);
			Assert.True(Find<Image>("StageSelect_" + n + "/ButtonStage/Bg1").enabled);
		}
		Assert.Equal("LOCK", Stage(11).STATUS);
		Assert.True(Find<Image>("StageSelect_11/ButtonStage/Lock").enabled);

		// Tapping locked stage 11 stays in Select; stage 6 opens Game within 2 seconds with
		// StageNow 6.
		Stage(11).OnClick();
		Host.Run(1f);
		Assert.Equal("Select", Scene);
		Stage(6).OnClick();
		Assert.True(Host.RunUntil(() => Scene == "Game", 2f));
		Assert.Equal(6, Main.StageNow);
		Assert.Empty(Host.Errors);
	}
}
