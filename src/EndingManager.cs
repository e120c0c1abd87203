/*
 * Builds the end-of-game results scene. Start restores the sound and vibrate settings, loads
 * shared animation clips onto every player model, ranks players by their stored points and poses
 * the top eight at fixed spots, tinting the cylinder green when the chosen player ranks first.
 * Update then runs a two-state pause machine driven by static flags that the button handlers and
 * the Android back key set. The static fields let other scripts reach this scene's state, and
 * audioOnOff relies on Start having stored the AudioSource.
 */
using UnityEngine;

public class EndingManager : MonoBehaviour
{
	private enum PauseStatus {Resume, Pause};

	/// <summary>
	/// Each name is also the suffix of a clip path under Resources and the name the clip plays
	/// under; MAX only bounds the loading loop.
	/// </summary>
	public enum Action : int{sit_02,sit_03,sit_04, sit_05, sit_06, pose_03, crouchidle_10, down_23, MAX}; 
	private int playerChoice;

	public static int isSoundOn;
	public static int isVibrateOn;

	public static bool isPauseClick;
	public static bool isResumeClick;
	public static int pauseStatus;

	public UIToggle soundSetting;
	public UIToggle vibrateSetting;

	public UISprite pauseBack;
	public UISprite playButton;

	private Animation[] animations;
	public GameObject cylinder;
	public GameObject[] players;
	private static AudioSource endingAudio;

	public UILabel RibonLabel;
	public UILabel[] pointsLabels;
	public UISprite[] detailSprites;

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
	/// Uses the AudioSource cached in Start, so it must not be called before Start runs.
	/// </summary>
	public static void audioOnOff(bool isOn){
		if(isOn){
			endingAudio.Play();
		} else {
			endingAudio.Stop();
		}
	}

