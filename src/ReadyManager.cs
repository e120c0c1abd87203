/*
 * Prepares the scene between races: it reads the saved settings and each runner's "winningPoint",
 * ranks the runners by points, places them on a stair of positions with rank-based animations, and
 * writes the next race's "levelRun" and "levelPenalty" from the user's rank and the difficulty.
 * Update polls the static flags set by ReadyClickScript to switch between the Resume and Pause
 * states and to load GameScene or EndingScene. The static audio sources let audioOnOff and
 * effectSound run without an instance, so both depend on Start having assigned them. Start indexes
 * ranks up to 8, so players, cubes and PointsLabels need at least eight entries.
 */
using UnityEngine;

public class ReadyManager : MonoBehaviour {

    enum PauseStatus
    {
        Resume = 0,
        Pause = 1,
    }
    /// <summary>
    /// Keeps a runner index and its points together, so sorting moves them as a pair. playerNo
    /// indexes players and animations.
    /// </summary>
    public class RankingInfo
    {
        public int playerNo;
        public int points;
        public RankingInfo(int playerNo, int points)
        {
            this.playerNo = playerNo;
            this.points = points;
        }
    }


    /// <summary>
    /// The user's runner as a 0-based index, since SelectManager stores choice minus 1.
    /// </summary>
    int playerChoice;
    /// <summary>
    /// 0 means sound on and 1 off, matching the "isSoundOn" key.
    /// </summary>
    public static int isSoundOn;
    public static int isVibrateOn;
    /// <summary>
    /// The click flags are one-shot requests: click handlers set them and Update clears them once
    /// handled.
    /// </summary>
    public static bool isPauseClick;
    public static bool isResumeClick;
    public static bool isGameStartClick;
    /// <summary>
    /// Set when any runner has reached endingPoints. It selects the "GAME AWARD" label and
    /// EndingScene.
    /// </summary>
    public static bool isGameEnding;
    public static int pauseStatus;

    public UIToggle soundSetting;
    public UIToggle vibrateSetting;

    public UISprite pauseBack;
    public UISprite loadingSprite;
    /// <summary>
    /// Static so the static audio methods can reach it. readyAudio is the background source on this
    /// object, and soundAudio is added in Start for effects.
    /// </summary>
    static AudioSource readyAudio;
    static AudioSource soundAudio;
    public UILabel yourRankLabel;
    public UILabel showRankLabel;
    public UILabel levelLabel;
    public UILabel[] PointsLabels;
    public enum Action
    {
        idle_00,
        idle_01,
        embar_01,
        lookdown_00,
        thinking_00,
        idle_11,
        MAX,
    }
    Animation[] animations;
    public GameObject[] players;
    public GameObject[] cubes;
    public GameObject backCube;
    /// <summary>
    /// Static copy of the inspector clip buttonClickSound, assigned in Start for effectSound.
    /// </summary>
    public static AudioClip buttonClick;
    public AudioClip buttonClickSound;

    /// <summary>
    /// Callers pass true when turning sound on, which plays the background music; false stops it.
    /// </summary>
    public static void audioOnOff(bool isOn)
    {
        if (isOn == true)
        {
            readyAudio.Play();
        }
        else
        {
            readyAudio.Stop();
        }
    }

    public static void effectSound()
    {
        // Plays the click only while sound is on (0). PlayOneShot on the separate source does not
        // stop the music.
        if (isSoundOn == 0)
        {
            soundAudio.PlayOneShot(buttonClick);
        }
    }

	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
        // The statics survive scene loads, so they are reset here. Otherwise a flag left over from
        // an earlier visit would start or pause the scene at once.
        pauseStatus = (int)PauseStatus.Resume;
        
        Time.timeScale = 1;
        isGameEnding = false;
        isPauseClick = false;
        isResumeClick = false;
        isGameStartClick = false;
        isSoundOn = PlayerPrefs.GetInt("isSoundOn", 0);
        // Sound's default of 0 means on, and vibrate defaults to 1. The sound toggle is checked
        // when isSoundOn is 1, which is sound off.
        isVibrateOn = PlayerPrefs.GetInt("isVibrateOn", 1);
        soundSetting.value = ((isSoundOn == 0) ? false : true);
        vibrateSetting.value = ((isVibrateOn == 0) ? false : true);
        //readyAudio<bg>
        readyAudio = GetComponent<AudioSource>();
        if (isSoundOn == 0)
        {
            readyAudio.Play();
        }

