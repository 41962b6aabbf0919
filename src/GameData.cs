/*
 * Keeps the player's saved progress and settings in static fields and persists each one to Unity
 * PlayerPrefs under its own key. init builds the per-index keys for motos, colours, levels,
 * tutorials and achievements, sets some defaults, and loads every value through the read methods.
 * It then flushes with saveData. Each read method fills its static field from PlayerPrefs, using a
 * default when the key is absent, and returns it; each set method updates the field and writes it
 * back. Booleans are stored as 1 or 0 and long timestamps as strings, while money and gold try
 * Platform first and fall back to PlayerPrefs. saveAllData rewrites every field and flushes once.
 */
using UnityEngine;

public class GameData : MonoBehaviour {
	/// <summary>
	/// Each string here is the PlayerPrefs key for the matching static value below; renaming one
	/// makes the next read miss data saved under the old key and return the default instead.
	/// </summary>
	private static string IS_FIRST_PLAY = "isfirstplay"; 
	private static string CURRENT_DATE = "currentDate"; 
	private static string MONEY = "money";
	private static string GOLD = "gold";
	private static string IS_SOUND_ON = "issoundon";
	private static string IS_MUSIC_ON = "ismusicon";
	private static string IS_NOTIFICATION_ON = "isnotification";
	private static string CURRENT_TRACK = "currentTrack";
	/// <summary>
	/// Key arrays like this start with null entries and are filled only inside init, so every
	/// indexed read or set method depends on init having run first.
	/// </summary>
	private static string[,] LEVEL_SCORE_AND_NAME = new string[LevelData.levelTotalCount, GlobalData.levelRecordNum];
	private static string[] LEVEL_RANK = new string[LevelData.levelTotalCount];
	private static string[] IS_LEVEL_UNLOCK = new string[LevelData.levelTotalCount];
	private static string GAME_LENGTH = "gamelength";
	private static string COMPLETE_RACE_NUM = "completeraceNum";
	private static string RACE_GET_MONEY = "raceGetmoney";
	private static string HAS_MOTO_NUM = "hasmotonum";
	private static string BUY_MOTO_COLOR_NUM = "buycolornum";
	private static string UPGRADE_NUM = "upgradenum";
	private static string BEST_SPEED = "bestspeed";
	private static string[] IS_MOTO_UPGRADE = new string[GlobalData.playerMotoNum];
	private static string[] START_UPGRADE_TIME = new string[GlobalData.playerMotoNum];
	private static string[] IS_MOTO_BUY = new string[GlobalData.playerMotoNum];
	/// <summary>
	/// One entry per paint colour, so valid colour IDs run from 0 to motoColorNum - 1.
	/// </summary>
	private static string[] IS_MOTO_COLOR_BUY = new string[GlobalData.motoColorNum];
	private static string CURRENT_PLAYERMOTO = "currentPlayerMoto";
	private static string[] MOTO_COLOR_INDEX = new string[GlobalData.playerMotoNum];
	private static string[] HAS_PASS_TUTORIAL = new string[TurtorialManager.TurtorialCount];
	private static string START_REWARD_TIME = "startrewardtime";
	private static string HAS_GET_TODAY_BONUS = "hasgetbonus";
	private static string[] MOTO_LEVEL = new string[GlobalData.playerMotoNum];
	private static string GOLD_CUP_NUM = "goldCupnum";
	private static string SILVER_CUP_NUM = "silverCupNum";
	private static string BRONZE_CUP_NUM = "bronzeCupNum";
	private static string REWARDVIDEO_COUNT = "rewardvideo";
	private static string IS_ON_SALE = "isonsale";
	private static string START_SALE_TIME = "startSaleTime";
	private static string HAS_BUY_SALE = "hasbuysale";
	private static string IS_GRAVITY = "isGravity";
	private static string HAS_LOG_SECOND_DAY_DATA = "haslogsecondday";
	private static string HAS_SET_FIRST_DATE = "haseetfirstdate";
	private static string FIRST_DATE = "firstdate";
	private static string HAS_RATE = "hasrate";
	private static string HAS_CREATE_NAME = "hascreatename";
	private static string PLAYER_NAME = "playername";
	private static string[] NEXT_ACHIEVEMENT_INDEX = new string[AchievementData.achievementNum];
	private static string[] CAN_GET_ACHIEVEMENT_INDEX = new string[AchievementData.achievementNum];
	private static string HAS_SHOW_MORE_GAME = "hasshowmoregame";

	/// <summary>
	/// Replaced during init by readCurrentDate, which gives 20141210 when no key is saved, so this
	/// initializer only holds before init runs.
	/// </summary>
	public static int currentDate = 20160425; //當前日期

	public static int rewardVideoCount = 0;

	public static bool isFirstPlay = true; //第一次玩遊戲
	public static bool hasSetFirstDate = false;
	public static bool hasRate = false;
	public static bool hasCreateName = false;
	public static string playerName = "Player";
	public static bool hasShowMoreGame = false;
	public static bool hasLogSecondDayData = false;
	public static bool hasGetDailyBonus = false;
	public static bool isOnSale = true;
	public static bool hasBuySale = false;
	public static bool isGravityControl = true;

	/// <summary>
	/// With no saved key, readFirstDate sets this to 0 during init, so this initializer only holds
	/// before init runs.
	/// </summary>
	public static int firstDate = 20160820;

	public static int gameLength = 0;
	public static int completeRaceNum = 0;
	public static int raceGetMoney = 0;

	public static int currentTrack = 0; //现在在哪個地圖

