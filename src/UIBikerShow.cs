using UnityEngine;

/// <summary>
/// Shows the six racers before the start, then hides and starts the countdown.
/// </summary>
public class UIBikerShow : MonoBehaviour {
	public static UIBikerShow instance;
	
	// One label per grid slot.
	public UILabel[] lbBikers = new UILabel[GameController.motoNum];
	
	public float showTime = 2.0f;
	
	void Awake(){
		instance = this;
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	public void init(){
		for(int i = 0; i < lbBikers.Length; i ++){
			lbBikers[i].text = SceneLoader.aiInfo[i].name + " - " + SceneLoader.aiInfo[i].country;
		}
		gameObject.SetActiveRecursively(true);
		Invoke("endShow", showTime);
	}
	
	// Nothing else starts the first countdown; it starts as reset starts a retry's.
	void endShow(){
		gameObject.SetActiveRecursively(false);
		GameController.instance.setState(GameState.Play);
		UIPlay.instance.disableControl();
		UIPlay.instance.btAddSpeed.isEnabled = true;
		UIPlay.instance.showStartTime(GameController.instance.startRaceTime);
		GameController.instance.startCountTime();
	}
}
