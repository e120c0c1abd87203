/*
 * Ending-screen button handlers: some set flags that EndingManager.Update consumes, others write
 * PlayerPrefs and load another scene.
 */
using UnityEngine;

public class EndingClickScript : MonoBehaviour {

	private enum PauseStatus {Resume, Pause};

	public void pauseClick(){
		// Only a flag is set here; EndingManager.Update applies it on the next frame and clears
		// it.
		if(EndingManager.pauseStatus==(int)PauseStatus.Resume){
			EndingManager.isPauseClick = true;	
		} else if(EndingManager.pauseStatus==(int)PauseStatus.Pause) {
			EndingManager.isResumeClick = true;	
		}
	}
	
	public void resumeClick(){
		EndingManager.isResumeClick = true;
	}
	
	public void soundToggleClick(){
		// A stored 0 means the audio plays, so leaving 0 stores 1 and stops it.
		if(EndingManager.isSoundOn==0){
			PlayerPrefs.SetInt("isSoundOn",1);
			EndingManager.isSoundOn=1;
			EndingManager.audioOnOff(false);
		} else {
			PlayerPrefs.SetInt("isSoundOn",0);
			EndingManager.isSoundOn=0;
			EndingManager.audioOnOff(true);
		}
	}
	
	public void vibrateToggleClick(){
		if(EndingManager.isVibrateOn==0){
			PlayerPrefs.SetInt("isVibrateOn",1);
			EndingManager.isVibrateOn=1;
		} else {
			PlayerPrefs.SetInt("isVibrateOn",0);
			EndingManager.isVibrateOn=0;
		}
	}
	
	public void resetAllClick(){
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("SelectScene");
	}
	
	public void keepGoingClick(){
		// A missing key counts as 100, so the first call stores 200.
		int endingPoints = PlayerPrefs.GetInt("endingPoints",100);
		PlayerPrefs.SetInt("endingPoints", endingPoints+100);
		Application.LoadLevel("ReadyScene");
	}
}
