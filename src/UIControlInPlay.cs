using UnityEngine;
using System.Globalization;

/// <summary>
/// Switches the race's screens (play, pause, complete) and settles the race on the complete
/// screen: result, reward, unlock and the saved records.
/// </summary>
public class UIControlInPlay : MonoBehaviour {
	public static UIControlInPlay instance;
	
	public GameObject uiPlay;
	public GameObject pausePanel;
	public GameObject completePanel;
	
	public UILabel lbResult;
	public UILabel lbReward;
	public UILabel lbMoney;
	public UILabel lbUnlock;
	public UILabel lbRecords;
	
	// The player's top speed in this race, for the best speed record.
	private float topSpeed;
	
	void Awake(){
		instance = this;
		completePanel.SetActiveRecursively(false);
		pausePanel.SetActiveRecursively(false);
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	public void reset(){
		topSpeed = 0;
		completePanel.SetActiveRecursively(false);
		hidePause();
		uiPlay.SetActiveRecursively(true);
		UIPlay.instance.init();
	}
	
	public void showUIPlay(){
		uiPlay.active = true;
		hidePause();
	}
	
	public void showPause(){
		pausePanel.SetActiveRecursively(true);
		UIPause.instance = pausePanel.GetComponent<UIPause>();
	}
	
	void hidePause(){
		pausePanel.SetActiveRecursively(false);
		UIPause.instance = null;
	}
	
	public void showComplete(){
		GameController gc = GameController.instance;
		int rank = gc.getMotoRank(gc.playerLoadID);
		int levelID = GlobalData.currentLevel.levelID;
		bool isCareer = GlobalData.currentRaceType == RaceType.Normal;
		int reward = 0;
		bool unlocked = false;
		
		if(gc.isFailed){
			lbResult.text = "Failed";
		}else{
			lbResult.text = GlobalData.rankString[rank - 1];
			if(isCareer){
				reward = (int)(GlobalData.currentLevel.rewardMoney * GlobalData.rewardRatioWithRank[rank - 1]);
				// The level's rule (Loading.desStr): a top-3 place in a normal race; a knock-out or
				// time trial not failed.
				if((rank <= 3 || GlobalData.currentPlayMethod != PlayMethod.Normal) && levelID < LevelData.levelTotalCount && !GameData.isLevelUnlock[levelID]){
					GameData.setIsLevelUnlock(levelID + 1, true);
					GlobalData.unlockNextLevelSuccess = true;
					unlocked = true;
				}
				if(rank < GameData.levelRank[levelID - 1]){
					GameData.setLevelRank(levelID, rank);
				}
				if(rank == 1){
					GameData.setGoldCupNum(GameData.goldCupNum + 1);
				}else if(rank == 2){
					GameData.setSilverCupNum(GameData.silverCupNum + 1);
				}else if(rank == 3){
					GameData.setBronzeCupNum(GameData.bronzeCupNum + 1);
				}
				// The race time enters the level's top 3 in order; a default "d" entry is empty.
				string record = gc.levelTime.ToString("0.00", CultureInfo.InvariantCulture) + "," + GameData.playerName + "," + MotoData.allMoto[GlobalData.currentPlayerMotoID].name;
				float time = gc.levelTime;
				for(int i = 0; i < GlobalData.levelRecordNum; i++){
					string old = GameData.levelTop3ScoreAndName[levelID - 1, i];
					float oldTime;
					if(!recordTime(old, out oldTime) || time < oldTime){
						GameData.setLevelTopNameAndScore(levelID, i + 1, record);
						record = old;
						time = oldTime;
					}
				}
			}
			GameData.setMoney(GameData.currentMoney + reward);
			GameData.setCompleteRaceNum(GameData.completeRaceNum + 1);
			GameData.setRaceGetMoney(GameData.raceGetMoney + reward);
		}
		
		// Play records count for every race, won or lost.
		if((int)topSpeed > GameData.bestSpeed){
			GameData.setBestSpeed((int)topSpeed);
		}
		// Whole minutes only; the rest carries over to the next race end.
		int minutes = (int)((Time.realtimeSinceStartup - GameController.startTime) / 60);
		GameController.startTime += minutes * 60;
		GameData.setGameLength(GameData.gameLength + minutes);
		GameData.saveData();
		AchievementData.getAchievementData();
		
		lbReward.text = "+" + reward;
		lbMoney.text = GameData.currentMoney.ToString();
		lbUnlock.text = "Level " + (levelID + 1) + " unlocked";
		// The level's records, in a career race only; an empty slot shows "-".
		lbRecords.text = "";
		for(int i = 0; isCareer && i < GlobalData.levelRecordNum; i++){
			string entry = GameData.levelTop3ScoreAndName[levelID - 1, i];
			float entryTime;
			lbRecords.text += (i > 0 ? " | " : "") + GlobalData.rankString[i] + " " + (recordTime(entry, out entryTime) ? entry.Replace(",", " ") : "-");
		}
		hidePause();
		completePanel.SetActiveRecursively(true);
		lbUnlock.gameObject.active = unlocked;
		lbRecords.gameObject.active = isCareer;
		
		GameController.endCount ++;
		if(GameController.endCount % GameController.EndCountShowAds == 0){
			Platform.showFullScreenSmall();
		}
		
		if(isCareer && !gc.isFailed && !GameData.hasRate){
			gc.showRate();
		}
	}
	
	// A record's time, the first of its "time,name,bike" fields; false for an empty slot.
	static bool recordTime(string entry, out float time){
		return float.TryParse(entry.Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out time);
	}
	
	public void onRetry(){
		Time.timeScale = 1.0f;
		completePanel.SetActiveRecursively(false);
		GameController.instance.reset();
	}
	
	public void onMenu(){
		Time.timeScale = 1.0f;
		if(GlobalData.currentRaceType == RaceType.Quick){
			GameController.instance.setState(GameState.QuickStart);
		}else{
			GameController.instance.setState(GameState.CareerUI);
		}
	}
	
	public void onSelectMoto(){
		Time.timeScale = 1.0f;
		GameController.instance.setState(GameState.SelectMoto);
	}
	
	void Update(){
		GameController gc = GameController.instance;
		if(gc != null && gc.playerMoto != null && gc.startRace && !gc.hasComplete && gc.playerMoto.speed > topSpeed){
			topSpeed = gc.playerMoto.speed;
		}
	}
}
