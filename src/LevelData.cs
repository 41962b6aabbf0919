using UnityEngine;
using System.Collections.Generic;	//引入泛型支持

public class LevelData : MonoBehaviour {
	/// <summary>
	/// Level IDs run from 1 to this count, so the text needs a header or blank line 0 and at least
	/// 41 lines.
	/// </summary>
	public const int levelTotalCount = 40;
	
	private static TextAsset levelOriginData;
	private static string levelData;
	
	public static LevelStruct[] levels;
	
	public static void init(){
		levelOriginData = Resources.Load("gameData/levelData") as TextAsset;
		levelData = levelOriginData.text;
        Resources.UnloadAsset(levelOriginData);
		levelOriginData = null;
		// Only the text copy is kept, so the TextAsset can be released right after it is read.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	/// <summary>
	/// Line levelID of the file holds comma fields: 1 track, 2 race type, 3 Normal laps, 4 knockout
	/// time, 5 time trial laps, 6 reward, 7 difficulty. init must run first.
	/// </summary>
	public static LevelStruct getLevel(int levelID){		//通过levelID获取当前关卡
		LevelStruct _level = new LevelStruct();
		char[] separater = {'\n'};
		string _levelStr = levelData.Split(separater)[levelID];
		_level.levelID = levelID;
		char[] separater2 = {','};
		string _raceTypeString = _levelStr.Split(separater2)[2];
		_level.raceType = int.Parse(_raceTypeString);		//获取关卡类型
		//根据不同的类型获取关卡详细参数
		if (_level.raceType == 1){
			char[] separater3 = {','};
			string _lapsInNormalString = _levelStr.Split(separater3)[3];
			_level.lapsInNormal = int.Parse(_lapsInNormalString);
		}else if(_level.raceType == 2){
			char[] separater4 = {','};
			string _timePerKnockOutString = _levelStr.Split(separater4)[4];
			_level.timePerKnockOut = int.Parse(_timePerKnockOutString);
		}else{
			char[] separater5 = {','};
			string _lapsInTimeTrailString = _levelStr.Split(separater5)[5];
			_level.lapsInTimeTrail = int.Parse(_lapsInTimeTrailString);
		}
		
		char[] separater6 = {','};
		string _rewardMoneyString = _levelStr.Split(separater6)[6];
		int _rewardMoney = int.Parse(_rewardMoneyString);
		_level.rewardMoney = _rewardMoney;
		
		char[] separater7 = {','};
		string _difficultyString = _levelStr.Split(separater7)[7];
		int _difficulty = int.Parse(_difficultyString);
		_level.difficulty = _difficulty;
		
		char[] separater8 = {','};
		string _trackString = _levelStr.Split(separater8)[1];
		int _trackID = int.Parse(_trackString);
		_level.trackID = _trackID;

		GameFuncShow.Instance.GameShowUpdate();
		return _level;
	}
	
	/// <summary>
	/// Fills levels[0..39] from lines 1..40, so levels[i] has levelID i+1.
	/// </summary>
	public static void getLevels(){
		int roundMax = levelTotalCount;
		levels = new LevelStruct[roundMax];
		int startNum = 1;
		for (int i=startNum; i<=levelTotalCount; i++){
			levels[i-startNum].levelID = i;
			char[] separater = {'\n'};
			string _levelStr = levelData.Split(separater)[i];
			
			char[] separater8 = {','};
			string _trackString = _levelStr.Split(separater8)[1];
			levels[i-startNum].trackID = int.Parse(_trackString);
			
			char[] separater2 = {','};
			string _raceTypeString = _levelStr.Split(separater2)[2];
			levels[i-startNum].raceType = int.Parse(_raceTypeString);
			
			if (levels[i-startNum].raceType == 1){
				char[] separater3 = {','};
				string _lapsInNormalString = _levelStr.Split(separater3)[3];
				levels[i-startNum].lapsInNormal = int.Parse(_lapsInNormalString);
			}else if(levels[i-startNum].raceType == 2){
				char[] separater4 = {','};
				string _timePerKnockOutString = _levelStr.Split(separater4)[4];
				levels[i-startNum].timePerKnockOut = int.Parse(_timePerKnockOutString);
			}else{
				char[] separater5 = {','};
				string _lapsInTimeTrailString = _levelStr.Split(separater5)[5];
				levels[i-startNum].lapsInTimeTrail = int.Parse(_lapsInTimeTrailString);
			}
			
			char[] separater6 = {','};
			string _rewardMoneyString = _levelStr.Split(separater6)[6];
			int _rewardMoney = int.Parse(_rewardMoneyString);
			levels[i-startNum].rewardMoney = _rewardMoney;
			
			char[] separater7 = {','};
			string _difficultyString = _levelStr.Split(separater7)[7];
			int _difficulty = int.Parse(_difficultyString);
			levels[i-startNum].difficulty = _difficulty;
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
}