        //electSound<오디오소스 effect>
        soundAudio = gameObject.AddComponent<AudioSource>();
        // The separate source keeps effects from cutting the background track; its volume is a
        // tenth of full.
        soundAudio.volume = 0.1f;
        //buttonClick<클립>
        buttonClick = buttonClickSound;

        // The entries are assigned inside the clip loop, on the first clip that loads.
        animations = new Animation[players.Length];
        
        for(int index = 0; index < (int)Action.MAX; index++)
        {
            AnimationClip clip = (AnimationClip)Resources.Load("Taichi/Animations Legacy/m01@" + (Action)index, typeof(AnimationClip));

            if(clip != null)
            {
                for(int playerIndex = 0; playerIndex < players.Length; playerIndex++)
                {
                    animations[playerIndex] = players[playerIndex].GetComponent<Animation>();
                    animations[playerIndex].AddClip(clip, ((Action)index).ToString());
                }
            }
            else
            {
                Debug.LogWarning(((Action)index).ToString());
            }
        }

        backCube.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        playerChoice = PlayerPrefs.GetInt("playerChoice", 0);
        // Defaults to 100, the same value SelectManager writes.
        int endingPoints = PlayerPrefs.GetInt("endingPoints", 100);

        RankingInfo[] ranking = new RankingInfo[players.Length];
        for(int index = 0; index < players.Length; ++index)
        {
            int point = PlayerPrefs.GetInt("winningPoint" + index, 0);
            // Reaching the threshold counts, so 100 points with an endingPoints of 100 ends the
            // game.
            if(point >= endingPoints)
            {
                isGameEnding = true;
            }
            ranking[index] = new RankingInfo(index, point);
        }

        // selection sort.
        for(int index = 0; index < players.Length - 1; ++index)
        {
            // Sorts best first by selection: each pass finds the best entry from index onward and
            // swaps it into index.
            int maxIndex = index;
            int maxPoints = ranking[index].points;

            for(int index2 = index + 1; index2 < players.Length; ++index2)
            {                
                // Once the picked runner holds maxIndex it keeps it against every runner with
                // equal points.
                if (maxPoints == ranking[index2].points) // same points.
                {
                    // Ties go to the user's runner; otherwise the lower playerNo ranks first.
                    // Example with playerChoice 5: runners 2 and 5 on 30 points, and 2 holds
                    // maxIndex; comparing 5 takes the second branch, so 5 ranks above 2.
                    if (ranking[maxIndex].playerNo == playerChoice)
                    {
                        // same, but picked it already. skip.
                    }
                    else if (ranking[index2].playerNo == playerChoice)
                    {
                        // same, but it was not picked. switch.
                        maxIndex = index2;
                        maxPoints = ranking[index2].points;
                    }
                    else
                    {
                        // same, but anyway it wasn't player's one.
                        if (ranking[index2].playerNo < ranking[maxIndex].playerNo)
                        {
                            maxIndex = index2;
                            maxPoints = ranking[index2].points;
                        }
                    }
                }
                else if (maxPoints < ranking[index2].points)
                {
                    maxIndex = index2;
                    maxPoints = ranking[index2].points;
                }
            }
            // The swap is skipped when the entry is already in place.
            if (maxIndex != index)
            {
                RankingInfo temp = ranking[index];
                ranking[index] = ranking[maxIndex];
                ranking[maxIndex] = temp;
            }
        }  
        
