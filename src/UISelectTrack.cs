/*
 * Builds the quick-start track menu. show displays one button per TrackData track and hides the
 * spare ones. A click sets up a two-lap normal race on that track, then moves to bike selection.
 */
using UnityEngine;

//快速开始：选择赛道
public class UISelectTrack : MonoBehaviour {
	public static UISelectTrack instance;

	//每条赛道一个按钮，按钮下的UILabel显示赛道号
	public UIButton[] btTrack;

	//快速赛的圈数
	const int quickLaps = 2;

	void Awake(){
		instance = this;
		for(int i = 0; i < btTrack.Length; i++){
			// Each handler captures its own copy. Capturing the for variable i would hand every
			// button btTrack.Length.
			int trackID = i;
			EventDelegate.Add(btTrack[i].onClick, delegate(){ selectTrack(trackID); });
		}
	}

	void OnDestroy(){
		instance = null;
	}

	public void show(){
		for(int i = 0; i < btTrack.Length; i++){
			bool exists = i < TrackData.allTrack.Length;
			btTrack[i].gameObject.SetActiveRecursively(exists);
			if(exists){
				//trackName与allTrack的顺序不同，只显示编号
				btTrack[i].GetComponentsInChildren<UILabel>()[0].text = "Track " + (i + 1);
			}
		}
	}

	public void selectTrack(int trackID){
		GlobalData.currentRaceType = RaceType.Quick;
		GlobalData.currentTrackID = trackID;
		GlobalData.currentPlayMethod = PlayMethod.Normal;
		GlobalData.laps = quickLaps;
		//关卡ID为0，第一关的特殊规则不生效
		GlobalData.currentLevel = new LevelStruct();
		MainMenuGameControl.instance.setState(GameState.SelectMoto);
	}
}
