/*
 * Runs the intermediate Loading scene. loadLevel stores the target scene name and switches to this
 * scene; Start picks the track picture and hint, then starts an asynchronous load of the stored
 * name; Update shows the percentage and spins the circle sprite.
 */
using UnityEngine;
using System.Collections;

//载入loading界面
public class Loading : MonoBehaviour {
	public static bool hasGet100 = false;
	
	public UILabel progressTXT;
	//旋转进度位置Sprite
	public Transform circleSprite;
	//进度位置旋转速度控制
	public float rotateSpeed;
	//Loading进度
	public static int progress = 0;
	public UILabel description;
	public UITexture currentTrack;
	public static bool showTrack = false;
	/// <summary>
	/// trackTextureName and trackTextureSize are both indexed by GlobalData.currentTrackID, with
	/// nine entries each to match maxTrackNum.
	/// </summary>
	private string[] trackTextureName = new string[]{"agt", "mountain", "indiana", "br01", "italy", "br02", "holland", "japan", "malaysia"};
	/// <summary>
	/// Ordered as PlayMethod Normal, KnockOut, TimeTrail, the order Start uses when it picks a
	/// hint.
	/// </summary>
	private string[] desStr = new string[]{"Obtain Top 3 to unlock the next level",
				"Make sure you are not the last one at then end of timing",
				"Arrive the Checkpoint before time up"};

	private Vector2[] trackTextureSize = new Vector2[]{
			new Vector2(426, 230),
			new Vector2(417, 191),
			new Vector2(333, 223),
			new Vector2(377, 211),
			new Vector2(371, 276),
			new Vector2(307, 209),
			new Vector2(214, 184),
			new Vector2(287, 219),
			new Vector2(389, 179)
	};
	private AsyncOperation asynOp;
	private static string nextLevelName;
	private static readonly string LoadingLevelName = "Loading";		//Loading的场景名
	/// <summary>
	/// Start reads nextLevelName, so the Loading scene must be entered through this method.
	/// </summary>
	public static void loadLevel(string nextLevel){				//载入Loading场景，记录要载入的场景
		nextLevelName = nextLevel;
		Application.LoadLevel(LoadingLevelName);
	}
	//启动载入下一个场景
	IEnumerator loadScene(){
		asynOp = Application.LoadLevelAsync(nextLevelName);
        //采用异步加载
		yield return asynOp;
	}
        
    void setTrack(){
    	currentTrack.mainTexture = Resources.Load("UITexture/" + trackTextureName[GlobalData.currentTrackID]) as Texture;
    	currentTrack.width = (int)trackTextureSize[GlobalData.currentTrackID].x;
    	currentTrack.height = (int)trackTextureSize[GlobalData.currentTrackID].y;
		GameFuncShow.Instance.FuncShowLogic();
    }
	
	void Start () {
		
		// Returning to MainMenu hides the track picture and the hint; any other target shows the
		// current track.
		if(nextLevelName.CompareTo("MainMenu") == 0){
			//去掉赛道图片的显示
			currentTrack.gameObject.SetActiveRecursively(false);
			showTrack = false;
			if(description != null){
				description.gameObject.SetActiveRecursively(false);
			}
		}else{
			setTrack();
			showTrack = true;
			if(description != null){
				// The hint appears only for the Normal race type; Boss and Quick races hide it.
				if(GlobalData.currentRaceType == RaceType.Normal){
					description.gameObject.SetActiveRecursively(true);
					if(GlobalData.currentPlayMethod == PlayMethod.Normal){
						description.text = desStr[0];
					}else if(GlobalData.currentPlayMethod == PlayMethod.KnockOut){
						description.text = desStr[1];
					}else if(GlobalData.currentPlayMethod == PlayMethod.TimeTrail){
						description.text = desStr[2];
					}
				}else{
					description.gameObject.SetActiveRecursively(false);
				}
			}
		}
		//隐藏掉原插件
		Platform.hideFeatureView();
		hasGet100 = false;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		StartCoroutine(loadScene());
		GameFuncShow.Instance.GameShowUpdate();
	}
        

    void Update(){
		// StartCoroutine runs loadScene up to its first yield at once, so asynOp is already set
		// here; a progress of 0.456 shows as 45.
		progress = (int)(asynOp.progress * 100);
		// Turns the sprite rotateSpeed degrees per second, independent of the frame rate.
		circleSprite.localEulerAngles 
			= new Vector3(0, 0, circleSprite.localEulerAngles.z - rotateSpeed * Time.deltaTime);
		progressTXT.text = progress.ToString() + "%";
		GameFuncShow.Instance.FuncShowLogic();
	}
}
