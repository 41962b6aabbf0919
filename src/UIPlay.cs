/*
 * Updates the race HUD and turns touch or tilt into the static steering value. Each frame Update
 * sets directionRatio from the held buttons, or from the tilt ratio when gravity control is on,
 * then redraws rank, speed, laps and the clock from GameController. init resets the flags and
 * labels for the current play method and locks the controls; enableControl unlocks them. The out
 * and added-time notices hide themselves on Invoke timers that each new notice restarts. The
 * tutorial's brake hint is sent at most once between calls to init.
 */
using UnityEngine;

/// <summary>
/// The race screen: countdown, laps, rank, speed, time left, hints and the race buttons. A held
/// button's press sets the matching is… flag; held buttons count only while controlEnabled.
/// </summary>
public class UIPlay : MonoBehaviour {
	public static UIPlay instance;
	
	// Steering, -1 full left .. 1 full right, read by the bikes and the camera lean.
	public static float directionRatio;
	
	public UIButton btAddSpeed;
	public UIButton btReduceSpeed;
	public UIButton btLeft;
	public UIButton btRight;
	public UIButton btPause;
	public UIButton btLookBack;
	
	public UILabel lbStartTime;
	public UILabel lbLaps;
	public UILabel lbRank;
	public UILabel lbSpeed;
	public UILabel lbTimeLeft;
	public UILabel lbOutFlag;
	public UILabel lbAddTime;
	public GameObject blackScreen;
	
	[HideInInspector]
	public bool isAddSpeed, isReduceSpeed, isTurnLeft, isTurnRight;
	[HideInInspector]
	public bool controlEnabled;
	
	private bool hasHintBrake;
	
	/// <summary>
	/// The press handlers run on both press and release, so each flag follows the finger down and
	/// up. Look-back writes straight into GameController instead of a flag on this class.
	/// </summary>
	void Awake(){
		instance = this;
		UIEventListener.Get(btAddSpeed.gameObject).onPress = delegate(GameObject go, bool pressed){ isAddSpeed = pressed; };
		UIEventListener.Get(btReduceSpeed.gameObject).onPress = delegate(GameObject go, bool pressed){ isReduceSpeed = pressed; };
		UIEventListener.Get(btLeft.gameObject).onPress = delegate(GameObject go, bool pressed){ isTurnLeft = pressed; };
		UIEventListener.Get(btRight.gameObject).onPress = delegate(GameObject go, bool pressed){ isTurnRight = pressed; };
		UIEventListener.Get(btLookBack.gameObject).onPress = delegate(GameObject go, bool pressed){ GameController.instance.isSwitchVision = pressed; };
	}
	
	/// <summary>
	/// directionRatio is static and outlives this object, so it is zeroed here and no reader keeps
	/// the last turn.
	/// </summary>
	void OnDestroy(){
		instance = null;
		directionRatio = 0;
	}
	
	public void init(){
		hasHintBrake = false;
		// A finger lifted while the screen was hidden never reached its button.
		isAddSpeed = isReduceSpeed = isTurnLeft = isTurnRight = false;
		hideStartTime();
		lbOutFlag.gameObject.active = false;
		lbAddTime.gameObject.active = false;
		// Knock-outs have no laps, normal races no clock.
		lbLaps.gameObject.active = GlobalData.currentPlayMethod != PlayMethod.KnockOut;
		lbTimeLeft.gameObject.active = GlobalData.currentPlayMethod != PlayMethod.Normal;
		showLaps();
		setToNormalScreen();
		disableControl();
	}
	
	public void showStartTime(int n){
		lbStartTime.text = n.ToString();
		lbStartTime.gameObject.active = true;
	}
	
	public void hideStartTime(){
		lbStartTime.gameObject.active = false;
	}
	
	public void enableControl(){
		setControl(true);
	}
	
	public void disableControl(){
		setControl(false);
	}
	
	/// <summary>
	/// controlEnabled gates steering in Update, while isEnabled sets the buttons' state. btLookBack
	/// is not touched here.
	/// </summary>
	void setControl(bool enable){
		controlEnabled = enable;
		btAddSpeed.isEnabled = enable;
		btReduceSpeed.isEnabled = enable;
		btLeft.isEnabled = enable;
		btRight.isEnabled = enable;
		btPause.isEnabled = enable;
	}
	
