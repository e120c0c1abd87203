/*
 * Runs the runner-selection scene. Start resets the static flags that SelectClickScript writes,
 * adds the greet and sprint clips to every runner and sets them all greeting. Update polls those
 * flags: isClicked tints the chosen runner's camera and sets it sprinting while the others return
 * to greeting, and needDataSetting shuffles runner types, forces type 0 onto the chosen runner,
 * writes each runner's saved values and loads ReadyScene. Because choice is 1-based, Cameras and
 * Players are indexed with choice - 1.
 */
using UnityEngine;

public class SelectManager : MonoBehaviour {

    public enum Action
    {
        greet_01,
        sprint_00,
        MAX,
    }

    public UISprite loadingSprite;
    public UISprite choiceSprite;
    public UILabel normalExpertLabel;
    /// <summary>
    /// 0 means sound on; Start reloads it from PlayerPrefs.
    /// </summary>
    public static int isSoundOn = 0;
    public static int isVibrateOn = 0;
    public static bool isClicked;
    public static int choice;
    public static bool needDataSetting;
    public enum EasyNormalExpert
    {
        Easy = 0,
        Normal = 1,
        Expert = 2,
    }
    public static int easyNormalExpert;
    /// <summary>
    /// One type per runner, 0 to 7, shuffled when a race setup starts. It needs at least as many
    /// entries as Players.
    /// </summary>
    public int[] types = { 0, 1, 2, 3, 4, 5, 6, 7 };
    public UnityEngine.Camera[] Cameras;
    int zeroIndex;
    public GameObject[] Players;
    public AudioClip goldEat;
    Animation[] animations;
    AudioSource selectAudio;
	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
        Time.timeScale = 1;
        isClicked = false;
        choice = 0;
        needDataSetting = false;
        isSoundOn = PlayerPrefs.GetInt("isSoundOn", 0);
        isVibrateOn = PlayerPrefs.GetInt("isVibrateOn", 1);
        if (isSoundOn == 0) // sound on.
        {
            // selectAudio is assigned only when sound is on; the goldEat playback in Update is
            // guarded by the same check.
            selectAudio = GetComponent<AudioSource>();
            selectAudio.Play();
        }
        animations = new Animation[Players.Length];
        for(int index = 0; index < (int)Action.MAX; index++)
        {
            AnimationClip clip = (AnimationClip)Resources.Load("Taichi/Animations Legacy/m01@" + (Action)index, typeof(AnimationClip));
            if(clip != null)
            {
                for(int playerIndex = 0; playerIndex < Players.Length; playerIndex++)
                {
                    animations[playerIndex] = Players[playerIndex].GetComponent<Animation>();
                    animations[playerIndex].AddClip(clip, ((Action)index).ToString());
                }
            }
            else
            {
                Debug.LogWarning(((Action)index).ToString());
            }
        }

        // Initially, all players greet.
        for (int index = 0; index < Players.Length; index++)
        {
            animations[index].Play(Action.greet_01.ToString());
        }
	}
    // Update is called once per frame
	void Update () {
        if(isClicked)
        {
            // show playerChoice.
            for(int index = 0; index < Cameras.Length; index++)
            {
                Cameras[index].backgroundColor = Color.white;
            }
            // choice - 1 maps choice 1-8 to a camera index; the chosen camera turns light green
            // (140, 255, 140).
            Cameras[choice-1].backgroundColor = new Color(140.0f/255.0f, 255.0f/255.0f, 140.0f/255.0f);

            // player motion.
            for (int index = 0; index < Players.Length; index++)
            {
                // A runner still sprinting from an earlier choice goes back to greeting, so only
                // the newly chosen runner sprints.
                if (animations[index].IsPlaying(Action.sprint_00.ToString()))
                {
                    animations[index].CrossFadeQueued(Action.greet_01.ToString(), 0.1f, QueueMode.PlayNow);
                }
            }
            animations[choice-1].CrossFadeQueued(Action.sprint_00.ToString(), 0.1f, QueueMode.PlayNow);



            isClicked = false;
        }

        if(needDataSetting)
        {
            if (isSoundOn == 0) // sound on.
            {
                selectAudio.PlayOneShot(goldEat);
            }
            needDataSetting = false;
            // Swaps each slot with a random slot, possibly itself, so types stays a rearrangement
            // of its original values.
            for(int index = 0; index < Players.Length; index++)
            {
                int temp = types[index];
                int randomIndex = Random.Range(0, Players.Length);
                types[index] = types[randomIndex];
                types[randomIndex] = temp;
            }

            // Records where type 0 ended up after the shuffle.
            for(int index = 0; index < Players.Length; index++)
            {
                if(types[index] == 0)
                {
                    zeroIndex = index;
                }
            }
            // the chosen player always gets type 0.
            int temp2 = types[choice - 1];
            // Swaps type 0 onto the chosen runner. Example with choice 3, types[2] = 5 and 0 at
            // index 6: the result is types[2] = 0 and types[6] = 5. If 0 already sits at choice -
            // 1, both writes store 0.
            types[choice - 1] = 0;
            types[zeroIndex] = temp2;
            for(int index = 0; index < Players.Length; index++)
            {
                // Resets every runner's points to 0, which ReadyManager treats as the opening
                // race.
                PlayerPrefs.SetInt("winningPoint" + index, 0);
                PlayerPrefs.SetInt("playerType" + index, types[index]);
                // Speed by type: 0 and 1 get 1, types 2, 3 and 6 get 12, types 4 and 5 get 25, and
                // type 7 gets 20.
                if (types[index] == 0) // type 0
                {
                    PlayerPrefs.SetInt("playerSpeed" + index, 1);
                }
                else if (types[index] == 1)
                {
                    PlayerPrefs.SetInt("playerSpeed" + index, 1);
                }
                else if (types[index] == 2 || types[index] == 3)
                {
                    PlayerPrefs.SetInt("playerSpeed" + index, 12);

                }
                else if (types[index] == 4 || types[index] == 5)
                {
                    PlayerPrefs.SetInt("playerSpeed" + index, 25);

                }
                else if (types[index] == 6)
                {
                    PlayerPrefs.SetInt("playerSpeed" + index, 12);

                }
                else if (types[index] == 7)
                {
                    PlayerPrefs.SetInt("playerSpeed" + index, 20);
                }
            }
            PlayerPrefs.SetInt("endingPoints", 100);
            // playerChoice is stored 0-based. isSelected is 1-based, so it is nonzero once a
            // runner is chosen, and IntroManager uses that to skip the select scene.
            PlayerPrefs.SetInt("playerChoice", (choice - 1));
            PlayerPrefs.SetInt("isSelected", (choice));

            // Easy leaves the label as it is.
            if (easyNormalExpert == (int)EasyNormalExpert.Normal)
            {
                normalExpertLabel.text = "You are Normal one..";
            }
            else if (easyNormalExpert == (int)EasyNormalExpert.Expert)
            {
                normalExpertLabel.text = "You are Special one..";
            }

            // Uses the 0-based index, so choice 3 shows sprite "p2".
            choiceSprite.spriteName = "p" + (choice - 1);
            loadingSprite.gameObject.SetActive(true);
            Application.LoadLevel("ReadyScene");
        }

        // On Android the back key quits from this scene.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
	}

}
