/// <summary>
/// Eight achievements, each a ladder of targets on one saved GameData counter. A rung below
/// GameData.nextAchievementGetIndex has already been taken.
/// </summary>
public class AchievementData {
	public const int achievementNum = 8;
	/// <summary>
	/// targets[i] and rewards[i] must have the same length, and each ladder must ascend.
	/// </summary>
	public static int[][] targets;
	//每一级的奖励金钱，与targets对应
	public static int[][] rewards;
	public static string[] names;

	public static void init(){
		targets = new int[][]{
			new int[]{10, 50, 100, 300},			//races completed
			new int[]{10000, 50000, 200000, 500000},	//money won
			new int[]{2, 4, 7, 10},					//bikes owned
			new int[]{1, 3, 5},						//colours bought
			new int[]{5, 20, 40},					//upgrades
			new int[]{150, 200, 250},				//best speed km/h
			new int[]{5, 20, 40},					//gold cups
			new int[]{30, 120, 600, 1200}			//minutes played
		};
		rewards = new int[][]{
			new int[]{500, 2000, 5000, 15000},
			new int[]{1000, 3000, 8000, 20000},
			new int[]{1000, 3000, 6000, 10000},
			new int[]{500, 1500, 3000},
			new int[]{1000, 3000, 6000},
			new int[]{1000, 2000, 4000},
			new int[]{1000, 4000, 8000},
			new int[]{500, 2000, 6000, 12000}
		};
		names = new string[]{"Races completed", "Money won", "Bikes owned", "Colours bought", "Upgrades", "Best speed",
			"Gold cups", "Minutes played"};
	}

	//该成就对应的存档计数
	public static int getCount(int id){
		// Ids 0 to 6 are explicit; any other id reads gameLength.
		switch(id){
		case 0: return GameData.completeRaceNum;
		case 1: return GameData.raceGetMoney;
		case 2: return GameData.hasMotoNum;
		case 3: return GameData.buyColorNum;
		case 4: return GameData.upgradeNum;
		case 5: return GameData.bestSpeed;
		case 6: return GameData.goldCupNum;
		default: return GameData.gameLength;
		}
	}

	//每个成就可领取的最高一级，没有则为-1
	public static void getAchievementData(){
		for(int i = 0; i < achievementNum; i++){
			int rung = -1;
			for(int j = 0; j < targets[i].Length; j++){
				// Targets ascend, so rung ends at the highest one reached: 60 races gives rung 1.
				if(getCount(i) >= targets[i][j]){
					rung = j;
				}
			}
			// A reached rung below the next index has already been paid, so nothing is offered.
			if(rung < GameData.nextAchievementGetIndex[i]){
				rung = -1;
			}
			GameData.setCanGetAchievementIndex(i, rung);
		}
	}
}
