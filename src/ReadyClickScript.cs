/*
 * Holds the ready-scene button handlers, which only write ReadyManager's static flags and
 * PlayerPrefs; ReadyManager.Update reads those flags on a later frame and performs the pause,
 * resume or start. In both sound and vibrate values, 0 and 1 are flipped on each press.
 */
using UnityEngine;

public class ReadyClickScript : MonoBehaviour {

    enum PauseStatus
    {
        Resume = 0,
        Pause = 1,
    }
    public void pauseClick()
    {
        // The pause button toggles: while running it asks to pause, while paused it asks to
        // resume.
        if(ReadyManager.pauseStatus == (int)PauseStatus.Resume)
        {
            ReadyManager.isPauseClick = true;
        }
        else if (ReadyManager.pauseStatus == (int)PauseStatus.Pause)
        {
            ReadyManager.isResumeClick = true;
        }
    }

    public void resumeClick()
    {
        ReadyManager.isResumeClick = true;
    }

    public void soundToggleClick()
    {
        // 0 means sound on, so this branch turns sound off by storing 1 and stopping the
        // background music.
        if (ReadyManager.isSoundOn == 0)
        {
            PlayerPrefs.SetInt("isSoundOn", 1);
            ReadyManager.isSoundOn = 1;
            ReadyManager.audioOnOff(false);
        }
        else
        {
            PlayerPrefs.SetInt("isSoundOn", 0);
            ReadyManager.isSoundOn = 0;
            ReadyManager.audioOnOff(true);
        }
    }

    public void vibrateToggleClick()
    {
        if (ReadyManager.isVibrateOn == 0)
        {
            PlayerPrefs.SetInt("isVibrateOn", 1);
            ReadyManager.isVibrateOn = 1;
        }
        else
        {
            PlayerPrefs.SetInt("isVibrateOn", 0);
            ReadyManager.isVibrateOn = 0;
        }
    }

    public void resetAllClick()
    {
        ReadyManager.effectSound();
        // Deleting every key also clears "isSelected", and the select scene is loaded straight
        // away.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("SelectScene");
    }

    public void GameStart()
    {
        ReadyManager.effectSound();
        // ReadyManager.Update acts on this flag only while not paused.
        ReadyManager.isGameStartClick = true;
    }
}
