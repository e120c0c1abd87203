// The rules that the jobs rest on, played through the example's scenes and commands.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test builds its own Play, whose constructor deletes every saved value first, so a test sees
/// only the values it passes in and none left by another test.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// These are the values of GameManager.playerStatus that the tests compare against; Play.Race
	/// treats 5 as finished.
	/// </summary>
	const int Running = 1, Stop = 2, Penalty = 3, PenaltyReady = 4;

	/// <summary>
	/// A missing key reads as 0, so an unset level makes the assertion fail instead of throwing.
	/// </summary>
	static float Saved(string key) => PlayerPrefs.GetFloat(key, 0f);

	[Fact]
	public void TiesPutThePickFirstThenTheLowerNumber()
	{
		// Runner 6 is the pick, level with runner 2; the other five have no points.
		Play play = new Play(("isSelected", 6), ("playerChoice", 5), ("winningPoint0", 100), ("winningPoint1", 40), ("winningPoint5", 40));
		play.Run("wait 10");
		// Sorting the runners by x gives the standings order: runner 1 with 100 points comes
		// first, the pick is placed ahead of runner 2 although both have 40, and the runners
		// without points keep their number order.
		Assert.Equal(new[] { 1, 6, 2, 3, 4, 5, 7, 8 }, Enumerable.Range(1, 8).OrderBy(n => Find<Transform>("runner" + n).localPosition.x));
		Assert.Equal("YOUR RANK : 2", Label("yourRankLabel"));
		play.Run("click GameStart");
		// After GameStart the detail sprites name the runners by zero-based index in that same
		// standings order.
		Assert.Equal("p0 p5 p1 p2 p3 p4 p6 p7", string.Join(" ", Enumerable.Range(1, 8).Select(n => Find<UISprite>("detailSprite" + n).spriteName)));

		// After the race runner 6 (40 + 10) is level with runner 2 (43 + 7) behind runner 1: second place.
		new Play(Rigged(5, 0, 60, 43, 0, 0, 0, 40)).RiggedRace();
		// Place points are 10, 8, 7, … so runner 6 ends on 40 + 10 = 50, runner 1 on 60 + 8 = 68
		// and runner 2 on 43 + 7 = 50; the tie goes to the pick, which gives rank 2 and the rank
		// 1~2 level of 7 and 3.5 rather than 6.8 for rank 3.
		Assert.Equal((7f, 3.5f), (Saved("levelRun"), Saved("levelPenalty")));
	}

	[Theory]
	[InlineData(0, 0, 6.2f, 3.1f, "RACE : BEGINNER LEVEL (Opening race)")]
	[InlineData(1, 0, 7.2f, 3.6f, "RACE : BEGINNER LEVEL (Opening race)")]
	[InlineData(2, 0, 8.2f, 4.1f, "RACE : BEGINNER LEVEL (Opening race)")]
	[InlineData(0, 1, 7.0f, 3.5f, "RACE : EXTREME LEVEL (1st~2nd)")]
	[InlineData(1, 2, 8.0f, 4.0f, "RACE : EXTREME LEVEL (1st~2nd)")]
	[InlineData(2, 2, 9.0f, 4.5f, "RACE : EXTREME LEVEL (1st~2nd)")]
	[InlineData(0, 3, 6.8f, 3.4f, "RACE : HARD LEVEL (3rd~4th)")]
	[InlineData(1, 4, 7.8f, 3.9f, "RACE : HARD LEVEL (3rd~4th)")]
	[InlineData(2, 3, 8.8f, 4.4f, "RACE : HARD LEVEL (3rd~4th)")]
	[InlineData(0, 5, 6.6f, 3.3f, "RACE : NORMAL LEVEL (5th~6th)")]
	[InlineData(1, 6, 7.6f, 3.8f, "RACE : NORMAL LEVEL (5th~6th)")]
	[InlineData(2, 6, 8.6f, 4.3f, "RACE : NORMAL LEVEL (5th~6th)")]
	[InlineData(0, 7, 6.4f, 3.2f, "RACE : EASY LEVEL (7th~8th)")]
	[InlineData(1, 8, 7.4f, 3.7f, "RACE : EASY LEVEL (7th~8th)")]
	[InlineData(2, 7, 8.4f, 4.2f, "RACE : EASY LEVEL (7th~8th)")]
	public void StandingsSetTheNextRaceByRankAndDifficulty(int difficulty, int rank, float run, float penalty, string level)
	{
		// The pick, runner 1, has 10 points (none before the opening race, rank 0); rank - 1 others have 50.
		new Play(Enumerable.Range(0, 8).Select(i => ("winningPoint" + i, i == 0 ? (rank == 0 ? 0 : 10) : i < rank ? 50 : 0))
			.Append(("isSelected", 1)).Append(("NormalExpert", difficulty)).ToArray()).Run("wait 10");
		// Rank 0 is shown as 1. In the rows each difficulty step adds 1 to run and 0.5 to penalty
		// on top of a band base (opening 6.2, 1~2 7.0, 3~4 6.8, 5~6 6.6, 7~8 6.4); for example
		// difficulty 2 at rank 3 gives 6.8 + 2 = 8.8 and 4.4.
		Assert.Equal((run, penalty, level, "YOUR RANK : " + System.Math.Max(rank, 1)),
			(Saved("levelRun"), Saved("levelPenalty"), Label("levelLabel"), Label("yourRankLabel")));
	}

	[Theory]
	[InlineData(0, 2, 7.0f, 3.5f)]
	[InlineData(1, 1, 8.0f, 4.0f)]
	[InlineData(2, 2, 9.0f, 4.5f)]
	[InlineData(0, 3, 6.8f, 3.4f)]
	[InlineData(1, 4, 7.8f, 3.9f)]
	[InlineData(2, 3, 8.8f, 4.4f)]
	[InlineData(0, 5, 6.6f, 3.3f)]
	[InlineData(1, 6, 7.6f, 3.8f)]
	[InlineData(2, 6, 8.6f, 4.3f)]
	[InlineData(0, 7, 6.4f, 3.2f)]
	[InlineData(1, 8, 7.4f, 3.7f)]
	[InlineData(2, 7, 8.4f, 4.2f)]
	public void ResultSetsTheNextRaceByStandingAndDifficulty(int difficulty, int rank, float run, float penalty)
	{
		// The pick, runner 1, wins the race for 10 points; rank - 1 others already had 50.
		new Play(Rigged(0, 0, Enumerable.Range(0, 8).Select(i => i > 0 && i < rank ? 50 : 0).ToArray())
			.Append(("NormalExpert", difficulty)).ToArray()).RiggedRace();
		// The pick's 10 points stay below the 50 held by the others, so its standing after the
		// race equals rank, and the result screen saves the same band values as the standings
		// screen.
		Assert.Equal((run, penalty), (Saved("levelRun"), Saved("levelPenalty")));
	}

	[Fact]
	public void CountdownTurnsTheLightsAndMovesTheComputersByType()
	{
		// Runner n (1 to 7) is of type n and crawls; runner 8, the pick, never taps.
		Play play = new Play(Enumerable.Range(0, 7).SelectMany(i => new[] { ("playerType" + i, i + 1), ("playerSpeed" + i, -90) })
			.Append(("isSelected", 8)).Append(("playerChoice", 7)).ToArray());
		// After two seconds the countdown is already under way when the frame loop starts.
		play.Run("wait 10", "click GameStart", "wait 2");
		GameManager game = Find<GameManager>("GameManager");
		int Status(int type) => game.playerStatus[type - 1];
		float X(int type) => Find<Transform>("runner" + type).localPosition.x;
		string count = "10";
		int redFrames = 0;
		bool[] crawled = new bool[8];
		// The cap of 18000 frames only bounds the loop; the final assertion checks that it ended
		// because runners 6 and 7 both moved while under penalty.
		for (int frame = 0; frame < 60 * 300 && !(crawled[6] && crawled[7]); frame++)
		{
			int[] was = (int[])game.playerStatus.Clone();
			// A 0 is put in front so that from[type] lines up with the runner number.
			float[] from = Enumerable.Range(1, 7).Select(X).Prepend(0f).ToArray();
			play.Run("wait 0.02");
			redFrames++;
			for (int type = 1; type <= 7; type++)
			{
				float step = X(type) - from[type], speed = 0.01f / 60f;
				// Over one 0.02 wait a runner moves 0.01/60 times levelRun while Running, times
				// levelPenalty while under Penalty, and not at all otherwise, checked to six
				// decimals.
				Assert.Equal(was[type - 1] == Running ? speed * Saved("levelRun") : was[type - 1] == Penalty ? speed * Saved("levelPenalty") : 0f, step, 6);
				crawled[type] |= was[type - 1] == Penalty && step > 0f;
			}
			string now = Label("countLabel");
			// The light and status checks run only on the frame where the count label changes.
			if (now == count) continue;
			count = now;
			// 0 shows red, 1 to 3 yellow, and every higher count green.
			Assert.Equal(count == "0" ? "redlight" : int.Parse(count) <= 3 ? "yellowlight" : "greenlight", Find<UISprite>("lights").spriteName);
			int[] running = count switch { "9" => new[] { 1, 2, 3, 4, 5 }, "2" => new[] { 1, 2, 3, 4 }, "1" => new[] { 1, 2 }, _ => new int[0] };
			Assert.All(running, type => Assert.Equal(Running, Status(type)));
			if (count == "2")
				Assert.Equal(Stop, Status(5));
			else if (count == "1")
				Assert.Equal((Stop, Stop), (Status(3), Status(4)));
			else if (count == "0")
			{
				Assert.All(new[] { 1, 2, 3, 4, 5 }, type => Assert.Equal(Stop, Status(type)));
				Assert.All(new[] { 6, 7 }, type => Assert.Contains(Status(type), new[] { Stop, PenaltyReady }));
				// redFrames counts the frames from the change to 0 until the count goes back to
				// 10.
				redFrames = 0;
			}
			else if (count == "10")
			{
				Assert.Equal(180, redFrames);
				Assert.Equal((Stop, Stop), (Status(2), Status(4)));
				// A runner that was PenaltyReady at the end of red starts the next green under
				// Penalty.
				Assert.All(new[] { 6, 7 }, type => Assert.Equal(was[type - 1] == PenaltyReady ? Penalty : Running, Status(type)));
			}
		}
		Assert.True(crawled[6] && crawled[7]);
	}

	[Fact]
	public void PedalsMoveInTurnAndHalfAStepAfterATapOnRed()
	{
		Play play = Standings();
		// Turning vibration on makes a tap during the penalty light print "vibrate".
		play.Run("click vibrateToggleClick", "click GameStart", "wait 2.1");
		GameManager game = Find<GameManager>("GameManager");
		float X() => Find<Transform>("runner3").localPosition.x;
		// There is no frame cap here; the wait goes on until the light reaches the given status.
		void WaitFor(int light) { while (game.lightStatus != light) play.Run("wait 0.02"); }
		play.Run("tap left", "tap left");
		// The second left tap adds nothing: one step is 0.101 from the start at -0.5, and only a
		// change of pedal advances the runner.
		Assert.Equal(-0.5f + 0.101f, X(), 5);
		play.Run("tap right");
		Assert.Equal(-0.5f + 0.202f, X(), 5);

		WaitFor(2);
		float x = X();
		// Three taps on light 2 print a single vibrate, leave the runner where it was and set
		// Penalty.
		Assert.Equal("vibrate\n", play.Run("tap left", "tap right", "tap left"));
		Assert.Equal((x, Penalty), (X(), game.playerStatus[2]));
		WaitFor(0);
		play.Run("tap right", "tap right", "tap left");
		// Back on light 0, three taps make only one step, and the runner plays crawl_10.
		Assert.Equal(x + 0.101f, X(), 5);
		Assert.Equal("crawl_10", Find<Animation>("runner3").playing);

		WaitFor(2);
		WaitFor(0);
		play.Run("tap right");
		// After another full cycle of the lights, a single tap gives a full step again.
		Assert.Equal(x + 0.202f, X(), 5);
	}

	[Fact]
	public void FinishedPlayerIgnoresTapsAndTimeRunsAtThree()
	{
		Play play = new Play(Rigged(0, 0));
		play.Run("wait 10", "click GameStart", "wait 3", "tap left");
		float x = Find<Transform>("runner1").localPosition.x;
		// With fast set to 0 the pick finishes on its first tap, in first place, and time then
		// runs at 3.
		Assert.Equal((3f, "1/8"), (Time.timeScale, Label("rankingLabel")));
		play.Run("tap right");
		Assert.Equal(x, Find<Transform>("runner1").localPosition.x);
		play.Run("click pauseClick");
		Assert.Equal(0f, Time.timeScale);
		play.Run("click resumeClick");
		// Resuming restores 3, not 1.
		Assert.Equal(3f, Time.timeScale);
	}

	[Fact]
	public void ResultAddsPlacePointsAndATotalAtTheTargetEndsTheSeries()
	{
		// Runners 2 and 3 finish before the pick, runner 1; runner 4, fourth, reaches 100.
		Play play = new Play(Rigged(0, 2, 20, 20, 20, 95, 20, 20, 20, 20));
		play.RiggedRace();
		// Place points 10, 8, 7, 5, 4, 3, 2, 1: runners 2 and 3 get 30 and 28, the pick 27, and
		// runner 4 gets 95 + 5 = 100.
		Assert.Equal(new[] { 27, 30, 28, 100, 24, 23, 22, 21 }, Enumerable.Range(0, 8).Select(i => PlayerPrefs.GetInt("winningPoint" + i)));
		Assert.Equal(("3", "AWARD"), (Label("resultRankLabel"), Label("reOrEnd")));
		// With a total at the target, restart goes to the ending instead of another race.
		Assert.Contains("scene: EndingScene\n", play.Run("click restartClick"));
	}

	[Theory]
	[InlineData(5, "resultSound")]
	[InlineData(6, "lastSound")]
	public void OnlySeventhAndEighthHearTheLosingSound(int fast, string sound)
	{
		Play play = new Play(Rigged(7, fast));
		Assert.Contains("sound: " + sound, play.RiggedRace());
		// The pick is runner 8, so it finishes right after the fast runners: sixth hears
		// resultSound, seventh lastSound.
		Assert.Equal((fast + 1).ToString(), Label("resultRankLabel"));
	}

	[Fact]
	public void StartWithNothingPickedOnlyPicks()
	{
		Play play = new Play();
		play.Run("wait 6", "mouse");
		// The first click only picks a runner; it neither saves the pick nor changes scene.
		Assert.DoesNotContain("scene:", play.Run("click EasyGameStart"));
		int picked = Enumerable.Range(1, 8).Single(n => Find<Animation>("runner" + n).playing == "sprint_00");
		Assert.Equal(0, PlayerPrefs.GetInt("isSelected"));
		Assert.Contains("scene: ReadyScene", play.Run("click EasyGameStart"));
		// The second click saves the picked runner and difficulty 0 for the easy start.
		Assert.Equal((picked, 0), (PlayerPrefs.GetInt("isSelected"), PlayerPrefs.GetInt("NormalExpert", -1)));
	}

	[Fact]
	public void PickGetsTypeZeroAndTheTypesStayAPermutationWithTheirSpeeds()
	{
		// Speed expected for each type, indexed by type.
		int[] speedOfType = { 1, 1, 12, 12, 25, 25, 12, 20 };
		new Play().Run("wait 6", "mouse", "click player5Chose", "click ExpertGameStart");
		int[] types = Enumerable.Range(0, 8).Select(i => PlayerPrefs.GetInt("playerType" + i, -1)).ToArray();
		Assert.Equal((0, 2), (types[4], PlayerPrefs.GetInt("NormalExpert")));
		// The sorted types must be exactly 0 to 7.
		Assert.Equal(Enumerable.Range(0, 8), types.OrderBy(t => t));
		Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(speedOfType[types[i]], PlayerPrefs.GetInt("playerSpeed" + i)));
	}

	[Fact]
	public void EndingAtNineThousandIsFinalAndThePodiumStaysForAPickNotFirst()
	{
		// Runner 1 has reached the 9000 ending points and the pick, runner 2, is second.
		Play play = new Play(("isSelected", 2), ("playerChoice", 1), ("endingPoints", 9000), ("winningPoint0", 9000), ("winningPoint1", 8990));
		play.Run("wait 10", "click GameStart");
		Assert.Equal("Final Winner", Label("RibonLabel"));
		Assert.False(Shown("playButton"));
		Assert.Equal(Color.white, Find<Renderer>("cylinder").material.color);
	}

	[Fact]
	public void IntroSkipsOnlyOnYellowAndResumesASavedSeries()
	{
		Play play = new Play();
		// Run with no lines only clears what the intro printed.
		play.Run();
		// Four seconds in, the lights are still green, so the mouse click and back print nothing
		// and the intro does not skip.
		Assert.Equal("", play.Run("wait 4", "mouse", "back"));
		Assert.Equal("greenlight", Find<UISprite>("lights").spriteName);
		Assert.Contains("scene: ReadyScene", new Play(("isSelected", 1)).Run("wait 6", "mouse"));
		// With a saved series the intro reaches ReadyScene by a click at six seconds or on its own
		// by ten.
		Assert.Contains("scene: ReadyScene", new Play(("isSelected", 1)).Run("wait 10"));
	}
}
