using UnityEngine;
using System.Globalization;

public struct MotoInfo {
	public string name;				//prefab为 "moto/" + name
	public float[] values;			//attribute * motoMaxLevel + level - 1
}

public class MotoData {
	public static MotoInfo[] allMoto;

	/// <summary>
	/// Each line of gameData/motoData: name, then motoMaxLevel values for each attribute
	/// (0 top speed km/h, 1 seconds added to a time trial, 2 acceleration km/h per second, 3 price:
	/// level 1 the bike's own, level n the upgrade to n, 4 that upgrade's wait in seconds).
	/// </summary>
	public static void init(){
		TextAsset asset = Resources.Load("gameData/motoData") as TextAsset;
		string[] lines = asset.text.Split('\n');
		Resources.UnloadAsset(asset);
		allMoto = new MotoInfo[GlobalData.playerMotoNum];
		for(int i = 0; i < GlobalData.playerMotoNum; i++){
			string[] fields = lines[i].Trim().Split(',');
			allMoto[i].name = fields[0];
			allMoto[i].values = new float[fields.Length - 1];
			for(int j = 1; j < fields.Length; j++){
				allMoto[i].values[j - 1] = float.Parse(fields[j], CultureInfo.InvariantCulture);
			}
		}
	}

	//level 从1到GlobalData.motoMaxLevel
	public static float getCurrentMotoValue(int motoID, int attribute, int level){
		return allMoto[motoID].values[attribute * GlobalData.motoMaxLevel + level - 1];
	}
}
