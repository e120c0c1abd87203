// One test a job of the game, each played through the example's scenes and commands.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class JobTests
{
	[Fact]
	public void IntroWalksTurnsYellowAndLeavesForSelect()
	{
		Play play = new Play();
		// Starting the game already prints the intro scene and its music, before any command is
		// run.
		Assert.Equal("scene: IntroScene\nmusic: play\n", play.Run());
		Assert.Equal((1200, 700), (Screen.width, Screen.height));
		// 5.5 s is 330 frames of 1/60 s. By then the light has changed, and by 9.5 s the runner is
		// turning.
		play.Run("wait 5.5");
		Assert.Equal("yellowlight", Find<UISprite>("lights").spriteName);
		play.Run("wait 4");
		Assert.Equal("turn_10", Find<Animation>("runner").playing);
		Assert.Equal("scene: SelectScene\nmusic: play\n", play.Run("wait 1"));
		// A back press six seconds in leaves the intro for SelectScene at once, well before the
		// 10.5 s the timed walk takes.
		Assert.Contains("scene: SelectScene", new Play().Run("wait 6", "back"));
	}

	[Fact]
	public void SelectPicksARunnerAndStartsTheSeries()
	{
		Play play = new Play();
		play.Run("wait 6", "mouse", "click player3Chose");
		// The third slot's corners, traced in Scenes.Select, give this rect.
		Assert.Equal(new Rect(0.5f, 0.5f, 0.25f, 0.5f), Find<Camera>("slot3").rect);
		Assert.Equal(new Color(140f / 255f, 1f, 140f / 255f), Find<Camera>("slot3").backgroundColor);
		Assert.Equal(Color.white, Find<Camera>("slot1").backgroundColor);
		Assert.Equal("sprint_00", Find<Animation>("runner3").playing);
		Assert.Equal("greet_01", Find<Animation>("runner1").playing);

		string printed = play.Run("click NormalGameStart");
		Assert.Equal("sound: goldEat\nscene: ReadyScene\nmusic: play\n", printed);
		// The player choice is zero-based: slot 3 and runner3 store 2.
		Assert.Equal((2, 3, 1, 100, 0), (PlayerPrefs.GetInt("playerChoice"), PlayerPrefs.GetInt("isSelected"),
			PlayerPrefs.GetInt("NormalExpert"), PlayerPrefs.GetInt("endingPoints"), PlayerPrefs.GetInt("playerType2", -1)));
	}

	[Fact]
	public void StandingsRankTheRunnersAndStartTheRace()
	{
		Play play = Standings();
		Assert.Equal("RACE : BEGINNER LEVEL (Opening race)", Label("levelLabel"));
		Assert.Equal("YOUR RANK : 1", Label("yourRankLabel"));
		Assert.Equal("1", Label("showRankLabel"));
		Assert.Equal("0", Label("pointsLabel8"));
		Assert.Equal((7.2f, 3.6f), (PlayerPrefs.GetFloat("levelRun", 0f), PlayerPrefs.GetFloat("levelPenalty", 0f)));
		// The chosen runner, runner3, is set apart from the start of x = 0 that Scenes gives it.
		Assert.Equal(new Vector3(-13.5f, 1f, 0f), Find<Transform>("runner3").localPosition);
		Assert.Equal(Color.green, Find<Renderer>("cube1").material.color);
		Assert.Contains("scene: GameScene", play.Run("click GameStart"));
	}

	[Fact]
	public void RaceRunsTheLightsAndRanksEveryFinisher()
	{
		Play play = Standings();
		play.Run("click vibrateToggleClick", "click GameStart", "wait 1");
		Assert.True(Shown("readyLabel"));
		play.Run("wait 1.5");
		Assert.True(Shown("goLabel") && Shown("countLabel") && Shown("leftButton"));
		Assert.Equal("greenlight", Find<UISprite>("lights").spriteName);
		play.Run("tap left", "tap right", "tap left");
		// Trace: a runner at x = 1.5 gives a map x of (1.5 + 0.5) * 10 - 250 = -230. The check
		// holds to three decimal places.
		Assert.Equal((Find<Transform>("runner3").localPosition.x + 0.5f) * 10f - 250f,
			Find<Transform>("mapPlayer3").localPosition.x, 3);

		string printed = play.Race() + play.Run("wait 200");
		Assert.Contains("sound: combo3", printed);
		Assert.Contains("vibrate", printed);
		// The count is of whole lines, so exactly eight "sound: hint" lines must be printed.
		Assert.Equal(8, printed.Split('\n').Count(l => l == "sound: hint"));
		Assert.False(Shown("lights") || Shown("countBack") || Shown("rankingLabel"));
		// Time.timeScale must be back at 1 once the race is over.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RaceResultAwardsPointsAndShowsThePodium()
	{
		Play play = Standings();
		Assert.DoesNotContain("vibrate", play.Race());
		play.Run("wait 200");
		int place = int.Parse(Label("resultRankLabel"));
		int[] points = Enumerable.Range(0, 8).Select(i => PlayerPrefs.GetInt("winningPoint" + i)).ToArray();
		// Sorting the awards shows that each of the eight runners got a distinct place award.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 8, 10 }, points.OrderBy(p => p));
		// The place indexes the awards in order: place 1 earns 10 and place 3 earns 7.
		Assert.Equal(new[] { 10, 8, 7, 5, 4, 3, 2, 1 }[place - 1], points[2]);
		Assert.True(Shown("resultBack") && Shown("reOrEnd"));
		Assert.Equal("RESTART", Label("reOrEnd"));
		// Trace: place 1 puts runner3 at x = -23.5, and place 4 at -22.
		Assert.Equal(new Vector3(-23.5f + 0.5f * (place - 1), Find<Transform>("runner3").localPosition.y, 0f),
			Find<Transform>("runner3").localPosition);
		Assert.Equal(Color.green, Find<Renderer>("cube" + place).material.color);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Find<Transform>("runner1").localScale);
	}

	[Fact]
	public void PauseAndResumeInStandingsRaceAndEnding()
	{
		Play play = Standings();
		play.Run("click pauseClick");
		Assert.True(Shown("pauseBack"));
		play.Run("back", "wait 0.1");
		Assert.False(Shown("pauseBack"));

		play.Run("click GameStart", "wait 3", "click pauseClick");
		string count = Label("countLabel");
		play.Run("wait 20");
		// While paused, timeScale is 0, so each frame adds nothing to the host clock. No coroutine
		// resumes, and the count stays as it was over 20 s.
		Assert.Equal((true, 0f, count), (Shown("pauseBack"), Time.timeScale, Label("countLabel")));
		play.Run("back", "wait 20");
		Assert.Equal((false, 1f), (Shown("pauseBack"), Time.timeScale));
		// z is ignored, so the test only checks that runner1 moved in x or y from its start of
		// (-0.5, 0).
		Assert.NotEqual(new Vector3(-0.5f, 0f, 0f), Find<Transform>("runner1").localPosition with { z = 0f });

		// A fresh game started from saved values that land on the standings rather than the select
		// scene.
		play = new Play(("isSelected", 1), ("winningPoint0", 100));
		play.Run("wait 10", "click GameStart", "back", "wait 0.1");
		Assert.True(Shown("pauseBack"));
		play.Run("click resumeClick");
		Assert.False(Shown("pauseBack"));
	}

	[Fact]
	public void SoundAndVibrationTogglesAreSavedAndShown()
	{
		(int, int, bool, bool) Settings() => (PlayerPrefs.GetInt("isSoundOn"), PlayerPrefs.GetInt("isVibrateOn"),
			Find<UIToggle>("soundSetting").value, Find<UIToggle>("vibrateSetting").value);

		Play play = Standings();
		Assert.Equal("music: stop\n", play.Run("click soundToggleClick"));
		play.Run("click vibrateToggleClick");
		// After one toggle of each, isSoundOn is 1 while the music is stopped and the sound toggle
		// reads true. Both settings carry into GameScene.
		Assert.Equal((1, 0, true, false), Settings());

		play.Run("click GameStart");
		Assert.Equal((1, 0, true, false), Settings());
		Assert.Equal("music: play\n", play.Run("click soundToggleClick"));
		play.Run("click vibrateToggleClick");
		Assert.Equal((0, 1, false, true), Settings());

		play = new Play(("isSelected", 1), ("winningPoint0", 100));
		play.Run("wait 10", "click GameStart");
		Assert.Equal("music: stop\n", play.Run("click soundToggleClick"));
		play.Run("click vibrateToggleClick");
		Assert.Equal((1, 0, true, false), Settings());
	}

	[Fact]
	public void RestartReplaysTheRaceAndMenuGoesBackToStandings()
	{
		Play play = Standings();
		play.Run("click GameStart", "wait 5");
		Assert.Contains("scene: GameScene\n", play.Run("click restartClick"));
		Assert.Equal("10", Label("countLabel"));
		Assert.Contains("scene: ReadyScene\n", play.Run("click toMenuClick"));
	}

	[Fact]
	public void ResetAllDeletesEverySavedValue()
	{
		Play play = Standings();
		Assert.StartsWith("sound: buttonClick\nscene: SelectScene\n", play.Run("click resetAllClick"));
		Assert.Equal(0, PlayerPrefs.GetInt("isSelected"));
		// The default comes back, so the key was deleted, not set to 100.
		Assert.Equal(100, PlayerPrefs.GetInt("endingPoints", 100));

		play = new Play(("isSelected", 1), ("winningPoint0", 100));
		play.Run("wait 10", "click GameStart");
		Assert.StartsWith("scene: SelectScene\n", play.Run("click resetAllClick"));
		Assert.Equal(0, PlayerPrefs.GetInt("winningPoint0"));
	}

	[Fact]
	public void EndingShowsTheFinalOrderAndKeepsGoing()
	{
		Play play = new Play(("isSelected", 3), ("playerChoice", 2), ("winningPoint2", 100), ("winningPoint5", 40));
		play.Run("wait 10");
		Assert.Equal("GAME AWARD", Label("levelLabel"));
		Assert.Contains("scene: EndingScene\n", play.Run("click GameStart"));
		Assert.Equal("100 Points Winner", Label("RibonLabel"));
		Assert.True(Shown("playButton"));
		// The points are listed from highest to lowest, with each runner's sprite beside them.
		Assert.Equal(("100", "40", "0"), (Label("pointsLabel1"), Label("pointsLabel2"), Label("pointsLabel3")));
		Assert.Equal(("p2", "p5", "p0"), (Find<UISprite>("detailSprite1").spriteName,
			Find<UISprite>("detailSprite2").spriteName, Find<UISprite>("detailSprite3").spriteName));
		Assert.Equal("pose_03", Find<Animation>("runner3").playing);
		Assert.Equal(new Vector3(-10f, 0.2f, 0f), Find<Transform>("runner3").localPosition);
		Assert.Equal(Color.green, Find<Renderer>("cylinder").material.color);

		Assert.StartsWith("scene: ReadyScene\n", play.Run("click keepGoingClick"));
		// Keep going sends the game back to ReadyScene with endingPoints raised to 200.
		Assert.Equal(200, PlayerPrefs.GetInt("endingPoints"));
		Assert.Equal("RACE : EXTREME LEVEL (1st~2nd)", Label("levelLabel"));
	}

	[Fact]
	public void BackKeyQuitsOnStandingsAndSelect()
	{
		// Back on the standings quits the game and sets Host.HasQuit.
		Assert.EndsWith("quit\n", Standings().Run("back"));
		Assert.True(Host.HasQuit);
		Assert.EndsWith("quit\n", new Play().Run("wait 10", "back"));
	}
}
