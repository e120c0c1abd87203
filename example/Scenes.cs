// The five scenes, built in code as Unity would load them: the objects that the scripts' public fields
// name, wired to those fields, with their components and starting states. Not engine scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each build method runs inside Host.Load after the previous scene's objects and coroutines are
/// cleared. It creates GameObjects, which add themselves to the host's list as they are
/// constructed, and wires them into the manager's fields. After that, the host calls Start on the
/// behaviours of active objects. The statics here (parents, toggles, clickScript) outlive a scene
/// and are reset by Manager and by each build method.
/// </summary>
public static class Scenes
{
	/// <summary>Where a widget sits inside another, so that it shows only while that one is active.</summary>
	static readonly Dictionary<GameObject, GameObject> parents = new();

	/// <summary>The toggle that each of the click script's toggle handlers is wired to, flipped as it is clicked.</summary>
	public static readonly Dictionary<string, UIToggle> toggles = new();

	/// <summary>The scene's click script, whose public methods the NGUI buttons call.</summary>
	public static MonoBehaviour clickScript;

	/// <summary>
	/// The index in this array is the scene number. Game.Start hands the array to Host.Scenes and
	/// loads index 0. Application.LoadLevel(string) finds a scene by matching these names, so a
	/// name changed here must be changed wherever a script loads it.
	/// </summary>
	public static readonly (string name, System.Action build)[] BuildOrder =
	{
		("IntroScene", Intro), ("SelectScene", Select), ("ReadyScene", Ready), ("GameScene", Race), ("EndingScene", Ending),
	};

	/// <summary>
	/// Walks up the recorded parents, so an active widget stays hidden while any widget above it is
	/// inactive. For example, countLabel is active but is not visible until countBack is activated.
	/// The host starts behaviours by activeSelf alone, ignoring this chain.
	/// </summary>
	public static bool Visible(GameObject o) => o.activeSelf && (!parents.TryGetValue(o, out GameObject parent) || Visible(parent));

	/// <summary>
	/// The parent is kept only in the parents map. The transform is not parented, so each object's
	/// localPosition is its whole position.
	/// </summary>
	static GameObject Make(string name, bool active = true, Component parent = null)
	{
		GameObject o = new GameObject(name);
		o.SetActive(active);
		if (parent != null) parents[o] = parent.gameObject;
		return o;
	}

	/// <summary>
	/// Every widget gets an object of its own, holding its Transform and this one component.
	/// </summary>
	static T Add<T>(string name, bool active = true, Component parent = null) where T : Component, new() =>
		Make(name, active, parent).AddComponent<T>();

	/// <summary>
	/// The sprite name starts as the object's name. Callers such as Intro and Race overwrite it
	/// where the first image differs.
	/// </summary>
	static UISprite Sprite(string name, bool active = true, Component parent = null)
	{
		UISprite sprite = Add<UISprite>(name, active, parent);
		sprite.spriteName = name;
		return sprite;
	}

	/// <summary>
	/// Keyed by the name of the click handler, so the click command can flip the toggle before
	/// calling that handler. A second toggle for the same handler in one scene would replace the
	/// first. Toggles start with the value false.
	/// </summary>
	static UIToggle Toggle(string name, string click) => toggles[click] = Add<UIToggle>(name);