	/// <summary>
	/// Raw 1 or 0 values as read from PlayerPrefs; only readIsLevelUnlock writes this array, while
	/// the bool array below is what setIsLevelUnlock, getUnlockLevel and saveAllData use.
	/// </summary>
	public static int[] levelUnlockSwitch = new int[LevelData.levelTotalCount];
	public static bool[] isLevelUnlock = new bool[LevelData.levelTotalCount];
	public static int[] levelRank = new int[LevelData.levelTotalCount];
	/// <summary>
	/// Indexed as [level - 1, rank - 1]; each entry is a comma-separated string, with three fields
	/// in the default that readLevelTopNameAndScore supplies.
	/// </summary>
	public static string[,] levelTop3ScoreAndName = new string[LevelData.levelTotalCount, GlobalData.levelRecordNum]; //3table: 时间/string+名字

	public static int currentMoney = 0;
	public static int currentGold = 0;

	public static bool isSoundOn = true;
	public static bool isMusicOn = true;
	public static bool isNotificationOn = false;

	public static int currentPlayerMoto = 0;

	public static bool[] isMotoBuy = new bool[GlobalData.playerMotoNum];
	/// <summary>
	/// The private switch arrays hold the raw ints last read from PlayerPrefs; the public bool
	/// arrays are what the set methods and saveAllData work from.
	/// </summary>
	private static int[] motoBuySwitch = new int[GlobalData.playerMotoNum];

	public static bool[] isMotoColorBuy = new bool[GlobalData.motoColorNum]; 
	private static int[] motoColorBuySwitch = new int[GlobalData.motoColorNum];

	/// <summary>
	/// Starts at 1 and reads as 1 when unsaved, matching readIsMotoBuy, which treats moto 0 as
	/// owned by default.
	/// </summary>
	public static int hasMotoNum = 1;
	public static int buyColorNum = 0;
	public static int upgradeNum = 0;
	public static int bestSpeed = 0;

	public static bool[] isMotoUpgrade = new bool[GlobalData.playerMotoNum]; 
	private static int[] motoUpgradeSwitch = new int[GlobalData.playerMotoNum];

	/// <summary>
	/// Saved as decimal strings, since PlayerPrefs has only int, float and string setters;
	/// readStartUpgradeTime parses them back with long.Parse.
	/// </summary>
	public static long[] startUpgradeTime  = new long[GlobalData.playerMotoNum];

	public static int[] motoColorIndex = new int[GlobalData.playerMotoNum];

	public static bool[] hasPassTutorial = new bool[TurtorialManager.TurtorialCount];//data for tutorial
	private static int[] hasPassTutorialSwitch = new int[TurtorialManager.TurtorialCount];//data for tutorial

	public static long startRewardTime = 0L;
	public static int[] motoLevel = new int[GlobalData.playerMotoNum];

	public static int goldCupNum = 0;
	public static int silverCupNum = 0;
	public static int bronzeCupNum = 0;

	public static long startSaleTime = 0L;

	/// <summary>
	/// Indexed by achievement ID; unsaved entries read as 0 here and as -1 in
	/// canGetAchievementIndex.
	/// </summary>
	public static int[] nextAchievementGetIndex = new int[AchievementData.achievementNum];
	public static int[] canGetAchievementIndex = new int[AchievementData.achievementNum];

