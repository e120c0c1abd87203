/*
 * Button handlers that turn UI clicks into flags and settings on GameManager's static state, or
 * into scene loads; pause and resume are only requested here through flags.
 */
using UnityEngine;

public class GameClickScript : MonoBehaviour {
	enum GameStatus {
		Ready,
		Playing,
		Pause,
		GameOver,
		TimeOver
	};
	
	public void pauseClick() {
		// From Ready or Playing, the click requests a pause; from Pause, the same button requests
		// resume; any other state ignores it.
		if(GameManager.gameStatus == (int)GameStatus.Ready || GameManager.gameStatus == (int)GameStatus.Playing)
			GameManager.isPauseClick = true;
		else if(GameManager.gameStatus == (int)GameStatus.Pause)
			GameManager.isResumeClick = true;
	}
	
	public void resumeClick() {
		GameManager.isResumeClick = true;
	}
	
	public void restartClick() {
		if(!GameManager.isGameEnding)
			Application.LoadLevel(Application.loadedLevel);
		else
			Application.LoadLevel("EndingScene");
	}
	
	public void toMenuClick() {
		Application.LoadLevel("ReadyScene");
	}
	
	public void soundToggleClick() {
		// Flips the 0/1 flag and saves it to PlayerPrefs under the same key, so the choice
		// survives scene reloads.
		if(GameManager.isSoundOn == 0) {
			PlayerPrefs.SetInt("isSoundOn", 1);
			GameManager.isSoundOn = 1;
			GameManager.audioOnOff(false);
		} else {
			PlayerPrefs.SetInt("isSoundOn", 0);
			GameManager.isSoundOn = 0;
			GameManager.audioOnOff(true);
		}
	}
	
	public void vibrateToggleClick() {
		if(GameManager.isVibrateOn == 0) {
			PlayerPrefs.SetInt("isVibrateOn", 1);
			GameManager.isVibrateOn = 1;
		} else {
			PlayerPrefs.SetInt("isVibrateOn", 0);
			GameManager.isVibrateOn = 0;
		}
	}
}