	void Start ()
	{
		Application.targetFrameRate = 60;

		pauseStatus = (int)PauseStatus.Resume;
		Time.timeScale = 1;
		
		isPauseClick = false;
		isResumeClick = false;
		
		isSoundOn = PlayerPrefs.GetInt("isSoundOn", 0);
		isVibrateOn = PlayerPrefs.GetInt("isVibrateOn", 1);
		
		soundSetting.value = (isSoundOn == 0) ? false : true;
		vibrateSetting.value = (isVibrateOn == 0) ? false : true;
		
		endingAudio = GetComponent<AudioSource>();
		if(isSoundOn==0){
			endingAudio.Play();
		}

		// Below 9000 the ribbon shows the points and the play button appears; at 9000 or more it
		// reads Final Winner.
		int endingPoints = PlayerPrefs.GetInt("endingPoints",100);
		if(endingPoints<9000){
			RibonLabel.text = endingPoints + " Points Winner";	
			playButton.gameObject.SetActive(true);
		}else {
			RibonLabel.text = "Final Winner";
		}

		animations = new Animation[players.Length];
		for(int i=0; i<(int)Action.MAX; i++){
			// Each clip that is found is added to every player's Animation under its enum name; a
			// clip that is not found is only logged.
			AnimationClip clip = Resources.Load<AnimationClip>("Taichi/Animations Legacy/m01@"+(Action)i);
			if(clip != null){	
				for(int j=0; j<players.Length; j++){
					animations[j] = players[j].GetComponent<Animation>();
					animations[j].AddClip(clip, ((Action)i).ToString());
				}
			}else{
				Debug.LogWarning((Action)i);
			}
		}

		playerChoice = PlayerPrefs.GetInt("playerChoice", 0);

		RankingInfo [] rankingInfo = new RankingInfo[players.Length];
		for(int i=0; i<players.Length; i++){
			rankingInfo[i] = new RankingInfo(i, PlayerPrefs.GetInt("winningPoint"+i, 0));
		}
			
		// Selection sort, highest points first. On a tie the chosen player takes the slot, and
		// otherwise the lower player number does. Example: points 5, 8, 8 for players 0, 1, 2,
		// with player 2 chosen, give the order 2, then 1, then 0.
		for(int i=0; i<players.Length-1; i++){
			int maxIndex = i;
			int maxPoints = rankingInfo[i].points;
			for(int j=(i+1); j<players.Length; j++){
				if(maxPoints==rankingInfo[j].points){
					if(rankingInfo[maxIndex].playerNo==playerChoice){
						continue;
					}else if(rankingInfo[j].playerNo==playerChoice){
						maxIndex=j;
						maxPoints=rankingInfo[j].points;
					}else{
						if(rankingInfo[j].playerNo<rankingInfo[maxIndex].playerNo){
							maxIndex=j;
							maxPoints=rankingInfo[j].points;
						}
					}

				}else if(maxPoints<rankingInfo[j].points){
					maxIndex=j;
					maxPoints=rankingInfo[j].points;
				}
			}
			if(maxIndex!=i){
				RankingInfo temp = rankingInfo[i];
				rankingInfo[i] = rankingInfo[maxIndex];
				rankingInfo[maxIndex] = temp;
			}
		}

		int order = 1;

		// order becomes the chosen player's 1-based rank; row i of the sprites and labels shows
		// rank i.
		for(int i=0; i<players.Length; i++){
			if(rankingInfo[i].playerNo == playerChoice){
				order = i+1;
			}

			detailSprites[i].spriteName = "p"+rankingInfo[i].playerNo;
			pointsLabels[i].text = rankingInfo[i].points.ToString();
		}

		if(order == 1){
			cylinder.GetComponent<Renderer>().material.color=Color.green;
		}

		// Slots 0 to 7 are fixed, so players needs at least eight entries; rank 1 is raised and
		// posed, and the rest sit or crouch around it.
		animations [rankingInfo [0].playerNo].Play(Action.pose_03.ToString());
		Vector3 pos = new Vector3(0f,0f,0f);
		pos.x = -10f;
		pos.y = 0.2f;
		pos.z = 0f;
		players [rankingInfo [0].playerNo].transform.localPosition = pos;

		animations [rankingInfo [1].playerNo].Play(Action.sit_05.ToString());
		pos.x = -11f;
		pos.y = 0f;
		pos.z = 0.5f;
		players [rankingInfo [1].playerNo].transform.localPosition = pos;

		animations [rankingInfo [2].playerNo].Play(Action.sit_02.ToString());
		pos.x = -10.5f;
		pos.y = 0f;
		pos.z = 1f;
		players [rankingInfo [2].playerNo].transform.localPosition = pos;

		animations [rankingInfo [3].playerNo].Play(Action.sit_06.ToString());
		pos.x = -9.6f;
		pos.y = 0f;
		pos.z = 1f;
		players [rankingInfo [3].playerNo].transform.localPosition = pos;

		animations [rankingInfo [4].playerNo].Play(Action.sit_03.ToString());
		pos.x = -9f;
		pos.y = 0f;
		pos.z = 0.5f;
		players [rankingInfo [4].playerNo].transform.localPosition = pos;

		animations [rankingInfo [5].playerNo].Play(Action.crouchidle_10.ToString());
		pos.x = -8.9f;
		pos.y = 0f;
		pos.z = 2f;
		players [rankingInfo [5].playerNo].transform.localPosition = pos;

		animations [rankingInfo [6].playerNo].Play(Action.sit_04.ToString());
		pos.x = -8.25f;
		pos.y = 0f;
		pos.z = 1.5f;
		players [rankingInfo [6].playerNo].transform.localPosition = pos;

		animations [rankingInfo [7].playerNo].Play(Action.down_23.ToString());
		pos.x = -11.75f;
		pos.y = 0f;
		pos.z = 1.5f;
		players [rankingInfo [7].playerNo].transform.localPosition = pos;
	}

	void Update(){
		// Pausing only shows the pauseBack overlay; Time.timeScale stays as Start set it.
		if(pauseStatus==(int)PauseStatus.Resume){
			if(isPauseClick){
				pauseStatus=(int)PauseStatus.Pause;
				pauseBack.gameObject.SetActive(true);
				isPauseClick=false;
			}
		} else if(pauseStatus==(int)PauseStatus.Pause) {
			if(isResumeClick){
				pauseBack.gameObject.SetActive(false);
				pauseStatus=(int)PauseStatus.Resume;
				isResumeClick=false;
			}
		}
		
		// The back key sets the same flags as the buttons, so its effect lands on the next frame's
		// check above.
		if(Application.platform == RuntimePlatform.Android) 
		{ 
			if (Input.GetKeyUp(KeyCode.Escape)) 
			{ 
				if(pauseStatus==(int)PauseStatus.Resume){
					isPauseClick = true;	
				} else if(pauseStatus==(int)PauseStatus.Pause) {
					isResumeClick = true;	
				} 
			} 
		} 
	}
}
