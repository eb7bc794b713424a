/*
 * Tests of the main menu scene and of ad timing. Each test starts the host afresh through
 * GameTest, then drives it with Step and Send. MenuTests covers launch bookkeeping, stage loading,
 * quality buttons, Google Play reporting, panels, boss choice and the remote config. AdTests plays
 * stage 1 through StageTest and checks that a restart may show an ad that pauses time and music.
 * PlayerPrefs keep their values across the restarts within one test.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LaunchCountsTheSessionLoadsProgressAndASecondManagerRemovesItself()
	{
		// One step lets the menu's startup run before its effects are read.
		Step(1);
		Assert.Equal(2, PlayerPrefs.GetInt("NSesion"));
		Assert.False(Named("RatingButton").activeSelf);
		Assert.Equal((1, 1, 2), (Data.PlayerLevel, Data.TankLevel, Data.StartLive));
		Assert.Contains("screen MainMenu", Data.GA.Hits);
		Assert.True(Social.localUser.authenticated);
		Assert.True(AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO));
		DataManager first = Data;
		// These values are not seen by the reloaded scene, because the surviving DataManager keeps
		// what it loaded; only the fresh Start below reads them, counting the stored 8 sessions up
		// to 9.
		PlayerPrefs.SetInt("NSesion", 8);
		PlayerPrefs.SetInt("PlayerLevel", 5);
		Engine.LoadScene(0);
		Step(2);
		// Reloading scene 0 makes a second DataManager, which removes itself and leaves the first
		// one in place.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<DataManager>());
		Assert.Same(first, Data);
		Assert.False(Named("RatingButton").activeSelf);
		Commands.Start(DataFolder, 1);
		Step(1);
		Assert.True(Named("RatingButton").activeSelf);
		Assert.Equal((9, 5), (PlayerPrefs.GetInt("NSesion"), Data.PlayerLevel));
		Assert.Equal(0, Engine.Exceptions);
	}

	[Fact]
	public void PlayLoadsTheStagesMapUnlessTheStageIsLockedAndEditorOpensTheEditor()
	{
		Step(1);
		// Stage 2 is above the player's level of 1, so the menu stays loaded.
		Send("MainMenu", "Play", "2");
		Step(2);
		Assert.NotNull(Find<MainMenu>());
		Send("MainMenu", "Play", "1");
		Step(2);
		Assert.NotNull(Find<Manager>());
		Assert.Equal((1, 0), (Data.Stage, Data.BackLevel));
		// Seven cells are compared in one tuple against stage 1's map as loaded.
		Assert.Equal((23, 5, 19, 10, 20, 21, 22), (Data.Map[6, 0], Data.Map[5, 0], Data.Map[0, 6], Data.Map[4, 11], Data.Map[3, 8], Data.Map[6, 5], Data.Map[3, 5]));
		Engine.LoadScene(0);
		Step(1);
		Send("MainMenu", "Editor");
		Step(1);
		Assert.NotNull(Find<CreatorManager>());
	}

	[Fact]
	public void AQualityButtonSetsItsLevelAndTurnsItsToggleOn()
	{
		Step(1);
		// Level 4 is what the host starts with before any button is pressed.
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Send("Fast", "SetLevel");
		Step(1);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.True(Named("Fast").GetComponent<UnityEngine.UI.Toggle>().isOn);
		Assert.False(Named("Fantastic").GetComponent<UnityEngine.UI.Toggle>().isOn);
	}

	[Fact]
	public void LeaderboardAndAchievementsShowWhatWasReported()
	{
		Step(1);
		Data.SetLiderBoard(700);
		for (int n = 0; n <= 6; n++) Data.SetAchivment(n);
		Send("DataManager", "ShowLiderboard");
		Send("DataManager", "ShowAchivment");
		var games = GooglePlayGames.PlayGamesPlatform.Instance;
		Assert.Equal(new long[] { 700 }, games.Scores[GPGSIds.leaderboard_ochki]);
		Assert.Equal(new[] { "", GPGSIds.achievement_bronze, GPGSIds.achievement_silver, GPGSIds.achievement_glod, GPGSIds.achievement_grand_master, GPGSIds.achievement_complete }, games.Progress.Keys);
	}

	[Fact]
	public void PanelsHideAndShowAndGiftizHidesItsStates()
	{
		Step(1);
		Send("Canvas", "Disabled");
		Assert.False(Named("Canvas").GetComponent<Canvas>().enabled);
		Send("Canvas", "Enabled");
		Assert.True(Named("Canvas").GetComponent<Canvas>().enabled);
		Assert.All(new[] { "Invisible", "Naked", "Badge", "Warning" }, name => Assert.False(Named(name).activeSelf));
	}

	[Fact]
	public void BossesComeOnStages7_14_21_28()
	{
		Step(1);
		// Each pair is a stage and the boss expected on it; the stages off the multiples of seven
		// up to 28 expect 0.
		foreach ((int stage, int boss) in new[] { (6, 0), (7, 1), (14, 2), (21, 3), (28, 4), (34, 0), (35, 0) })
		{
			Data.Stage = stage;
			Assert.Equal(boss, Data.BossNumber());
		}
	}

	[Fact]
	public void TheConfigsAdPeriodLineSetsThePeriodKeptInPlayerPrefs()
	{
		// Binding port 0 lets the system pick a free port, which is released at once so that
		// HttpListener can take it.
		var port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
		port.Stop();
		using var listener = new HttpListener();
		listener.Prefixes.Add(address);
		listener.Start();
		// Only the first request is answered, with a config body.
		listener.GetContextAsync().ContinueWith(t =>
		{
			byte[] body = Encoding.UTF8.GetBytes("Version=3\r\nAdPeriodAndroid=45\r\n");
			t.Result.Response.OutputStream.Write(body);
			t.Result.Response.Close();
		});
		// The host fetches its config from this base URL; the finally block clears it again.
		Environment.SetEnvironmentVariable("TANKDESTROYER_URL_BASE", address);
		try
		{
			// The fetch completes off the frame loop, so this polls for up to 500 frames, 10 ms
			// apart, until AdPeriod is set.
			for (int i = 0; i < 500 && PlayerPrefs.GetFloat("AdPeriod") == 0; i++)
			{
				Step(1);
				Thread.Sleep(10);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("TANKDESTROYER_URL_BASE", null);
		}
		Assert.Equal(45, PlayerPrefs.GetFloat("AdPeriod"));
		// A restart makes the stored period get reported as an event.
		Commands.Start(DataFolder, 1);
		Step(1);
		Assert.Contains("event AdPeriod 45  1", Data.GA.Hits);
	}
}

public class AdTests : StageTest
{
	[Fact]
	public void AnAdAtMostOncePerPeriodFreezesTheGameAndItsSoundUntilItEnds()
	{
		PlayerPrefs.SetFloat("AdPeriod", 10);
		Manager manager = Play(1);
		Quiet();
		Send("Manager", "Restart");
		// No ad shows right after launch, because the period has not yet passed.
		Assert.False(Data.AdIsShow());
		Step(400);
		Send("Manager", "Restart");
		Step(2);
		Assert.True(Data.AdIsShow());
		AudioSource music = Find<Manager>().GetComponent<AudioSource>();
		Assert.Equal((0f, false), (Time.timeScale, music.isPlaying));
		// After 150 frames the ad has ended, and the time scale and music are restored.
		Step(150);
		Assert.Equal((1f, true, false), (Time.timeScale, music.isPlaying, Data.AdIsShow()));
		Send("Manager", "Restart");
		Step(2);
		// A restart right after an ad shows none, because the period starts again.
		Assert.Equal((1f, false), (Time.timeScale, Data.AdIsShow()));
	}
}
