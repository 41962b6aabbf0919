using UnityEngine;

//选车界面：显示当前摩托车，切换已拥有的摩托车并开始比赛
public class UISelectMoto : MonoBehaviour {
	public static UISelectMoto instance;

	public UIButton btStart;
	public UIButton btUpgrade;
	public UIButton btNext;
	public UIButton btBuy;
	public UILabel txtMotoName;
	public UILabel txtMotoLevel;

	void Awake(){
		instance = this;
		EventDelegate.Add(btStart.onClick, onStart);
		EventDelegate.Add(btUpgrade.onClick, onUpgrade);
		EventDelegate.Add(btNext.onClick, onNext);
		EventDelegate.Add(btBuy.onClick, onBuy);
	}

	void OnDestroy(){
		instance = null;
	}

	public void show(){
		refresh();
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onHintStart();
		}
	}

	void refresh(){
		int id = GlobalData.currentPlayerMotoID;
		txtMotoName.text = MotoData.allMoto[id].name;
		txtMotoLevel.text = "Level " + GameData.motoLevel[id];
	}

	public void disableControl(){
		setControl(false);
	}

	public void enableControl(){
		setControl(true);
	}

	void setControl(bool enable){
		btStart.isEnabled = enable;
		btUpgrade.isEnabled = enable;
		btNext.isEnabled = enable;
		btBuy.isEnabled = enable;
	}

	//下一辆已购买的摩托车
	public void onNext(){
		endHint();
		int id = GlobalData.currentPlayerMotoID;
		for(int i = 1; i < GlobalData.playerMotoNum; i++){
			int next = (GlobalData.currentPlayerMotoID + i) % GlobalData.playerMotoNum;
			if(GameData.isMotoBuy[next]){
				id = next;
				break;
			}
		}
		GlobalData.currentPlayerMotoID = id;
		GlobalData.currentColorIndex = GameData.motoColorIndex[id];
		GameData.setCurrentPlayerMotoID(id);
		MotoShowManager.instance.showMoto(id);
		refresh();
	}

	public void onStart(){
		endHint();
		GameData.saveData();
		Loading.loadLevel("Game");
	}

	//没有商店功能，升级与购买按钮只结束提示
	public void onUpgrade(){
		endHint();
	}

	public void onBuy(){
		endHint();
	}

	void endHint(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
	}
}
