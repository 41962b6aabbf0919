/*
 * Builds a race scene from the TrackData entry for one track index. loadScene spawns the track, an
 * optional extra collider, a high-detail prefab on good devices and every bike. It then sets the
 * lightmap, ambient colour, light probes, sky and minimap. Per-track resource names use the
 * literal string "null" to mean none. Bikes and track are kept in static fields, which the camera
 * and shadow scripts read once loadScene has returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour {

	/// <summary>
	/// Holds one slot per start position, including the player's slot, which holds the same object
	/// as playerMoto; AI slots stay null when loadAI is off.
	/// </summary>
	public static GameObject[] aiMoto;
	public static GameObject playerMoto;
	public static GameObject currentTrack;
	public static AiInfo[] aiInfo;

	static string[] nameList = new string[GameController.motoNum];
	/// <summary>
	/// Chooses motoNum distinct AI names by rejection: a random index already in indexList is drawn
	/// again. The loop ends only once motoNum different indices exist, so aiNameList needs at least
	/// that many names. For example, draws 4, 1, 4, 2 with motoNum 3 keep 4, 1, 2.
	/// </summary>
	static void generateAiInfo()
	{
		//generate random index
		int count = 0;
		List<int> indexList = new List<int>();
		while(count < GameController.motoNum)
		{
			int randomIndex = Random.Range(0,BikerData.aiNameList.Length);
			int n = 0;
			// If the loop runs to the end, randomIndex is not yet in the list and n equals
			// indexList.Count.
			for(n = 0;n < indexList.Count;n++)
			{
				if(indexList[n] == randomIndex)
				{
					break;
				}
			}
			
			if(n >= indexList.Count)
			{
				indexList.Add(randomIndex);
				count++;
			}
		}
		
		for(count = 0;count < GameController.motoNum;count++)
		{
			nameList[count] = BikerData.aiNameList[indexList[count]];
		}
		
		GameFuncShow.Instance.GameShowUpdate();
	}


	/// <summary>
	/// Spawns the track's extra collider prefab at the origin with no rotation; the literal "null"
	/// skips it, and a null instance is not positioned.
	/// </summary>
	static void loadExtraCollider(int trackID)
	{
		if(!TrackData.allTrack[trackID].extraCollider.Equals("null"))
		{
			GameObject road = Instantiate(Resources.Load("track/"+TrackData.allTrack[trackID].extraCollider))as GameObject;
			if(road != null)
			{
				road.transform.position = Vector3.zero;
				road.transform.eulerAngles = Vector3.zero;
			}
		}
		GameFuncShow.Instance.GameShowUpdate();
	}

	/// <summary>
	/// Works like loadExtraCollider but for the highLoad prefab, which loadScene loads only on good
	/// devices.
	/// </summary>
	static void loadHighLoad(int trackID)
	{
		if(!TrackData.allTrack[trackID].highLoad.Equals("null"))
		{
			GameObject road = Instantiate(Resources.Load("track/"+TrackData.allTrack[trackID].highLoad))as GameObject;
			if(road != null)
			{
				road.transform.position = Vector3.zero;
				road.transform.eulerAngles = Vector3.zero;
			}
		}
		GameFuncShow.Instance.GameShowUpdate();
	}
	/// <summary>
	/// Installs exactly one lightmap entry. For "null", the first existing lightmap loses its far
	/// texture and the list becomes one empty entry. Otherwise the named lightMap/ texture becomes
	/// the far map, and if it fails to load, the previous lightmaps stay.
	/// </summary>
	static void loadLightMap(int trackID)
	{
		LightmapData[] lightMapData = new LightmapData[1];

		if (TrackData.allTrack [trackID].lightMapName.Equals ("null")) {
			if (LightmapSettings.lightmaps.Length > 0) {
				LightmapSettings.lightmaps [0].lightmapFar = null;
			}

			for (int i=0; i<lightMapData.Length; i++) {
				LightmapData tempData = new LightmapData ();
				tempData.lightmapFar = null; 
			
				lightMapData [i] = tempData;
			}
			
			LightmapSettings.lightmaps = lightMapData;
	
		} else {

			Texture2D tempTexture = Resources.Load ("lightMap/" + TrackData.allTrack [trackID].lightMapName)as Texture2D;
			
			if (tempTexture != null) {
				for (int i=0; i<lightMapData.Length; i++) {
					LightmapData tempData = new LightmapData ();
					
					tempData.lightmapFar = tempTexture; 
			
					lightMapData [i] = tempData;
				}

				LightmapSettings.lightmaps = lightMapData;

			}
		}
		
		
		
		GameFuncShow.Instance.FuncShowLogic ();
		
	}

	/// <summary>
	/// For a name other than "null", a failed load keeps whatever probes were set before.
	/// </summary>
	static void loadLightProbes(int trackID)
	{
		if (TrackData.allTrack [trackID].lightProbes.Equals ("null")) {

			LightmapSettings.lightProbes = null;

		} else {

			LightProbes tempProbe = Resources.Load ("lightMap/" + TrackData.allTrack [trackID].lightProbes)as LightProbes;
			
			if (tempProbe!= null) {
				LightmapSettings.lightProbes = tempProbe;
			}

		}
		GameFuncShow.Instance.FuncShowLogic ();


	}




	static void loadMiniMap(int trackID)
	{
		if(!TrackData.allTrack[trackID].miniMapName.Equals("null"))
		{
			GameObject miniMap = Instantiate(Resources.Load("miniMap/"+TrackData.allTrack[trackID].miniMapName))as GameObject;
			if(miniMap != null)
			{
				miniMap.transform.position = TrackData.allTrack[trackID].mapPos;
				miniMap.transform.eulerAngles = TrackData.allTrack[trackID].mapAngle;
			}
		}

		GameFuncShow.Instance.FuncShowLogic();
	}

	/// <summary>
	/// Spawns a bike for each of the track's motoNum slots, and isAI[i] chooses AI or player. AI
	/// slot i always uses MotoData.allMoto[i + 1] and the player slot uses playerMotoID. Every bike
	/// takes its position and angle from the track's per-slot arrays.
	/// </summary>
	static void loadMoto(int playerMotoID,int[] aiMotoID,int trackID)
	{


		//init ai name
		generateAiInfo();



		int motoNumber = TrackData.allTrack [trackID].motoNum;



		aiInfo = new AiInfo[GameController.motoNum];


		aiMoto = new GameObject[GameController.motoNum];
		for (int i=0; i<motoNumber; i++) {
			if(TrackData.allTrack[trackID].isAI[i])
			{
				// Without a GameController instance, or with loadAI off, AI slots are neither
				// spawned nor given aiInfo.
				if(GameController.instance != null && GameController.instance.loadAI)
				{
					aiMoto[i] = Instantiate (Resources.Load ("moto/" + MotoData.allMoto [i+1].name)) as GameObject;

					aiMoto[i].name = "AIMoto";

					aiMoto[i].transform.position = TrackData.allTrack[trackID].motoPos[i];
					aiMoto[i].transform.eulerAngles = TrackData.allTrack[trackID].motoAngle[i];	

					AIControl tempAi = aiMoto[i].GetComponent<AIControl>();
					if(tempAi != null)
					{
						tempAi.currentRoad = TrackData.allTrack[trackID].curRoad[i];
					}


					//init ai info
					aiInfo[i].name = nameList[i];
					int countryID = Random.Range(0,BikerData.countryName.Length);

					aiInfo[i].country = BikerData.countryName[countryID];
					aiInfo[i].countryID = countryID;


				}
			}else  //is player
			{
				playerMoto = Instantiate (Resources.Load ("moto/" + MotoData.allMoto [playerMotoID].name)) as GameObject;

				playerMoto.name = "playerMoto";

				// The whole hierarchy moves to the PlayerMoto layer, not only the root.
				Transform[] trans = playerMoto.GetComponentsInChildren<Transform>();
				for(int j = 0;j < trans.Length;j++)
				{
					trans[j].gameObject.layer = LayerMask.NameToLayer("PlayerMoto");
				}


				playerMoto.GetComponent<MotorController>().isAI = false;
				AIControl tempAi = playerMoto.GetComponent<AIControl>();
				if(tempAi != null)
				{
					tempAi.enabled = false;
				}


				playerMoto.transform.position = TrackData.allTrack[trackID].motoPos[i];
				playerMoto.transform.eulerAngles = TrackData.allTrack[trackID].motoAngle[i];
				aiMoto[i] = playerMoto;


				//init ai info
				aiInfo[i].name = GameData.playerName;

				aiInfo[i].country = BikerData.countryName[BikerData.playerBiker[GlobalData.currentColorIndex].countryID];

			}
		
		}

		GameFuncShow.Instance.FuncShowLogic();
	}


	static void loadTrack(int trackID)
	{
		currentTrack = Instantiate (Resources.Load ("track/" + TrackData.allTrack [trackID].name)) as GameObject;
		currentTrack.transform.position = TrackData.allTrack [trackID].pos;
		currentTrack.transform.eulerAngles = TrackData.allTrack [trackID].angle;
	}

	static void setSceneRenderColor(int trackID)
	{

		RenderSettings.ambientLight = TrackData.allTrack [trackID].renderColor;

	}






	/// <summary>
	/// Changes the shared material, so every renderer using it shows the new sky texture. The
	/// object named "sky" must already be active in the scene; otherwise nothing changes.
	/// </summary>
	static void	loadSkyBox(int trackID)
	{
		Texture skyTexture = Resources.Load("skyBox/"+ TrackData.allTrack [trackID].skyBoxName) as Texture;
		GameObject sky = GameObject.Find ("sky");
		if (sky != null) {
			sky.renderer.sharedMaterial.mainTexture = skyTexture;	
		}

		GameFuncShow.Instance.FuncShowLogic ();
	}	


	/// <summary>
	/// isGoodDevice only decides whether the high-detail prefab is added.
	/// </summary>
	public static void loadScene(int trackID,int playerMotoID,int[] aiMotoID,bool isGoodDevice)
	{
		loadTrack(trackID);

		loadExtraCollider(trackID);

		if(isGoodDevice)
		{
			loadHighLoad(trackID);
		}
		


		
		loadMoto(playerMotoID,aiMotoID,trackID);
		
		loadLightMap(trackID);
		setSceneRenderColor(trackID);
		loadLightProbes(trackID);
		loadSkyBox(trackID);
		loadMiniMap(trackID);

		GameFuncShow.Instance.FuncShowLogic ();
	}
}
