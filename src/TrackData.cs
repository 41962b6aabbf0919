/*
 * Builds a fixed table of track setups the first time TrackData is touched. The static constructor
 * fills trackName with display labels and allTrack with five TrackInfo records. Each record names
 * scene assets by string: collider, load group, minimap, lightmap, light probes, skybox and
 * waypoints. Each also gives transforms for the map and a UI camera, plus a start pose, AI flag
 * and lane for each of six bikes. Readers index allTrack directly, and nothing here checks an
 * index.
 */
using UnityEngine;

public class TrackData : MonoBehaviour {

    /// <summary>
    /// Five records in the order written below: allTrack[0] is the AGT setup and allTrack[4] the
    /// Mugello one. Copying an element copies the struct, but its array fields still point at the
    /// same arrays.
    /// </summary>
    public static TrackInfo[] allTrack;
    /// <summary>
    /// Nine labels built separately from allTrack; nothing here ties an index in one to the same
    /// index in the other.
    /// </summary>
    public static string[] trackName;	

	/// <summary>
	/// A static constructor runs once, before the first access to any static member, so readers
	/// never see allTrack or trackName unset.
	/// </summary>
	static TrackData()
	{
	
		trackName = new string[] {"Mountain Track","Holland Track","Argentina Track","Indiana Track","Brazil Track 01","Brazil Track 02","Japan Track","Malaysia Track","Italy Track"};
		
		//AGT
		Vector3[] motoPos = new Vector3[6] {new Vector3(-114.16F, -2.4F, -126.8F), new Vector3(-110.16F, -2.4F, -130.82F), new Vector3( -106.45F, -2.4F, -135.93F), new Vector3( -115.57F, -2.4F, -134.34F), new Vector3( -111.86F, -2.4F, -139.81F), new Vector3(-108.12F, -2.4F, -144.76F)};

        // All six AGT bikes get the same rotation, 10.7 about the y axis; slot i here pairs with
        // motoPos[i] and road[i].
        Vector3[] motoAngle = new Vector3[6] {new Vector3(0, 10.7F, 0), new Vector3(0, 10.7F, 0), new Vector3(0, 10.7F, 0), new Vector3(0, 10.7F, 0), new Vector3(0, 10.7F, 0), new Vector3(0, 10.7F, 0)};
		// Lanes repeat Left, Mid, Right for slots 0-2 and again for 3-5; every record uses this
		// pattern.
		CurrentRoad[] road = new CurrentRoad[6] {CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right,CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right};

        // Arguments follow the TrackInfo constructor order. In the AGT entry, extraCollider is the
        // literal text "null", a string rather than a null reference. Its mapPos is (-2.19, 0,
        // -1.25) and motoNum is 6. isAI holds eight flags whose first five are true, so of the six
        // start slots only slot 5 reads false. The other records build their arrays inline.
        allTrack =
        new TrackInfo[5] 
        {new TrackInfo("SpeedwayForAGT","null", "highloadAGT","agt_map", Vector3.zero, Vector3.zero,"LightmapFarAGT","LightProbesAGT","sky",new Color(0F,0F,0F,1F),"WayPointAGT",new Vector3(-2.19F, 0, -1.25F), Vector3.zero, new Vector3(-7.2f, 2.0f, 1.2f), new Vector3(30, 90, 0), 6,new Color(0.52f,0.52f,0.52f), motoPos, motoAngle, new bool[]{true,true,true,true,true,false,false,false}, road),

				new TrackInfo("trackForMountains","null", "highLoadMountain","mountain_map", Vector3.zero,Vector3.zero,"LightmapFarMountain","LightProbesMountain","sky",new Color(0F,0F,0F,1F),"WayPoints",new Vector3(-2.16F, 0, -1.5F), Vector3.zero, new Vector3(0, 0.5f, 2.0f), new Vector3(30, 180, 0), 6,new Color(0.62f,0.62f,0.62f), new Vector3[6] {new Vector3(-72.73F, 5.4F, 268.5F), new Vector3(-77.1F, 5.4F, 268.7F), new Vector3(-82.2F, 5.4F, 269.3F), new Vector3(-75.2F, 5.4F, 273.1F), new Vector3(-79.9F, 5.4F, 274), new Vector3(-86.2F, 5.4F, 276.8F)}, new Vector3[6] {new Vector3(0, 151.72F, 0) , new Vector3(0, 151.72F, 0) , new Vector3(0, 151.72F, 0) , new Vector3(0, 151.72F, 0) , new Vector3(0, 151.72F, 0) , new Vector3(0, 151.72F, 0) } , new bool[]{true,true,true,true,true,false,false,false}, new CurrentRoad[6] {CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right,CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right}),

				new TrackInfo("speedwayForIndiana","null", "highLoadIndiana","map_indiana", new Vector3(182.79F,72.27F,-330.19F), Vector3.zero,"LightmapFarIndiana","LightProbesIndiana","skybox_yd",new Color(0F,0F,0F,1F),"WayPointIndiana",new Vector3(-2.66F, 0, -1.03F), Vector3.zero, new Vector3(-0.07f, 0.23f, 1), new Vector3(30, 180, 0), 6 ,new Color(0.52f,0.52f,0.52f), new Vector3[6] {new Vector3(47.52F, -13.2F, -33.2F),new Vector3(52.53F, -13.2F,-37.19F),new Vector3(57.03F, -13.2F,-41.86F),new Vector3(47.52F, -13.2F,-41.86F),new Vector3(52.53F, -13.2F,-45.9F),new Vector3(57.03F, -13.2F,-51.5F)} , new Vector3[6] {Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero } , new bool[]{true,true,true,true,true,false,false,false}, new CurrentRoad[6] {CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right,CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right}),

				new TrackInfo("speedWayForBrazil","arrow1Brazil","highloadBrazil","map01_br",Vector3.zero, Vector3.zero,"LightmapFarBrazil","LightProbesBrazil","sky",new Color(0F,0F,0F,1F),"WayPointBrazil1",new Vector3(-2.5f, 0, -0.8f), Vector3.zero, new Vector3(-0.07f, 0.05f, 1), new Vector3(30, 180, 0), 6 ,new Color(0.52f,0.52f,0.52f), new Vector3[6] {new Vector3(140.61F,0.2F,-193.9F),new Vector3(144.25F, 0.2F,-197.58F),new Vector3(147.27F, 0.2F,-201.57F),new Vector3(140.61F, 0.2F,-201.57F),new Vector3(144.25F, 0.2F,-205.9F),new Vector3(147.27F, 0.2F,-210.39F)} , new Vector3[6] {Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero} , new bool[]{true,true,true,true,true,false,false,false}, new CurrentRoad[6] {CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right,CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right}),

				new TrackInfo("speedWayForMugello","null", "highLoadMugo","Italy_map",Vector3.zero, Vector3.zero,"LightmapFarMugo","LightProbesMugo","sky",new Color(0F,0F,0F,1F),"WaypointMugo",new Vector3(-2.26F, 0, -1.5F), Vector3.zero, new Vector3(-0.12f, 0.07f, -4.09f), new Vector3(30, 270, 0), 6 ,new Color(0.62f,0.62f,0.62f), new Vector3[6] {new Vector3(21.76F,0.1F,-4.7F),new Vector3(25.1F, 	0.1F, -1.95F),new Vector3(28.73F, 0.1F, 0.88F),new Vector3(28.62F, 0.1F, -4.7F),new Vector3(32.4F, 0.1F, -1.95F),new Vector3(36.55F, 0.1F, 0.88F) } , new Vector3[6] {new Vector3(0,270,0),new Vector3(0,270,0),new Vector3(0,270,0),new Vector3(0,270,0),new Vector3(0,270,0),new Vector3(0,270,0)}, new bool[]{true,true,true,true,true,false,false,false}, new CurrentRoad[6] {CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right,CurrentRoad.Left,CurrentRoad.Mid,CurrentRoad.Right}) };
	}
	
}

