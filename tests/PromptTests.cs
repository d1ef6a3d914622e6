// Prompts, screen fit, debug panel.
using System.Net;
using System.Net.Sockets;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromptTests : GameTest
{
	/// <summary>
	/// Canvas and the three prompt prefabs; the tests find a shown prompt as Canvas/Name(Clone).
	/// </summary>
	static void Prompts()
	{
		Obj("Canvas");
		Host.Prefab("Prefabs/NetworkError");
		Host.Prefab("Prefabs/UnderMaintenance");
		Host.Prefab("Prefabs/VersionError");
	}

	[Fact]
	public void UnansweredRequestTimesOutIntoTheNetworkError()
	{
		// A listener that accepts the connection but never answers, leaving the 1-second
		// TIMEOUTSEC to end the request.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		silent.BeginAcceptTcpClient(_ => { }, null);
		Main.URL = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
		Main.TIMEOUTSEC = 1f;
		Prompts();
		// The user group button, GROUP 100, supplies the request.
		Add<Text>("ButtonGroup_USER/TextNumber");
		Add<ButtonGroup>("ButtonGroup_USER", null, b => b.GROUP = 100);
		// Nothing is shown at 0.8 seconds; the error appears within the next second.
		Host.Run(0.8f);
		Assert.Null(GameObject.Find("Canvas/NetworkError(Clone)"));
		Assert.True(Host.RunUntil(() => GameObject.Find("Canvas/NetworkError(Clone)") != null, 1f));
		silent.Stop();
	}

	[Fact]
	public void VersionCheckStopsForMaintenanceOrANewerDataVersion()
	{
		Prompts();
		Host.Version = "1.5";
		// With Host.Version 1.5, the calls (1.5, true), (1.0, true), (0, false) and (2.0, false)
		// show no prompt, the first two returning false; GetComponentsInChildren counts Canvas
		// itself, so Single means it has no children.
		Assert.False(Main.VersionCheck(1.5f, true));
		Assert.False(Main.VersionCheck(1.0f, true));
		Assert.True(Main.VersionCheck(0f, false));
		Assert.True(Main.VersionCheck(2.0f, false));
		Assert.Single(GameObject.Find("Canvas").transform.GetComponentsInChildren<Transform>());
		// (0, true) shows UnderMaintenance and (1.6, true) VersionError, both returning true.
		Assert.True(Main.VersionCheck(0f, true));
		Assert.NotNull(GameObject.Find("Canvas/UnderMaintenance(Clone)"));
		Assert.Null(GameObject.Find("Canvas/VersionError(Clone)"));
		Assert.True(Main.VersionCheck(1.6f, true));
		Assert.NotNull(GameObject.Find("Canvas/VersionError(Clone)"));
	}

	/// <summary>
	/// The camera starts at size 80; 800x1280 and 768x1024 keep 80, 720x1280 expects 79.96 and the
	/// narrower 640x1280 89.955, compared to two decimals.
	/// </summary>
	[Theory]
	[InlineData(720, 1280, 79.96f)]
	[InlineData(768, 1024, 80f)]
	[InlineData(800, 1280, 80f)]
	[InlineData(640, 1280, 89.955f)]
	public void CameraFollowsTheScreensAspect(int width, int height, float size)
	{
		Host.ScreenWidth = width;
		Host.ScreenHeight = height;
		Camera camera = Add<Camera>("Main Camera", null, c => c.orthographicSize = 80);
		camera.tag = "MainCamera";
		Add<CameraControl>("Main Camera");
		Assert.Equal(size, camera.orthographicSize, 2);
	}

	[Fact]
	public void DebugPanelIsHiddenUnlessDebugBuild()
	{
		Add<ButtonInit>("ButtonInit");
		// One frame without DEBUG_FLAG is enough for the panel to leave the hierarchy; with it
		// set, the panel stays.
		Host.Frame();
		Assert.Null(GameObject.Find("ButtonInit"));
		Main.DEBUG_FLAG = true;
		Add<ButtonInit>("ButtonInit2");
		Host.Frame();
		Assert.NotNull(GameObject.Find("ButtonInit2"));
	}

	[Fact]
	public void DebugButtonsWipeOpenTimeAdsReviewAndShowTheNetworkError()
	{
		Main.DEBUG_FLAG = true;
		ButtonInit panel = Add<ButtonInit>("ButtonInit");
		Host.Frame();
		PlayerPrefs.SetInt("Group_004/STAGE_1", 1);
		// OPEN returns to Title with group 4 wiped, group 3 complete, group 2 at 39 clears, group
		// 1 open through stage 39, and 999 clears overall.
		panel.OnClick_OPEN();
		Host.Frame();
		Assert.Equal("Title", Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("Group_004/STAGE_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Complete/Group_003"));
		Assert.Equal(39, PlayerPrefs.GetInt("Group_002/CLEAR"));
		Assert.Equal(1, PlayerPrefs.GetInt("Group_001/STAGE_39"));
		Assert.Equal(0, PlayerPrefs.GetInt("Group_001/STAGE_40"));
		Assert.Equal(999, PlayerPrefs.GetInt("CLEAR_STAGE_COUNT"));

		// A new panel is added after each scene change.
		panel = Add<ButtonInit>("ButtonInit");
		Host.Frame();
		panel.OnClick_INIT();
		Host.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("CLEAR_STAGE_COUNT"));

		Main.bannerView = new BannerView("unit", AdSize.Banner, AdPosition.Bottom);
		panel = Add<ButtonInit>("ButtonInit");
		Host.Frame();
		// The first ADS call sets 10 clears and AdsTimeMax 1 and hides the banner; the second
		// shows it again.
		panel.OnClick_ADS();
		Assert.Equal(10, PlayerPrefs.GetInt("CLEAR_STAGE_COUNT"));
		Assert.Equal(1f, Main.AdsTimeMax);
		Assert.Contains("[AdMob] banner hide", Host.Output);
		panel.OnClick_ADS();
		Assert.Contains("[AdMob] banner show", Host.Output);

		Prompts();
		panel.OnClick_SERVER();
		Assert.NotNull(GameObject.Find("Canvas/NetworkError(Clone)"));
		// REVIEW opens Complete with DebugReview set, which StageSelect reacts to, as the next
		// test shows.
		panel.OnClick_REVIEW();
		Host.Frame();
		Assert.Equal("Complete", Scene);
		Assert.True(Main.DebugReview);
	}

	[Fact]
	public void ReviewFromTheDebugPanelOpensTheReviewWindowOnTheNextSelect()
	{
		// With DebugReview set and no stages, StageSelect opens the review window in its first
		// frame and clears the flag.
		Main.DebugReview = true;
		Obj("Canvas");
		Add<Text>("TextGroup");
		Host.Prefab("Prefabs/ReviewWindow");
		Main.StageAll = 0;
		Add<StageSelect>("StageSelect");
		Host.Frame();
		Assert.NotNull(GameObject.Find("Canvas/ReviewWindow(Clone)"));
		Assert.False(Main.DebugReview);
	}

	[Fact]
	public void MultiTouchDoublesWhatATouchHits()
	{
		Camera();
		Add<Text>("DebugInfo/Text");
		GameObject hit = Obj("Hit");
		// Hit has scale 3 and sits at the origin; a touch there doubles it to 6 and logs it, the
		// missed object at (50, 50) keeps scale 1, and releasing the touch brings 3 back.
		hit.transform.localScale = new Vector3(3, 3, 1);
		hit.AddComponent<CircleCollider2D>();
		hit.AddComponent<MultiTouch>().ID = 1;
		GameObject missed = Obj("Missed");
		missed.transform.position = new Vector3(50, 50, 0);
		missed.AddComponent<CircleCollider2D>();
		missed.AddComponent<MultiTouch>();
		Host.Frame();
		Host.Touches = new Vector2[] { UnityEngine.Camera.main.WorldToScreenPoint(Vector3.zero) };
		Host.Frame();
		Assert.Equal(new Vector3(6, 6, 1), hit.transform.localScale);
		Assert.Equal(new Vector3(1, 1, 1), missed.transform.localScale);
		Assert.Contains("*Hit\n -Hit  HIT!", Find<Text>("DebugInfo/Text").text);
		Host.Touches = new Vector2[0];
		Host.Frame();
		Assert.Equal(new Vector3(3, 3, 1), hit.transform.localScale);
	}
}