	/// <summary>
	/// Must run before any indexed read or set method, because the per-index key arrays stay null
	/// until the loops here fill them; each loop fills a key before the read that uses it.
	/// </summary>
	public static void init() {
		for(int i = 0; i < GlobalData.playerMotoNum; i++){
			// Per-moto keys embed the index: moto 2 gets ismoto2upgrade, moto2startUpgradeTime,
			// ismotobuy2 and motocolorindex2.
			IS_MOTO_UPGRADE[i] = "ismoto" + i + "upgrade"; 
			isMotoUpgrade[i] = false; 
			START_UPGRADE_TIME[i] = "moto" + i + "startUpgradeTime"; 
			startUpgradeTime[i] = 0L; 
			IS_MOTO_BUY[i] = "ismotobuy" + i;
			MOTO_COLOR_INDEX[i] = "motocolorindex" + i;
			motoColorIndex[i] = GlobalData.motoDefaultColorIndex[i];
		}
		for(int i = 0; i < GlobalData.motoColorNum;i++){
			// Building the key and reading straight away loads the saved ownership flag for this
			// colour, defaulting to not owned.
			IS_MOTO_COLOR_BUY[i] = "ismoto" + i + "colorbuy";
			motoColorBuySwitch[i] = 0;
			isMotoColorBuy[i] = false;
			readIsMotoColorBuy(i);
		}
		for(int i = 0; i < GlobalData.motoColorNum;i++){
			// Marks moto i's default colour index as bought, for i below motoColorNum.
			// setIsMotoColorBuy ignores an index outside its range. Its key must already exist, so
			// the colour key loop has to run first.
			setIsMotoColorBuy(GlobalData.motoDefaultColorIndex[i], true);
		}
		for(int i = 0; i < LevelData.levelTotalCount; i++){
			// Rank keys number levels from 1 while unlock and score keys number from 0: level
			// index 0 maps to levelrank1, islevelunlock0 and level0topScore0, and these offsets
			// must stay as they are for saved data to be found.
			LEVEL_RANK[i] = "levelrank" + (i+1);
			IS_LEVEL_UNLOCK[i] = "islevelunlock" + i;
			for(int j = 0; j < GlobalData.levelRecordNum; j++){
				LEVEL_SCORE_AND_NAME[i, j] = "level" + i + "topScore" + j; 
			}
		}
		for(int i = 0;i < TurtorialManager.TurtorialCount;i++){
			HAS_PASS_TUTORIAL[i] = "haspasstutorial" + i; 
			hasPassTutorialSwitch[i] = 0; // change 0 to off tutorial
			hasPassTutorial[i] = false; 
		}
		// The level read methods take 1-based IDs, hence i + 1 and j starting at 1; each subtracts
		// 1 to index the arrays and key tables.
		for(int i = 0; i < LevelData.levelTotalCount; i++){
			readLevelRank(i + 1);
			readIsLevelUnlock(i + 1);
			for(int j = 1; j <= GlobalData.levelRecordNum; j++){
				readLevelTopNameAndScore(i+1, j);
			}
		}

		for(int i = 0; i < GlobalData.playerMotoNum; i++){
			readIsMotoUpgrade(i);
			readStartUpgradeTime(i);
			readIsMotoBuy(i);
			readMotoColorIndex(i);
			// The level key is built inside this read loop, and motoLevel is preset to 1 before
			// readMotoLevel, whose own unsaved default is also 1.
			MOTO_LEVEL[i] = "motolevel" + i;
			motoLevel[i] = 1;
			readMotoLevel(i);
		}
		for(int i = 0;i < AchievementData.achievementNum;i++){
			// Keys are built and read in the same pass, so each achievement's key exists before
			// its reads.
			NEXT_ACHIEVEMENT_INDEX[i] = "nextachievementget" + i;
			CAN_GET_ACHIEVEMENT_INDEX[i] = "cangetachievement" + i;
			readNextAchievementGetIndex (i);
			readCanGetAchievementIndex (i);
		}
		for(int i = 0; i < TurtorialManager.TurtorialCount; i++){
			readHadPassTutorial(i);
		}
		// These reads use fixed keys and don't depend on each other; readMoney and readGold
		// consult Platform before PlayerPrefs.
		readHasBuySale();
		readIsFirstPlay();
		readIsOnSale();
		readStartSaleTime();
		readIsGravity();

		readGoldCupNum();
		readBronzeCupNum();
		readSilverCupNum();
		readCurrentPlayerMotoID();
		readCurrentTrackID(); 
		readCurrentDate();
		readMoney();
		readGold();
		readIsSoundOn();
		readIsMusicOn();
		readIsNotificationOn();
		readHasRate();
		readGameLength();
		readCompleteRaceNum();
		readRaceGetMoney();
		readHasMotoNum();
		readBuyColorNum();
		readUpgradeNum();
		readBestSpeed();
		readHasShowMoreGame();
		readPlayerName();
		readHasCrateName();
		readHasGetDailyBonus();
		readHasLogSecondDayData();

		readHasSetFirstDate();
		readFirstDate();
		readRewardVideoCount();


		// Flushes PlayerPrefs to disk, persisting the colour ownership flags written by
		// setIsMotoColorBuy above; the read calls write nothing.
		saveData();
		// Runs only after every field has been loaded.
		GameFuncShow.Instance.FuncShowLogic();
	}

	//read
	public static bool readIsFirstPlay() {
		// Defaults to 1, so a device with no saved key counts as a first play; any stored value
		// other than 1 reads as false.
		int firstPlaySwitch = PlayerPrefs.GetInt(IS_FIRST_PLAY, 1);
		if(firstPlaySwitch == 1) {
			isFirstPlay = true;
		} else {
			isFirstPlay = false;
		}
		return isFirstPlay;
	} 
	public static int readCurrentDate() {
		currentDate = PlayerPrefs.GetInt(CURRENT_DATE, 20141210);
		return currentDate;
	}

	public static int readMoney() {
		// A negative result from Platform.readMoney triggers the PlayerPrefs fallback, where an
		// unsaved key gives 10000; zero or more is used as is, so Platform returning 0 gives 0,
		// not 10000.
		currentMoney = Platform.readMoney ();
		if (currentMoney < 0) {
			currentMoney = PlayerPrefs.GetInt (MONEY, 10000);
		}
		return currentMoney;
	}

	public static int readGold() {
		// Same fallback as readMoney: a negative Platform value means PlayerPrefs is read, with 0
		// when unsaved.
		currentGold = Platform.readCoins ();
		if (currentGold < 0) {
			currentGold = PlayerPrefs.GetInt (GOLD, 0);
		}
		return currentGold;
	}

	public static bool readIsSoundOn() {
		int soundSwitch = PlayerPrefs.GetInt(IS_SOUND_ON, 1);
		if(soundSwitch == 1) {
			isSoundOn = true;
		} else {
			isSoundOn = false;
		}
		return isSoundOn;
	}

	public static bool readIsMusicOn() {
		// The unsaved default depends on GlobalData.isGoodDevice: music starts on only when it is
		// true.
		int musicSwitch = PlayerPrefs.GetInt(IS_MUSIC_ON, GlobalData.isGoodDevice ? 1 : 0);
		if(musicSwitch == 1) {
			isMusicOn = true;
		} else {
			isMusicOn = false;
		}
		return isMusicOn;
	}
	public static bool readIsNotificationOn() {
		// Defaults to 1, so with no saved key notifications read as on even though the field's
		// initializer is false.
		int notificationSwitch = PlayerPrefs.GetInt(IS_NOTIFICATION_ON, 1);
		if(notificationSwitch == 1) {
			isNotificationOn = true;
		} else {
			isNotificationOn = false;
		}
		return isNotificationOn;
	}
	public static int readCurrentPlayerMotoID() {
		// The saved value is returned without a range check; setCurrentPlayerMotoID only ever
		// stores IDs from 0 to playerMotoNum - 1.
		currentPlayerMoto = PlayerPrefs.GetInt(CURRENT_PLAYERMOTO, 0);
		return currentPlayerMoto;
	}
	public static int readCurrentTrackID() {
		currentTrack = PlayerPrefs.GetInt(CURRENT_TRACK, 0);	
		return currentTrack;
	}

