/*
 * Boots the Initialize scene and checks what boot leaves behind. It checks that the server
 * parameter string is split, in order, into four ad settings, that a user id is kept under USERID
 * in PlayerPrefs, that music and one-shot sounds play, and that the game moves on to Title. One
 * test boots with sound on and no stored id, the other with a stored mute flag and id.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootGetsIdAndParamsStartsMusicOnceAndOpensTitle()
	{
		Server.Param = "300,100,20,5";
		Scenes["Initialize"] = () => LayoutInitialize();
		Load("Initialize");
		float start = Time.time;
		Assert.True(Host.RunUntil(() => Scene == "Title", 5f));
		// Title must arrive about two seconds after loading, neither at once nor late.
		Assert.InRange(Time.time - start, 1.9f, 2.5f);
		Assert.Equal(1, Count("[Audio] play music (loop)"));
		Assert.Equal(new[] { 300f, 100f, 20f, 5f }, new[] { Main.AdsTimeMax, Main.AdsTimeMin, Main.AdsTimeJitan, Main.AdsClearStage });
		Assert.True(Main.UserID.Length >= 3);
		Assert.Equal(Main.UserID, PlayerPrefs.GetString("USERID"));

		Main.PlaySound = 3;
		Host.Frame();
		Host.Frame();
		Assert.Equal(1, Count("[Audio] one-shot sound3"));
		// A request of 3 in PlaySound is consumed: the sound plays once and the field returns to
		// -1.
		Assert.Equal(-1, Main.PlaySound);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MutedBootPlaysNothingAndKeepsTheStoredId()
	{
		PlayerPrefs.SetInt("SOUND", 1);
		PlayerPrefs.SetString("USERID", "abc123");
		Scenes["Initialize"] = () => LayoutInitialize();
		Load("Initialize");
		Assert.True(Host.RunUntil(() => Scene == "Title", 5f));
		Host.Run(0.3f);
		Assert.Equal(1, Main.SoundMute);
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[Audio] play"));
		Assert.Equal("abc123", Main.UserID);
		Assert.Equal("abc123", PlayerPrefs.GetString("USERID"));

		Main.PlaySound = 3;
		Host.Frame();
		Assert.Equal(-1, Main.PlaySound);
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[Audio] one-shot"));
	}
}