        // ranking draw.
        int playerRank = 1; // first time.
        // The ranking is now best first, so position index + 1 is the rank.
        for(int index = 0; index < players.Length; ++index)
        {
            if(ranking[index].playerNo == playerChoice)
            {
                playerRank = index + 1;
            }
            // Labels follow rank order, not runner order.
            PointsLabels[index].text = ranking[index].points.ToString();

            // animation setting for practice or something.
            if (index == 0) // first
            {
                // animations is indexed by runner, so it goes through playerNo. Rank 1 thinks,
                // rank 7 looks down, rank 8 is embarrassed, and the rest idle at random.
                animations[ranking[index].playerNo].Play(Action.thinking_00.ToString());
            }
            else if (index == 6) // 7th
            {
                animations[ranking[index].playerNo].Play(Action.lookdown_00.ToString());
            }
            else if (index == 7) // 8th
            {
                animations[ranking[index].playerNo].Play(Action.embar_01.ToString());
            }
            else
            {
                // The integer overload excludes the maximum, so this yields 0, 1 or 2, one per
                // idle clip.
                int tempRandom = Random.Range(0, 3);
                if(tempRandom == 0)
                {
                    animations[ranking[index].playerNo].Play(Action.idle_00.ToString());
                }
                else if(tempRandom == 1)
                {
                    animations[ranking[index].playerNo].Play(Action.idle_01.ToString());
                }
                else
                {
                    animations[ranking[index].playerNo].Play(Action.idle_11.ToString());
                }
            }
        }