	/// <summary>
	/// levelID is 1-based. Out of range returns 7, the same as the unsaved default, without
	/// touching levelRank.
	/// </summary>
	public static int readLevelRank(int levelID){
		if(levelID < 1 || levelID > LevelData.levelTotalCount)
			return 7;
		levelRank [levelID - 1] = PlayerPrefs.GetInt (LEVEL_RANK [levelID - 1], 7);
		return levelRank [levelID - 1];
	}

	/// <summary>
	/// Both IDs are 1-based; out-of-range IDs return null and change nothing. An unsaved slot
	/// yields the string d,N/A,N/A.
	/// </summary>
	public static string readLevelTopNameAndScore(int levelID, int rankID){
		if(levelID < 1 || levelID > LevelData.levelTotalCount)
			return null;
		if(rankID < 1 || rankID > GlobalData.levelRecordNum)
			return null;
		levelTop3ScoreAndName[levelID - 1, rankID - 1] = PlayerPrefs.GetString(LEVEL_SCORE_AND_NAME[levelID - 1, rankID - 1], "d" + "," + "N/A" + "," + "N/A"); 
		return levelTop3ScoreAndName[levelID - 1, rankID - 1];
	}

	public static bool readIsLevelUnlock(int levelID){
		if(levelID < 1 || levelID > LevelData.levelTotalCount)
			return false;
		// Level 1 defaults to 1 and every other level to 0, so on a fresh install only level 1
		// reads as unlocked.
		levelUnlockSwitch[levelID - 1] = PlayerPrefs.GetInt (IS_LEVEL_UNLOCK [levelID - 1], levelID == 1 ? 1 : 0);
		if(levelUnlockSwitch[levelID - 1] == 1)
			isLevelUnlock [levelID - 1] = true;
		else
			isLevelUnlock [levelID - 1] = false;
		return isLevelUnlock [levelID - 1];
	}

	public static int readGameLength() {
		gameLength = PlayerPrefs.GetInt(GAME_LENGTH, 0);
		return gameLength;
	}
	public static int readCompleteRaceNum() {
		completeRaceNum = PlayerPrefs.GetInt(COMPLETE_RACE_NUM, 0);
		return completeRaceNum;
	}
	public static int readRaceGetMoney() {
		raceGetMoney = PlayerPrefs.GetInt(RACE_GET_MONEY, 0);
		return raceGetMoney;
	}
	public static int readHasMotoNum() {
		hasMotoNum = PlayerPrefs.GetInt(HAS_MOTO_NUM, 1);
		return hasMotoNum;
	}
	public static int readBuyColorNum() {
		buyColorNum = PlayerPrefs.GetInt(BUY_MOTO_COLOR_NUM, 0);
		return buyColorNum;
	}
	public static int readUpgradeNum() {
		upgradeNum = PlayerPrefs.GetInt(UPGRADE_NUM, 0);
		return upgradeNum;
	}
	public static int readBestSpeed() {
		bestSpeed = PlayerPrefs.GetInt(BEST_SPEED, 0);
		return bestSpeed;
	}

	/// <summary>
	/// motoID is 0-based; out of range returns false without touching the arrays.
	/// </summary>
	public static bool readIsMotoUpgrade(int motoID){
		if(motoID < 0 || motoID >= GlobalData.playerMotoNum)
			return false;
		motoUpgradeSwitch [motoID] = PlayerPrefs.GetInt (IS_MOTO_UPGRADE [motoID], 0);
		if (motoUpgradeSwitch [motoID] == 1) 
			isMotoUpgrade [motoID] = true;
		else 
			isMotoUpgrade [motoID] = false;
		return isMotoUpgrade [motoID];
	}

	public static long readStartUpgradeTime(int motoID){
		// motoID is not bounds-checked and must be 0 to playerMotoNum - 1. An unsaved key parses
		// as 0; long.Parse throws FormatException if the stored string is not a number.
		startUpgradeTime [motoID] = long.Parse(PlayerPrefs.GetString (START_UPGRADE_TIME [motoID], "0"));
		return startUpgradeTime [motoID];
	}

	public static bool readIsMotoBuy(int motoID){
		// Moto 0 defaults to bought and every other moto to not bought; motoID is not
		// bounds-checked.
		motoBuySwitch [motoID] = PlayerPrefs.GetInt (IS_MOTO_BUY [motoID], (motoID == 0) ? 1 : 0);
		if (motoBuySwitch [motoID] == 1) 
			isMotoBuy [motoID] = true;
		else 
			isMotoBuy [motoID] = false;
		return isMotoBuy [motoID];
	}

	public static bool readIsMotoColorBuy(int colorID){
		// colorID is 0-based; out of range returns false and leaves the arrays alone.
		if(colorID < 0 || colorID >= GlobalData.motoColorNum)
			return false;
		motoColorBuySwitch [colorID] = PlayerPrefs.GetInt (IS_MOTO_COLOR_BUY [colorID], 0);
		if (motoColorBuySwitch [colorID] == 1) 
			isMotoColorBuy [colorID] = true;
		else 
			isMotoColorBuy [colorID] = false;
		return isMotoColorBuy [colorID];
	}

	public static int readMotoColorIndex(int motoID){
		// Out-of-range motoID returns 0; an unsaved entry falls back to that moto's default colour
		// from GlobalData.
		if(motoID < 0 || motoID >= GlobalData.playerMotoNum){
			return 0;
		}
		motoColorIndex [motoID] = PlayerPrefs.GetInt (MOTO_COLOR_INDEX [motoID], GlobalData.motoDefaultColorIndex [motoID]);
		return motoColorIndex [motoID];
	}


