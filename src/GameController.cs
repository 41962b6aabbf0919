/*
 * Runs one race scene from setup to finish. Start reads the chosen level, track and bikes, loads
 * the scene and gives the AI bikes their colours and torque. It also sets up the camera, UI and
 * the values each play method needs: laps, knock-out interval or time-trail budget. While the race
 * is not complete, Update ranks all bikes by track progress every frame, advances the clocks and,
 * per play method, eliminates the last bike, drains the time-trail budget or checks laps, then
 * calls setState(Complete) when the race ends. A countdown started by startCountTime sets
 * startRace, which gates all timing, and reset restores this state for a retry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Sizes every per-bike array below; the ranking loops walk all motoNum slots, so each motoCtrl
    /// and motoTransform entry must be filled before Update runs.
    /// </summary>
    public const int motoNum = 6;

    public const int EndCountShowAds = 1;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null outside the lifetime of the race scene.
	/// </summary>
	public static GameController instance;
	
	[HideInInspector]
	public Camera mainCamera;
	
	private SmoothFollow cameraFollow;
	
	private SmoothLookat cameraLookat;
	
	[HideInInspector]
	public int trackID;
	
	[HideInInspector]
	public int playerMotoID;
	
	[HideInInspector]
	public int playerLoadID;
	
	[HideInInspector]
	public int[] aiMotoID;
	
	[HideInInspector]
	public bool startRace;
	
	/// <summary>
	/// Seconds of countdown; countTime decrements it to zero, and reset puts it back to 3.
	/// </summary>
	public int startRaceTime = 3;
	
	public AnimationCurve gravityControlCurve;
	
	public AnimationCurve joyControlCurve;
	
	public int trackIDForDebug;
	
	public int playerMotoIDForDebug;
	
	public bool testTrackLength;
	
	public bool loadAI = true;
	
	/// <summary>
	/// Progress per load ID: the whole waypoint count from MotorController, plus a fraction added
	/// only when two bikes share the same count.
	/// </summary>
	private float[] hasPassPoint = new float[motoNum];
	
	/// <summary>
	/// 1-based position per load ID; bikes with equal progress share a rank.
	/// </summary>
	public int[] rank = new int[motoNum];
	
	[HideInInspector]
	public bool hasComplete;

	public Transform[] miniPoint;

	public float knockOutTime = 10;
	
	public float knockOutPassedTime;

	public float knockOutLeftTime = 10;
	
	/// <summary>
	/// Rank that the next knock-out removes; it starts at the bike count and drops by one after
	/// each AI bike is eliminated.
	/// </summary>
	public int nextKnockOutRank = motoNum;
	
	public bool[] hasKnockOut = new bool[motoNum];
	
	[HideInInspector]
	public float levelTime;
	
	public UIRoot thisRoot;
	
	public AudioSource engineAudio;
	
	public static int endCount;
	
	[HideInInspector]
	public int difficulty = 1;
	
	/// <summary>
	/// Torque multipliers for AI slots 0 to 2, applied to aiTorque in Start and reset.
	/// </summary>
	private float[] aiTorqueRatio = new float[3]{1.2f,1.1f,1.0f};
	
	/// <summary>
	/// Colour per load ID, filled in Start; only the AI slots read from it.
	/// </summary>
	private List<int> colorIndex = new List<int>();
	
	public static float startTime;
	
	public Transform uiCamera;
	
	public float timeTrailTimeLeft = 60.0f;
	
	/// <summary>
	/// Only element 0 is read in this class, as part of the time-trail budget; Start replaces the
	/// array for some tracks.
	/// </summary>
	public float[] timeExtraAddAtCount = new float[GlobalData.flagCount];
	
	/// <summary>
	/// Indexed by difficulty - 1, so difficulty must stay between 1 and 3.
	/// </summary>
	public float[] timeExtraAddWithDifficult = new float[3];
	
	[HideInInspector]
	public bool isSwitchVision;
	
	public MotorController[] motoCtrl = new MotorController[motoNum];
	
	private Transform[] motoTransform = new Transform[motoNum];
	
	[HideInInspector]
	public MotorController playerMoto;
	
	public int aiID;
	
	[HideInInspector]
	public bool isDetectSpeed;
	
	/// <summary>
	/// Base AI torque and top speed, taken from the AI bikes in Start; every AI uses the same aiID,
	/// so the last one read stands for all.
	/// </summary>
	private float aiTorque;
	
	private float aiMaxSpeed;

	[HideInInspector]
	public float timeRewardInTimeTrail;
	
	public GameObject speedEffect;
	
	[HideInInspector]
	public bool isFailed;
	
	/// <summary>
	/// Scratch flags for getPassedPoint, so a tied bike gets its fractional progress added only
	/// once per call.
	/// </summary>
	private bool[] hasAddFloatPart = new bool[motoNum];

    public static bool debugMode = true;


	void Awake (){
		instance = this;
	}
	
	/// <summary>
	/// Rotates the ratios left, so {1.2, 1.1, 1.0} becomes {1.1, 1.0, 1.2}; it only changes the
	/// array, and the bikes see new values when Start or reset multiplies them by aiTorque.
	/// </summary>
	void changeAiMotoTorque(){
		float temp = aiTorqueRatio[0];
		for (int i = 0; i < 2; i++){
			aiTorqueRatio[i] = aiTorqueRatio[i+1];
		}
		aiTorqueRatio[2] = temp;
		
		GameFuncShow.Instance.GameShowUpdate();
	}
	
	/// <summary>
	/// Gives slots 3 and 4 a burst of 1.2x and 1.1x torque and double top speed, then after 10
	/// seconds setAiTorqueNormal drops both to 0.9x torque and base speed. Invoke runs on scaled
	/// time, so a pause delays the switch.
	/// </summary>
	void changeLastTwoAITorque(){
		motoCtrl[3].motoTorque = aiTorque * 1.2f;
		motoCtrl[4].motoTorque = aiTorque * 1.1f;
		
		motoCtrl[3].motoMaxSpeed = aiMaxSpeed * 2.0f;
		motoCtrl[4].motoMaxSpeed = aiMaxSpeed * 2.0f;
		
		Invoke("setAiTorqueNormal",10f);
		
		GameFuncShow.Instance.GameShowUpdate();
	}
	
	/// <summary>
	/// Called once per second by startCountTime; at zero it starts the race, enables control, and
	/// hides the number half a second later.
	/// </summary>
	void countTime(){
		startRaceTime --;
		UIPlay.instance.showStartTime(startRaceTime);
		if(startRaceTime <= 0){
			startRace = true;
			Invoke("hideCountTime",0.5f);
			UIPlay.instance.enableControl();
			TurtorialManager.instance.onHintAddSpeed();		
		}
		
		GameFuncShow.Instance.GameShowUpdate();
	}
	
	/// <summary>
	/// Turns off only the look-at script; the follow script keeps running and starts shaking around
	/// the given transform.
	/// </summary>
	public void disableCameraControl(Transform player){
		cameraLookat.enabled = false;
		enableCameraShake(player);
		mainCamera.fieldOfView = 60.0f;
	}
	
	/// <summary>
	/// Re-enables both camera scripts; hasInitNormalPos is cleared first so that initPos sets the
	/// follow position again.
	/// </summary>
	public void enableCameraControl(){
		cameraFollow.enabled = true;
		cameraLookat.enabled = true;
		
		cameraFollow.hasInitNormalPos = false;
		mainCamera.fieldOfView = 60.0f;
		
		cameraFollow.initPos();
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	public void enableCameraShake(Transform player){
		cameraFollow.startShake(player);
		
		mainCamera.fieldOfView = 60.0f;
	}
	
	/// <summary>
	/// The result depends only on levelID: levels 1 to 4 give 0, 5 to 8 give 1, 9 to 12 give 2, and
	/// so on, clamped to 0..6. For example, level 8 gives 8/4 - 1 = 1, and level 9 gives 9/4 = 2.
	/// </summary>
	int generateAIid(){
		int level = GlobalData.currentLevel.levelID;
		int id = GlobalData.currentPlayerMotoID;
		if(level <= 4){
			id = 0;
		}
		
		if(level % 4 == 0){
			id = level/4 - 1;
		}else{
			id = level/4;
		}
		if(id < 0){
			id = 0;
		}
		if(id >= 7){
			id = 6;
		}
		
		return id;
	}
	
	public float getAIPassePoint(int motoLoadID){
		return hasPassPoint[motoLoadID];
	}
	
	public int getMotoRank(int motoLoadID){
		return rank[motoLoadID];
	}
	
	/// <summary>
	/// Copies each bike's whole-number progress, then checks every pair. When two counts are equal,
	/// it adds each tied bike's fraction toward its next waypoint so the pair can be ordered, for
	/// example 7 + 0.75 against 7 + 0.4.
	/// </summary>
	void getPassedPoint(){
		for(int i = 0;i < motoNum;i++){
			hasPassPoint[i] = motoCtrl[i].hasPassedPoint;
			hasAddFloatPart[i] = false;
		}
		
		for(int i = 0;i < motoNum;i++){
			for(int j = i + 1;j < motoNum;j++){
				if(PublicTools.isFloatEqual(motoCtrl[i].hasPassedPoint,motoCtrl[j].hasPassedPoint)){
					if(!hasAddFloatPart[i]){
						hasPassPoint[i] = hasPassPoint[i] + getPassedPointFloatPart(i);
						hasAddFloatPart[i] = true;
					}
					
					if(!hasAddFloatPart[j]){
						hasPassPoint[j] = hasPassPoint[j] + getPassedPointFloatPart(j);
						hasAddFloatPart[j] = true;
					}
				}
			}
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	float getPassedPointFloatPart(int motoLoadID){
		// The fraction is distance from the previous waypoint over the total of both distances: 3
		// units past the previous waypoint and 1 short of the current target gives 3/(3+1) = 0.75.
		float previousDistance = Vector3.Distance(motoTransform[motoLoadID].position,motoCtrl[motoLoadID].mWayPoints[motoCtrl[motoLoadID].previousTargetCursor]);
		float currentTargetDistance = Vector3.Distance(motoTransform[motoLoadID].position,motoCtrl[motoLoadID].mWayPoints[motoCtrl[motoLoadID].currentTargetCursor]);
		return  previousDistance/(previousDistance + currentTargetDistance);
	}
	
	public void hideCountTime(){
		UIPlay.instance.hideStartTime();
		
	}
	
	/// <summary>
	/// Each bike's rank is 1 plus the number of bikes strictly ahead of it. With progress {5, 7, 7,
	/// 2, 4, 6}, the ranks are {4, 1, 1, 6, 5, 3}, and the two tied bikes both get 1.
	/// </summary>
	public void motoRank(){
		getPassedPoint();
		
		for(int i = 0; i < motoNum; i ++){
			rank[i] = 1;
		}
		
		for (int i = 0;i < motoNum; i ++){
			for(int j = 0; j < motoNum; j ++){
				if(i != j && hasPassPoint[j] > hasPassPoint[i]){
					rank[i] ++;
				}
			}
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	/// <summary>
	/// Saves when the app loses focus. When focus returns, it pauses only during a running,
	/// unfinished race, with no pause UI open and no tutorial in progress.
	/// </summary>
	void OnApplicationFocus (bool focus){
		if (!focus){
			GameData.saveAllData();
		}else{
			if(startRace && !hasComplete && UIPause.instance == null){
				if(TurtorialManager.instance == null || (!TurtorialManager.instance.isInTurtorial)){
					setState(GameState.Pause);
				}
			}
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	/// <summary>
	/// Restarts the race in place for a retry. It reactivates every bike that knock-out may have
	/// hidden and restores the AI torque, progress, knock-out and completion state.
	/// </summary>
	public void reset(){
		isFailed = false;
		
		startRace = false;
		
		Platform.flurryEvent_onRetryTime(GlobalData.currentLevel.levelID);
		
		GlobalData.unlockNextLevelSuccess = false;
			
		//reset ai moto
		for(int i = 0; i < TrackData.allTrack[trackID].motoNum; i ++){
			SceneLoader.aiMoto[i].SetActiveRecursively(true);
			motoTransform[i].GetComponent<MotoManager>().reset();
		}
		MiniMap.instance.reset();
		cameraFollow.reset();
		cameraLookat.reset();
		
		if(GlobalData.isGoodDevice){
			BrakeMark.instance.reset();
		}
		
		// Restores the ratio order in case it was rotated. The 3/1.2/1.1 values must match those
		// in the field initialisers and Start.
		aiTorqueRatio = new float[3]{1.2f,1.1f,1.0f};
		
		for(int i = 0; i < 3; i ++){
			motoCtrl[i].motoTorque = aiTorque * aiTorqueRatio[i];
		}
		
		changeLastTwoAITorque();
		
		hasComplete = false;
		
		levelTime = 0;
		
		for(int i = 0; i < hasPassPoint.Length; i ++){
			hasPassPoint[i] = 0;
		}
		
		knockOutPassedTime = 0;
		knockOutLeftTime = knockOutTime;
		
		nextKnockOutRank = GameController.motoNum;
		
		for(int i = 0; i < hasKnockOut.Length; i ++){
			hasKnockOut[i] = false;
		}
		
		// setState(Play) enables control, so the calls just after it disable control again until
		// the countdown reaches zero.
		setState(GameState.Play);
		
		startRaceTime = 3;
		UIControlInPlay.instance.reset();
		UIPlay.instance.showStartTime(startRaceTime);
		UIPlay.instance.disableControl();
		
		UIPlay.instance.btAddSpeed.isEnabled = true;
		
		startCountTime();
		
		if(GlobalData.currentPlayMethod == PlayMethod.TimeTrail){
			if(TimeFlagTrack.instance != null){
				TimeFlagTrack.instance.currentIndex = 0;
				TimeFlagTrack.instance.showTimeFlag(TimeFlagTrack.instance.currentIndex);
			}
			
			// Same budget formula as Start; timeRewardInTimeTrail keeps the value Start computed
			// from the lap length.
			timeTrailTimeLeft = timeRewardInTimeTrail + timeExtraAddAtCount[0] + timeExtraAddWithDifficult[difficulty - 1] + MotoData.getCurrentMotoValue(GlobalData.currentPlayerMotoID,1,GameData.motoLevel[GlobalData.currentPlayerMotoID]);
		}
		
		GameFuncShow.Instance.GameShowUpdate();
	}
	
	void setAiTorqueNormal(){
		motoCtrl[3].motoTorque = aiTorque * 0.9f;
		motoCtrl[4].motoTorque = aiTorque * 0.9f;
		
		motoCtrl[3].motoMaxSpeed = aiMaxSpeed;
		motoCtrl[4].motoMaxSpeed = aiMaxSpeed;
	}
	
	
	/// <summary>
	/// Records the old state before overwriting it. The menu states leave the scene through
	/// Loading, and the in-race states set the time scale, audio and UI.
	/// </summary>
	public void  setState (GameState   state  ){
			
		GlobalData.previousState = GlobalData.gameState;
			
		GlobalData.gameState = state;
		
        switch(state)
        {
			case GameState.CareerUI:
				Loading.loadLevel("MainMenu");
				break;
			case GameState.QuickStart:
				Loading.loadLevel("MainMenu");
				break;
			case GameState.SelectMoto:
				Loading.loadLevel("MainMenu");
				break;
		case GameState.Play:
			Time.timeScale = 1.0f;
			
			//game play state
			isSwitchVision = false;
			
			cameraLookat.enabled = true;
			
			cameraFollow.hasInitNormalPos = false;
			
			// The in-race music's source is checked so the music is not started again while it is
			// still playing.
			if(GlobalData.isGoodDevice && !AudioController.instance.audioSources[(int)AudioType.BackGroundMusicInPlay].isPlaying){
				AudioController.instance.play(AudioType.BackGroundMusicInPlay);
			}
			
			UIControlInPlay.instance.showUIPlay();
			UIPlay.instance.enableControl();
		
			break;
		case GameState.Pause:
			//pause state
			Time.timeScale = 0.0f;
			
			GameData.saveData();
			
			UIControlInPlay.instance.showPause();
		
			if(engineAudio.isPlaying){
				engineAudio.Stop();
			}
			
			AudioController.instance.stopAll();
			
			break;
		case GameState.Complete:
			// hasComplete is set before anything else, so later Complete calls from Update or
			// knock-out return at once, without reaching FuncShowLogic.
			if(!hasComplete){
				UIPlay.instance.disableControl();
				
				UIPlay.instance.gameObject.SetActiveRecursively(false);
				
				hasComplete = true;
				
				motoCtrl[playerLoadID].complete();
				
				Invoke("showCompleteUI",3.0f);
			}else{
				return;
			}
			break;
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	public void setToBlackScreen(){
		if(UIPlay.instance != null){
			UIPlay.instance.setToBlackScreen();
		}
	}
	
	public void setToNormalScreen(){
		if(UIPlay.instance != null){
			UIPlay.instance.setToNormalScreen();
		}
	}
	
	void showCompleteUI(){
		AudioController.instance.stopAll();
		
		UIControlInPlay.instance.showComplete();
	}

	/// <summary>
	/// Loads the UIRate prefab when no instance exists, then shows it only if an instance is now
	/// present.
	/// </summary>
	public void showRate(){
		if(UIRate.instance == null){
			Instantiate(Resources.Load("UI/UIRate"));
		}
		
		if(UIRate.instance != null){
			UIRate.instance.show();
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	/// <summary>
	/// Quick races race against the player's own bike type at difficulty 3. Normal races use the
	/// generated aiID and the level's difficulty.
	/// </summary>
	void Start (){
		aiID = generateAIid();
		
		if(GlobalData.currentRaceType == RaceType.Quick){
			aiID = GlobalData.currentPlayerMotoID;
		}
		
		isFailed = false;

		if(GlobalData.currentRaceType == RaceType.Normal){
			difficulty = GlobalData.currentLevel.difficulty;
		}else{
			difficulty = 3;
		}
		
		
		GlobalData.unlockNextLevelSuccess = false;
		
		startTime = Time.realtimeSinceStartup;
		
		if(testTrackLength){
			UIPlay.instance.init();
		}else{

            // The debug path uses the inspector track and bike IDs, with AI bike 0 in every slot.
            if(debugMode)
            {
                aiMotoID  = new int[motoNum];
                for(int i = 0; i < aiMotoID.Length; i++)
                {
                    aiMotoID[i] = 0;
                }
                trackID = trackIDForDebug;
				playerMotoID = playerMotoIDForDebug;
            }else{
                trackID = GlobalData.currentTrackID;

                playerMotoID = GlobalData.currentPlayerMotoID;

                aiMotoID = new int[6]{aiID,aiID,aiID,aiID,aiID,aiID};
            }
			
			SceneLoader.loadScene(trackID,playerMotoID,aiMotoID,GlobalData.isGoodDevice);
			
			// The first entry is a colour next to the player's: one lower, or one higher when the
			// player's index is 0.
			if(GlobalData.currentColorIndex > 0){
				colorIndex.Add(GlobalData.currentColorIndex - 1);
			}else{
				colorIndex.Add(GlobalData.currentColorIndex + 1);
			}
			
//			generate ai moto color
			for(int i = 0; i < 3;){
				int count = 0;
				int randomIndex = UnityEngine.Random.Range(0,GlobalData.motoColorNum); 
				while(count < colorIndex.Count){
					if(randomIndex == GlobalData.currentColorIndex || randomIndex ==  colorIndex[count]){
						break;
					}
					count ++;
				}
				
				if(count == colorIndex.Count){
					colorIndex.Add(randomIndex);
					i++;
				}
			}
			
			// Repeats the first colour so that load IDs 0 to 4 each have an entry.
			colorIndex.Add(colorIndex[0]);
			
			uiCamera.position = TrackData.allTrack[GlobalData.currentTrackID].uiCameraPos;
			uiCamera.eulerAngles = TrackData.allTrack[GlobalData.currentTrackID].uiCameraAngle;
			
			for(int i = 0; i < TrackData.allTrack[trackID].motoNum; i ++){
				if(TrackData.allTrack[trackID].isAI[i]){
					if(loadAI){
						motoTransform[i] = SceneLoader.aiMoto[i].transform;
						
						motoCtrl[i] = motoTransform[i].GetComponent<MotorController>();
						
						motoCtrl[i].currentLoadID = i;
					
						MotoManager tempMotoMng = motoTransform[i].GetComponent<MotoManager>();
						
						motoCtrl[i].setMotoAttribute(aiID,true);
						
						// Overwritten for each AI bike; they all share aiID, so the stored base
						// values are the same.
						aiTorque = motoCtrl[i].motoTorque;
						
						aiMaxSpeed = motoCtrl[i].motoMaxSpeed;
						
						tempMotoMng.colorIndex = colorIndex[i];
						tempMotoMng.init();
						
					//give the first two ai moto initial speed ratio change
						if(i < 2){
							AIControl tempAI = motoCtrl[i].GetComponent<AIControl>();
							tempAI.speedChange = true;
							
							// Difficulties 1 and 2 both give 0.1, and any other value gives 0.2.
							if(difficulty == 1){
								tempAI.speedChangeRatio = 0.1f;
							}else if(difficulty == 2){
								tempAI.speedChangeRatio = 0.1f;
							}else{
								tempAI.speedChangeRatio = 0.2f;
							}
						}
					
					}
					
				}else{
						
					// The player slot takes its MotoManager from SceneLoader.playerMoto, but its
					// transform and controller from aiMoto[i].
					MotoManager tempMotoMng = SceneLoader.playerMoto.transform.GetComponent<MotoManager>();
					
					motoTransform[i] = SceneLoader.aiMoto[i].transform;
					
					motoCtrl[i] = motoTransform[i].GetComponent<MotorController>();
					
					motoCtrl[i].currentLoadID = i;
					
					playerLoadID = i;
					
					motoCtrl[i].setMotoAttribute(GlobalData.currentPlayerMotoID,false);
					
					playerMoto = motoCtrl[i];
					
			
					
					tempMotoMng.init();
					
					if(GlobalData.currentPlayMethod == PlayMethod.TimeTrail){
						
						// Lap length is the sum of consecutive waypoint gaps plus the closing gap
						// from the last point back to the first. A square of four points 100 apart
						// gives 300 + 100 = 400, so a quarter lap is 100.
						Vector3[] wayPoints = motoCtrl[i].getMWayPoints();
						
						int length = wayPoints.Length;
			
						float distance = 0;
						
						for(int j = 0; j < length - 1; j ++){
							distance = distance + Vector3.Distance(wayPoints[j],wayPoints[j+1]);
						}
						
						distance = distance + Vector3.Distance(wayPoints[0],wayPoints[length - 1]);
						
						float quarterLap = distance/4.0f;
						
						float aiTopSpeed = MotoData.getCurrentMotoValue(aiID,0,1);
						
						// Quarter lap divided by the value MotoData returns for aiID, times 3.6. A
						// quarter lap of 100 and a value of 36 give 100/36 * 3.6 = 10 seconds.
						timeRewardInTimeTrail = quarterLap/aiTopSpeed * 3.6f;
						
						if(TimeFlagTrack.instance != null){
							TimeFlagTrack.instance.currentIndex = 0;
							TimeFlagTrack.instance.showTimeFlag(TimeFlagTrack.instance.currentIndex);
						}
						
						// Only tracks 2, 4, 5, 6, 7 and 8 replace the inspector array; all other
						// tracks keep it.
						if(GlobalData.currentTrackID == 2){
							timeExtraAddAtCount = new float[4]{12,9,9,9};
						}else if(GlobalData.currentTrackID == 5 || GlobalData.currentTrackID == 7 || GlobalData.currentTrackID == 8){
							timeExtraAddAtCount = new float[4]{9,9,9,9};
						}else if(GlobalData.currentTrackID == 6 || GlobalData.currentTrackID == 4){
							timeExtraAddAtCount = new float[4]{9,9,9,9};
						}
						
						// Starting budget: the quarter-lap reward plus the first extra, the
						// difficulty extra, and the value MotoData returns for the player's bike
						// at its upgrade level.
						timeTrailTimeLeft = timeRewardInTimeTrail + timeExtraAddAtCount[0] + timeExtraAddWithDifficult[difficulty - 1] + MotoData.getCurrentMotoValue(GlobalData.currentPlayerMotoID,1,GameData.motoLevel[GlobalData.currentPlayerMotoID]);
						
					}else{
						if(TimeFlagTrack.instance != null){
							TimeFlagTrack.instance.timeFlagParent.SetActiveRecursively(false);
						}
					}
				}
			}
			
			// Slots 0 to 2 are treated as AI here, and slots 3 and 4 in changeLastTwoAITorque.
			for(int i = 0; i < 3; i ++){
				motoCtrl[i].motoTorque = aiTorque * aiTorqueRatio[i];
			}
			
			changeLastTwoAITorque();
			
			//init various script here
			UIPlay.instance.init();
			
			// The camera fields are filled only here, so reset, setState(Play) and the camera
			// methods rely on Start having run first.
			mainCamera = Camera.main;
		
			cameraFollow = mainCamera.GetComponent<SmoothFollow>();
			
			cameraLookat = mainCamera.GetComponent<SmoothLookat>();
			
			cameraFollow.init();
			
			cameraLookat.init();
			
			MiniMap.instance.init();
			
			if(GlobalData.isGoodDevice){
				Instantiate(Resources.Load("gameResources/motoShadow"));

                if(Shadow.instance != null){
                    Shadow.instance.init();
                }

                Instantiate(Resources.Load("gameResources/FXManager"));
				
				speedEffect = Instantiate(Resources.Load("gameResources/Effect_Speed")) as GameObject;
				if(speedEffect != null){
					speedEffect.transform.parent = mainCamera.transform;
					// The speed effect is parented to the camera at a fixed offset in front of it,
					// so it moves with the view.
					speedEffect.transform.localPosition = new Vector3(0.01f,0.4f,1.9f);
					speedEffect.transform.localEulerAngles = Vector3.zero;
				}
			}
			
			if(UIBikerShow.instance != null){
				UIBikerShow.instance.init();
			}
			
			if(testTrackLength){
				startRace = true;
			}
			
			// Hides the temporary finish marker; only level 1 in Normal play shows it again below.
			if(TimeFlagTrack.instance != null && TimeFlagTrack.instance.tempTerminal != null){
				TimeFlagTrack.instance.tempTerminal.SetActiveRecursively(false);
			}
			
			// Quick races skip this block, so the laps and knock-out interval keep whatever values
			// they already had.
			if(GlobalData.currentRaceType == RaceType.Normal){
				//calculate laps	
				switch(GlobalData.currentPlayMethod){
				case PlayMethod.Normal:
					GlobalData.laps = GlobalData.currentLevel.lapsInNormal;
					if(GlobalData.currentLevel.levelID == 1){
						if(TimeFlagTrack.instance != null && TimeFlagTrack.instance.tempTerminal != null){
							TimeFlagTrack.instance.tempTerminal.SetActiveRecursively(true);
						}
					}
					break;
				case PlayMethod.KnockOut:
					
					knockOutTime = GlobalData.currentLevel.timePerKnockOut;
					knockOutLeftTime = knockOutTime;
					break;
				case PlayMethod.TimeTrail:
					GlobalData.laps = GlobalData.currentLevel.lapsInTimeTrail;
					break;
				}
			}
			
		}//else for testTrackLength
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	/// <summary>
	/// Schedules countTime at 1, 2, ... startRaceTime seconds; each call subtracts one, so every
	/// number shows for a second and the last call reaches zero and starts the race.
	/// </summary>
	public void startCountTime(){
		for(int i = 0; i < startRaceTime; i ++){
			Invoke("countTime",i + 1);
		}
	}
	
	
	/// <summary>
	/// Ranking runs every frame until the race completes, even during the countdown, so the rank
	/// display is ready at the start.
	/// </summary>
	void Update (){
		
		if(!hasComplete){
			motoRank();
			
			if(startRace){
				
				//level time
				levelTime += Time.deltaTime ;
				
				//count time
				if( GlobalData.currentPlayMethod == PlayMethod.KnockOut){
					
					//record time
					knockOutPassedTime += Time.deltaTime;
					
					//remind time
					knockOutLeftTime = knockOutTime - knockOutPassedTime;
					
					// Every knockOutTime seconds, the first bike not yet out whose rank equals
					// nextKnockOutRank is eliminated. With six bikes this removes rank 6, then 5,
					// and so on, and the race completes when the count reaches 1. If a tie leaves
					// no bike at that rank, no one is removed that round, but the timer still
					// restarts.
					if(knockOutPassedTime >= knockOutTime){
						knockOutPassedTime = 0;
						
						for(int i = 0; i < GameController.motoNum; i ++){
							if(!hasKnockOut[i]){
								if(rank[i] == nextKnockOutRank){
									
									motoCtrl[i].hasCompleteRace = true;
									
									// Losing the player ends the race as a failure; only AI
									// eliminations lower nextKnockOutRank.
									if(playerLoadID == i){
										
										UIPlay.instance.showOutFlag("You");
										isFailed = true;
										setState(GameState.Complete);
									}else{
										UIPlay.instance.showOutFlag(SceneLoader.aiInfo[i].name);
										SceneLoader.aiMoto[i].SetActiveRecursively(false);
										nextKnockOutRank --;
										
										if(nextKnockOutRank <= 1){
											setState(GameState.Complete);
										}
									}
									
									hasKnockOut[i] = true;
									break;
								}
							}
						}
					}
				}else if(GlobalData.currentPlayMethod == PlayMethod.TimeTrail){
					
					// Finishing the laps ends the race first. Otherwise the budget drains, and
					// when it runs out it is clamped to 0 for display and the race ends as a
					// failure.
					if(motoCtrl[playerLoadID].hasPassedLaps >= GlobalData.laps){
						setState(GameState.Complete);
					}else{
						timeTrailTimeLeft -= Time.deltaTime;
						
						if(timeTrailTimeLeft < 0){
							timeTrailTimeLeft = 0;
							isFailed = true;
							setState(GameState.Complete);
						}
					}
					
				}else if(GlobalData.currentPlayMethod == PlayMethod.Normal){
					//check state
					if(motoCtrl[playerLoadID].hasPassedLaps >=GlobalData.laps){
						setState(GameState.Complete);
					}
				}
			}
		}
		
		GameFuncShow.Instance.GameShowUpdate();
	}
}
