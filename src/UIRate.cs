/*
 * Shows the rate prompt only while GameData records no rating. Rate saves that record before
 * opening the store page, so the prompt never returns; Later just hides it.
 */
using UnityEngine;

/// <summary>
/// The rate prompt (prefab UI/UIRate), shown until the player has rated once.
/// </summary>
public class UIRate : MonoBehaviour {
	public static UIRate instance;
	
	public string storeUrl = "market://details?id=com.example.motorace";
	
	public UIButton btRate;
	public UIButton btLater;
	
	void Awake(){
		instance = this;
		EventDelegate.Add(btRate.onClick, onRate);
		EventDelegate.Add(btLater.onClick, onLater);
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	public void show(){
		if(!GameData.hasRate){
			gameObject.SetActiveRecursively(true);
		}
	}
	
	void hide(){
		gameObject.SetActiveRecursively(false);
	}
	
	public void onRate(){
		GameData.setHasRate(true);
		GameData.saveData();
		Application.OpenURL(storeUrl);
		hide();
	}
	
	public void onLater(){
		hide();
	}
}