	public static bool readHadPassTutorial(int tutorialID){  
		// tutorialID is not bounds-checked and must be below TurtorialCount.
		hasPassTutorialSwitch [tutorialID] = PlayerPrefs.GetInt (HAS_PASS_TUTORIAL [tutorialID], 0);  
		if (hasPassTutorialSwitch [tutorialID] == 1) {
			hasPassTutorial [tutorialID] = true;
		}else { 
			hasPassTutorial [tutorialID] = false;
		}
		return hasPassTutorial [tutorialID];
	} 

	public static int readMotoLevel(int motoID){
		// An unsaved moto reads as level 1; motoID is not bounds-checked.
		motoLevel [motoID] =  PlayerPrefs.GetInt (MOTO_LEVEL [motoID], 1);
		return motoLevel [motoID];
	}
	public static int readGoldCupNum(){
		// The default is the current value of goldCupNum, while the silver and bronze reads
		// default to 0; during init this is still 0 unless something set the field earlier.
		goldCupNum = PlayerPrefs.GetInt (GOLD_CUP_NUM, goldCupNum);
		return goldCupNum;
	}
	public static int readSilverCupNum(){
		silverCupNum = PlayerPrefs.GetInt (SILVER_CUP_NUM, 0);
		return silverCupNum;
	}
	public static int readBronzeCupNum(){
		bronzeCupNum = PlayerPrefs.GetInt (BRONZE_CUP_NUM, 0);
		return bronzeCupNum;
	}
	public static int readRewardVideoCount(){
		rewardVideoCount = PlayerPrefs.GetInt (REWARDVIDEO_COUNT, 0);
		return rewardVideoCount;
	}
	public static bool readIsOnSale(){
		int onsaleSwitch = PlayerPrefs.GetInt (IS_ON_SALE, 1);
		if (onsaleSwitch == 1) {
			isOnSale = true;
		} else {
			isOnSale = false;
		}
		return isOnSale;
	}
	public static long readStartSaleTime(){
		// Stored as a string and parsed back; an unsaved key gives 0, and a non-numeric string
		// makes long.Parse throw.
		startSaleTime =  long.Parse(PlayerPrefs.GetString (START_SALE_TIME, "0"));
		return startSaleTime;
	}
	public static bool readHasBuySale(){
		int buySaleSwitch = PlayerPrefs.GetInt (HAS_BUY_SALE, 0);
		if (buySaleSwitch == 1) {
			hasBuySale = true;
		} else {
			hasBuySale = false;
		}
		return hasBuySale;
	}
	public static bool readIsGravity() {
		int gravitySwitch = PlayerPrefs.GetInt(IS_GRAVITY, 1);
		if(gravitySwitch == 1) {
			isGravityControl = true;
		} else {
			isGravityControl = false;
		}
		return isGravityControl;
	}
	public static bool readHasLogSecondDayData() {
		int logSecondDaySwitch = PlayerPrefs.GetInt (HAS_LOG_SECOND_DAY_DATA, 0);
		if (logSecondDaySwitch == 1) {
			hasLogSecondDayData = true;
		} else
			hasLogSecondDayData = false;
		return hasLogSecondDayData;
	}
	public static bool readHasSetFirstDate() {
		int setFirstDateSwitch = PlayerPrefs.GetInt (HAS_SET_FIRST_DATE, 0);
		if (setFirstDateSwitch == 1)
			hasSetFirstDate = true;
		else
			hasSetFirstDate = false;
		return hasSetFirstDate;
	}
	public static int readFirstDate() {
		// An unsaved key gives 0, replacing the field's initializer.
		firstDate = PlayerPrefs.GetInt (FIRST_DATE, 0);
		return firstDate;
	} 
	public static bool readHasRate() {
		int rateSwitch = PlayerPrefs.GetInt (HAS_RATE, 0);
		if (rateSwitch == 1)
			hasRate = true;
		else
			hasRate = false;
		return hasRate;
	}
	public static string readPlayerName() {
		// An unsaved key gives Player, the same as the field's initializer.
		playerName = PlayerPrefs.GetString (PLAYER_NAME, "Player");
		return playerName;
	}
	public static bool readHasCrateName() {
		int createNameSwitch = PlayerPrefs.GetInt (HAS_CREATE_NAME, 0);
		if (createNameSwitch == 1)
			hasCreateName = true;
		else
			hasCreateName = false;
		return hasCreateName;
	}
	public static int readNextAchievementGetIndex(int achievementID){
		// Assigns the array entry and returns the new value in one expression.
		return nextAchievementGetIndex [achievementID] = PlayerPrefs.GetInt (NEXT_ACHIEVEMENT_INDEX[achievementID], 0);
	}

	public static int readCanGetAchievementIndex(int achievementID){
		// An unsaved key gives -1, while the next-index read defaults to 0.
		return canGetAchievementIndex [achievementID] = PlayerPrefs.GetInt (CAN_GET_ACHIEVEMENT_INDEX[achievementID], -1);
	}

	public static bool readHasShowMoreGame() {
		int showMoreGameSwitch = PlayerPrefs.GetInt (HAS_SHOW_MORE_GAME, 0);
		if (showMoreGameSwitch == 1) {
			hasShowMoreGame = true;
		} else
			hasShowMoreGame = false;
		return hasShowMoreGame;
	}
	public static bool readHasGetDailyBonus() {
		int getBonusSwitch = PlayerPrefs.GetInt(HAS_GET_TODAY_BONUS, 0);
		if (getBonusSwitch == 1) {
			hasGetDailyBonus = true;
		}else
			hasGetDailyBonus = false;
		
		return hasGetDailyBonus;
	}

