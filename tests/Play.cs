// Drives the game as the example does, through its scenes and its commands.
using System.IO;
using System.Linq;
using UnityEngine;

// The engine's and the game's state is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	readonly StringWriter printed = new();

	/// <summary>Starts the game at the intro with only these values saved.</summary>
	public Play(params (string key, int value)[] saved)
	{
		PlayerPrefs.DeleteAll();
		foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
		Host.Output = printed;
		Game.Start();
	}

	/// <summary>A new series with runner 3 picked, on the standings screen.</summary>
	public static Play Standings()
	{
		Play play = new Play();
		play.Run("wait 6", "mouse", "click player3Chose", "click NormalGameStart");
		return play;
	}

	/// <summary>
	/// Saved values for a series on runner pick + 1 whose next race has a set order: every computer
	/// runner is of type 1, the first `fast` of them (by number) finish moments after the go, the
	/// pick's first tap reaches the finish, and the rest follow in number order.
	/// </summary>
	public static (string, int)[] Rigged(int pick, int fast, params int[] points) =>
		Enumerable.Range(0, 8).SelectMany(i => new[]
		{
			("playerType" + i, i == pick ? 0 : 1),
			("playerSpeed" + i, i == pick ? 50000 : (i < pick ? i : i - 1) < fast ? 99900 - 1000 * i : 2000),
			("winningPoint" + i, points.ElementAtOrDefault(i)),
		}).Append(("isSelected", pick + 1)).Append(("playerChoice", pick)).ToArray();

	/// <summary>From the intro of a rigged series: the race, with the pick's tap a second after the go, to its result.</summary>
	public string RiggedRace() => Run("wait 10", "click GameStart", "wait 3", "tap left", "wait 15");

	/// <summary>Runs the command lines and gives what was printed since the last call.</summary>
	public string Run(params string[] lines)
	{
		foreach (string line in lines) Game.Run(line);
		string text = printed.ToString();
		printed.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>From the standings: starts the race and taps the pedals in turn until the player finishes.</summary>
	public string Race()
	{
		string text = Run("click GameStart", "wait 3");
		GameManager game = Find<GameManager>("GameManager");
		for (int taps = 0; taps < 2000 && game.playerStatus[PlayerPrefs.GetInt("playerChoice")] != 5 /* finished */; taps++)
			text += Run("tap left", "tap right");
		return text;
	}

	public static T Find<T>(string name) => Host.Objects.First(o => o.name == name).GetComponent<T>();

	public static string Label(string name) => Find<UILabel>(name).text;

	public static bool Shown(string name) => Scenes.Visible(Host.Objects.First(o => o.name == name));
}
