/*
 * Mirrors bike positions onto the minimap. init derives a scale k and an offset b from two
 * reference pairs; each frame while GameController.loadAI is set, setPointPos maps every bike's
 * position through k * p + b, keeps the marker's own height and hides the markers of knocked-out
 * bikes.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {
	public static MiniMap instance;
	//匹配地图放缩的放缩尺度
	private float k;
	//匹配地图转移的偏移量
	private Vector3 b;
	//小地图与场景地图上用于计算映射的参考点
	public Transform miniMapPoint1;
	public Transform miniMapPoint2;
	
	public Transform mapPoint1;
	public Transform mapPoint2;
	//当下的miniPoint，用来判断是否被淘汰
	private Transform[] miniPoint;
	//摩托车Transform数组
	private Transform[] moto;
	//临时赋值变量
	private float tempy;

	void Awake() {
		instance = this;
	}
	
	public void init(){
		//有时需要把玩家摩托车的miniPoint在ai前面，这时予以判断
		for(int i=0; i<GameController.instance.miniPoint.Length; i++){
			// The first non-AI slot swaps with slot 0, and then the loop ends.
			if(!TrackData.allTrack[GameController.instance.trackID].isAI[i]){
				Transform _tempTransform = GameController.instance.miniPoint[i];
				GameController.instance.miniPoint[i] = GameController.instance.miniPoint[0];
				GameController.instance.miniPoint[0] = _tempTransform;
				break;
			}
		}
		//调换miniPoint的位置，把玩家miniPoint放在第一个
		
		miniPoint = GameController.instance.miniPoint;
		this.moto = new Transform[GameController.motoNum];
		//获取AI车辆的position
		for(int i=0; i<GameController.motoNum; i++){
			// Marker i follows SceneLoader.aiMoto[i], so both lists must share one order, and
			// miniPoint must not be longer than motoNum.
			this.moto[i] = SceneLoader.aiMoto[i].transform;
			miniPoint[i].gameObject.SetActiveRecursively(true);
		}

		//转换矩阵
		float _distMap = Vector3.Distance(mapPoint1.position, mapPoint2.position);
		float _distMiniMap = Vector3.Distance(miniMapPoint1.position, miniMapPoint2.position);
		// Uniform scale with no rotation: map points 200 apart and minimap points 2 apart give k =
		// 0.01, and b then sends mapPoint1 onto miniMapPoint1.
		k = _distMiniMap/_distMap;
		b = miniMapPoint1.position - k * mapPoint1.position;
		b = new Vector3(b.x, 0, b.z);
		setPointPos();
		GameFuncShow.Instance.FuncShowLogic();
	}

	void OnDestroy(){
		instance = null;
	}

	//重置minimap
	public void reset(){
		setPointPos();
		for(int i=0; i<GameController.motoNum; i++){
			miniPoint[i].gameObject.SetActiveRecursively(true);
		}

		GameFuncShow.Instance.FuncShowLogic();
	}
	//设置minimap上points位置
	private void setPointPos(){
		for(int i=0; i<miniPoint.Length; i++){
			if(GameController.instance.hasKnockOut[i]){
				if(miniPoint[i].gameObject.active){
					miniPoint[i].gameObject.SetActiveRecursively(false);
				}
			}else{
				tempy = miniPoint[i].position.y;
				//设置miniPoint位置
				miniPoint[i].position = k * moto[i].position + b;
				miniPoint[i].position = new Vector3(miniPoint[i].position.x, tempy, miniPoint[i].position.z);
			}
		}
		GameFuncShow.Instance.GameShowUpdate();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.instance.loadAI){
			setPointPos();
		}
	}
}