	//save
	public static void setIsFirstPlay(bool temp) {
		isFirstPlay = temp;
		if(isFirstPlay) {
			PlayerPrefs.SetInt(IS_FIRST_PLAY, 1);
		} else {
			PlayerPrefs.SetInt(IS_FIRST_PLAY, 0);
		}
	}
	public static void setCurrentDate(int date) {
		currentDate = date;
		PlayerPrefs.SetInt(CURRENT_DATE, currentDate);
	}

	public static void setMoney(int money) {
		currentMoney = money; 
		// Platform.saveMoney is tried first; only when it returns false does the value go to
		// PlayerPrefs, mirroring readMoney's fallback. The field is updated either way.
		if(!Platform.saveMoney(currentMoney)) {	
			PlayerPrefs.SetInt(MONEY, currentMoney);
		}
	}

	public static void setGold(int gold) {
		currentGold = gold;
		// As in setMoney, PlayerPrefs is written only when Platform.saveCoins returns false.
		if(!Platform.saveCoins(currentGold))
			PlayerPrefs.SetInt(GOLD, currentGold);
	}
	public static void setIsSoundOn(bool temp) {
		isSoundOn = temp;
		if(isSoundOn) {
			PlayerPrefs.SetInt(IS_SOUND_ON, 1);
		} else {
			PlayerPrefs.SetInt(IS_SOUND_ON, 0);
		}
	} 
	public static void setIsMusicOn (bool temp) {
		isMusicOn = temp;
		if(isMusicOn) {
			PlayerPrefs.SetInt(IS_MUSIC_ON, 1);
		} else {
			PlayerPrefs.SetInt(IS_MUSIC_ON, 0);
		}
	}
	public static void setIsNotificationOn (bool temp) {
		isNotificationOn = temp;
		if(isNotificationOn) {
			PlayerPrefs.SetInt(IS_NOTIFICATION_ON, 1);
		} else {
			PlayerPrefs.SetInt(IS_NOTIFICATION_ON, 0);
		}
	}
	public static void setCurrentTrackID(int id) {
		// Track IDs are limited to 0 to maxTrackNum - 1 here, whatever levelTotalCount is.
		if(id < 0 || id >= GlobalData.maxTrackNum) {
			return;
		}
		currentTrack = id;
		PlayerPrefs.SetInt(CURRENT_TRACK, currentTrack);
	}
	public static void setCurrentPlayerMotoID(int id) {
		// Out-of-range IDs are ignored, leaving both the field and the saved value unchanged.
		if(id < 0 || id >= GlobalData.playerMotoNum) {
			return;
		}
		currentPlayerMoto = id;
		PlayerPrefs.SetInt(CURRENT_PLAYERMOTO, currentPlayerMoto);
	}

	public static void setLevelRank(int levelID, int rank){
		// levelID is 1-based and out-of-range IDs are ignored; the rank itself is stored as given.
		if(levelID < 1 || levelID > LevelData.levelTotalCount)
			return;
		levelRank [levelID - 1] = rank;
		PlayerPrefs.SetInt (LEVEL_RANK [levelID - 1], levelRank [levelID - 1]);
	}
	public static void setLevelTopNameAndScore(int levelID, int rankID, string temp){
		if(levelID < 1 || levelID > LevelData.levelTotalCount)
			return;
		if(rankID < 1 || rankID > GlobalData.levelRecordNum)
			return;
		// temp is stored as given with no format check, and readLevelTopNameAndScore later returns
		// it unchanged.
		levelTop3ScoreAndName[levelID - 1, rankID - 1] = temp;
		PlayerPrefs.SetString (LEVEL_SCORE_AND_NAME[levelID - 1, rankID - 1], levelTop3ScoreAndName[levelID - 1,rankID - 1]);
	}
	public static void setIsLevelUnlock(int levelID, bool temp){
		if(levelID < 1 || levelID > LevelData.levelTotalCount)
			return;
		isLevelUnlock [levelID - 1] = temp;
		// Writes 1 or 0 and updates isLevelUnlock; levelUnlockSwitch keeps the value last read.
		PlayerPrefs.SetInt (IS_LEVEL_UNLOCK [levelID - 1], temp ? 1 : 0);
	}

	/// <summary>
	/// Returns the 0-based index of the last unlocked level before the first locked one. If the
	/// last level is unlocked it returns levelTotalCount - 1. With levelTotalCount 1, or when level 1
	/// is locked and level 2 is unlocked, it returns -1. Example: unlock flags T,T,F,... give 1.
	/// </summary>
	public static int getUnlockLevel(){
		// The last-level check sits inside the loop, so it runs on the first pass: flags T,F,...,T
		// return 0 from the first test, while F,T,...,T return levelTotalCount - 1 from the
		// second.
		for(int i = 0; i < LevelData.levelTotalCount - 1; i++){
			if(isLevelUnlock [i] && !isLevelUnlock [i + 1])
				return i;
			if(isLevelUnlock [LevelData.levelTotalCount - 1])
				return LevelData.levelTotalCount - 1;
		}
		return -1;
	}

	public static void setGameLength(int tempMinute) {
		gameLength = tempMinute;
		PlayerPrefs.SetInt(GAME_LENGTH, gameLength);
	}
	public static void setCompleteRaceNum(int num) {
		completeRaceNum = num;
		PlayerPrefs.SetInt(COMPLETE_RACE_NUM, num);
	}
	public static void setRaceGetMoney(int num) {
		raceGetMoney = num;
		PlayerPrefs.SetInt(RACE_GET_MONEY, num);
	}
	public static void setHasMotoNum(int num) {
		hasMotoNum = num;
		PlayerPrefs.SetInt(HAS_MOTO_NUM, num);
	}
	public static void setBuyColorNum(int num) {
		buyColorNum = num;
		PlayerPrefs.SetInt(BUY_MOTO_COLOR_NUM, num);
	}
	public static void setUpgradeNum(int num) {
		upgradeNum = num;
		PlayerPrefs.SetInt(UPGRADE_NUM, num);
	}
	public static void setBestSpeed(int speed) {
		bestSpeed = speed;
		PlayerPrefs.SetInt(BEST_SPEED, speed);
	}

