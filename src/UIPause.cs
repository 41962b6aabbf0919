using UnityEngine;

/// <summary>
/// The pause panel. UIControlInPlay sets instance when it opens the panel and clears it when it
/// closes it, so instance is not null exactly while the pause screen is open.
/// </summary>
public class UIPause : MonoBehaviour {
	public static UIPause instance;
	
	void OnDestroy(){
		if(instance == this){
			instance = null;
		}
	}
	
	// setState(Play) sets timeScale 1 and closes the panel through UIControlInPlay.showUIPlay.
	public void onResume(){
		GameController.instance.setState(GameState.Play);
	}
	
	public void onMenu(){
		UIControlInPlay.instance.onMenu();
	}
}