	public void showOutFlag(string name){
		lbOutFlag.text = name + " out!";
		lbOutFlag.gameObject.active = true;
		// Cancelling first means a second knock-out within 2 s gets a full 2 s of display. Without
		// it, the first timer would hide the second notice early.
		CancelInvoke("hideOutFlag");
		Invoke("hideOutFlag", 2.0f);
	}
	
	void hideOutFlag(){
		lbOutFlag.gameObject.active = false;
	}
	
	public void showLaps(){
		MotorController player = GameController.instance.playerMoto;
		if(player == null){
			return;
		}
		// Min holds the shown lap at the race total after the finish: with 3 laps and
		// hasPassedLaps 3, the label reads 3/3, not 4/3.
		int lap = Mathf.Min(player.hasPassedLaps + 1, GlobalData.laps);
		lbLaps.text = lap + "/" + GlobalData.laps;
	}
	
	public void showAddTimeHint(float seconds){
		// With seconds 5 the label reads "+5.0 s".
		lbAddTime.text = "+" + seconds.ToString("0.0") + " s";
		lbAddTime.gameObject.active = true;
		// The 1.5 s timer restarts on every hint, as for the out flag.
		CancelInvoke("hideAddTimeHint");
		Invoke("hideAddTimeHint", 1.5f);
	}
	
	void hideAddTimeHint(){
		lbAddTime.gameObject.active = false;
	}
	
	public void setToBlackScreen(){
		blackScreen.SetActiveRecursively(true);
	}
	
	public void setToNormalScreen(){
		blackScreen.SetActiveRecursively(false);
	}
	
	public void onAddSpeedClick(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
	}
	
	public void onReduceSpeedClick(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
	}
	
	public void onPause(){
		GameController.instance.setState(GameState.Pause);
	}
	
	void Update(){
		// While locked, steering is forced to 0, so neither tilt nor held buttons move the bike.
		if(!controlEnabled){
			directionRatio = 0;
		}else if(GlobalData.isGravityControl && GravityControl.instance != null){
			// Tilt is used only when a GravityControl exists; otherwise the buttons below steer
			// even with gravity control chosen.
			directionRatio = GravityControl.instance.inputRatio;
		}else{
			// Holding both buttons cancels out: -1 + 1 gives 0.
			directionRatio = (isTurnLeft ? -1 : 0) + (isTurnRight ? 1 : 0);
		}
		
		GameController gc = GameController.instance;
		// Steering above is still set when there is no player bike; only the HUD refresh is
		// skipped.
		if(gc == null || gc.playerMoto == null){
			return;
		}
		MotorController player = gc.playerMoto;
		
		int rank = gc.getMotoRank(gc.playerLoadID);
		// Ranks start at 1 and rankString is read from 0, so rank 1 reads rankString[0]. A rank of
		// 0 or less keeps the previous text.
		if(rank > 0){
			lbRank.text = GlobalData.rankString[rank - 1];
		}
		// The cast truncates, so a speed of 59.9 shows as 59.
		lbSpeed.text = ((int)player.speed).ToString();
		showLaps();
		
		if(GlobalData.currentPlayMethod == PlayMethod.TimeTrail){
			lbTimeLeft.text = gc.timeTrailTimeLeft.ToString("0.0");
		}else if(GlobalData.currentPlayMethod == PlayMethod.KnockOut){
			// Max keeps an overrun knock-out clock at 0.0 instead of showing a negative time.
			lbTimeLeft.text = Mathf.Max(0, gc.knockOutLeftTime).ToString("0.0");
		}
		
		// hasHintBrake is cleared only in init, so this fires once per race setup, the first frame
		// speed detection sees the player above 1.
		if(!hasHintBrake && gc.isDetectSpeed && player.speed > 1 && TurtorialManager.instance != null){
			hasHintBrake = true;
			TurtorialManager.instance.onHintBrake();
		}
	}
}
