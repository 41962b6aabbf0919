/*
 * Runs one-time tutorial overlays that point the player at a single button. An onHint method calls
 * startTurtorial, which skips any type already marked in GameData.hasPassTutorial.
 * onTurtorialEnter disables the screen's controls, shows the background, places and sizes the
 * highlight over the target button, and lifts that button's widgets 16 depth levels. endTurtorial,
 * reached from onButtonClick or the delayed coroutine, runs onTurtorialExit, which saves the pass,
 * hides the overlay, lowers the button and re-enables controls. isInTurtorial, currentTurtorial
 * and currentBt carry state from enter to exit.
 */
using UnityEngine;
using System.Collections;

public class TurtorialManager : MonoBehaviour {
	static string highLightShareAnim = "highLightShare"; 
	
	/// <summary>
	/// The arrays below are indexed by (int)currentTurtorial, so a type value of 8 or more falls
	/// outside their default length.
	/// </summary>
	public const int TurtorialCount = 8;
	
	public UISprite ojHighLight;
	public GameObject background;
	
	public GameObject txtTouchToContinue;
	private bool hasTouch = false;
	[HideInInspector]
	public bool isInTurtorial;
	[HideInInspector]
	public TurtorialType currentTurtorial = TurtorialType.Null;
	/// <summary>
	/// Per-type x and y offset from the button's world position, multiplied by the UI root scale
	/// before use; z is ignored.
	/// </summary>
	public Vector3[] highLightPosOffsetToBt = new Vector3[TurtorialCount];
	public Vector2[] highLightSize = new Vector2[TurtorialCount];
	public Vector3 descriptionUpPos;
	public Vector3 descriptionMiddlePos;
	public Vector3 descriptionDownPos;
	public Vector3 descriptionRightPos;
	public Vector3 descriptionLeftPos;

	public static TurtorialManager instance;
	
	/// <summary>
	/// Button whose depths were raised on enter, so exit lowers the same one; setBtNormal ignores
	/// it when null.
	/// </summary>
	private UIButton currentBt;
	
