/*
 * Shows the money and gold totals in the shared top bar, refreshed from GameData every frame, and
 * routes its four buttons to the main menu controller. enableControl and disableControl switch
 * only the buttons, never the labels.
 */
using UnityEngine;

//公共栏：金钱、金币与设置
public class UIPublic : MonoBehaviour {
	public static UIPublic instance;

	public UILabel txtMoney;
	public UILabel txtGold;
	public UIButton btGold;
	public UIButton btMoney;
	public UIButton btSetting;
	public UIButton btBack;

	void Awake(){
		instance = this;
		EventDelegate.Add(btGold.onClick, onGold);
		EventDelegate.Add(btMoney.onClick, onMoney);
		EventDelegate.Add(btSetting.onClick, onSetting);
		EventDelegate.Add(btBack.onClick, onBack);
	}

	void OnDestroy(){
		instance = null;
	}

	void Update(){
		txtMoney.text = GameData.currentMoney.ToString();
		txtGold.text = GameData.currentGold.ToString();
	}

	public void disableControl(){
		setControl(false);
	}

	public void enableControl(){
		setControl(true);
	}

	void setControl(bool enable){
		btGold.isEnabled = enable;
		btMoney.isEnabled = enable;
		btSetting.isEnabled = enable;
		btBack.isEnabled = enable;
	}

	public void onGold(){
		MainMenuGameControl.instance.showGold();
	}

	public void onMoney(){
		MainMenuGameControl.instance.showMoney();
	}

	public void onSetting(){
		MainMenuGameControl.instance.showSetting();
	}

	//返回上一级：选车回到生涯或快速开始，其余回到主页
	public void onBack(){
		// Only the three states below have a way back. In any other state the back button does
		// nothing.
		switch(GlobalData.gameState){
			case GameState.SelectMoto:
				MainMenuGameControl.instance.setState(GlobalData.currentRaceType == RaceType.Quick ? GameState.QuickStart : GameState.CareerUI);
				break;
			case GameState.CareerUI:
			case GameState.QuickStart:
				MainMenuGameControl.instance.setState(GameState.HomePage);
				break;
		}
	}
}
