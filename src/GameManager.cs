/*
 * Runs one race of a red-light, green-light sprint for a field the code counts as eight runners:
 * one steered by the user and the rest by the computer. Start loads settings, speeds and lanes.
 * readyAnimation, goAnimation and a chain of countDown and reCount coroutines then cycle the light
 * through green, yellow and red, starting and stopping computer runners by type. Update moves the
 * user on alternating left and right taps, moves the computer runners each frame and records
 * finishers in rankingResult. Once all eight are in, it starts showResult, which stores points in
 * PlayerPrefs, retunes the difficulty and hands over to movePlayers for the podium.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Shifted along x by the same amount as the user's runner on each accepted tap, so the view
	/// follows that runner.
	/// </summary>
	public GameObject mainCamera;
	public UISprite leftButton;
	private Animation lButtonAni;
	public UISprite rightButton;
	private Animation rButtonAni;
	/// <summary>
	/// Its sprite name switches among greenlight, yellowlight and redlight in step with
	/// lightStatus.
	/// </summary>
	public UISprite lights;
	public UILabel readyLabel;
	public UILabel goLabel;
	/// <summary>
	/// Shows timeCount, recolored green, yellow or red with the light.
	/// </summary>
	public UILabel countLabel;
	/// <summary>
	/// Shows the user's place as N/8: live while racing, fixed once the user finishes.
	/// </summary>
	public UILabel rankingLabel;
	public UILabel resultRankLabel;
	public UISprite resultBack;
	public UISprite pauseBack;
	public UISprite pauseButton;
	public GameObject backcube;

	public UIToggle soundSetting;
	public UIToggle vibrateSetting;

	/// <summary>
	/// Multiplier on a computer runner's per-second speed while running; levelPenalty is the
	/// multiplier while crawling. Start reads both from PlayerPrefs, and showResult rewrites them
	/// after each race.
	/// </summary>
	private float levelRun;
	private float levelPenalty;

	/// <summary>
	/// Counts from 10 down to 0, but each step takes a random 0.05 to 1 second; reCount puts it
	/// back to 10.
	/// </summary>
	private int timeCount = 10;
	/// <summary>
	/// Index into players of the runner the user controls; it also indexes mapPlayers,
	/// playerStatus, playerSpeeds, playerTypes and showRankArray.
	/// </summary>
	private int playerChoice;
	private GameObject player;
	/// <summary>
	/// The per-runner arrays below are sized from this length, while the seven lanes, the
	/// eight-entry points table, the eight podium steps and the "/8" label are written for eight
	/// runners.
	/// </summary>
	public GameObject[] players;
	/// <summary>
	/// Podium blocks by finishing place; movePlayers turns the one for the user's place green.
	/// </summary>
	public GameObject[] cubes;
	public UISprite mapBack;
	public UISprite countBack;
	public UISprite rankingBack;
	/// <summary>
	/// Minimap markers whose x is derived from each runner's x whenever that runner moves.
	/// </summary>
	public UISprite[] mapPlayers;
	private Animation pAnimation;
	private Animation[] animations;

	/// <summary>
	/// Holds a GameStatus value as an int; being static, it is shared across instances and readable
	/// from other classes.
	/// </summary>
	public static int gameStatus;
	private enum GameStatus
	{
		Ready,
		Playing,
		Pause,
		GameOver,
		TimeOver
	}

	/// <summary>
	/// Holds a LightStatus value; a tap while it is redLight penalizes the user instead of moving
	/// them.
	/// </summary>
	public int lightStatus;
	private enum LightStatus
	{
		greenLight = 0,
		yellowLight,
		redLight
	}

	/// <summary>
	/// Last accepted pedal; the next tap counts only on the other side, so pedals must alternate.
	/// </summary>
	public int pedalStatus;
	private enum PedalStatus
	{
		none = 0,
		left,
		right
	}

	/// <summary>
	/// One PlayerStatus per runner. For computer runners it decides whether Update moves them:
	/// running at levelRun, penalty at levelPenalty, any other state not at all. For the user it
	/// gates taps and animations.
	/// </summary>
	public int [] playerStatus ;
	/// <summary>
	/// Base speed per runner, 0.1 plus 0.001 times the stored playerSpeed value, so the default of
	/// 1 gives 0.101. The user moves this far per tap, or half as far in penalty; computer runners
	/// scale it by deltaTime and the level multiplier.
	/// </summary>
	public float [] playerSpeeds ;
	/// <summary>
	/// penaltyReady marks a computer runner that fell at red and will crawl when next started;
	/// penalty means crawling at reduced speed.
	/// </summary>
	private enum PlayerStatus
	{
		ready = 0,
		running,
		stop,
		penalty,
		penaltyReady,
		finished
	}

	/// <summary>
	/// The names double as clip names. Start loads m01@ plus each name before MAX and registers the
	/// clip under that name, and every play call passes ToString() of the same value.
	/// </summary>
	public enum Action
	{
		idle_00,	
		idle_01,	
		embar_01,	
		lookdown_00,	
		thinking_00,	
		idle_11,	
		crawl_10,	
		down_22,	
		down_23,	
		greet_01,	
		sprint_00,	
		crouchidle_10,
		MAX,		
	}

	/// <summary>
	/// Lane z positions for the computer runners, shuffled in Start; the user's runner takes -8.95
	/// separately.
	/// </summary>
	private float[] playerLocations;

	/// <summary>
	/// Sound plays only when isSoundOn is 0, and vibration happens only when isVibrateOn is 0.
	/// Start loads both from PlayerPrefs.
	/// </summary>
	public static int isSoundOn;
	public static int isVibrateOn;
	/// <summary>
	/// Request flags consumed by Update. The pause flag is acted on while Playing and the resume
	/// flag while Paused; each is cleared once handled. On Android the back key sets them as well.
	/// </summary>
	public static bool isPauseClick;
	public static bool isResumeClick;
	/// <summary>
	/// Set by showResult when any runner's stored total reaches endingPoints; the result label then
	/// reads AWARD.
	/// </summary>
	public static bool isGameEnding;
	public UILabel reOrEnd;

	/// <summary>
	/// During the race, the number of finishers and the next free slot in rankingResult. showResult
	/// resets it to 0, and movePlayers reuses it as the podium cursor.
	/// </summary>
	private int finishCount;
	/// <summary>
	/// The user's 1-based place in this race, set when the user crosses the line.
	/// </summary>
	private int finishedPlayerRanking;
	/// <summary>
	/// Runner index by finishing place; rankingResult[0] is the winner.
	/// </summary>
	private int[] rankingResult;
	/// <summary>
	/// Points by finishing place, index 0 for first.
	/// </summary>
	private int[] winningPoints;
	/// <summary>
	/// Computer behavior type per runner from PlayerPrefs, default -1. The countdown methods start
	/// and stop runners by these numbers, and a type outside 1 to 7 is never started by them.
	/// </summary>
	private int[] playerTypes;
	/// <summary>
	/// Latest x of each runner, used to count how many are ahead of the user. The user's entry
	/// starts at -0.5 while the others start at 0, so before anyone moves the user counts as behind
	/// all of them.
	/// </summary>
	private float[] showRankArray;
	private int rankCount;

	public AudioClip resultSound;
	public AudioClip lastSound;
	public AudioClip combo1;
	public AudioClip combo2;
	public AudioClip combo3;
	public AudioClip combo4;
	public AudioClip combo5;
	public AudioClip hint;
	/// <summary>
	/// Music source taken from this object's AudioSource; static so audioOnOff can reach it.
	/// </summary>
	private static AudioSource gameAudio;
	/// <summary>
	/// Second source, added in Start at volume 0.1, for countdown cues and finish sounds.
	/// </summary>
	private AudioSource soundAudio;

	/// <summary>
	/// Pairs a runner index with its cumulative points so showResult can sort the standings without
	/// losing track of who is who.
	/// </summary>
	public class RankingInfo
	{
		public RankingInfo( int playerNo, int points )
		{
			this.playerNo = playerNo;
			this.points = points;
		}
		public int playerNo;
		public int points;
	};

	/// <summary>
	/// Plays or stops the music source stored by the most recent Start; being static, it needs no
	/// instance.
	/// </summary>
	public static void audioOnOff(bool isOn)
	{
		if (isOn)
			gameAudio.Play ();
		else
			gameAudio.Stop ();
	}

	void Start () {

		Application.targetFrameRate = 60;

		gameStatus = (int)GameStatus.Ready;

		isGameEnding = false;

		isPauseClick = false;
		isResumeClick = false;
		// Time.timeScale survives scene loads, and this class sets it to 0 on pause and 3 after
		// the user finishes, so a new race resets it here.
		Time.timeScale = 1f;

		// With these defaults and the 0-enables rule, a fresh install has sound on and vibration
		// off.
		isSoundOn = PlayerPrefs.GetInt ("isSoundOn", 0);
		isVibrateOn = PlayerPrefs.GetInt ("isVibrateOn", 1);
		// Easy, Normal and anything else select the three difficulty tiers. Stored levelRun and
		// levelPenalty override these defaults; showResult writes them after each race.
		int normalExpert = PlayerPrefs.GetInt ("NormalExpert", (int)SelectManager.EasyNormalExpert.Easy);
		if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy) {
			levelRun = PlayerPrefs.GetFloat ("levelRun", 6.2f);
			levelPenalty = PlayerPrefs.GetFloat ("levelPenalty", 3.1f);
		} else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal) {
			levelRun = PlayerPrefs.GetFloat ("levelRun", 7.2f);
			levelPenalty = PlayerPrefs.GetFloat ("levelPenalty", 3.6f);
		} else {
			levelRun = PlayerPrefs.GetFloat ("levelRun", 8.2f);
			levelPenalty = PlayerPrefs.GetFloat ("levelPenalty", 4.1f);
		}

		// The toggles show true for a nonzero stored value.
		soundSetting.value = (isSoundOn == 0) ? false : true;
		vibrateSetting.value = (isVibrateOn == 0) ? false : true;

		gameAudio = GetComponent<AudioSource> ();
		if (isSoundOn == 0)
			gameAudio.Play ();

		soundAudio = gameObject.AddComponent<AudioSource> ();
		soundAudio.volume = 0.1f;

		backcube.GetComponent<Renderer>().material.color = new Color ( 1f,1f,1f,1f );

		// Defaults to 0 when nothing is stored.
		playerChoice = PlayerPrefs.GetInt ("playerChoice");
		player = players[playerChoice];
		// Depth 9 draws the user's green marker above the other markers.
		mapPlayers [playerChoice].color = new Color (86f/255f, 255f/255f, 101f/255f);	// green
		mapPlayers [playerChoice].depth = 9;
		pAnimation = player.GetComponent<Animation> ();
		lButtonAni = leftButton.GetComponent<Animation>();
		rButtonAni = rightButton.GetComponent<Animation>();

		animations = new Animation [players.Length];
		playerStatus = new int [players.Length];
		playerTypes = new int [players.Length];
		rankingResult = new int [players.Length];
		playerSpeeds = new float [players.Length];
		showRankArray = new float [players.Length];
		playerLocations = new float []{-8.45f, -7.95f, -7.45f, -6.95f, -6.45f, -5.95f, -5.45f};
		winningPoints = new int []{10, 8, 7, 5, 4, 3, 2, 1 };

		showRankArray [playerChoice] = -0.5f;

		for(int i = 0; i < players.Length; i++)
		{
			// Example: a stored playerSpeed of 5 gives 0.1 + 0.005 = 0.105.
			playerSpeeds [i] = 0.1f + PlayerPrefs.GetInt ("playerSpeed" + i, 1) * 0.001f;
			playerTypes [i] = PlayerPrefs.GetInt ("playerType" + i, -1);

			// swap locations
			if (i < players.Length - 1)
			{
				float temp = playerLocations[i];
				// Random.Range with ints excludes its maximum, so the swap target lies in 0 to
				// Length-2, which for eight runners is exactly the seven lane indexes. For
				// example, i = 0 and ranIndex = 4 swap -8.45 and -6.45.
				int ranIndex = UnityEngine.Random.Range (0, players.Length - 1);
				playerLocations[i] = playerLocations[ranIndex];
				playerLocations[ranIndex] = temp;
			}
		}

		// Each Action before MAX is loaded and, if found, added to every runner's Animation under
		// its name.
		for(int i = 0; i < (int)Action.MAX; i++)
		{
			AnimationClip anim = Resources.Load<AnimationClip> ("Taichi/Animations Legacy/m01@" + (Action)i);
			if (anim != null)
			{
				for(int j = 0; j < players.Length; j++)
				{
					// animations[j] is assigned here, inside the branch for a loaded clip.
					animations[j] = players[j].GetComponent<Animation>();
					animations[j].AddClip( anim , ((Action)i).ToString() );
				}
			}
			else
			{
				// A missing clip logs only the action name and is skipped for all runners.
				Debug.LogWarning ( (Action)i );
			}
		}

		// The ready, go and countdown sequence starts here; gameStatus stays Ready until
		// goAnimation.
		StartCoroutine (readyAnimation ());
	}

	/// <summary>
	/// One tick of the light cycle: it waits a random delay, moves the count down by one, then
	/// starts the next countDown or, at 0, reCount. At 9 types 2 and 4 start; at 3 the light turns
	/// yellow; at 2 type 5 stops; at 1 types 3 and 4 stop. At 0 the light turns red, the user and
	/// the remaining types stop, and reCount takes over. Cues play only when sound is on and the
	/// user is still racing.
	/// </summary>
	IEnumerator countDown()
	{
		// Float Random.Range includes both ends. The wait runs on scaled time, so a pause freezes
		// it and timeScale 3 runs it three times as fast.
		float rtime = UnityEngine.Random.Range (0.05f, 1.0f);

		yield return new WaitForSeconds (rtime);

		timeCount--;
		countLabel.text = timeCount.ToString();

		if (timeCount <= 0) {
			playerStop ();
			// The last tick's delay is passed on, because short delays trip type 6 and 7 runners
			// into a fall.
			zeroComStop (rtime);
			lights.spriteName = "redlight";
			countLabel.color = new Color32 (255, 14, 14, 255);
			lightStatus = (int)LightStatus.redLight;
			if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
				soundAudio.PlayOneShot(combo3);
			StartCoroutine (reCount ());
		}
		else
		{
			if (timeCount == 1) {
				oneComStop ();
				if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
					soundAudio.PlayOneShot(combo1);
			}
			else if (timeCount == 2) {
				twoComStop ();
				if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
					soundAudio.PlayOneShot(combo1);
			}
			else if (timeCount == 3) {
				lights.spriteName = "yellowlight";
				countLabel.color = new Color32 (255, 255, 12, 255);
				lightStatus = (int)LightStatus.yellowLight;
				if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
					soundAudio.PlayOneShot(combo5);
			}
			else if (timeCount == 9) {
				nineComStart ();
				if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
					soundAudio.PlayOneShot(combo2);
			}
			else if (timeCount == 5) {
				if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
					soundAudio.PlayOneShot(combo4);
			}
			else {
				if(isSoundOn == 0 && playerStatus[playerChoice] != (int)PlayerStatus.finished)
					soundAudio.PlayOneShot(combo5);
			}

			StartCoroutine (countDown ());
		}
	}

	/// <summary>
	/// After 3 seconds of red, resets the count to 10, turns the light green, restarts the user and
	/// types 1, 3, 5, 6 and 7, and resumes the tick chain.
	/// </summary>
	IEnumerator reCount()
	{
		yield return new WaitForSeconds (3f);

		timeCount = 10;
		countLabel.text = timeCount.ToString();
		lights.spriteName = "greenlight";
		countLabel.color = new Color32 (15, 255, 15, 255);
		lightStatus = (int)LightStatus.greenLight;
		playerStart ();
		tenComStart ();
		StartCoroutine (countDown ());
	}

	/// <summary>
	/// Poses every runner, puts the user at z -8.95 and the others on the shuffled lanes in index
	/// order, then shows the ready label for 2 seconds before goAnimation. Update ignores taps
	/// meanwhile, because gameStatus is still Ready.
	/// </summary>
	IEnumerator readyAnimation()
	{
		int locationIndex = 0;

		for(int i = 0; i < players.Length; i++)
		{
			animations [i].Play ( Action.idle_01.ToString() );
			animations [i].CrossFadeQueued ( Action.crouchidle_10.ToString() , 0.3f,  QueueMode.PlayNow );

			Vector3 plocation = players [i].transform.localPosition;
			// locationIndex advances only for computer runners, so with eight runners their seven
			// take the seven lanes.
			if (i == playerChoice)
				plocation.z = -8.95f;
			else if (i != playerChoice)
				plocation.z = playerLocations [locationIndex++];

			players [i].transform.localPosition = plocation;
		}

		readyLabel.gameObject.SetActive (true);

		yield return new WaitForSeconds (2f);

		readyLabel.gameObject.SetActive (false);

		StartCoroutine (goAnimation ());
	}

	/// <summary>
	/// Switches to Playing, shows the pedal buttons and counter, and starts the user, types 1, 3,
	/// 5, 6 and 7 and the first countdown tick. After 1 second it hides the go label.
	/// </summary>
	IEnumerator goAnimation()
	{
		gameStatus = (int)GameStatus.Playing;

		lights.spriteName = "greenlight";
		leftButton.color = new Color32(255, 255, 255, 194);
		rightButton.color = new Color32(255, 255, 255, 194);
		leftButton.gameObject.SetActive (true);
		rightButton.gameObject.SetActive (true);

		goLabel.gameObject.SetActive (true);

		countBack.gameObject.SetActive (true);

		playerStart ();
		tenComStart ();
		StartCoroutine (countDown ());

		yield return new WaitForSeconds (1f);

		goLabel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Starts the user's sprint unless penalized or finished; a penalized user crawls instead and
	/// stays in penalty. The status does not move the user: only taps do, and Update halves the
	/// step while in penalty.
	/// </summary>
	private void playerStart()
	{
		if (playerStatus [playerChoice] != (int)PlayerStatus.penalty && playerStatus [playerChoice] != (int)PlayerStatus.finished) {
			pAnimation.CrossFadeQueued (Action.sprint_00.ToString(), 0.3f, QueueMode.PlayNow);
			playerStatus [playerChoice] = (int)PlayerStatus.running;
		} else if (playerStatus [playerChoice] == (int)PlayerStatus.penalty) {
			pAnimation.CrossFadeQueued (Action.crawl_10.ToString(), 0.3f, QueueMode.PlayNow);
		}
	}

	/// <summary>
	/// At red the user becomes stop, which also ends any penalty. So a penalty from a red-light tap
	/// lasts through the following green, until the next red.
	/// </summary>
	private void playerStop()
	{
		if (playerStatus [playerChoice] != (int)PlayerStatus.finished) {
			pAnimation.CrossFadeQueued (Action.idle_01.ToString(), 0.1f, QueueMode.PlayNow);
			playerStatus [playerChoice] = (int)PlayerStatus.stop;
		}
	}

	/// <summary>
	/// At green, for types 1, 3, 5, 6 and 7: a runner marked penaltyReady becomes penalty and
	/// crawls, and any other unfinished computer runner sprints, which also clears a penalty from
	/// the previous green.
	/// </summary>
	private void tenComStart()
	{
		for(int i = 0; i < players.Length; i++)
		{
			if (playerTypes [i] == 1 || playerTypes [i] == 3 || playerTypes[i] == 5 || playerTypes[i] == 6 || playerTypes[i] == 7)
			{
				if(playerChoice != i && playerStatus[i] != (int)PlayerStatus.finished)
				{
					if( playerStatus[i] != (int)PlayerStatus.penaltyReady )
					{
						animations [i].CrossFadeQueued (Action.sprint_00.ToString(), 0.3f, QueueMode.PlayNow);
						playerStatus [i] = (int)PlayerStatus.running;
					} else if (playerStatus[i] == (int)PlayerStatus.penaltyReady)
					{
						playerStatus[i] = (int)PlayerStatus.penalty;
						animations [i].CrossFadeQueued (Action.crawl_10.ToString(), 0.3f, QueueMode.PlayNow);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same rules as tenComStart, applied to types 2 and 4 one tick later, at count 9.
	/// </summary>
	private void nineComStart()
	{
		for(int i = 0; i < players.Length; i++)
		{
			if (playerTypes [i] == 2 || playerTypes [i] == 4)
			{
				if(playerChoice != i && playerStatus[i] != (int)PlayerStatus.finished)
				{
					if( playerStatus[i] != (int)PlayerStatus.penaltyReady )
					{
						animations [i].CrossFadeQueued (Action.sprint_00.ToString(), 0.3f, QueueMode.PlayNow);
						playerStatus [i] = (int)PlayerStatus.running;
					} else if (playerStatus[i] == (int)PlayerStatus.penaltyReady)
					{
						playerStatus[i] = (int)PlayerStatus.penalty;
						animations [i].CrossFadeQueued (Action.crawl_10.ToString(), 0.3f, QueueMode.PlayNow);
					}
				}
			}
		}
	}

	/// <summary>
	/// At count 2, type 5 runners stop and stay stopped for the rest of the phase.
	/// </summary>
	private void twoComStop()
	{
		for(int i = 0; i < players.Length; i++)
		{
			if (playerStatus[i] != (int)PlayerStatus.finished && playerTypes[i] == 5)
			{
				animations [i].CrossFadeQueued (Action.idle_01.ToString(), 0.1f, QueueMode.PlayNow);
				playerStatus [i] = (int)PlayerStatus.stop;
			}
		}
	}

	/// <summary>
	/// At count 1, type 3 and 4 runners stop.
	/// </summary>
	private void oneComStop()
	{
		for(int i = 0; i < players.Length; i++)
		{
			if (playerStatus[i] != (int)PlayerStatus.finished)
			{
				if(playerTypes [i] == 3 || playerTypes [i] == 4)
				{
					animations [i].CrossFadeQueued (Action.idle_01.ToString(), 0.1f, QueueMode.PlayNow);
					playerStatus [i] = (int)PlayerStatus.stop;
				}
			}
		}
	}

	/// <summary>
	/// At red, a type 6 runner falls if the last tick lasted under 0.33 s, and a type 7 runner if
	/// under 0.61 s, unless it is already crawling. For example, rtime 0.5 trips type 7 only.
	/// Runners of types 1, 2, 6 and 7 that do not fall stop.
	/// </summary>
	private void zeroComStop(float rtime)
	{
		for(int i = 0; i < players.Length; i++)
		{
			if(playerStatus[i] != (int)PlayerStatus.finished)
			{
				if (playerTypes [i] == 6 && rtime < 0.33f && playerStatus[i] != (int)PlayerStatus.penalty)
				{
					StartCoroutine (comPenaltyAnimation (i));
				}
				else if (playerTypes [i] == 7 && rtime < 0.61f && playerStatus[i] != (int)PlayerStatus.penalty)
				{
					StartCoroutine (comPenaltyAnimation (i));
				}
				else if (playerTypes[i] == 1 || playerTypes[i] == 2 || playerTypes[i] == 6 || playerTypes[i] == 7)
				{
					animations [i].CrossFadeQueued (Action.idle_01.ToString(), 0.1f, QueueMode.PlayNow);
					playerStatus [i] = (int)PlayerStatus.stop;
				}
			}
		}
	}

	/// <summary>
	/// Plays the fall and marks penaltyReady, a state Update does not move, so the runner stands
	/// still until its next start turns it into a crawl. After 1 second the lying-down clip follows
	/// only if the light is still red.
	/// </summary>
	IEnumerator comPenaltyAnimation(int playerNum)
	{
		animations[playerNum].CrossFadeQueued( Action.down_22.ToString(), 0.1f, QueueMode.PlayNow );
		playerStatus[playerNum] = (int)PlayerStatus.penaltyReady;

		yield return new WaitForSeconds (1f);

		if (lightStatus == (int)LightStatus.redLight)
		{
			animations [playerNum].CrossFadeQueued (Action.down_23.ToString(), 0.1f, QueueMode.PlayNow);
		}
	}

	/// <summary>
	/// The user's fall: status goes straight to penalty, so later green taps move half as far until
	/// playerStop at the next red.
	/// </summary>
	IEnumerator penaltyAnimation()
	{
		pAnimation.CrossFadeQueued( Action.down_22.ToString(), 0.1f, QueueMode.PlayNow );
		playerStatus[playerChoice] = (int)PlayerStatus.penalty;

		yield return new WaitForSeconds (1f);

		if (lightStatus == (int)LightStatus.redLight)
		{
			pAnimation.CrossFadeQueued (Action.down_23.ToString(), 0.1f, QueueMode.PlayNow);
		}
	}

	/// <summary>
	/// Stores the race points, picks the difficulty for the next race, and after 2 seconds shows
	/// the result screen and starts movePlayers.
	/// </summary>
	IEnumerator showResult()
	{
		if (gameAudio.isPlaying)
		{
			gameAudio.Stop ();
		}

		resultRankLabel.text = finishedPlayerRanking.ToString ();

		// set each winning point
		for(int i = 0; i < players.Length; i++)
		{
			// Adds the points for each place to the runner who took it; for example,
			// rankingResult[0] = 3 adds 10 to winningPoint3.
			PlayerPrefs.SetInt("winningPoint" + rankingResult[i], 
			                   PlayerPrefs.GetInt("winningPoint" + rankingResult[i], 0) 
			                   + winningPoints[i]);
		}

		// The running total at which the series ends; 100 when nothing is stored.
		int endingPoints = PlayerPrefs.GetInt ("endingPoints", 100);
		RankingInfo[] infos = new RankingInfo[players.Length];

		for(int i = 0; i < players.Length; i++)
		{
			int winningP = PlayerPrefs.GetInt("winningPoint" + i, 0);
			if(winningP >= endingPoints)
			{
				isGameEnding = true;
			}
			infos[i] = new RankingInfo(i, winningP);
		}

		//sort RankingInfos
		for(int i = 0; i < players.Length-1; i++)
		{
			// Selection sort, highest points first. On a tie the user's runner takes the slot,
			// otherwise the lower index does; for example, runners 2 and 5 both on 18 sort as 2
			// then 5, unless 5 is the user.
			int maxLocation = i;
			int maxPoints = infos[i].points;
			for(int j = i + 1; j < players.Length; j++)
			{
				if(maxPoints == infos[j].points)
				{
					if(infos[maxLocation].playerNo == playerChoice) continue;
					if(infos[j].playerNo == playerChoice)
					{
						maxLocation = j;
						maxPoints = infos[j].points;
					}
					else
					{
						if(infos[j].playerNo < infos[maxLocation].playerNo)
						{
							maxLocation = j;
							maxPoints = infos[j].points;
						}
					}
				}
				else
				{
					if(maxPoints < infos[j].points)
					{
						maxLocation = j;
						maxPoints = infos[j].points;
					}
				}
			}

			if(maxLocation != i)
			{
				RankingInfo temp = infos[i];
				infos[i] = infos[maxLocation];
				infos[maxLocation] = temp;
			}
		}
		// The user's 1-based place in the cumulative standings, not in this race.
		int playerTotalRanking = 1;
		for(int i = 0; i < players.Length; i++)
		{
			if(infos[i].playerNo == playerChoice)
			{
				playerTotalRanking = i+1;
				break;
			}
		}
		int normalExpert = PlayerPrefs.GetInt ("NormalExpert", (int)SelectManager.EasyNormalExpert.Easy);
		if(isGameEnding)
		{
			reOrEnd.text = "AWARD";
		}
		else
		{
			// Within the chosen difficulty, a zero total writes the base pair, and standings 1–2
			// add 0.8 to the base levelRun, 3–4 add 0.6, 5–6 add 0.4 and lower add 0.2.
			// levelPenalty is half of levelRun in every case; for example, Normal in 3rd writes
			// 7.8 and 3.9.
			if(PlayerPrefs.GetInt("winningPoint" + playerChoice, 0) == 0)
			{
				if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy) {
					PlayerPrefs.SetFloat ("levelRun", 6.2f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.1f);
				} else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal) {
					PlayerPrefs.SetFloat ("levelRun", 7.2f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.6f);
				} else {
					PlayerPrefs.SetFloat ("levelRun", 8.2f);
					PlayerPrefs.SetFloat ("levelPenalty", 4.1f);
				}
			}
			else if(playerTotalRanking < 3)
			{
				if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy) {
					PlayerPrefs.SetFloat ("levelRun", 7f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.5f);
				} else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal) {
					PlayerPrefs.SetFloat ("levelRun", 8f);
					PlayerPrefs.SetFloat ("levelPenalty", 4f);
				} else {
					PlayerPrefs.SetFloat ("levelRun", 9f);
					PlayerPrefs.SetFloat ("levelPenalty", 4.5f);
				}
			}
			else if(playerTotalRanking < 5)
			{
				if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy) {
					PlayerPrefs.SetFloat ("levelRun", 6.8f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.4f);
				} else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal) {
					PlayerPrefs.SetFloat ("levelRun", 7.8f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.9f);
				} else {
					PlayerPrefs.SetFloat ("levelRun", 8.8f);
					PlayerPrefs.SetFloat ("levelPenalty", 4.4f);
				}
			}
			else if(playerTotalRanking < 7)
			{
				if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy) {
					PlayerPrefs.SetFloat ("levelRun", 6.6f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.3f);
				} else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal) {
					PlayerPrefs.SetFloat ("levelRun", 7.6f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.8f);
				} else {
					PlayerPrefs.SetFloat ("levelRun", 8.6f);
					PlayerPrefs.SetFloat ("levelPenalty", 4.3f);
				}
			}
			else
			{
				if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy) {
					PlayerPrefs.SetFloat ("levelRun", 6.4f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.2f);
				} else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal) {
					PlayerPrefs.SetFloat ("levelRun", 7.4f);
					PlayerPrefs.SetFloat ("levelPenalty", 3.7f);
				} else {
					PlayerPrefs.SetFloat ("levelRun", 8.4f);
					PlayerPrefs.SetFloat ("levelPenalty", 4.2f);
				}
			}
		}

		yield return new WaitForSeconds (2f);

		if(isSoundOn == 0)
		{
			// Places 1 to 6 hear resultSound; 7th and 8th hear lastSound.
			if(finishedPlayerRanking < 7)
			{
				gameAudio.PlayOneShot(resultSound);
			}
			else if(finishedPlayerRanking >= 7)
			{
				gameAudio.PlayOneShot(lastSound);
			}
		}

		resultBack.gameObject.SetActive(true);

		for(int i = 0; i < players.Length; i++)
		{
			players[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			// i is the finishing place: first plays thinking_00, seventh lookdown_00, eighth
			// embar_01. The rest pick from three idles, since int Random.Range(0,3) yields 0, 1 or
			// 2.
			if(i == 0)
			{
				animations[rankingResult[i]].CrossFadeQueued( Action.thinking_00.ToString(), 0.1f, QueueMode.PlayNow );
			}
			else if(i == 6)
			{
				animations[rankingResult[i]].CrossFadeQueued( Action.lookdown_00.ToString(), 0.1f, QueueMode.PlayNow );
			}
			else if(i == 7)
			{
				animations[rankingResult[i]].CrossFadeQueued( Action.embar_01.ToString(), 0.1f, QueueMode.PlayNow );
			}
			else
			{
				int ran = UnityEngine.Random.Range(0,3);
				if(ran == 0)
				{
					animations[rankingResult[i]].CrossFadeQueued( Action.idle_00.ToString(), 0.1f, QueueMode.PlayNow );
				}
				else if(ran == 1)
				{
					animations[rankingResult[i]].CrossFadeQueued( Action.idle_01.ToString(), 0.1f, QueueMode.PlayNow );
				}
				else
				{
					animations[rankingResult[i]].CrossFadeQueued( Action.idle_11.ToString(), 0.1f, QueueMode.PlayNow );
				}
			}
		}

		// Rewinds the cursor so movePlayers starts at first place.
		finishCount = 0;

		StartCoroutine (movePlayers ());
	}

	/// <summary>
	/// Every 0.5 seconds puts the runner of the next place on its step, turned 180 degrees about y,
	/// and restarts itself. Steps run from x -23.5 in +0.5 increments with falling heights; once
	/// finishCount reaches 8 no branch matches and the chain ends.
	/// </summary>
	IEnumerator movePlayers()
	{
		yield return new WaitForSeconds( 0.5f );

		if(finishCount == 0)
		{
			// The cube for the user's own place turns green.
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -23.5f;
			plocation.y = 1.025f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 1)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -23f;
			plocation.y = 0.875f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 2)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -22.5f;
			plocation.y = 0.775f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 3)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -22f;
			plocation.y = 0.625f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 4)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -21.5f;
			plocation.y = 0.525f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 5)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -21f;
			plocation.y = 0.375f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 6)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -20.5f;
			plocation.y = 0.275f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
		else if(finishCount == 7)
		{
			if(rankingResult[finishCount] == playerChoice)
				cubes[finishCount].GetComponent<Renderer>().material.color = Color.green;
			Vector3 plocation = players[rankingResult[finishCount]].transform.localPosition;
			plocation.x = -20f;
			plocation.y = 0.125f;
			plocation.z = 0;
			players[rankingResult[finishCount]].transform.localPosition = plocation;
			players[rankingResult[finishCount]].transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			finishCount += 1;

			StartCoroutine (movePlayers ());
		}
	}

	/// <summary>
	/// While Playing, each frame applies a pause request, starts the results once eight have
	/// finished, reads taps, advances computer runners and refreshes the live ranking. Update still
	/// runs at timeScale 0, which is how a resume request gets picked up. On Android the back key
	/// drives pause, resume or a return to ReadyScene.
	/// </summary>
	void Update()
	{
		if (gameStatus == (int)GameStatus.Playing)
		{
			if(isPauseClick)
			{
				// timeScale 0 freezes deltaTime-based movement and every WaitForSeconds timer.
				Time.timeScale = 0;
				gameStatus = (int)GameStatus.Pause;
				pauseBack.gameObject.SetActive ( true );
				isPauseClick = false;
			}

			// Switching to GameOver makes this block run only once.
			if (finishCount >= 8)
			{
				gameStatus = (int)GameStatus.GameOver;
				lights.gameObject.SetActive (false);
				countBack.gameObject.SetActive (false);
				mapBack.gameObject.SetActive (false);
				rankingBack.gameObject.SetActive (false);
				pauseButton.gameObject.SetActive (false);
				StartCoroutine (showResult ());
			}

			for(int i = 0; i < Input.touchCount; i++)
			{
				// A finished user's taps are ignored.
				if(playerStatus[playerChoice] == (int)PlayerStatus.finished)
					break;
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					Vector2 t = Input.GetTouch(i).position;
					// Touch y counts up from the bottom, so the left pedal is the leftmost quarter
					// of the lower half and the right pedal the rightmost quarter.
					if (t.x < Screen.width/4 && t.y < Screen.height/2)
					{
						// A left tap counts only if the last accepted pedal was right or none.
						if (pedalStatus == (int)PedalStatus.none || pedalStatus == (int)PedalStatus.right)
						{
							if(lightStatus == (int)LightStatus.greenLight || lightStatus == (int)LightStatus.yellowLight)
							{
								if(playerStatus[playerChoice] != (int)PlayerStatus.penalty)
								{
									Vector3 plocation = player.transform.localPosition;
									plocation.x += playerSpeeds[playerChoice];
									player.transform.localPosition = plocation;

									Vector3 clocation = mainCamera.transform.localPosition;
									clocation.x += playerSpeeds[playerChoice];
									mainCamera.transform.localPosition = clocation;

									Vector3 location = mapPlayers[playerChoice].transform.localPosition;
									// Map x = (x + 0.5) * 10 - 250, so x 49.5 places the marker at
									// 250 and x -0.5 at -250.
									location.x = (plocation.x + 0.5f) * 10 - 250f;
									mapPlayers[playerChoice].transform.localPosition = location;

									showRankArray[playerChoice] = plocation.x;

									// Crossing 49.5 records the user's place. If others are still
									// racing, timeScale 3 speeds up the rest of the race.
									if(plocation.x >= 49.5f && playerStatus[playerChoice] != (int)PlayerStatus.finished)
									{
										playerStatus[playerChoice] = (int)PlayerStatus.finished;
										rankingResult[finishCount++] = playerChoice;
										finishedPlayerRanking = finishCount;
										if(isSoundOn == 0)
											soundAudio.PlayOneShot (hint);
										pAnimation.CrossFadeQueued( Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow );
										if(finishCount < 8)
										{
											Time.timeScale = 3;
										}
									}
								}
								else if(playerStatus[playerChoice] == (int)PlayerStatus.penalty)
								{
									Vector3 plocation = player.transform.localPosition;
									// In penalty each tap moves half as far, e.g. 0.0505 with the
									// default speed.
									plocation.x += playerSpeeds[playerChoice] / 2f;
									player.transform.localPosition = plocation;
									
									Vector3 clocation = mainCamera.transform.localPosition;
									clocation.x += playerSpeeds[playerChoice] / 2f;
									mainCamera.transform.localPosition = clocation;

									Vector3 location = mapPlayers[playerChoice].transform.localPosition;
									location.x = (plocation.x + 0.5f) * 10 - 250f;
									mapPlayers[playerChoice].transform.localPosition = location;

									showRankArray[playerChoice] = plocation.x;

									if(plocation.x >= 49.5f && playerStatus[playerChoice] != (int)PlayerStatus.finished)
									{
										playerStatus[playerChoice] = (int)PlayerStatus.finished;
										rankingResult[finishCount++] = playerChoice;
										finishedPlayerRanking = finishCount;
										if(isSoundOn == 0)
											soundAudio.PlayOneShot (hint);
										pAnimation.CrossFadeQueued( Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow );
										if(finishCount < 8)
										{
											Time.timeScale = 3;
										}
									}
								}
								
								lButtonAni.Play("ClickEffect");
								leftButton.color = new Color32(72, 255, 0, 194);
								rightButton.color = new Color32(255, 255, 255, 194);
								pedalStatus = (int)PedalStatus.left;
							}
							else // when red light
							{
								// A red-light tap by a user not already in penalty vibrates (when
								// isVibrateOn is 0) and starts the fall. The pedal still toggles,
								// so the next tap must come from the other side; a red tap during
								// penalty does nothing at all.
								if(playerStatus[playerChoice] != (int)PlayerStatus.penalty)
								{
									if(isVibrateOn == 0)
										Handheld.Vibrate();
									StartCoroutine(penaltyAnimation ());

									lButtonAni.Play("ClickEffect");
									leftButton.color = new Color32(72, 255, 0, 194);
									rightButton.color = new Color32(255, 255, 255, 194);
									pedalStatus = (int)PedalStatus.left;
								}
							}
						}
					}
					else if(t.x > Screen.width * 3/4 && t.y < Screen.height/2)
					{
						// Mirror of the left-pedal branch, with the sides swapped.
						if (pedalStatus == (int)PedalStatus.none || pedalStatus == (int)PedalStatus.left)
						{
							if(lightStatus == (int)LightStatus.greenLight || lightStatus == (int)LightStatus.yellowLight)
							{
								if(playerStatus[playerChoice] != (int)PlayerStatus.penalty)
								{
									Vector3 plocation = player.transform.localPosition;
									plocation.x += playerSpeeds[playerChoice];
									player.transform.localPosition = plocation;
									
									Vector3 clocation = mainCamera.transform.localPosition;
									clocation.x += playerSpeeds[playerChoice];
									mainCamera.transform.localPosition = clocation;

									Vector3 location = mapPlayers[playerChoice].transform.localPosition;
									location.x = (plocation.x + 0.5f) * 10 - 250f;
									mapPlayers[playerChoice].transform.localPosition = location;

									showRankArray[playerChoice] = plocation.x;

									if(plocation.x >= 49.5f && playerStatus[playerChoice] != (int)PlayerStatus.finished)
									{
										playerStatus[playerChoice] = (int)PlayerStatus.finished;
										rankingResult[finishCount++] = playerChoice;
										finishedPlayerRanking = finishCount;
										if(isSoundOn == 0)
											soundAudio.PlayOneShot (hint);
										pAnimation.CrossFadeQueued( Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow );
										if(finishCount < 8)
										{
											Time.timeScale = 3;
										}
									}
								}
								else if(playerStatus[playerChoice] == (int)PlayerStatus.penalty)
								{
									Vector3 plocation = player.transform.localPosition;
									plocation.x += playerSpeeds[playerChoice] / 2f;
									player.transform.localPosition = plocation;
									
									Vector3 clocation = mainCamera.transform.localPosition;
									clocation.x += playerSpeeds[playerChoice] / 2f;
									mainCamera.transform.localPosition = clocation;
									
									Vector3 location = mapPlayers[playerChoice].transform.localPosition;
									location.x = (plocation.x + 0.5f) * 10 - 250f;
									mapPlayers[playerChoice].transform.localPosition = location;

									showRankArray[playerChoice] = plocation.x;

									if(plocation.x >= 49.5f && playerStatus[playerChoice] != (int)PlayerStatus.finished)
									{
										playerStatus[playerChoice] = (int)PlayerStatus.finished;
										rankingResult[finishCount++] = playerChoice;
										finishedPlayerRanking = finishCount;
										if(isSoundOn == 0)
											soundAudio.PlayOneShot (hint);
										pAnimation.CrossFadeQueued( Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow );
										if(finishCount < 8)
										{
											Time.timeScale = 3;
										}
									}
								}

								rButtonAni.Play("ClickEffect");
								leftButton.color = new Color32(255, 255, 255, 194);
								rightButton.color = new Color32(72, 255, 0, 194);
								pedalStatus = (int)PedalStatus.right;
							}
							else // when red light
							{
								if(playerStatus[playerChoice] != (int)PlayerStatus.penalty)
								{
									if(isVibrateOn == 0)
										Handheld.Vibrate();
									StartCoroutine(penaltyAnimation ());

									rButtonAni.Play("ClickEffect");
									leftButton.color = new Color32(255, 255, 255, 194);
									rightButton.color = new Color32(72, 255, 0, 194);
									pedalStatus = (int)PedalStatus.right;
								}
							}
						}
					}
				}
			}

			//only com move
			for(int i = 0; i < players.Length; i++)
			{
				// The user and finished runners are skipped; among the rest only running and
				// penalty states move.
				if(playerChoice == i || playerStatus[i] == (int)PlayerStatus.finished)
					continue;
				if(playerStatus[i] == (int)PlayerStatus.running)
				{
					Vector3 plocation = players[i].transform.localPosition;
					// The check reads the position from before this frame's move, so a runner is
					// recorded one frame after crossing 49.5. When the eighth finisher comes in,
					// timeScale returns to 1.
					if(plocation.x >= 49.5f)
					{
						playerStatus[i] = (int)PlayerStatus.finished;
						rankingResult[finishCount++] = i;
						if(isSoundOn == 0)
							soundAudio.PlayOneShot (hint);
						animations[i].CrossFadeQueued( Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow );
						if(finishCount >= 8)
						{
							Time.timeScale = 1;
						}
					}
					// For example, speed 0.101 with levelRun 6.2 covers about 0.63 units per
					// second of scaled time.
					plocation.x += Time.deltaTime * playerSpeeds[i] * levelRun;
					players[i].transform.localPosition = plocation;

					Vector3 location = mapPlayers[i].transform.localPosition;
					location.x = (plocation.x + 0.5f) * 10 - 250f;
					mapPlayers[i].transform.localPosition = location;

					showRankArray[i] = plocation.x;
				}
				else if(playerStatus[i] == (int)PlayerStatus.penalty)
				{
					Vector3 plocation = players[i].transform.localPosition;
					if(plocation.x >= 49.5f)
					{
						playerStatus[i] = (int)PlayerStatus.finished;
						rankingResult[finishCount++] = i;
						if(isSoundOn == 0)
							soundAudio.PlayOneShot (hint);
						animations[i].CrossFadeQueued( Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow );
						if(finishCount >= 8)
						{
							Time.timeScale = 1;
						}
					}
					// With the stored level pairs this crawl is half the running rate.
					plocation.x += Time.deltaTime * playerSpeeds[i] * levelPenalty;
					players[i].transform.localPosition = plocation;

					Vector3 location = mapPlayers[i].transform.localPosition;
					location.x = (plocation.x + 0.5f) * 10 - 250f;
					mapPlayers[i].transform.localPosition = location;

					showRankArray[i] = plocation.x;
				}
			}

			if(playerStatus[playerChoice] != (int)PlayerStatus.finished)
			{
				// Place is 1 plus the number of runners whose last recorded x is ahead of the
				// user's. Finished runners keep their final x, so they stay counted ahead.
				rankCount = 1;
				for(int i = 0; i < players.Length; i++)
				{
					if(i == playerChoice)
						continue;
					if(showRankArray[i] > showRankArray[playerChoice])
					{
						rankCount++;
					}
				}

				rankingLabel.text = rankCount + "/8";
			}
			else if(playerStatus[playerChoice] == (int)PlayerStatus.finished)
			{
				// After finishing, the label shows the actual place instead of the live count.
				rankingLabel.text = finishedPlayerRanking + "/8";
			}
		}
		if(gameStatus == (int)GameStatus.Pause)
		{
			if(isResumeClick)
			{
				// Restores the fast-forward speed if the user had already finished, otherwise
				// normal speed.
				if(playerStatus[playerChoice] == (int)PlayerStatus.finished)
					Time.timeScale = 3;
				else
					Time.timeScale = 1;
				pauseBack.gameObject.SetActive ( false );
				gameStatus = (int)GameStatus.Playing;
				isResumeClick = false;
			}
		}

		// The back key pauses from Ready or Playing, resumes from Pause and leaves for ReadyScene
		// from GameOver. In Ready, the stored pause request waits until Update sees Playing.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp (KeyCode.Escape)) {
				if (gameStatus == (int)GameStatus.Ready || gameStatus == (int)GameStatus.Playing)
					isPauseClick = true;
				else if (gameStatus == (int)GameStatus.Pause)
					isResumeClick = true;
				else if (gameStatus == (int)GameStatus.GameOver)
					Application.LoadLevel ("ReadyScene");
			}
		}
	}

	/// <summary>
	/// Empty; all per-frame work happens in Update.
	/// </summary>
	void FixedUpdate()
	{
	}
}
