//比赛中每位骑手显示的名字与国家
public struct AiInfo {
	public string name;
	public string country;
	public int countryID;
}

public struct PlayerBikerInfo {
	public int countryID;			//countryName的下标
}

public class BikerData {
	/// <summary>
	/// Ten AI rider names; countryName also holds ten entries.
	/// </summary>
	public static string[] aiNameList = new string[]{
		"Tom Barrow", "Luca Ferri", "Jan Holm", "Pablo Reyes", "Kenji Ota", "Marc Duval",
		"Sam Keller", "Rui Costa", "Piet Vos", "Ivan Petrov"
	};

	/// <summary>
	/// PlayerBikerInfo.countryID indexes this array, so playerBiker's 3, 7, 1, 5 and 4 give Spain,
	/// Brazil, Italy, France and Japan.
	/// </summary>
	public static string[] countryName = new string[]{
		"England", "Italy", "Netherlands", "Spain", "Japan", "France", "Germany", "Brazil", "USA", "Australia"
	};

	//每种喷漆颜色对应的玩家国家，数量为GlobalData.motoColorNum
	public static PlayerBikerInfo[] playerBiker = new PlayerBikerInfo[GlobalData.motoColorNum]{
		new PlayerBikerInfo{countryID = 3},
		new PlayerBikerInfo{countryID = 7},
		new PlayerBikerInfo{countryID = 1},
		new PlayerBikerInfo{countryID = 5},
		new PlayerBikerInfo{countryID = 4}
	};
}
