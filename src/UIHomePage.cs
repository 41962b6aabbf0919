/*
 * Wires the home page's four buttons to menu actions. Career and quick start switch the menu
 * state, and achievement and sale open popups through MainMenuGameControl. show only triggers the
 * career tutorial hint, and the control methods enable or disable all four buttons together.
 */
using UnityEngine;

//主页：生涯模式、快速开始、成就与促销
public class UIHomePage : MonoBehaviour {
	public static UIHomePage instance;

	public UIButton btCareer;
	public UIButton btQuickStart;
	public UIButton btAchievement;
	//只在促销中且没有购买时显示
	public UIButton btSale;

	void Awake(){
		instance = this;
		EventDelegate.Add(btCareer.onClick, onCareer);
		EventDelegate.Add(btQuickStart.onClick, onQuickStart);
		EventDelegate.Add(btAchievement.onClick, onAchievement);
		EventDelegate.Add(btSale.onClick, onSale);
	}

	void OnDestroy(){
		instance = null;
	}

	void Update(){
		// This is checked every frame, so the button disappears as soon as the sale ends or is
		// bought.
		btSale.gameObject.active = GameData.isOnSale && !GameData.hasBuySale;
	}

	public void show(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onHintCareerMode();
		}
	}

	public void disableControl(){
		setControl(false);
	}

	public void enableControl(){
		setControl(true);
	}

	void setControl(bool enable){
		btCareer.isEnabled = enable;
		btQuickStart.isEnabled = enable;
		btAchievement.isEnabled = enable;
		btSale.isEnabled = enable;
	}

	public void onCareer(){
		// The tutorial hears about the click before the state changes.
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
		MainMenuGameControl.instance.setState(GameState.CareerUI);
	}

	public void onQuickStart(){
		MainMenuGameControl.instance.setState(GameState.QuickStart);
	}

	public void onAchievement(){
		MainMenuGameControl.instance.showAchievement();
	}

	public void onSale(){
		MainMenuGameControl.instance.showSale();
	}
}