	public static void setIsMotoUpgrade(int motoID, bool temp){
		if (motoID < 0 || motoID >= GlobalData.playerMotoNum)
			return;
		isMotoUpgrade [motoID] = temp;
		// Saved as 1 or 0 only after the motoID range check passes.
		PlayerPrefs.SetInt (IS_MOTO_UPGRADE [motoID], isMotoUpgrade [motoID] ? 1 : 0);
	}

	public static void setStartUpgradeTime(int motoID, long temp){
		// No bounds check on motoID; the long is saved as its decimal string so it survives
		// PlayerPrefs.
		startUpgradeTime [motoID] = temp; 
		PlayerPrefs.SetString (START_UPGRADE_TIME [motoID], startUpgradeTime [motoID].ToString ());
	}

	public static void setIsMotoBuy(int motoID, bool temp){
		// No bounds check on motoID; saved as 1 or 0.
		isMotoBuy [motoID] = temp;
		PlayerPrefs.SetInt (IS_MOTO_BUY [motoID], isMotoBuy [motoID] ? 1 : 0);
	}

	public static void setIsMotoColorBuy(int colorID, bool temp){
		if(colorID < 0 || colorID >= GlobalData.motoColorNum)
			return;
		isMotoColorBuy [colorID] = temp;
		// Reached only for 0 to motoColorNum - 1; saved as 1 or 0.
		PlayerPrefs.SetInt (IS_MOTO_COLOR_BUY [colorID], isMotoColorBuy [colorID] ? 1 : 0);
	}

	public static void setMotoColorIndex(int motoID, int colorID){
		// The colour ID must be below motoColorNum, the same range as the colour ownership arrays.
		if(motoID < 0 || motoID >= GlobalData.playerMotoNum || colorID < 0 || colorID >= GlobalData.motoColorNum){
			return;
		}
		// Reached only when both IDs passed their range checks.
		motoColorIndex[motoID] = colorID;
		PlayerPrefs.SetInt (MOTO_COLOR_INDEX [motoID], motoColorIndex[motoID]);
	}

	public static void setHasPassTutorial(int tutorialID, bool temp){  
		// No bounds check on tutorialID; saved as 1 or 0.
		hasPassTutorial [tutorialID] = temp; 
		PlayerPrefs.SetInt (HAS_PASS_TUTORIAL [tutorialID], temp ? 1 : 0);
	}

	public static void setMotoLevel(int motoID, int level){
		motoLevel [motoID] = level;
		PlayerPrefs.SetInt (MOTO_LEVEL [motoID], motoLevel [motoID]);
	}
	public static void setGoldCupNum(int num){
		goldCupNum = num;
		PlayerPrefs.SetInt (GOLD_CUP_NUM, goldCupNum);
	}
	public static void setSilverCupNum(int num){
		silverCupNum = num;
		PlayerPrefs.SetInt (SILVER_CUP_NUM, silverCupNum);
	}
	public static void setBronzeCupNum(int num){
		bronzeCupNum = num;
		PlayerPrefs.SetInt (BRONZE_CUP_NUM, bronzeCupNum);
	}
	public static void setRewardVideoCount(int count){ 
		rewardVideoCount = count;
		PlayerPrefs.SetInt (REWARDVIDEO_COUNT, rewardVideoCount);
	}
	public static void setIsOnSale(bool temp){ //如果想关闭intent sale，设isOnSale = false
		isOnSale = temp;
		if (isOnSale) {
			PlayerPrefs.SetInt (IS_ON_SALE, 1);
		} else {
			PlayerPrefs.SetInt (IS_ON_SALE, 0);
		}
	}

	public static void setStartSaleTime(long temp){
		startSaleTime = temp;
		// Saved as a decimal string, which readStartSaleTime parses back with long.Parse.
		PlayerPrefs.SetString (START_SALE_TIME, startSaleTime.ToString());
	}

	public static void setHasBuySale(bool temp){ 
		hasBuySale = temp;
		if (hasBuySale) {
			PlayerPrefs.SetInt (HAS_BUY_SALE, 1);
		} else {
			PlayerPrefs.SetInt (HAS_BUY_SALE, 0);
		}
	}

	public static void setGravity(bool temp) {
		isGravityControl = temp;
		if(isGravityControl) {
			PlayerPrefs.SetInt(IS_GRAVITY, 1);
		} else {
			PlayerPrefs.SetInt(IS_GRAVITY, 0);
		}
	}

