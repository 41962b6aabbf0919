/*
 * Shows the career levels a page at a time: button i on page p stands for level p*buttons+i+1, and
 * buttons past the last level are hidden. Each label shows the level number plus Locked or the
 * best rank. show opens on the page of the current level and onNext cycles the pages. selectLevel
 * turns an unlocked level into the current level, track and play method, then switches the menu to
 * bike selection.
 */
using UnityEngine;

//生涯模式：按页显示关卡按钮，选择已解锁的关卡
public class UICareerMode : MonoBehaviour {
	public static UICareerMode instance;

	//每页的关卡按钮，按钮下的UILabel显示关卡号与最好名次
	public UIButton[] btSelectTrack;
	//下一页
	public GameObject NextBtn;
	public UILabel txtInfo;

	private int page = 0;

	void Awake(){
		instance = this;
		for(int i = 0; i < btSelectTrack.Length; i++){
			int index = i;
			// Each button gets its own copy of index. The closure reads page at click time, so the
			// same button picks a different level on each page.
			EventDelegate.Add(btSelectTrack[i].onClick, delegate(){ selectLevel(page * btSelectTrack.Length + index + 1); });
		}
		EventDelegate.Add(NextBtn.GetComponent<UIButton>().onClick, onNext);
	}

	void OnDestroy(){
		instance = null;
	}

	public void show(){
		if(GlobalData.currentLevel.levelID > 0){
			// With 6 buttons, level 7 opens page (7-1)/6 = 1. With no current level the page stays
			// as it was.
			page = (GlobalData.currentLevel.levelID - 1) / btSelectTrack.Length;
		}
		refresh();
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onHintFirstCity();
		}
	}

	void refresh(){
		txtInfo.text = "";
		for(int i = 0; i < btSelectTrack.Length; i++){
			int levelID = page * btSelectTrack.Length + i + 1;
			bool exists = levelID <= LevelData.levelTotalCount;
			btSelectTrack[i].gameObject.SetActiveRecursively(exists);
			if(!exists){
				continue;
			}
			string text = "Level " + levelID;
			int rank = GameData.levelRank[levelID - 1];
			if(!GameData.isLevelUnlock[levelID - 1]){
				text += " Locked";
			}else if(rank >= 1 && rank <= GlobalData.rankString.Length){
				text += " " + GlobalData.rankString[rank - 1];
			}
			btSelectTrack[i].GetComponentsInChildren<UILabel>()[0].text = text;
		}
	}

	public void disableControl(){
		setControl(false);
	}

	public void enableControl(){
		setControl(true);
	}

	void setControl(bool enable){
		foreach(UIButton bt in btSelectTrack){
			bt.isEnabled = enable;
		}
		NextBtn.GetComponent<UIButton>().isEnabled = enable;
	}

	//下一页，最后一页之后回到第一页
	public void onNext(){
		// The page count rounds up: 20 levels over 6 buttons gives (20+5)/6 = 4 pages, so page 3
		// wraps to 0.
		page = (page + 1) % ((LevelData.levelTotalCount + btSelectTrack.Length - 1) / btSelectTrack.Length);
		refresh();
	}

	public void selectLevel(int levelID){
		if(!GameData.isLevelUnlock[levelID - 1]){
			txtInfo.text = "Locked";
			return;
		}
		GlobalData.currentLevel = LevelData.getLevel(levelID);
		GlobalData.currentTrackID = GlobalData.currentLevel.trackID;
		// raceType 1 is a normal race, 2 a knock-out, and any other value a time trial.
		if(GlobalData.currentLevel.raceType == 1){
			GlobalData.currentPlayMethod = PlayMethod.Normal;
		}else if(GlobalData.currentLevel.raceType == 2){
			GlobalData.currentPlayMethod = PlayMethod.KnockOut;
		}else{
			GlobalData.currentPlayMethod = PlayMethod.TimeTrail;
		}
		GlobalData.currentRaceType = RaceType.Normal;
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
		MainMenuGameControl.instance.setState(GameState.SelectMoto);
	}
}