        int normalExpert = PlayerPrefs.GetInt("NormalExpert", (int)SelectManager.EasyNormalExpert.Easy);
        // Only one branch runs. The ending writes no level values, a user still at 0 points gets
        // the opening race, and otherwise rank 1-2, 3-4, 5-6 and 7-8 each get their own level. In
        // every case levelPenalty is half of levelRun (7.2 gives 3.6), and Normal adds 1.0 and
        // Expert 2.0 over Easy. Expert is the else branch, so any stored value other than Easy or
        // Normal gets expert numbers.
        if(isGameEnding == true)
        {
            levelLabel.text = "GAME AWARD";
        }
        else if (PlayerPrefs.GetInt("winningPoint" + playerChoice, 0) == 0)
        {
            if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy)
            {
                PlayerPrefs.SetFloat("levelRun", 6.2f);
                PlayerPrefs.SetFloat("levelPenalty", 3.1f);
            }
            else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal)
            {
                PlayerPrefs.SetFloat("levelRun", 7.2f);
                PlayerPrefs.SetFloat("levelPenalty", 3.6f);
            }
            else
            {
                PlayerPrefs.SetFloat("levelRun", 8.2f);
                PlayerPrefs.SetFloat("levelPenalty", 4.1f);
            }
            levelLabel.text = "RACE : BEGINNER LEVEL (Opening race)";
        }
        else if (playerRank < 3) // extremely hard..
        {
            if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy)
            {
                PlayerPrefs.SetFloat("levelRun", 7.0f);
                PlayerPrefs.SetFloat("levelPenalty", 3.5f);
            }
            else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal)
            {
                PlayerPrefs.SetFloat("levelRun", 8.0f);
                PlayerPrefs.SetFloat("levelPenalty", 4.0f);
            }
            else
            {
                PlayerPrefs.SetFloat("levelRun", 9.0f);
                PlayerPrefs.SetFloat("levelPenalty", 4.5f);
            }
            levelLabel.text = "RACE : EXTREME LEVEL (1st~2nd)";
        }
        else if (playerRank < 5) // hard..
        {
            if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy)
            {
                PlayerPrefs.SetFloat("levelRun", 6.8f);
                PlayerPrefs.SetFloat("levelPenalty", 3.4f);
            }
            else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal)
            {
                PlayerPrefs.SetFloat("levelRun", 7.8f);
                PlayerPrefs.SetFloat("levelPenalty", 3.9f);
            }
            else
            {
                PlayerPrefs.SetFloat("levelRun", 8.8f);
                PlayerPrefs.SetFloat("levelPenalty", 4.4f);
            }
            levelLabel.text = "RACE : HARD LEVEL (3rd~4th)";
        }
        else if (playerRank < 7) // normal..
        {
            if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy)
            {
                PlayerPrefs.SetFloat("levelRun", 6.6f);
                PlayerPrefs.SetFloat("levelPenalty", 3.3f);
            }
            else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal)
            {
                PlayerPrefs.SetFloat("levelRun", 7.6f);
                PlayerPrefs.SetFloat("levelPenalty", 3.8f);
            }
            else
            {
                PlayerPrefs.SetFloat("levelRun", 8.6f);
                PlayerPrefs.SetFloat("levelPenalty", 4.3f);
            }
            levelLabel.text = "RACE : NORMAL LEVEL (5th~6th)";
        }
        else // easy
        {
            if (normalExpert == (int)SelectManager.EasyNormalExpert.Easy)
            {
                PlayerPrefs.SetFloat("levelRun", 6.4f);
                PlayerPrefs.SetFloat("levelPenalty", 3.2f);
            }
            else if (normalExpert == (int)SelectManager.EasyNormalExpert.Normal)
            {
                PlayerPrefs.SetFloat("levelRun", 7.4f);
                PlayerPrefs.SetFloat("levelPenalty", 3.7f);
            }
            else
            {
                PlayerPrefs.SetFloat("levelRun", 8.4f);
                PlayerPrefs.SetFloat("levelPenalty", 4.2f);
            }
            levelLabel.text = "RACE : EASY LEVEL (7th~8th)";
        }

        yourRankLabel.text = "YOUR RANK : " + playerRank;
        showRankLabel.text = playerRank.ToString();

        
        // Each lower rank steps 0.5 along x and down 0.125 in y: rank 1 stands at (-13.5, 1.0) and
        // rank 8 at (-10.0, 0.125), with z at 0.
        Vector3 position = new Vector3(0,0,0);

        position.x = -13.5f;
        position.y = 1.0f;
        players[ranking[0].playerNo].transform.localPosition = position;

        position.x = -13.0f;
        position.y = 0.875f;
        players[ranking[1].playerNo].transform.localPosition = position;

        position.x = -12.5f;
        position.y = 0.75f;
        players[ranking[2].playerNo].transform.localPosition = position;

        position.x = -12.0f;
        position.y = 0.625f;
        players[ranking[3].playerNo].transform.localPosition = position;

        position.x = -11.5f;
        position.y = 0.5f;
        players[ranking[4].playerNo].transform.localPosition = position;

        position.x = -11.0f;
        position.y = 0.375f;
        players[ranking[5].playerNo].transform.localPosition = position;

        position.x = -10.5f;
        position.y = 0.25f;
        players[ranking[6].playerNo].transform.localPosition = position;

        position.x = -10.0f;
        position.y = 0.125f;
        players[ranking[7].playerNo].transform.localPosition = position;

        // Marks the user's rank, so rank 3 colours cubes[2].
        cubes[playerRank - 1].GetComponent<Renderer>().material.color = Color.green;
	}
	
	// Update is called once per frame
	void Update () {

        // Start and pause requests are handled only while running. A start flag set while paused
        // stays set and is acted on right after resume.
        if (pauseStatus == (int)PauseStatus.Resume)
        {
            if (isGameStartClick)
            {
                // The flag is cleared before the load, and the loading sprite shows while the next
                // scene loads.
                isGameStartClick = false;
                loadingSprite.gameObject.SetActive(true);
                if (isGameEnding == false)
                {
                    Application.LoadLevel("GameScene");
                }
                else
                {
                    Application.LoadLevel("EndingScene");
                }
            }

            if (isPauseClick)
            {
                pauseStatus = (int)PauseStatus.Pause;
                pauseBack.gameObject.SetActive(true);
                isPauseClick = false;
            }
        }
        else if (pauseStatus == (int)PauseStatus.Pause)
        {
            if (isResumeClick)
            {
                pauseBack.gameObject.SetActive(false);
                pauseStatus = (int)PauseStatus.Resume;
                isResumeClick = false;
            }
        }

        // The Android back key quits while running. While paused it raises the same flag as the
        // resume button, which is handled on the next frame.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (pauseStatus == (int)PauseStatus.Resume)
                {
                    Application.Quit();
                }
                else if (pauseStatus == (int)PauseStatus.Pause)
                {
                    isResumeClick = true;
                }
            }
        }
	}
}
