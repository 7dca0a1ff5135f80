/*
 * Drives the example's one scene through xUnit cases that trigger events, advance frames or set
 * stored prefs, then assert on the scene's state or on the lines logged meanwhile. The static
 * constructor sets the culture and the stored data that launch reads, and builds the scene once.
 * Output captures what Debug.Log writes during an action. PlainDeath reduces a death's capture to
 * its trail of forced-ad steps, and StartRun and Unbuy set up the run and the purchase that a case
 * needs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Heyzap;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// AdManager keeps its state in statics for the life of the process, so the cases share the example's one scene
// and run in the order they are written, each going on from the state that the one before left.
public class DeclarationOrder : ITestCaseOrderer
{
	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
	{
		// A method's metadata token grows with its place among the type's methods as declared, so
		// sorting on it runs the facts from top to bottom.
		return testCases.OrderBy(c => c.TestMethod.Method.ToRuntimeMethod().MetadataToken);
	}
}

[TestCaseOrderer("DeclarationOrder", "Tests")]
public class GameTests
{
	static GameTests()
	{
		// A Chinese culture makes AdManager start both networks, so both routes can be reached.
		CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
		// The stored stamp of the last ad lies a day ahead of the clock, as after the clock was set back.
		PlayerPrefs.SetFloat("timestamp-last-ad", (float)(DateTime.UtcNow - new DateTime(2017, 1, 1)).TotalMinutes + 24 * 60);
		// Queued before Build so that it is waiting when the scene starts; the first case expects
		// the remove-ads id in it to have granted the item.
		NoodleNewsClient.supportResponses[3] = "com.example.coins,com.zalmevel.leapon.removeads";
		Output(Scene.Build);
	}

	static string Output(Action act)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Debug.Log writes through Console.WriteLine, so swapping Console.Out catches every log
		// that the action makes.
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// The steps of the forced-ad checks that a plain death passes, A1 to A8: the last one names the check that
	// stopped it, and A8 means a forced interstitial is scheduled.
	static string PlainDeath()
	{
		string output = Output(() => Scene.Trigger(new GameEventType.PlayerDiedEvent(false, false)));
		// TrimEntries drops any '\r' and RemoveEmptyEntries drops the trailing blank, so logged
		// lines A1 and A2 give "A1 A2"; any other line logged during the death lands here too and
		// breaks an exact compare.
		return string.Join(" ", output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
	}

	static void StartRun(int score = 0)
	{
		Scene.Trigger(new GameEventType.GameStartedEvent());
		// Set after the event, because Player's OnGameStarted zeroes score; a score set first
		// would be lost.
		Scene.player.score = score;
	}

	// The stored item goes back to unowned, for the non-buyer's cases that follow.
	static void Unbuy()
	{
		PlayerPrefs.SetInt("remove_ads_owned", 0);
	}

	[Fact]
	public void ASupportResponseWithTheRemoveAdsIdGrantsItAndNoAdFollows()
	{
		Assert.True(Purchaser.hasBoughtGame());
		Assert.Equal("A1 A2", PlainDeath());
		Unbuy();
	}

	[Fact]
	public void OneAdManagerSurvivesAndStartsHeyzapForANonBuyer()
	{
		AdManager second = null;
		Output(() => second = new GameObject("AdManager").AddComponent<AdManager>());
		// False means the duplicate came back null or marked destroyed, by Object's bool
		// conversion.
		Assert.False(second);
		Assert.True(Scene.ads);
		Assert.Equal("A1 A2 A3 A4", PlainDeath());
		Assert.True(HZIncentivizedAd.IsAvailable());
	}

	[Fact]
	public void ARewardedVideoQualifiesAfterTwoMinutesOfPlayAndAnInterstitialAfterThreeStored()
	{
		StartRun(100);
		// 400 frames of 0.25 s make 100 s of run time, under two minutes; the next 50 s bring it
		// to 150 s.
		Scene.Run(100f);
		Assert.False(Scene.ads.shouldDisplayVideoOption());
		Scene.Run(50f);
		Assert.True(Scene.ads.shouldDisplayVideoOption());
		// Player stores the run's 150 s at this death, short of three minutes, so the checks stop
		// at A4.
		Assert.Equal("A1 A2 A3 A4", PlainDeath());
	}

	// The stamp ahead of the clock counts as no time since the last ad, or this first forced ad would never come.
	[Fact]
	public void APlainDeathAfterEnoughPlaySchedulesAForcedInterstitial()
	{
		StartRun();
		Scene.Run(40f);
		// Another 40 s bring the stored playtime to 190 s, past three minutes, and all eight steps
		// pass.
		Assert.Equal("A1 A2 A3 A4 A5 A6 A7 A8", PlainDeath());
		Assert.Equal(2f, AdManager.GameOverMenuDelaySeconds);
		Assert.DoesNotContain("AdShown", Output(() => Scene.Run(1f)));
		// Run(1f) is four frames, so the interstitial shows on the fifth frame after the death.
		Assert.Contains("AdShown", Output(() => Scene.Run(Scene.Step)));

		// The ad reset the timer, so the next one waits a minute.
		StartRun();
		Scene.Run(50f);
		Assert.Equal("A1 A2 A3 A4 A5", PlainDeath());
	}

	[Fact]
	public void EachConditionOfAForcedInterstitialBlocksIt()
	{
		StartRun();
		Scene.Run(20f);
		GameManager.tutorialMode = true;
		// The tutorial stops it at the first step. The deaths below find no run playing, so Player
		// adds no playtime for them.
		Assert.Equal("A1", PlainDeath());
		GameManager.tutorialMode = false;

		// Copied aside so that the set can be restored; with no Mintegral unit and no Heyzap
		// interstitial ready, the third step stops it.
		string[] ready = Mintegral.readyUnits.ToArray();
		Mintegral.readyUnits.Clear();
		HZInterstitialAd.ready = false;
		Assert.Equal("A1 A2 A3", PlainDeath());
		Mintegral.readyUnits.UnionWith(ready);
		HZInterstitialAd.ready = true;

		Scene.Trigger(new GameEventType.ReviewDialogTriggeredAttempt(true));
		Assert.Equal("A1 A2 A3 A4 A5 A6", PlainDeath());
	}

	[Fact]
	public void AnAnsweredOptInBlocksTheForcedAdAndASecondOffer()
	{
		StartRun(100);
		Scene.Run(50f);
		Scene.Trigger(new GameEventType.OptedIn());
		Assert.Equal("A1 A2 A3 A4 A5 A6 A7", PlainDeath());
		Assert.False(Scene.ads.shouldDisplayVideoOption());

		StartRun(100);
		Scene.Trigger(new GameEventType.OptedOut());
		Assert.Equal("A1 A2 A3 A4 A5 A6 A7", PlainDeath());
		Assert.False(Scene.ads.shouldDisplayVideoOption());
	}

	[Fact]
	public void ARewardedVideoGivesVideoSuccessOnceARunAndABuyerAnExtraLife()
	{
		StartRun(100);
		Assert.True(Scene.ads.shouldDisplayVideoOption());
		Assert.Contains("VideoSuccess", Output(Scene.ads.startVideo));
		Assert.DoesNotContain("[event]", Output(Scene.ads.startVideo));

		// With no Mintegral video ready, Heyzap's plays.
		StartRun(100);
		Mintegral.readyUnits.Clear();
		string heyzap = Output(Scene.ads.startVideo);
		Assert.Contains("AdShown isRewardVideo=True", heyzap);
		Assert.Contains("VideoSuccess", heyzap);

		Purchaser.GrantItem(false);
		string bought = Output(Scene.ads.startVideo);
		Assert.Contains("EarnedExtraLife", bought);
		Assert.DoesNotContain("AdShown", bought);
		Unbuy();
	}

	[Fact]
	public void UnfinishedOrFailedVideosReportVideoFailure()
	{
		// The SDK listeners are public fields here, so each outcome's callback can be raised
		// without playing an ad.
		Assert.Contains("VideoFailure SDKFailure=False", Output(() => HZIncentivizedAd.listener("incentivized_result_incomplete", "")));
		Assert.Contains("VideoFailure SDKFailure=True", Output(() => HZIncentivizedAd.listener("failed", "")));
		Assert.Contains("VideoFailure SDKFailure=False", Output(() => MintegralManager.onRewardedVideoClosedEvent(new MintegralManager.MTGRewardData { converted = false })));
		Assert.Contains("VideoFailure SDKFailure=False", Output(() =>
		{
			// The ZPLAY handlers are called in the SDK's order: a completion with no reward before
			// it counts as a failure, and one with a reward does not.
			Scene.ads.HandleRewardVideoStart(null, EventArgs.Empty);
			Scene.ads.HandleRewardVideoCompleted(null, EventArgs.Empty);
		}));
		Assert.DoesNotContain("VideoFailure", Output(() =>
		{
			Scene.ads.HandleRewardVideoStart(null, EventArgs.Empty);
			Scene.ads.HandleRewardVideoRewarded(null, EventArgs.Empty);
			Scene.ads.HandleRewardVideoCompleted(null, EventArgs.Empty);
		}));
	}

	[Fact]
	public void ChoosingTheSkullKeepsTheScoreAsTheBaselineOfItsMode()
	{
		StartRun(30);
		Scene.Trigger(new GameEventType.PlayerDiedEvent(false, true));
		GameManager.playingDaily = true;
		StartRun(70);
		Scene.Trigger(new GameEventType.PlayerDiedEvent(false, true));
		GameManager.playingDaily = false;
		Assert.Equal(30, PlayerPrefs.GetInt("score_baseline", 0));
		Assert.Equal(70, PlayerPrefs.GetInt("score_baseline_daily", 0));
	}

	[Fact]
	public void TheBaselineDecaysToItsFloorAndReloadsAtARunsStart()
	{
		StartRun(50);
		Scene.Trigger(new GameEventType.PlayerDiedEvent(false, true));
		StartRun();
		// Each call to shouldDisplayVideoOption lowers the stored baseline to the next value, and
		// the baseline stays at 25 once it gets there.
		foreach (int baseline in new[] { 45, 41, 37, 33, 30, 27, 25, 25 })
		{
			Assert.False(Scene.ads.shouldDisplayVideoOption());
			Assert.Equal(baseline, PlayerPrefs.GetInt("score_baseline", 0));
		}

		// As an earlier launch stored it.
		PlayerPrefs.SetInt("score_baseline", 60);
		StartRun(55);
		Assert.False(Scene.ads.shouldDisplayVideoOption());
		// The run's start replaced the decayed 25 with the stored 60, and one call brought it down
		// to 54.
		Assert.Equal(54, PlayerPrefs.GetInt("score_baseline", 0));
	}

	[Fact]
	public void TheBackgroundFadesToEachLevelsColoursFlashesOnALoopAndTakesTheMenuColour()
	{
		BackgroundColorManager background = Scene.background;
		Color[] colors = background.BackgroundColorsChineseNewYear;
		Color[] lights = background.LightGradientColorsChineseNewYear;
		// After Build, with the zh-CN culture set above, the scene shows the first colour of the
		// Chinese New Year palette.
		Assert.Equal(colors[0], Scene.camera.backgroundColor);
		Assert.Equal(lights[0], Scene.light.material.color);

		Scene.Trigger(new GameEventType.NewLevelReached());
		Scene.Run(Scene.Step);
		Assert.NotEqual(colors[1], Scene.camera.backgroundColor);
		Scene.Run(Scene.Step);
		// The fade takes two frames: after one step the colour is in between, after two it is
		// exact, and the panel follows the camera.
		Assert.Equal(colors[1], Scene.camera.backgroundColor);
		Assert.Equal(colors[1], Scene.panel.color);
		Assert.Equal(lights[1], Scene.light.material.color);

		Scene.Trigger(new GameEventType.NewLevelReached());
		Scene.Trigger(new GameEventType.NewLevelReached());
		Scene.Run(2 * Scene.Step);
		Assert.Equal(colors[0], Scene.camera.backgroundColor);

		Scene.Trigger(new GameEventType.CompletedLoopEvent());
		Scene.Run(Scene.Step);
		Assert.NotEqual(lights[0], Scene.light.material.color);
		Assert.True(Scene.glow.transform.localScale.x > 75f);
		Scene.Run(2f);
		Assert.Equal(lights[0], Scene.light.material.color);
		Assert.Equal(75f, Scene.glow.transform.localScale.x);

		Scene.Trigger(new GameEventType.QuitGame());
		Scene.Run(Scene.Step);
		Assert.Equal(background.MainMenuColor, Scene.camera.backgroundColor);
	}

	[Fact]
	public void TheHousePromotionShowsInTheMenuOnceASessionAfterAReviewPrompt()
	{
		// The run that went on behind the menu ends.
		PlainDeath();
		Assert.DoesNotContain("music paused", Output(() => Scene.Run(1f)));

		// As the review dialog stores it.
		PlayerPrefs.SetInt("seenRateDialog", 1);
		Scene.Trigger(new GameEventType.ReviewDialogTriggeredAttempt(true));
		string shown = Output(() => Scene.Run(1f));
		// NoodleNewsClient.ShowCreative asks to mute and then reports a dismissal, so the music
		// pauses and resumes within the second.
		Assert.Contains("music paused", shown);
		Assert.Contains("music resumed", shown);
		Assert.True(Scene.music.isPlaying);

		// As when the app comes back to the front; the creative already shown this session must
		// not show again.
		Scene.ads.OnApplicationPause(false);
		Assert.DoesNotContain("music paused", Output(() =>
		{
			Scene.Trigger(new GameEventType.QuitGame());
			Scene.Run(1f);
		}));
	}

	[Fact]
	public void TheButtonRocksAroundItsOffsetOrSpins()
	{
		AnimatedRotationButton button = Scene.button;
		List<float> angles = new List<float>();
		// 63 frames make 15.75 s, enough for the angle to come within 0.1 degree of both offset
		// minus amount and offset plus amount.
		for (int frame = 0; frame < 63; frame++)
		{
			Scene.Run(Scene.Step);
			angles.Add(button.transform.localRotation.eulerAngles.z);
		}
		Assert.InRange(angles.Min(), button.rotationOffset - button.rotationAmmount, button.rotationOffset - button.rotationAmmount + 0.1f);
		Assert.InRange(angles.Max(), button.rotationOffset + button.rotationAmmount - 0.1f, button.rotationOffset + button.rotationAmmount);

		button.fullRotation = true;
		float before = button.transform.localRotation.eulerAngles.z;
		Scene.Run(10 * Scene.Step);
		Assert.Equal(before - 10 * button.rotateSpeed, button.transform.localRotation.eulerAngles.z, 3);
	}

	[Fact]
	public void DailyPlayTakesItsTournamentPairWithOrWithoutAnIndex()
	{
		GameManager.playingDaily = true;
		BackgroundColorManager daily = StartBackground(-1);
		Assert.Equal(daily.TournamentBackgroundColors[0], Scene.camera.backgroundColor);
		Assert.Equal(daily.TournamentBackgroundColors[0], daily.getCurrentBGColor());
		Assert.Equal(daily.TournamentLightGradientColors[0], Scene.light.material.color);

		Assert.Equal(daily.TournamentBackgroundColors[1], StartBackground(1).getCurrentBGColor());
		Assert.Equal(daily.TournamentBackgroundColors[0], StartBackground(daily.TournamentBackgroundColors.Length).getCurrentBGColor());
		GameManager.playingDaily = false;
	}

	// Another background manager in this scene, given a colour index (unless -1) between its Awake and Start.
	static BackgroundColorManager StartBackground(int index)
	{
		// The new object isn't in Scene.objects, so Run never updates it; Furnish and
		// setColorIndex fall between the Awake that AddComponent runs and the Start sent below.
		BackgroundColorManager background = new GameObject("DailyBackground").AddComponent<BackgroundColorManager>();
		Scene.Furnish(background);
		if (index >= 0)
			background.setColorIndex(index);
		background.gameObject.SendMessage("Start");
		return background;
	}
}
