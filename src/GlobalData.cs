/*
 * Keeps game-wide state in static fields and constants: the current and previous screen state,
 * race type, track, play method, level, player bike, paint index and lap count, plus tables
 * indexed by finishing position. init copies saved choices from GameData into these fields, so
 * GameData must already be loaded when it runs.
 */
using UnityEngine;
using System.Collections.Generic;	//引入泛型支持

public enum GameState{
	NULL,
	HomePage,
	CareerUI,
	QuickStart,
	SelectMoto,
	Loading,
	Play,
	Pause,
	Complete,
	Failed,
	Dead,
	Demo,
	Setting,
	Shop,
}

public enum RaceType{
	Normal,
	Boss,
	Quick,
}

public enum PlayMethod{
	Normal,					//普通比赛
	KnockOut,				//淘汰赛
	TimeTrail				//计时赛
}

/// <summary>
/// Filled by LevelData; of lapsInNormal, timePerKnockOut and lapsInTimeTrail only the one chosen by
/// raceType is set, and the other two stay 0.
/// </summary>
public struct LevelStruct{				//关卡信息
	public int levelID;					//关卡ID
	public int trackID;					//对应赛道ID
	public int raceType;				//关卡类型
	public int lapsInNormal;			//Normal模式下要完成的圈数
	public int timePerKnockOut;			//每次淘汰车用的时间
	public int lapsInTimeTrail;			//计时赛要完成的圈数
	public int rewardMoney;				//过关后奖励的金钱
	public int difficulty;				//关卡难度
}

public class GlobalData : MonoBehaviour {
	public const int maxTrackNum = 9;							// 赛道界面滑动数量
	public const int motoMaxLevel = 6;							//摩托车最大等级
	public const int MAX_LAPS = 9;
	public const int MIN_LAPS = 1;
	public const int playerMotoNum = 10;						//玩家可选摩托车数量
	public const int motoColorNum = 5;							//可配色摩托车的车色数
	public const int levelRecordNum = 3;
	public const int flagCount = 4;								//限时赛赛道上检查点的flag数量
	public static GameState gameState = GameState.NULL;
	/// <summary>
	/// setState in MainMenuGameControl copies gameState here before overwriting it; NULL in
	/// gameState marks the first menu entry.
	/// </summary>
	public static GameState previousState = GameState.NULL;
	public static bool isGoodDevice = true;						//区别手机的等级
	public static RaceType currentRaceType = RaceType.Normal;
	public static int currentTrackID = 0;
	public static PlayMethod currentPlayMethod = PlayMethod.Normal;

	public static LevelStruct currentLevel = new LevelStruct();
	public static int currentPlayerMotoID = 0;
	//摩托车喷漆颜色
	public static Color[] motoColor = 
		new Color[]{ 
					new Color(0.94f, 0.39f, 0.27f, 1),
					new Color(1, 0.78f, 0.33f, 1),
					new Color(0.27f, 0.75f, 0.35f, 1),
					new Color(0.25f, 0.31f, 0.76f ,1),
					new Color(0.85f, 0.33f, 0.33f, 1)
					};		
	public static int[] motoDefaultColorIndex = new int[GlobalData.playerMotoNum];
	/// <summary>
	/// Holds -1 until init reads the saved paint index for the current bike from
	/// GameData.motoColorIndex.
	/// </summary>
	public static int currentColorIndex = -1;
	
	/// <summary>
	/// rankString and rewardRatioWithRank hold six entries each, paired by zero-based position:
	/// index 2 gives "3rd" and 1.
	/// </summary>
	public static string[] rankString = new string[]{"1st", "2nd",  "3rd", "4th", "5th", "6th"};
	public static float[] rewardRatioWithRank = new float[]{1.5f, 1.2f, 1, 0.7f, 0.5f, 0.3f}; 
	public static bool cameraRefitDone = false;
	public static bool isGravityControl = true;
	
	public static bool unlockNextLevelSuccess = false;
	public static bool canPressVedioReward = false;
	/// <summary>
	/// MotoCollider finishes an AI in Normal races once its lap count reaches this value, and
	/// treats laps - 1 passed laps as the last lap in time trials.
	/// </summary>
	public static int laps = 3;	

	//初始化GlobalData里面的参数
	public static void init(){
		//载入赛道信息
		currentTrackID = GameData.currentTrack;		
		//载入玩家摩托车信息
		currentPlayerMotoID = GameData.currentPlayerMoto;
		//重力感应开关
		isGravityControl = GameData.isGravityControl;
		//获取喷漆数据
		currentColorIndex = GameData.motoColorIndex[currentPlayerMotoID];

		GameFuncShow.Instance.FuncShowLogic();
	}
}
