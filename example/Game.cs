// Does Unity's part for the game's scripts and no more: starts the scenes, runs the frames and turns
// typed lines into touches, clicks and keys.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
	public const string Commands =
		"commands: wait S (run S seconds) | click NAME (a button) | tap left|right (a pedal) | mouse | back | show";

	static void Main()
	{
		Start();
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>The game as built for Android, from scene 0.</summary>
	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Scenes = Scenes.BuildOrder;
		Host.HasQuit = false;
		Application.platform = RuntimePlatform.Android;
		Host.Load(0);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length == 2 ? words[1] : null;
		switch (words.FirstOrDefault())
		{
			case "wait" when float.TryParse(argument, out float seconds):
				for (int frame = 0; frame < Math.Round(seconds * 60f) && !Host.HasQuit; frame++) Host.Frame();
				break;
			case "click" when Scenes.clickScript?.GetType().GetMethod(argument ?? "",
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) is { } button:
				Host.Frame(() =>
				{
					// A clicked NGUI toggle flips its value, then calls the handler wired to it.
					if (Scenes.toggles.TryGetValue(argument, out UIToggle toggle)) toggle.value = !toggle.value;
					button.Invoke(Scenes.clickScript, null);
				});
				break;
			case "tap" when argument is "left" or "right":
				// A touch that begins in the pedal's lower quarter of the screen.
				Host.Touch(new Vector2(Screen.width * (argument == "left" ? 1f : 7f) / 8f, Screen.height / 4f));
				Host.Frame();
				break;
			case "mouse" when argument == null:
				Host.MouseDown(0);
				Host.Frame();
				break;
			case "back" when argument == null:
				Host.KeyUp(KeyCode.Escape);
				Host.Frame();
				break;
			case "show" when argument == null:
				foreach (GameObject o in Host.Objects.Where(Scenes.Visible))
				{
					string shows = Shows(o);
					if (shows != "") Host.Print(o.name + ": " + shows);
				}
				break;
			default:
				Host.Print(Commands);
				break;
		}
	}

	/// <summary>What an object shows: label text, sprite, toggle, camera, colour, and a runner's animation; a runner's or a moved sprite's place.</summary>
	static string Shows(GameObject o)
	{
		string Colour(Color c) => $"rgba({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})";
		Vector3 position = o.transform.localPosition;
		string place = $" at ({position.x:0.##}, {position.y:0.##}, {position.z:0.##})";
		string[] parts =
		{
			o.GetComponent<UILabel>() is UILabel label ? $"label \"{label.text}\"" : null,
			o.GetComponent<UISprite>() is UISprite sprite ? $"sprite {sprite.spriteName} {Colour(sprite.color)}" + (position == default ? "" : place) : null,
			o.GetComponent<UIToggle>() is UIToggle toggle ? $"toggle {toggle.value}" : null,
			o.GetComponent<Camera>() is Camera camera
				? $"camera rect ({camera.rect.x:0.##}, {camera.rect.y:0.##}, {camera.rect.width:0.##}, {camera.rect.height:0.##}) {Colour(camera.backgroundColor)}"
				: null,
			o.GetComponent<Renderer>() is Renderer renderer ? "colour " + Colour(renderer.material.color) : null,
			o.GetComponent<Animation>()?.playing is string playing ? $"plays {playing}" + place : null,
		};
		return string.Join(", ", parts.Where(p => p != null));
	}
}
