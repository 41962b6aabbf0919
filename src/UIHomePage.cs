using UnityEngine;

//主页：生涯模式与快速开始
public class UIHomePage : MonoBehaviour {
	public static UIHomePage instance;

	public UIButton btCareer;
	public UIButton btQuickStart;

	void Awake(){
		instance = this;
		EventDelegate.Add(btCareer.onClick, onCareer);
		EventDelegate.Add(btQuickStart.onClick, onQuickStart);
	}

	void OnDestroy(){
		instance = null;
	}

	public void show(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onHintCareerMode();
		}
	}

	public void disableControl(){
		btCareer.isEnabled = false;
		btQuickStart.isEnabled = false;
	}

	public void enableControl(){
		btCareer.isEnabled = true;
		btQuickStart.isEnabled = true;
	}

	public void onCareer(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
		MainMenuGameControl.instance.setState(GameState.CareerUI);
	}

	public void onQuickStart(){
		MainMenuGameControl.instance.setState(GameState.QuickStart);
	}
}