	// Use this for initialization
	void Awake () {
		instance = this;
		currentTurtorial = TurtorialType.Null;
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so while HintAddSpeed or HintBrake hold Time.timeScale at
	/// 0 this wait does not advance.
	/// </summary>
	IEnumerator delayEndTurtorial(float time){
		yield return new WaitForSeconds(time);
		endTurtorial();
		hasTouch = false;
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	void endTurtorial(){	
		if(isInTurtorial){
			onTurtorialExit(currentTurtorial);
			hasTouch = false;
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	#region 可触发的教学
	public void onButtonClick(){
		endTurtorial();
	}
	void OnDestroy(){
		instance = null;
	}
	public void onHintAddSpeed(){
		startTurtorial(TurtorialType.HintAddSpeed);
	}
	public void onHintBrake(){
		startTurtorial(TurtorialType.HintBrake);
	}
	public void onHintBuySecondMoto(){
		startTurtorial(TurtorialType.HintBuySecondMoto);
	}
	public void onHintCareerMode(){
		startTurtorial(TurtorialType.StartCareer);
	}
	public void onHintFirstCity(){
		startTurtorial(TurtorialType.FirstCity);
	}
	public void onHintNextMoto(){
		startTurtorial(TurtorialType.HintNextMoto);
	}
	public void onHintStart(){
		startTurtorial(TurtorialType.HintStart);
	}
	public void onHintUpgrade(){
		startTurtorial(TurtorialType.HintUpgrade);
	}
	#endregion
	
	void onTurtorialEnter(TurtorialType type){
		isInTurtorial = true;
		// Must be set before sethighLight2Button, which indexes highLightPosOffsetToBt and
		// highLightSize by this value.
		currentTurtorial = type;
		background.SetActiveRecursively(true);
		
		currentBt = null;
		
		switch(type){
		case TurtorialType.StartCareer:
			if(UIHomePage.instance != null){
				UIHomePage.instance.disableControl();
			}
			currentBt = UIHomePage.instance.btCareer;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim);
			// sethighLight2Button switched the highlight on; for this type and FirstCity it is
			// switched off again, leaving the background and the raised button visible.
			ojHighLight.gameObject.SetActiveRecursively(false);
			break;
			
		case TurtorialType.FirstCity:
			if(UIPublic.instance != null){
				UIPublic.instance.disableControl();
			}
			if(UICareerMode.instance != null){
				UICareerMode.instance.disableControl();
			}
			currentBt = UICareerMode.instance.btSelectTrack[0];
			sethighLight2Button(currentBt);
			UIButton nextBtn =UICareerMode.instance.NextBtn.GetComponent<UIButton>();
			// Raises a second button; currentBt holds only the first one, so the exit lowers this
			// one by itself.
			sethighLight2Button(nextBtn);
			playAnimation(ojHighLight.animation,highLightShareAnim);
			ojHighLight.gameObject.SetActiveRecursively(false);
			break;
			
		case TurtorialType.HintStart:
			if(UIPublic.instance != null){
				UIPublic.instance.disableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.disableControl();
			}
			currentBt = UISelectMoto.instance.btStart;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim);
			break;
			
		case TurtorialType.HintAddSpeed:
			// Freezes scaled time for the in-race hints, so the highlight animation runs through
			// PlayAnimationWhenPause (the true flag) instead of Animation.Play; exit sets the
			// scale back to 1.
			Time.timeScale = 0.0f;
			if(UIPlay.instance != null){
				UIPlay.instance.disableControl();
			}
			currentBt = UIPlay.instance.btAddSpeed;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim,true);
			break;
		case TurtorialType.HintUpgrade:
			if(UIPublic.instance != null){
				UIPublic.instance.disableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.disableControl();
			}
			currentBt = UISelectMoto.instance.btUpgrade;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim);
			break;
		case TurtorialType.HintNextMoto:
			if(UIPublic.instance != null){
				UIPublic.instance.disableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.disableControl();
			}
			currentBt = UISelectMoto.instance.btNext;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim);
			break;
		case TurtorialType.HintBuySecondMoto:
			if(UIPublic.instance != null){
				UIPublic.instance.disableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.disableControl();
			}
			currentBt = UISelectMoto.instance.btBuy;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim);
			break;
		case TurtorialType.HintBrake:
			Time.timeScale = 0.0f;
			if(UIPlay.instance != null){
				UIPlay.instance.disableControl();
			}
			currentBt = UIPlay.instance.btReduceSpeed;
			sethighLight2Button(currentBt);
			playAnimation(ojHighLight.animation,highLightShareAnim,true);
			break;
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	void onTurtorialExit(TurtorialType type){
		isInTurtorial = false;
		// The pass is stored in the array, passed to setHasPassTutorial and then saved, so
		// startTurtorial skips this type from now on.
		GameData.hasPassTutorial[(int)type] = true;
		GameData.setHasPassTutorial((int)type,true);
		GameData.saveData();
		
		
		ojHighLight.animation.Stop();
		ojHighLight.gameObject.active = false;
		background.SetActiveRecursively(false);
		txtTouchToContinue.gameObject.active = false;
		
		// Undoes the +16 from enter on the main button.
		setBtNormal(currentBt);
		
		switch(type){
		case TurtorialType.StartCareer:
			if(UIHomePage.instance != null){
				UIHomePage.instance.enableControl();
			}
			break;
		case TurtorialType.FirstCity:
			if(UIPublic.instance != null){
				UIPublic.instance.enableControl();
			}
			if(UICareerMode.instance != null){
				UICareerMode.instance.enableControl();
				setBtNormal(UICareerMode.instance.NextBtn.GetComponent<UIButton>());
			}
			break;
		case TurtorialType.HintStart:
			if(UIPublic.instance != null){
				UIPublic.instance.enableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.enableControl();
			}
			break;
		case TurtorialType.HintAddSpeed:
			Time.timeScale = 1.0f;
			if(UIPlay.instance != null){
				UIPlay.instance.enableControl();
			}
			// Passes true so the stop goes through PlayAnimationWhenPause, matching how enter
			// started the animation.
			stopAnimation(ojHighLight.animation,highLightShareAnim,true);
			break;
		case TurtorialType.HintUpgrade:
			if(UIPublic.instance != null){
				UIPublic.instance.enableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.enableControl();
			}
			break;
		case TurtorialType.HintNextMoto:
			if(UIPublic.instance != null){
				UIPublic.instance.enableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.enableControl();
			}
			break;
		case TurtorialType.HintBuySecondMoto:
			if(UIPublic.instance != null){
				UIPublic.instance.enableControl();
			}
			if(UISelectMoto.instance != null){
				UISelectMoto.instance.enableControl();
			}
			break;
		case TurtorialType.HintBrake:
			Time.timeScale = 1.0f;
			if(UIPlay.instance != null){
				UIPlay.instance.enableControl();
			}
			stopAnimation(ojHighLight.animation,highLightShareAnim,true);
			break;
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	public void playAnimation(Animation anim, string name){
		playAnimation(anim,name,false);
	}
	/// <summary>
	/// With isPauseGame set, the AnimationState goes to PlayAnimationWhenPause, since
	/// Animation.Play advances with scaled time and would not move at timeScale 0.
	/// </summary>
	void playAnimation(Animation anim, string name,bool isPauseGame){
		if(!isPauseGame){
			anim.Play(name);
		}else{
			PlayAnimationWhenPause.instance.playAnimation(anim[name]);
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	/// <summary>
	/// Must mirror the +16 in sethighLight2Button: a label at depth 3 goes to 19 on enter and back
	/// to 3 here. GetComponentsInChildren skips inactive children by default, so widgets toggled in
	/// between would drift.
	/// </summary>
	void setBtNormal(UIButton bt){
		if(bt != null){
			UISprite[] sprites = bt.GetComponentsInChildren<UISprite>();
			UITexture[] textures = bt.GetComponentsInChildren<UITexture>();
			UILabel[] labels = bt.GetComponentsInChildren<UILabel>();
			
			foreach(UISprite sprite in sprites){
				sprite.depth -=16;
			}
			
			foreach(UITexture texture in textures){
				texture.depth -=16;
			}
			
			foreach(UILabel label in labels){
				label.depth -=16;
			}
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	void sethighLight2Button(UIButton bt){
		if(bt != null){
			// Offsets are scaled by the menu root, else the in-game root, else 1; for example,
			// offset (40, -20) with root scale 0.0025 adds (0.1, -0.05) to the button's position.
			Vector2 scaleApply = Vector2.one;
			if(MainMenuGameControl.instance != null)
				scaleApply = new Vector2(MainMenuGameControl.instance.thisRoot.transform.localScale.x,MainMenuGameControl.instance.thisRoot.transform.localScale.y);
			else if(GameController.instance != null)
				scaleApply = new Vector2(GameController.instance.thisRoot.transform.localScale.x,GameController.instance.thisRoot.transform.localScale.y);
			
			// Set after the screen's disableControl call in every case, so this button ends
			// enabled whatever that call did to it.
			bt.isEnabled = true;
			ojHighLight.gameObject.SetActiveRecursively(true);
			ojHighLight.transform.position = bt.transform.position + new Vector3(highLightPosOffsetToBt[(int)currentTurtorial].x*scaleApply.x,highLightPosOffsetToBt[(int)currentTurtorial].y*scaleApply.y,0);
			// The size entries are floats cast to int, which truncates: 120.7 becomes 120.
			ojHighLight.width = (int)highLightSize[(int)currentTurtorial].x;
			ojHighLight.height = (int)highLightSize[(int)currentTurtorial].y;
			
				
			UISprite[] sprites = bt.GetComponentsInChildren<UISprite>();
			UITexture[] textures = bt.GetComponentsInChildren<UITexture>();
			UILabel[] labels = bt.GetComponentsInChildren<UILabel>();
			
			foreach(UISprite sprite in sprites){
				sprite.depth +=16;
			}
			
			foreach(UITexture texture in textures){
				texture.depth +=16;
			}
			
			foreach(UILabel label in labels){
				label.depth +=16;
			}
			
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
	
	void startTurtorial(TurtorialType type){
		// Types already marked as passed never open again.
		if(!GameData.hasPassTutorial[(int)type]){
			onTurtorialEnter(type);
		}	
	}
	
	public void stopAnimation(Animation anim, string name){
		stopAnimation(anim,name,false);
	}
	void stopAnimation(Animation anim, string name,bool isPauseGame){
		if(!isPauseGame){
			anim.Stop(name);
		}else{
			PlayAnimationWhenPause.instance.stopAnimation(anim[name]);
		}
		GameFuncShow.Instance.FuncShowLogic();
	}
}
