/*
 * Plays the intro: each frame it slides the player model along negative local z, turns a
 * traffic-light sprite from green to yellow to red as z crosses fixed thresholds, plays a turn
 * clip once, and then loads SelectScene or ReadyScene depending on the saved "isSelected" value.
 * Start has to register the clips under their Action names before Update plays them by those
 * names. The static lightStatus is the state that gates skipping: a mouse click or the Android
 * Escape key jumps ahead only while it holds yellow.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {

	public GameObject player;
    public enum Action
    {
        idle_01,
        turn_10,
        MAX,
    }
    public UISprite lights;
    Animation ani;

    /// <summary>
    /// Stores a LightStatus value as an int. It is static, so it outlives this instance, and Start
    /// resets it to green.
    /// </summary>
    public static int lightStatus;

    enum LightStatus
    {
        greenLight = 0,
        yellowLight = 1,
        redLight = 2,
    }
    public bool isChecked;

	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
        Time.timeScale = 1;
        lightStatus = (int)LightStatus.greenLight;
        // Here 0 means sound on, and it is also the default, so music plays unless the saved value
        // is 1.
        int isSoundOn = PlayerPrefs.GetInt("isSoundOn", 0);
        if (isSoundOn == 0)
        {
            AudioSource bgm = GetComponent<AudioSource>();

            bgm.Play();
        }

        ani = player.GetComponent<Animation>();
        // Registers a clip for each Action below MAX, loaded by enum name, for example
        // "m01@idle_01". A missing clip is only logged.
        for(int index = 0; index< (int)Action.MAX ; ++index)
        {
            AnimationClip clip = (AnimationClip)Resources.Load("Taichi/Animations Legacy/m01@" + (Action)index, typeof(AnimationClip));
            if (clip != null)
            {
                ani.AddClip(clip, ((Action)index).ToString());
            }
            else
            {
                Debug.LogWarning(((Action)index).ToString());
            }
        }
        ani.Play(Action.idle_01.ToString());
        // Set to Once so the turn plays a single time instead of looping.
        ani[Action.turn_10.ToString()].wrapMode = WrapMode.Once;
    }
	
	// Update is called once per frame
	void Update () {

        Vector3 t = player.transform.localPosition;
        // Moves 0.1 units per second, so going from z = -8.0 to -8.5 takes 5 seconds.
        t.z -= Time.deltaTime / 10;
        player.transform.localPosition = t;
        // The thresholds are tested from farthest to nearest, so only one band acts per frame:
        // below -9.0 red and leave, -8.92 to -9.0 turn, -8.5 to -8.92 yellow.
        if (t.z < -9.0f)
        {
            lights.spriteName = "redlight";
            lightStatus = (int)LightStatus.redLight;
            
            // A saved value of 0 (the default) means no runner has been chosen yet, so the select
            // scene comes first.
            if (PlayerPrefs.GetInt("isSelected", 0) == 0)
            {
                Application.LoadLevel("SelectScene");
            }
            else
            {
                Application.LoadLevel("ReadyScene");
            }
        }
        else if (t.z < -8.92f)
        {
            // isChecked keeps the crossfade from restarting on every frame spent in this band.
            if (isChecked == false)
            {
                ani.CrossFadeQueued(Action.turn_10.ToString(), 0.1f, QueueMode.PlayNow);
                isChecked = true;
            }
        }
        else if (t.z < -8.5f)
        {
            if (lightStatus != (int)LightStatus.yellowLight)
            {
                lights.spriteName = "yellowlight";
                lightStatus = (int)LightStatus.yellowLight;
            }
        }

        

        // Skip it.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            // lightStatus stays yellow through the turn band too, so skipping works from z below
            // -8.5 until red.
            if (lightStatus == (int)LightStatus.yellowLight)
            {
                if (PlayerPrefs.GetInt("isSelected", 0) == 0)
                {
                    Application.LoadLevel("SelectScene");
                }
                else
                {
                    Application.LoadLevel("ReadyScene");
                }
            }
        }

        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (lightStatus == (int)LightStatus.yellowLight)
                {
                    if (PlayerPrefs.GetInt("isSelected", 0) == 0)
                    {
                        Application.LoadLevel("SelectScene");
                    }
                    else
                    {
                        Application.LoadLevel("ReadyScene");
                    }
                }
            }
        }
	}
}