/// <summary>
/// Value type holding one track's setup; its fields are public and mutable, and its four array
/// fields are references shared by every copy.
/// </summary>
public struct TrackInfo
{
    public string name;
    /// <summary>
    /// Holds the text "null" in four records and arrow1Brazil in the Brazil one, so a reader must
    /// compare against that text; it is never a null reference here.
    /// </summary>
    public string extraCollider;
    public string highLoad;
    public string miniMapName;

    public Vector3 pos;
    public Vector3 angle;

    public string lightMapName;
    public string lightProbes;
    public string skyBoxName;

    public Color renderColor;

    public string wayPointName;

    public Vector3 mapPos;
    public Vector3 mapAngle;

    public Vector3 uiCameraPos;
    public Vector3 uiCameraAngle;

    //for play
    public int motoNum;
    public Color motoMainColor;
    /// <summary>
    /// motoNum is 6 in every record, and motoPos, motoAngle and curRoad each hold six entries,
    /// while isAI holds eight, so loops bounded by motoNum stay inside all four arrays.
    /// </summary>
    public Vector3[] motoPos;
    public Vector3[] motoAngle;
    public bool[] isAI;
    public CurrentRoad[] curRoad;

    /// <summary>
    /// Copies each argument into the field of the same role and does no checks, so array lengths
    /// and nulls are whatever the caller passes; arrays are stored by reference, not copied.
    /// </summary>
    public TrackInfo(string tempName, string tempExtra,string tempHigh, string tempMiniMap, Vector3 tempPos, Vector3 tempAngle,
                    string tempLightMap,string tempLightProbes,string tempSky, Color tempRenderColor, string tempWayPointName, Vector3 tempMapPos, Vector3 tempMapAngle, Vector3 tempCameraPos,Vector3 tempCameraAngle,
	                int tempMotoNum,Color tempColor, Vector3[] tempMotoPos, Vector3[] tempMotoAngle, bool[] tempIsAI, CurrentRoad[] tempCurRoad
                    )
    {
			
			
				name = tempName;
				extraCollider = tempExtra;
				highLoad = tempHigh;
        miniMapName = tempMiniMap;
        pos = tempPos;
				angle = tempAngle;

        lightMapName = tempLightMap;
				lightProbes = tempLightProbes;
        skyBoxName = tempSky;
				renderColor = tempRenderColor;
				wayPointName = tempWayPointName;
				mapPos = tempMapPos;
				mapAngle = tempMapAngle;

				uiCameraPos = tempCameraPos;
				uiCameraAngle = tempCameraAngle;

				motoNum = tempMotoNum;
				motoMainColor = tempColor;
				motoPos = tempMotoPos;
				motoAngle = tempMotoAngle;
				isAI = tempIsAI;
				curRoad = tempCurRoad;
    }
}