	static UILabel Label(string name, string text, bool active = true, Component parent = null)
	{
		UILabel label = Add<UILabel>(name, active, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The Animation starts with no states, so playing stays null until a state added to it is
	/// played.
	/// </summary>
	static GameObject Runner(string name, Vector3 position)
	{
		GameObject runner = Make(name);
		runner.AddComponent<Animation>();
		runner.transform.localPosition = position;
		return runner;
	}

	/// <summary>
	/// Named runner1 to runner8 but filled from zero-based player indices. For example, the tests
	/// read player choice 2 off runner3.
	/// </summary>
	static GameObject[] Runners(float x) =>
		Enumerable.Range(1, 8).Select(n => Runner("runner" + n, new Vector3(x, 0f, 0f))).ToArray();

	static GameObject[] Cubes() => Enumerable.Range(1, 8).Select(n => Add<Renderer>("cube" + n).gameObject).ToArray();

	/// <summary>
	/// The labels start empty and are named name1 to name8, for example pointsLabel1.
	/// </summary>
	static UILabel[] Labels(string name) => Enumerable.Range(1, 8).Select(n => Label(name + n, "")).ToArray();

	/// <summary>
	/// Only the name matters: PlayOneShot prints "sound: " followed by it, which is what the tests
	/// match.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>The manager's object, with its music; each scene but the intro adds its click script to it.</summary>
	static T Manager<T>() where T : MonoBehaviour, new()
	{
		// This must run before the scene makes any child widget or toggle. Otherwise this clear
		// would drop entries the scene has just made. The cameras made before Manager in Intro,
		// Select and Race have no parent entry, so nothing of theirs is lost.
		parents.Clear();
		toggles.Clear();
		GameObject o = Make(typeof(T).Name);
		// This AudioSource is the one whose Play and Stop print the "music:" lines.
		o.AddComponent<AudioSource>();
		return o.AddComponent<T>();
	}

	static void Intro()
	{
		// The camera is made first, so Camera.main, which takes the first object in the list
		// holding a Camera, finds it rather than a later camera.
		Add<Camera>("Main Camera").gameObject.AddComponent<FixedScreenSize>();
		IntroManager manager = Manager<IntroManager>();
		// With no click script, every click command in the intro falls through to printing the
		// command list.
		clickScript = null;
		manager.player = Runner("runner", new Vector3(0f, 0f, -8f));
		manager.lights = Sprite("lights");
		manager.lights.spriteName = "greenlight";
	}

	static void Select()
	{
		// This makes a view 7 units high, or 100 pixels a unit on the 700-pixel screen. The
		// 1200-pixel width then spans 12 units, from x = -6 to 6.
		Add<Camera>("Main Camera").orthographicSize = 3.5f;
		SelectManager manager = Manager<SelectManager>();
		clickScript = manager.gameObject.AddComponent<SelectClickScript>();
		manager.goldEat = Clip("goldEat");
		// Hidden at first, and with it choiceSprite and normalExpertLabel, which are parented to
		// it.
		manager.loadingSprite = Sprite("loadingSprite", false);
		manager.choiceSprite = Sprite("choiceSprite", parent: manager.loadingSprite);
		manager.normalExpertLabel = Label("normalExpertLabel", "", parent: manager.loadingSprite);
		manager.Cameras = new Camera[8];
		manager.Players = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			// Eight slots of 3 x 3.5 units, four a row, on the main camera's 12 x 7 view.
			Vector3 corner = new Vector3(-6f + 3f * (i % 4), 3.5f - 3.5f * (i / 4), 0f);
			manager.Cameras[i] = Add<Camera>("slot" + (i + 1));
			UIViewport viewport = manager.Cameras[i].gameObject.AddComponent<UIViewport>();
			viewport.topLeft = Make("slot" + (i + 1) + " topLeft").transform;
			viewport.topLeft.localPosition = corner;
			viewport.bottomRight = Make("slot" + (i + 1) + " bottomRight").transform;
			viewport.bottomRight.localPosition = new Vector3(corner.x + 3f, corner.y - 3.5f, 0f);
			// Each runner stands at the bottom middle of its slot, for example (1.5, 0, 0) for
			// slot 3.
			manager.Players[i] = Runner("runner" + (i + 1), new Vector3(corner.x + 1.5f, corner.y - 3.5f, 0f));
		}
	}

	static void Ready()
	{
		ReadyManager manager = Manager<ReadyManager>();
		clickScript = manager.gameObject.AddComponent<ReadyClickScript>();
		manager.buttonClickSound = Clip("buttonClick");
		// These handler names must match the click script's public methods for the click command
		// to find them.
		manager.soundSetting = Toggle("soundSetting", "soundToggleClick");
		manager.vibrateSetting = Toggle("vibrateSetting", "vibrateToggleClick");
		manager.pauseBack = Sprite("pauseBack", false);
		manager.loadingSprite = Sprite("loadingSprite", false);
		manager.yourRankLabel = Label("yourRankLabel", "");
		manager.showRankLabel = Label("showRankLabel", "");
		manager.levelLabel = Label("levelLabel", "");
		manager.PointsLabels = Labels("pointsLabel");
		// The runners start at x = 0 here. Race starts them at -0.5, which the map sprites'
		// formula offsets.
		manager.players = Runners(0f);
		manager.cubes = Cubes();
		manager.backCube = Add<Renderer>("backCube").gameObject;
	}

	static void Race()
	{
		// Made before Manager so that it is the object Camera.main returns.
		GameObject mainCamera = Add<Camera>("Main Camera").gameObject;
		GameManager manager = Manager<GameManager>();
		clickScript = manager.gameObject.AddComponent<GameClickScript>();
		manager.mainCamera = mainCamera;
		manager.resultSound = Clip("resultSound");
		manager.lastSound = Clip("lastSound");
		manager.combo1 = Clip("combo1");
		manager.combo2 = Clip("combo2");
		manager.combo3 = Clip("combo3");
		manager.combo4 = Clip("combo4");
		manager.combo5 = Clip("combo5");
		manager.hint = Clip("hint");
		manager.leftButton = Sprite("leftButton", false);
		manager.rightButton = Sprite("rightButton", false);
		// Without this state, Play("ClickEffect") on the pedal would return false and play
		// nothing.
		manager.leftButton.gameObject.AddComponent<Animation>().AddClip(new AnimationClip(), "ClickEffect");
		manager.rightButton.gameObject.AddComponent<Animation>().AddClip(new AnimationClip(), "ClickEffect");
		manager.lights = Sprite("lights");
		manager.lights.spriteName = "redlight";
		// Hidden until the race starts. The tests find readyLabel shown a second after GameStart
		// and goLabel 1.5 s later.
		manager.readyLabel = Label("readyLabel", "READY", false);
		manager.goLabel = Label("goLabel", "GO", false);
		manager.countBack = Sprite("countBack", false);
		// Active, but hidden by countBack until that is activated. It starts at "10", the value a
		// restarted race shows again.
		manager.countLabel = Label("countLabel", "10", parent: manager.countBack);
		manager.rankingBack = Sprite("rankingBack");
		manager.rankingLabel = Label("rankingLabel", "", parent: manager.rankingBack);
		manager.resultBack = Sprite("resultBack", false);
		manager.resultRankLabel = Label("resultRankLabel", "", parent: manager.resultBack);
		// Hidden with resultBack until the race ends.
		manager.reOrEnd = Label("reOrEnd", "RESTART", parent: manager.resultBack);
		manager.pauseBack = Sprite("pauseBack", false);
		manager.pauseButton = Sprite("pauseButton");
		manager.backcube = Add<Renderer>("backcube").gameObject;
		manager.soundSetting = Toggle("soundSetting", "soundToggleClick");
		manager.vibrateSetting = Toggle("vibrateSetting", "vibrateToggleClick");
		manager.players = Runners(-0.5f);
		manager.cubes = Cubes();
		manager.mapBack = Sprite("mapBack");
		manager.mapPlayers = Enumerable.Range(1, 8).Select(n => Sprite("mapPlayer" + n, parent: manager.mapBack)).ToArray();
		// Map x is (runner x + 0.5) * 10 - 250, so a runner at its start of -0.5 sits at the map's
		// left end, -250.
		foreach (UISprite mapPlayer in manager.mapPlayers) mapPlayer.transform.localPosition = new Vector3(-250f, 0f, 0f);
	}

	static void Ending()
	{
		EndingManager manager = Manager<EndingManager>();
		clickScript = manager.gameObject.AddComponent<EndingClickScript>();
		manager.soundSetting = Toggle("soundSetting", "soundToggleClick");
		manager.vibrateSetting = Toggle("vibrateSetting", "vibrateToggleClick");
		manager.pauseBack = Sprite("pauseBack", false);
		// Hidden at first. The tests find it shown once the ending scene has loaded.
		manager.playButton = Sprite("playButton", false);
		manager.cylinder = Add<Renderer>("cylinder").gameObject;
		manager.players = Runners(0f);
		manager.RibonLabel = Label("RibonLabel", "");
		manager.pointsLabels = Labels("pointsLabel");
		// Each sprite starts named detailSpriteN. The tests then find p2, p5 and p0 on them, the
		// letter p followed by a zero-based player index.
		manager.detailSprites = Enumerable.Range(1, 8).Select(n => Sprite("detailSprite" + n)).ToArray();
	}
}