	public static void setHasLogSecondDayData(bool temp) {
		hasLogSecondDayData = temp;
		if(hasLogSecondDayData)
			PlayerPrefs.SetInt (HAS_LOG_SECOND_DAY_DATA, 1);
		else
			PlayerPrefs.SetInt (HAS_LOG_SECOND_DAY_DATA, 0);
	}
	public static void setHasSetFirstDate(bool temp) {
		hasSetFirstDate = temp;
		if(hasSetFirstDate)
			PlayerPrefs.SetInt (HAS_SET_FIRST_DATE, 1);
		else 
			PlayerPrefs.SetInt (HAS_SET_FIRST_DATE, 0);
	}
	public static void setFirstDate(int temp) {
		firstDate = temp;
		PlayerPrefs.SetInt (FIRST_DATE, firstDate);
	}
	public static void setHasRate(bool temp) {
		hasRate = temp;
		if (hasRate)
			PlayerPrefs.SetInt (HAS_RATE, 1);
		else
			PlayerPrefs.SetInt (HAS_RATE, 0);
	}
	public static void setPlayerName(string nameStr) {
		playerName = nameStr;
		PlayerPrefs.SetString (PLAYER_NAME, playerName);
	}
	public static void setHasCreateName(bool temp) {
		hasCreateName = temp;
		if (hasCreateName)
			PlayerPrefs.SetInt (HAS_CREATE_NAME, 1);
		else
			PlayerPrefs.SetInt (HAS_CREATE_NAME, 0);
	}
	public static void setNextAchievementGetIndex(int achievementID, int nextIndex){
		nextAchievementGetIndex[achievementID] = nextIndex;
		PlayerPrefs.SetInt(NEXT_ACHIEVEMENT_INDEX[achievementID], nextIndex);
	}
	public static void setCanGetAchievementIndex(int achievementID, int canGetIndex){
		canGetAchievementIndex[achievementID] = canGetIndex;
		PlayerPrefs.SetInt(CAN_GET_ACHIEVEMENT_INDEX[achievementID], canGetIndex);
	}
	public static void setHasShowMoreGame(bool temp) {
		hasShowMoreGame = temp;
		if (hasShowMoreGame)
			PlayerPrefs.SetInt (HAS_SHOW_MORE_GAME, 1);
		else
			PlayerPrefs.SetInt (HAS_SHOW_MORE_GAME, 0);
	}
	public static void setHasGetDailyBonus(bool temp) {
		hasGetDailyBonus = temp;
		if (hasGetDailyBonus) {
			PlayerPrefs.SetInt (HAS_GET_TODAY_BONUS, 1);
		} else {
			PlayerPrefs.SetInt (HAS_GET_TODAY_BONUS, 0);
		}
	}



	/// <summary>
	/// Writes every in-memory field back through its setter, then flushes once with
	/// PlayerPrefs.Save. Guarded setters drop invalid values without error, so a currentTrack of
	/// maxTrackNum or more is not written, and money and gold go to Platform before PlayerPrefs.
	/// The indexed setters need the keys that init builds.
	/// </summary>
	public static void saveAllData(){ 
		setHasBuySale (hasBuySale);
		setFirstDate (firstDate);
		setHasSetFirstDate (hasSetFirstDate);
		setHasLogSecondDayData (hasLogSecondDayData);
		setHasGetDailyBonus(hasGetDailyBonus);
		setHasCreateName (hasCreateName);
		setPlayerName (playerName);
		setHasShowMoreGame (hasShowMoreGame);
		setBestSpeed (bestSpeed);
		
		setUpgradeNum (upgradeNum);
		setBuyColorNum (buyColorNum);
		setHasMotoNum (hasMotoNum);
		setRaceGetMoney (raceGetMoney);
		setCompleteRaceNum (completeRaceNum);
		setGameLength (gameLength);
		setHasRate (hasRate);

		setIsNotificationOn (isNotificationOn);
		setIsMusicOn (isMusicOn);
		setIsSoundOn (isSoundOn);

		setIsFirstPlay (isFirstPlay);
		setIsOnSale (isOnSale);
		setStartSaleTime (startSaleTime);
		setBronzeCupNum (bronzeCupNum);
		setSilverCupNum (silverCupNum);
		setGoldCupNum (goldCupNum);
		
		setMoney (currentMoney);
		setGold (currentGold);
		setGravity (isGravityControl);
		setCurrentPlayerMotoID (currentPlayerMoto);
		// Two setter calls share this line; both run, track first, then date.
		setCurrentTrackID (currentTrack);		setCurrentDate (currentDate);
		setRewardVideoCount(rewardVideoCount);
		// setMotoColorIndex skips an entry whose colour is outside 0 to motoColorNum - 1, leaving
		// the previously saved value in PlayerPrefs.
		for(int i = 0; i < GlobalData.playerMotoNum; i++){
			setIsMotoUpgrade(i, isMotoUpgrade[i]);
			setStartUpgradeTime(i, startUpgradeTime[i]);
			setMotoLevel(i, motoLevel[i]);
			setIsMotoBuy(i, isMotoBuy[i]);
			setMotoColorIndex (i, motoColorIndex[i]);
		}
		for (int i = 0; i < GlobalData.motoColorNum; i++) {
			setIsMotoColorBuy (i, isMotoColorBuy [i]);
		}
		for(int i = 0; i < TurtorialManager.TurtorialCount; i++){
			setHasPassTutorial (i, hasPassTutorial [i]);
		}
		// Only rank and unlock state are rewritten per level, with 1-based IDs; top-score strings
		// are saved when setLevelTopNameAndScore is called.
		for(int i = 0; i < LevelData.levelTotalCount; i++){
			setLevelRank(i + 1, levelRank[i]);
			setIsLevelUnlock(i + 1, isLevelUnlock[i]);
		}
		for(int i = 0;i < AchievementData.achievementNum;i++){
			setNextAchievementGetIndex(i, nextAchievementGetIndex[i]);
			setCanGetAchievementIndex(i, canGetAchievementIndex[i]);
		}
		// Flushes to disk before notifying GameFuncShow, so the notification follows a completed
		// save.
		PlayerPrefs.Save ();
		GameFuncShow.Instance.FuncShowLogic();
	}

	public static void saveData() {
		// Only flushes pending PlayerPrefs writes to disk; unlike saveAllData it does not copy the
		// static fields back first.
		PlayerPrefs.Save ();
	}
}
