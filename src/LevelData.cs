/*
 * Loads the level table from the text resource gameData/levelData and parses its lines as
 * comma-separated rows: column 1 is the track, 2 the race type, 3 to 5 the per-type values, 6 the
 * reward and 7 the difficulty. init must run before getLevel or getLevels, which both split the
 * cached text, and the line index is the level ID.
 */
using UnityEngine;
using System.Collections.Generic;	//引入泛型支持

public class LevelData : MonoBehaviour {
	public const int levelTotalCount = 40;
	
	private static TextAsset levelOriginData;
	private static string levelData;
	
	public static LevelStruct[] levels;
	
	public static void init(){
		levelOriginData = Resources.Load("gameData/levelData") as TextAsset;
		// The text is copied out before the asset is unloaded, so all later parsing works on this
		// string alone.
		levelData = levelOriginData.text;
        Resources.UnloadAsset(levelOriginData);
		levelOriginData = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	public static LevelStruct getLevel(int levelID){		//通过levelID获取当前关卡
		LevelStruct _level = new LevelStruct();
		string _levelStr = levelData.Split('\n')[levelID];
		_level.levelID = levelID;
		_level.raceType = int.Parse(_levelStr.Split(',')[2]);		//获取关卡类型
		//根据不同的类型获取关卡详细参数
		if (_level.raceType == 1){
			// Race type 1 reads column 3, type 2 reads column 4, and any other value reads column
			// 5.
			_level.lapsInNormal = int.Parse(_levelStr.Split(',')[3]);
		}else if(_level.raceType == 2){
			_level.timePerKnockOut = int.Parse(_levelStr.Split(',')[4]);
		}else{
			_level.lapsInTimeTrail = int.Parse(_levelStr.Split(',')[5]);
		}
		
		_level.rewardMoney = int.Parse(_levelStr.Split(',')[6]);
		
		_level.difficulty = int.Parse(_levelStr.Split(',')[7]);
		
		_level.trackID = int.Parse(_levelStr.Split(',')[1]);

		GameFuncShow.Instance.GameShowUpdate();
		return _level;
	}
	
	public static void getLevels(){
		levels = new LevelStruct[levelTotalCount];
		int startNum = 1;
		for (int i=startNum; i<=levelTotalCount; i++){
			levels[i-startNum].levelID = i;
			string _levelStr = levelData.Split('\n')[i];
			
			levels[i-startNum].trackID = int.Parse(_levelStr.Split(',')[1]);
			
			levels[i-startNum].raceType = int.Parse(_levelStr.Split(',')[2]);
			
			if (levels[i-startNum].raceType == 1){
				levels[i-startNum].lapsInNormal = int.Parse(_levelStr.Split(',')[3]);
			}else if(levels[i-startNum].raceType == 2){
				levels[i-startNum].timePerKnockOut = int.Parse(_levelStr.Split(',')[4]);
			}else{
				levels[i-startNum].lapsInTimeTrail = int.Parse(_levelStr.Split(',')[5]);
			}
			
			levels[i-startNum].rewardMoney = int.Parse(_levelStr.Split(',')[6]);
			
			levels[i-startNum].difficulty = int.Parse(_levelStr.Split(',')[7]);
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
}
