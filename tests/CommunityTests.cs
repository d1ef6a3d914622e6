// Community list, play and vote, test play and publish.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CommunityTests : GameTest
{
	/// <summary>
	/// Builds the Users scene as the list scripts look it up: one row prefab with its images and
	/// texts, blank top and bottom prefabs, the version and network error prompts, and the scroll
	/// view whose Content receives the rows.
	/// </summary>
	void LayoutUsers()
	{
		Obj("Canvas");
		Add<Text>("TextGroup");
		Add<SpriteRenderer>("Fader");
		Add<SpriteRenderer>("Loading");
		Add<LoaginAnimation>("Loading");
		Add<ButtonBack>("ButtonBack");
		GameObject row = Obj("ButtonUsers", Host.Prefab("Prefabs/UIButtonUsers"));
		foreach (string image in new[] { "ImagePin", "ImageMaintenance", "ImageHeartOn", "ImageHeartOff", "StarImage" }) Add<Image>(image, row);
		Add<Text>("TextNumber", row);
		Add<Text>("TextCreater", row);
		row.AddComponent<UserStageButton>();
		Host.Prefab("Prefabs/UIButtonUsersBlankTop");
		Host.Prefab("Prefabs/UIButtonUsersBlankBottom");
		Host.Prefab("Prefabs/VersionError");
		Host.Prefab("Prefabs/NetworkError");
		Obj("Scroll View/Viewport/Content");
		Add<ScrollRect>("Scroll View");
		Add<UsersList>("Scroll View");
	}

	/// <summary>Three stages: the player's own, a newer app's by someone unnamed, and a voted one by a short id,
	/// on a device that writes decimals with a comma.</summary>
	void ThreeStages()
	{
		CommaLocale();
		Main.UserID = "me0001";
		Main.Group = 100;
		Main.GroupStr = "Group_100";
		Publish("me0001", "1.0", "Me");
		Publish("other1", "2.0");
		Publish("o2");
		// Two votes on stage 3, of 4 and 5; its row later shows Texture/stars_090.
		Post("PRG", "SetVote", "STAGE", "3", "DATA", "4", "USER", "x");
		Post("PRG", "SetVote", "STAGE", "3", "DATA", "5", "USER", "y");
		// Stage 3 is marked cleared in this group, and the list test expects USER_STAGE_CLEAR to
		// read 1 afterwards.
		PlayerPrefs.SetInt("Group_100/STAGE_3", 1);
		Main.UserStagesG = 3;
		Scenes["Users"] = LayoutUsers;
		Load("Users");
		// The wait ends once the scroll view's x drops below 9999, which the test takes as the
		// list being shown.
		Assert.True(Host.RunUntil(() => GameObject.Find("Scroll View").transform.position.x < 9999, 3f));
	}

	/// <summary>
	/// Rows are named Scroll View/&lt;stage&gt; and hold the row prefab as ButtonUsers; part picks
	/// a child path under it, or the row itself when empty.
	/// </summary>
	static T Row<T>(int stage, string part) { return Find<T>("Scroll View/" + stage + "/ButtonUsers" + part); }

	[Fact]
	public void CommunityListShowsTheRowsNewestFirstAndIsCached()
	{
		ThreeStages();
		string[] order = new string[5];
		int i = 0;
		// Content has exactly five children: blank top, stages 3, 2 and 1 newest first, then blank
		// bottom.
		foreach (Transform child in GameObject.Find("Viewport/Content").transform) order[i++] = child.name;
		Assert.Equal(new[] { "UIButtonUsersBlankTop(Clone)", "Scroll View/3", "Scroll View/2", "Scroll View/1", "UIButtonUsersBlankBottom(Clone)" }, order);
		// Only the player's own stage, published by me0001, carries the pin.
		Assert.True(Row<Image>(1, "/ImagePin").enabled);
		Assert.False(Row<Image>(2, "/ImagePin").enabled);
		Assert.Equal("by Me", Row<Text>(1, "/TextCreater").text);
		// Stage 2 has no creator name, so its id other1 is shown cut to three letters; o2, being
		// shorter, is shown whole.
		Assert.Equal("by oth", Row<Text>(2, "/TextCreater").text);
		Assert.Equal("by o2", Row<Text>(3, "/TextCreater").text);
		Assert.Equal("3", Row<Text>(3, "/TextNumber").text);
		// Stage 2 was published with version 2.0, and its row shows the maintenance image.
		Assert.True(Row<Image>(2, "/ImageMaintenance").enabled);
		Assert.Null(Row<Image>(1, "/StarImage").sprite);
		Assert.Equal("Texture/stars_090", Row<Image>(3, "/StarImage").sprite.name);
		Assert.False(Row<Image>(3, "/ImageHeartOff").enabled);
		Assert.False(Row<Image>(1, "/ImageHeartOn").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("USER_STAGE_CLEAR"));

		// A second load uses the cached list, so stage 4, published after the first load, stays
		// out, and the saved scroll position of 0.4 is restored.
		Main.UsersListVertical = 0.4f;
		Publish("other3");
		Load("Users");
		Assert.Null(GameObject.Find("Scroll View/4"));
		Assert.NotNull(GameObject.Find("Scroll View/3"));
		Assert.Equal(0.4f, Find<ScrollRect>("Scroll View").verticalNormalizedPosition);

		Scenes["Game"] = LayoutGame;
		// Two clicks in a row: only the first, on stage 3, takes effect, as StageDataJoin and
		// StageNow show.
		Row<UserStageButton>(3, "").OnClick();
		Row<UserStageButton>(1, "").OnClick();
		Assert.True(Host.RunUntil(() => Scene == "Game", 3f));
		Assert.StartsWith("LoadStage,3,2,o2,1.0,\nBallA,", Main.StageDataJoin);
		Assert.Equal(3, Main.StageNow);
		Assert.Equal("o2", Main.CreaterName);
		Host.Frame();
		Assert.Equal("o2's Episode 3", Find<Text>("TextStage3").text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StageOfANewerAppShowsTheVersionPromptAndStays()
	{
		ThreeStages();
		// Stage 2 needs a newer app, so the click brings up the version prompt and the fader stays
		// clear.
		Row<UserStageButton>(2, "").OnClick();
		Assert.True(Host.RunUntil(() => GameObject.Find("VersionError(Clone)") != null, 3f));
		Host.Run(0.5f);
		Assert.Equal("Users", Scene);
		Assert.Equal(0, Main.UserStageLoad);
		Assert.Equal(0f, Find<SpriteRenderer>("Fader").color.a);
	}

	[Fact]
	public void ChangeUserListRewritesTheCachedRowOrDropsAnUnknownCache()
	{
		// The cache is a header line and one line per stage whose first field is the stage number;
		// the unknown-stage and empty-number cases follow.
		Main.UsersListCache = "GetVotes,2,\n1,0,0,0,a01,1.0,A,0,0\n2,1,1,3,b02,1.0,B,1,3";
		UsersList list = Add<UsersList>("List");
		// Row 1 "1,0,0,0,a01,1.0,A,0,0" becomes "1,1,0,0,a01,1.0,A,2,9,": the second field is set
		// to 1, the last two take 2 and 9, and a comma is appended.
		list.ChangeUserList(1, 2, 9);
		Assert.Equal("GetVotes,2,\n1,1,0,0,a01,1.0,A,2,9,\n2,1,1,3,b02,1.0,B,1,3", Main.UsersListCache);
		// Stage 7 has no line in the cache, so the whole cache is emptied.
		list.ChangeUserList(7, 1, 1);
		Assert.Equal(string.Empty, Main.UsersListCache);
		Main.UsersListCache = "GetVotes,2,\n,0,0,0,a01,1.0,A,0,0\n2,1,1,3,b02,1.0,B,1,3";
		// The line with an empty stage field is left as it was, and only stage 2's line is
		// rewritten.
		list.ChangeUserList(2, 2, 5);
		Assert.Equal("GetVotes,2,\n,0,0,0,a01,1.0,A,0,0\n2,1,1,3,b02,1.0,B,2,5,", Main.UsersListCache);
	}

	[Fact]
	public void CommunityStageIsPlayedVotedOnAndItsRowRefreshed()
	{
		ThreeStages();
		Scenes["Game"] = LayoutGame;
		Row<UserStageButton>(1, "").OnClick();
		Assert.True(Host.RunUntil(() => Scene == "Game", 3f));
		Host.Frame();
		Assert.Equal("Me's Episode 1", Find<Text>("TextStage3").text);
		Assert.Equal(-10.5f, BallA.transform.position.x);
		Assert.Equal(10f, BallA.transform.position.y, 1);
		WaitForTheThrow();
		Kiss();
		// After the kiss on a community stage, the vote window scales up within four seconds.
		Assert.True(Host.RunUntil(() => GameObject.Find("VoteWindow").transform.localScale.x > 0.5f, 4f), "the vote window pops up");
		// Pressing the second star lights stars 1 and 2 and leaves star 3 dark.
		Find<ButtonStar>("ButtonStar2").OnDown();
		Assert.Equal("Texture/star1", Find<Image>("ButtonStar2").sprite.name);
		Assert.Equal("Texture/star0", Find<Image>("ButtonStar3").sprite.name);
		Assert.True(Host.RunUntil(() => Scene == "Users", 4f));
		Assert.Equal(1, PlayerPrefs.GetInt("Group_100/STAGE_1"));
		// VoteReload returns to 0 once the row is refreshed, and the single vote of 2 now shows as
		// stars_040.
		Assert.True(Host.RunUntil(() => Main.VoteReload == 0, 3f));
		Assert.Equal("Texture/stars_040", Row<Image>(1, "/StarImage").sprite.name);
		Assert.False(Row<Image>(1, "/ImageHeartOff").enabled);

		// A vote on a stage that the cached list does not hold brings the whole list anew.
		Publish("other3");
		// Stage 4 is not in the cached list, so a vote reload for it fetches the whole list again.
		Main.VoteReload = 4;
		Load("Users");
		Assert.True(Host.RunUntil(() => GameObject.Find("Scroll View/4") != null, 3f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FailedVoteIsReportedAndLeavesForTheList()
	{
		// Only the star buttons, the error prompt and the clear fade are laid out. With VoteValue
		// set and the server stopped, the vote fails, NowLoading reads ERROR, and the scene still
		// goes to Users.
		Obj("Canvas");
		Obj("ButtonBase");
		Host.Prefab("Prefabs/NetworkError");
		SpritePrefab<FadeOut>("Prefabs/FadeOutClear");
		Add<ButtonStar>("ButtonBase/ButtonStar3", null, b => b.STAR_VALUE = 3);
		Host.Frame();
		Main.VoteValue = 3;
		Server.Stop();
		Assert.True(Host.RunUntil(() => Scene == "Users", 2f));
		Assert.Equal("ERROR", Main.NowLoading);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Writes a stage the way the editor saves it, as one numbered set of N, X, Y, S, A and V keys
	/// per part, then opens Game in edit-play mode as Maker.
	/// </summary>
	void SavedStage()
	{
		string[] names = { "BallA", "BallB", "Block", "AutoStar" };
		float[,] values = { { -10.5f, 10, 10, 0, 0 }, { 10, 10, 10, 0, 0 }, { 0, -20, 10, 0, 0 }, { 20, 20, 10, 45, 64 } };
		for (int i = 0; i < names.Length; i++)
		{
			PlayerPrefs.SetString("N:" + (i + 1), names[i]);
			PlayerPrefs.SetFloat("X:" + (i + 1), values[i, 0]);
			PlayerPrefs.SetFloat("Y:" + (i + 1), values[i, 1]);
			PlayerPrefs.SetFloat("S:" + (i + 1), values[i, 2]);
			PlayerPrefs.SetFloat("A:" + (i + 1), values[i, 3]);
			PlayerPrefs.SetFloat("V:" + (i + 1), values[i, 4]);
		}
		Main.UserID = "maker1";
		Main.UserName = "Maker";
		Main.Group = 100;
		Main.EditPlayMode = true;
		Scenes["Game"] = LayoutGame;
		Scenes["Users"] = LayoutUsers;
		// The comma locale is set before loading; the published data is still expected to hold
		// -10.5 with a point.
		CommaLocale();
		Load("Game");
	}

	[Fact]
	public void TestPlayedStageIsPublishedAndSlidesIntoTheList()
	{
		SavedStage();
		Assert.Equal("Testing", Find<Text>("TextStage3").text);
		// The AutoStar's saved V of 64 becomes the wheel's rotation speed.
		Assert.Equal(64f, GameObject.Find("Game_AutoStar(Clone)").GetComponent<PartsWheel>().ROT_SPEED);
		Touch(GameObject.Find("Block(Clone)").transform.position);
		WaitForTheThrow();
		RestTheBalls();
		Host.Run(2.5f);
		Kiss();
		// After the kiss in edit-play, the Publish button moves to y -47.7, while the star buttons
		// stay parked at y 9999.
		Assert.True(Host.RunUntil(() => GameObject.Find("ButtonPublish").transform.position.y == -47.7f, 3f), "Publish is shown");
		Assert.Equal(9999f, GameObject.Find("ButtonBase").transform.position.y);
		Find<ButtonPublish>("ButtonPublish").OnClick_PUBLISH();
		Assert.True(Host.RunUntil(() => Scene == "Users", 8f));
		// The first publish is stage 1: both PUBLISH_1 and PUBLISH_COUNT become 1, and the
		// editor's saved keys are cleared.
		Assert.Equal(1, Main.PublishStageInt);
		Assert.Equal(1, PlayerPrefs.GetInt("PUBLISH_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("PUBLISH_COUNT"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("N:1"));
		// The server holds the stage under a nine-digit number, with creator id maker1 and name
		// Maker.
		Assert.StartsWith("LoadStage,1,0,maker1,1.0,Maker\nBallA,-10.5,10,10,0,0,\nBallB,", Post("PRG", "LoadStage", "STAGE", "000000001"));
		Assert.True(Host.RunUntil(() => GameObject.Find("Scroll View/1/ButtonUsers") != null, 3f));
		Host.Frame();
		// The new row starts to the right of its place and slides back to x 0 by the time
		// PublishStageInt returns to 0.
		Assert.True(GameObject.Find("Scroll View/1/ButtonUsers").transform.localPosition.x > 0);
		Assert.True(Host.RunUntil(() => Main.PublishStageInt == 0, 3f), "the new stage slides in");
		Assert.Equal(0f, GameObject.Find("Scroll View/1/ButtonUsers").transform.localPosition.x, 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PublishIsShownOnlyAfterAnEraseAndThreeAndAHalfSeconds()
	{
		Obj("PulishingInfo");
		ButtonPublish publish = Add<ButtonPublish>("ButtonPublish");
		ButtonPublish retest = Add<ButtonPublish>("ButtonReTest");
		Host.Frame();
		publish.Show();
		retest.Show();
		Host.Run(0.2f);
		Assert.Equal(0f, publish.transform.position.y);
		// ButtonReTest comes up at once, while ButtonPublish waits.
		Assert.Equal(-47.7f, retest.transform.position.y);
		Main.BlockErace = 1;
		publish.Show();
		Host.Run(0.2f);
		Assert.Equal(0f, publish.transform.position.y);
		// By the third Show, about 3.6 seconds have passed since the first frame, with BlockErace
		// already set.
		Host.Run(3.2f);
		publish.Show();
		Host.Run(0.2f);
		Assert.Equal(-47.7f, publish.transform.position.y);
	}

	/// <summary>
	/// A null reply leaves the stopped server silent until the one-second timeout; "Error" is a
	/// reply that arrives.
	/// </summary>
	[Theory]
	[InlineData(null)]
	[InlineData("Error")]
	public void FailedPublishReturnsToTheEditor(string reply)
	{
		Obj("PulishingInfo");
		ButtonPublish publish = Add<ButtonPublish>("ButtonPublish");
		Host.Frame();
		Server.Stop();
		if (reply != null) Answering(reply);
		Main.TIMEOUTSEC = 1f;
		publish.OnClick_PUBLISH();
		Host.Run(0.5f);
		// Half a second in, no scene has been loaded yet; the editor follows within two seconds,
		// and PUBLISH_COUNT stays 0.
		Assert.Equal(string.Empty, Scene);
		Assert.True(Host.RunUntil(() => Scene == "Editor", 2f));
		Assert.Equal(0, PlayerPrefs.GetInt("PUBLISH_COUNT"));
	}

	[Fact]
	public void FailedTestPlayReturnsToTheEditor()
	{
		SavedStage();
		// Without a touch the block is never removed, the ball goes out, and the failed button
		// shows before the game returns to the editor.
		Assert.True(Host.RunUntil(() => Main.BallOut, 4f));
		Assert.Equal(0f, GameObject.Find("ButtonFailed").transform.position.y);
		Assert.True(Host.RunUntil(() => Scene == "Editor", 3f));
	}
}
