// Play an episode stage, fail and retry, ads, episode complete.
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// Loads Game at the given stage of episode 1 as player1, with CLEAR_STAGE_COUNT set to the
	/// given number of earlier clears.
	/// </summary>
	void Episode(int stage, int clears)
	{
		Main.UserID = "player1";
		Main.StageNow = stage;
		PlayerPrefs.SetInt("CLEAR_STAGE_COUNT", clears);
		StagePrefab(1, stage);
		Scenes["Game"] = LayoutGame;
		Load("Game");
	}

	[Fact]
	public void EpisodeStageIsClearedStoredAndSentThenTheAdStepOpensSelect()
	{
		Episode(1, 3);
		Assert.Equal("Episode 1", Find<Text>("TextStage1").text);
		Assert.Equal("1", Find<Text>("TextStage2/Text").text);
		GameObject block = GameObject.Find("Block(Clone)");
		Assert.Equal(new Vector3(0, -20, 65), block.transform.position);
		// Touching the block erases it: BlockErace and PRG become 1 and its BlockTouch child is
		// gone.
		Touch(block.transform.position);
		Assert.Equal(1, Main.BlockErace);
		Assert.Equal(1, block.GetComponent<BlockMain>().PRG);
		Assert.False(block.GetComponentInChildren<BlockTouch>() != null);
		WaitForTheThrow();
		Kiss();
		Assert.True(Main.StageCleared);
		Assert.True(Find<SpriteRenderer>("HeartA").enabled);
		// 1.2 seconds after the kiss the block is inactive and MoveBlock has reached y 20.
		Host.Run(1.2f);
		Assert.False(block.activeSelf);
		Assert.Equal(20f, GameObject.Find("MoveBlock").transform.position.y, 1);
		Assert.NotEqual(string.Empty, Find<Text>("ClearText").text);
		Assert.True(Host.RunUntil(() => Scene == "Select", 4f));
		// Clearing marks STAGE_1, raises CLEAR_STAGE_COUNT from 3 to 4 and sends progress, while
		// the interstitial is skipped with reason 93, the code the skip test below provokes with
		// ADS_JITAN 0.
		Assert.Equal(1, PlayerPrefs.GetInt("Group_001/STAGE_1"));
		Assert.Equal(4, PlayerPrefs.GetInt("CLEAR_STAGE_COUNT"));
		Assert.Equal(39f, PlayerPrefs.GetFloat("ADS_JITAN"));
		Assert.StartsWith("3,0,0,,,", Server.Progress("player1"));
		Assert.Contains("[AdMob-i] Skip (93)", Host.Output);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FortiethClearOpensCompleteOnlyOnce()
	{
		// Stages 1 to 39 are cleared, so clearing 40 completes the episode.
		for (int i = 1; i < 40; i++) PlayerPrefs.SetInt("Group_001/STAGE_" + i, 1);
		Episode(40, 39);
		WaitForTheThrow();
		Kiss();
		Assert.True(Host.RunUntil(() => Scene == "Complete", 4f));
		Assert.Equal(1, PlayerPrefs.GetInt("Complete/Group_001"));
		Assert.Equal(40, PlayerPrefs.GetInt("Group_001/CLEAR"));
		// Replaying stage 40 after completion goes to Select and leaves the Complete flag at 1.
		Load("Game");
		WaitForTheThrow();
		Kiss();
		Assert.True(Host.RunUntil(() => Scene == "Select", 4f));
		Assert.Equal(1, PlayerPrefs.GetInt("Complete/Group_001"));
	}

	[Fact]
	public void FallenBallShowsTheFailedPanelAndRetryReopensGame()
	{
		Episode(2, 3);
		// With no touch, stage 2's ball is expected to fall out within 4 seconds.
		Assert.True(Host.RunUntil(() => Main.BallOut, 4f));
		Assert.Equal(new Vector3(0, 55, 0), GameObject.Find("Failed").transform.position);
		Assert.Equal(-47f, GameObject.Find("ButtonFailed").transform.position.y);
		Assert.True(Main.RetryFlag);
		Assert.Equal(4, Main.PlaySound);
		Find<ButtonFailed>("ButtonFailed").OnClick();
		// Retry is seen as a second "Scene: Game" log line; RetryFlag is cleared again.
		Assert.True(Host.RunUntil(() => Host.Output.FindAll(l => l == "Scene: Game").Count == 2, 2f));
		Assert.False(Main.RetryFlag);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BallsThatDoNotMoveBringTheHint()
	{
		Episode(3, 3);
		// Once the balls are at rest the hint is not up at once but comes within 9 seconds, with
		// the tutorial placed at (45.5, -70).
		WaitForTheThrow();
		Host.Frame();
		RestTheBalls();
		Assert.False(Main.DeadLock_flag);
		Assert.True(Host.RunUntil(() => Main.DeadLock_flag, 9f));
		Assert.Equal(new Vector3(45.5f, -70, 0), GameObject.Find("Tutorial(Clone)").transform.position);
	}

	[Fact]
	public void ResetButtonLeavesForSelectUsersOrTheEditor()
	{
		// No scene is loaded; a new ButtonReset is added on each pass, and group 100 leaves for
		// Users, or for Editor in edit play mode, while group 1 leaves for Select.
		foreach ((int group, bool edit, string scene) in new[] { (1, false, "Select"), (100, false, "Users"), (100, true, "Editor") })
		{
			Main.Group = group;
			Main.EditPlayMode = edit;
			Add<ButtonReset>("ButtonReset").OnClick();
			Host.Frame();
			Assert.Equal(scene, Scene);
		}
	}

	[Fact]
	public void SpringHoleAndIgaigaActOnTheBallThatTouchesThem()
	{
		Episode(1, 3);
		WaitForTheThrow();
		Rigidbody2D body = BallA.GetComponent<Rigidbody2D>();
		// The spring comes from Resources, and a frame passes before the collision is sent.
		GameObject spring = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Parts/xGame/Game_Spring"), new Vector3(0, -80, 0), Quaternion.identity);
		Host.Frame();
		body.velocity = new Vector2(-8, -20);
		spring.SendMessage("OnCollisionEnter2D", new Collision2D(BallA));
		// A ball moving at (-8, -20) leaves the spring at (-4, 170).
		Assert.Equal(new Vector2(-4, 170), body.velocity);

		// With ReENTER_X 5 the hole puts the ball at (5, 130) and stops it.
		Add<PartsHole>("Hole", null, h => h.ReENTER_X = 5).gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(BallA));
		Assert.Equal(new Vector2(5, 130), (Vector2)BallA.transform.position);
		Assert.Equal(Vector2.zero, body.velocity);

		// Igaiga gets its Rigidbody2D before the script; its hit gives the ball an upward speed of
		// 120 and sets PlaySound to 9.
		Add<Rigidbody2D>("Igaiga");
		Add<Igaiga>("Igaiga");
		Host.Frame();
		GameObject.Find("Igaiga").SendMessage("OnCollisionEnter2D", new Collision2D(BallA));
		Assert.Equal(120f, body.velocity.y);
		Assert.Equal(9, Main.PlaySound);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Sets 20 clears, two earlier viewings, ADS_JITAN 50 and ADS_TIME_ORG either 1000 seconds ago
	/// or now, in DateTime binary form, registers layouts for Game and Ads, and loads Game.
	/// </summary>
	void AdScene(bool due)
	{
		PlayerPrefs.SetInt("CLEAR_STAGE_COUNT", 20);
		PlayerPrefs.SetInt("ADS_COUNT", 2);
		PlayerPrefs.SetFloat("ADS_JITAN", 50);
		PlayerPrefs.SetString("ADS_TIME_ORG", DateTime.Now.AddSeconds(due ? -1000 : 0).ToBinary().ToString());
		Scenes["Game"] = () =>
		{
			SpritePrefab<FadeOut>("Prefabs/FadeOut").FADESPEED = 4;
			Add<AdInterstitial>("AdInterstitial");
		};
		Scenes["Ads"] = () => Add<AdsUnity>("AdsUnity");
		Load("Game");
		// Setting AdInterstitialPreLoad and running a frame makes the preload check write its
		// "[AdMob-i] P-" line.
		Main.AdInterstitialPreLoad = 1;
		Host.Frame();
	}

	/// <summary>
	/// A viewing raises ADS_COUNT from 2 to 3, zeroes ADS_JITAN and stamps ADS_TIME_ORG within 10
	/// seconds of now.
	/// </summary>
	void AssertViewingRecorded()
	{
		Assert.Equal(3, PlayerPrefs.GetInt("ADS_COUNT"));
		Assert.Equal(0, PlayerPrefs.GetInt("ADS_JITAN"));
		DateTime seen = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("ADS_TIME_ORG")));
		Assert.InRange((DateTime.Now - seen).TotalSeconds, 0, 10);
	}

	[Fact]
	public void DueInterstitialFadesHidesTheBannerShowsAndRecordsTheViewing()
	{
		// A banner is set up so that hiding it shows in the log; P-1 is the preload result when
		// the ad is due.
		Main.bannerView = new BannerView("unit", AdSize.Banner, AdPosition.Bottom);
		AdScene(true);
		Assert.Contains("[AdMob-i] P-1", Host.Output);
		Main.AdInterstitialStart = true;
		Assert.True(Host.RunUntil(() => Scene == "Select", 3f));
		Assert.True(Main.FadeFinnished);
		Assert.Contains("[AdMob] banner hide", Host.Output);
		Assert.Contains("[AdMob] interstitial shown", Host.Output);
		AssertViewingRecorded();
	}

	[Fact]
	public void InterstitialIsSkippedForAReplayFewClearsTooSoonOrADebugStage()
	{
		// Each pass makes one reason true: 91 a replay, 92 only 8 clears, 93 ADS_JITAN 0 with
		// ADS_TIME_ORG set to now, 94 a debug stage; Game is loaded again after set so it starts
		// with the change.
		foreach ((int reason, Action set) in new (int, Action)[] {
			(91, () => Main.orgClear = 1),
			(92, () => PlayerPrefs.SetInt("CLEAR_STAGE_COUNT", 8)),
			(93, () => PlayerPrefs.SetFloat("ADS_JITAN", 0)),
			(94, () => Main.DebugStage = true) })
		{
			Main.orgClear = 0;
			Main.DebugStage = false;
			AdScene(reason != 93);
			set();
			Load("Game");
			Main.AdInterstitialPreLoad = 1;
			Host.Frame();
			Assert.Contains("[AdMob-i] P-" + reason, Host.Output);
			Main.AdInterstitialStart = true;
			// A skip reaches Select after a single frame, and no pass shows an interstitial.
			Host.Frame();
			Assert.Equal("Select", Scene);
		}
		Assert.DoesNotContain("[AdMob] interstitial shown", Host.Output);
	}

	[Fact]
	public void FailedLoadSendsThePlayerToTheAdsSceneWhoseVideoOpensTheNextScene()
	{
		// With no fill the player goes through the Ads scene, whose video leads to Select and
		// records the viewing.
		InterstitialAd.NoFill = true;
		AdScene(true);
		Main.AdInterstitialStart = true;
		Assert.True(Host.RunUntil(() => Scene == "Ads", 2f));
		Assert.True(Host.RunUntil(() => Scene == "Select", 3f));
		Assert.Contains("[UnityAds] show video", Host.Output);
		AssertViewingRecorded();
	}

	void LayoutComplete()
	{
		Obj("Canvas");
		Add<ShareController>("Main Script");
		Add<Text>("TextCleared");
		Add<ButtonShare>("ButtonShare");
		Add<ReviewManager>("ReviewManager");
		Add<ButtonBack>("ButtonBack");
		Add<ButtonReview>("ButtonReview");
		// The review window is a prefab; the tests find it as ReviewWindow(Clone).
		GameObject window = Host.Prefab("Prefabs/ReviewWindow");
		Add<Text>("TextQuestion", window);
		Add<Text>("TextNotYet", window);
		Add<ButtonReviewYes>("ButtonYes", window);
		Add<ButtonReviewNotYet>("ButtonNotYet", window);
	}

	[Fact]
	public void CompleteSharesAndReviewYesOpensTheStorePage()
	{
		Scenes["Complete"] = LayoutComplete;
		Load("Complete");
		Find<ButtonShare>("ButtonShare").OnClick();
		Assert.Contains("[Share] Kiss Me? It's a romantic ball puzzle game. #KissMe #Puzzle #Game  www.puzzle-maker.example/KissMe", Host.Output);
		// The window is not up at 1.2 seconds but appears within one more; Yes opens the store
		// page and closes it.
		Host.Run(1.2f);
		Assert.Null(GameObject.Find("ReviewWindow(Clone)"));
		Assert.True(Host.RunUntil(() => GameObject.Find("ReviewWindow(Clone)") != null, 1f));
		Find<ButtonReviewYes>("ReviewWindow(Clone)/ButtonYes").OnClick();
		Host.Frame();
		Assert.Contains("[OpenURL] market://details?id=com.puzzlemaker.kissme", Host.Output);
		Assert.Null(GameObject.Find("ReviewWindow(Clone)"));
		// ButtonReview opens the window again, under Canvas.
		Find<ButtonReview>("ButtonReview").OnClick();
		Assert.NotNull(GameObject.Find("Canvas/ReviewWindow(Clone)"));
		Find<ButtonBack>("ButtonBack").OnClick();
		Host.Frame();
		Assert.Equal("Group", Scene);
	}

	[Fact]
	public void JapaneseCompleteSharesInJapaneseAndNotYetClosesTheWindow()
	{
		Main.Language = "Japanese";
		Scenes["Complete"] = LayoutComplete;
		Load("Complete");
		Assert.Equal("クリアおめでとう", Find<Text>("TextCleared").text);
		Find<ButtonShare>("ButtonShare").OnClick();
		Assert.Contains("[Share] キスミーを一緒にプレイしましょう！オリジナルステージも作れるよ！ #KissMe #キスミー  www.puzzle-maker.example/jp/kissme", Host.Output);
		Assert.True(Host.RunUntil(() => GameObject.Find("ReviewWindow(Clone)") != null, 2f));
		Host.Frame();
		Assert.Equal("あとで", Find<Text>("TextNotYet").text);
		// Not yet closes the window without opening any URL.
		Find<ButtonReviewNotYet>("ReviewWindow(Clone)/ButtonNotYet").OnClick();
		Host.Frame();
		Assert.Null(GameObject.Find("ReviewWindow(Clone)"));
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[OpenURL]"));
	}
}
