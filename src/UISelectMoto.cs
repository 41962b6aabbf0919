/*
 * Runs the bike selection screen. shownID walks through the bikes in a ring, and an owned bike
 * that is reached becomes the current one. Buying and upgrading take money through pay, which
 * opens a pop-up instead when money falls short. An upgrade only records a start time;
 * finishUpgrades, run by refresh every frame, raises the level once the MotoData wait has passed.
 * Every button first ends the current tutorial hint, and show, next and a successful buy ask for a
 * new one.
 */
using UnityEngine;

//选车界面：逐一显示所有摩托车，购买、升级已显示的摩托车并开始比赛
public class UISelectMoto : MonoBehaviour {
	public static UISelectMoto instance;

	public UIButton btStart;
	public UIButton btUpgrade;
	public UIButton btNext;
	public UIButton btBuy;
	public UILabel txtMotoName;
	public UILabel txtMotoLevel;
	public UILabel txtMotoPrice;

	//显示中的摩托车；比赛总用当前的（已拥有的）摩托车
	private int shownID;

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

	void Update(){
		refresh();
	}

	public void show(){
		shownID = GlobalData.currentPlayerMotoID;
		MotoShowManager.instance.showMoto(shownID);
		refresh();
		startHint();
	}

	/// <summary>
	/// finishUpgrades runs first, so a completed upgrade shows its new level in the same frame. The
	/// price text takes the first case that fits: unbought, upgrading, below the top level, then
	/// max.
	/// </summary>
	void refresh(){
		finishUpgrades();
		int id = shownID;
		int level = GameData.motoLevel[id];
		txtMotoName.text = MotoData.allMoto[id].name;
		txtMotoLevel.text = "Level " + level;
		if(!GameData.isMotoBuy[id]){
			txtMotoPrice.text = "Price " + price(id, 1);
		}else if(GameData.isMotoUpgrade[id]){
			long left = upgradeTimeLeft(id);
			// Hours are not wrapped: 3725 s left shows 01:02:05, and 100000 s shows 27:46:40.
			txtMotoPrice.text = string.Format("Upgrading {0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
		}else if(level < GlobalData.motoMaxLevel){
			txtMotoPrice.text = "Upgrade " + price(id, level + 1);
		}else{
			txtMotoPrice.text = "Max level";
		}
	}

	//level 1为摩托车价格，level n为升到n级的价格
	static int price(int motoID, int level){
		return (int)MotoData.getCurrentMotoValue(motoID, 3, level);
	}

	static long upgradeTimeLeft(int motoID){
		// The wait is the one for the next level, because motoLevel rises only when the upgrade
		// finishes.
		long wait = (long)MotoData.getCurrentMotoValue(motoID, 4, GameData.motoLevel[motoID] + 1);
		return Timer.instance.GetTimeLeft(wait, GameData.startUpgradeTime[motoID]);
	}

	//等待结束的升级：等级加一
	public static void finishUpgrades(){
		// Checks every bike, not only the shown one, and saves after each finished upgrade.
		for(int i = 0; i < GlobalData.playerMotoNum; i++){
			if(GameData.isMotoUpgrade[i] && upgradeTimeLeft(i) <= 0){
				GameData.setMotoLevel(i, GameData.motoLevel[i] + 1);
				GameData.setIsMotoUpgrade(i, false);
				GameData.saveData();
			}
		}
	}

	bool canUpgrade(int id){
		return GameData.isMotoBuy[id] && !GameData.isMotoUpgrade[id] && GameData.motoLevel[id] < GlobalData.motoMaxLevel;
	}

	//每个提示只出现一次，同一时间只有一个
	void startHint(){
		TurtorialManager t = TurtorialManager.instance;
		// No new hint starts while one is running. onHintStart may itself start one, and then the
		// checks below are skipped.
		if(t == null || t.isInTurtorial){
			return;
		}
		t.onHintStart();
		if(t.isInTurtorial){
			return;
		}
		int next = (shownID + 1) % GlobalData.playerMotoNum;
		// Hint priority: with one bike owned and the shown one bought, point to the next bike if
		// money covers its price. With one bike owned and the shown one not bought, hint buying
		// it. Otherwise hint upgrading when the next level is affordable.
		if(GameData.hasMotoNum == 1 && GameData.isMotoBuy[shownID] && GameData.currentMoney >= price(next, 1)){
			t.onHintNextMoto();
		}else if(GameData.hasMotoNum == 1 && !GameData.isMotoBuy[shownID]){
			t.onHintBuySecondMoto();
		}else if(canUpgrade(shownID) && GameData.currentMoney >= price(shownID, GameData.motoLevel[shownID] + 1)){
			t.onHintUpgrade();
		}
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

	//下一辆摩托车；已拥有的成为当前摩托车
	public void onNext(){
		endHint();
		// The modulo wraps the ring: with playerMotoNum 5, ID 4 goes to 0.
		shownID = (shownID + 1) % GlobalData.playerMotoNum;
		if(GameData.isMotoBuy[shownID]){
			setCurrent(shownID);
		}
		MotoShowManager.instance.showMoto(shownID);
		startHint();
	}

	void setCurrent(int id){
		GlobalData.currentPlayerMotoID = id;
		GlobalData.currentColorIndex = GameData.motoColorIndex[id];
		GameData.setCurrentPlayerMotoID(id);
	}

	public void onStart(){
		endHint();
		GameData.saveData();
		Loading.loadLevel("Game");
	}

	public void onUpgrade(){
		endHint();
		int id = shownID;
		// canUpgrade is checked before pay, and && stops there, so no money is taken when an
		// upgrade is not allowed.
		if(canUpgrade(id) && pay(price(id, GameData.motoLevel[id] + 1))){
			GameData.setIsMotoUpgrade(id, true);
			// Only the start time is stored here; the level stays as it is until finishUpgrades
			// sees the wait over.
			GameData.setStartUpgradeTime(id, Timer.instance.StartCountTime());
			GameData.setUpgradeNum(GameData.upgradeNum + 1);
			GameData.saveData();
		}
	}

	public void onBuy(){
		endHint();
		int id = shownID;
		// A bought bike becomes current and raises hasMotoNum. startHint runs again because the
		// one-bike hints no longer apply.
		if(!GameData.isMotoBuy[id] && pay(price(id, 1))){
			GameData.setIsMotoBuy(id, true);
			GameData.setHasMotoNum(GameData.hasMotoNum + 1);
			setCurrent(id);
			GameData.saveData();
			startHint();
		}
	}

	//钱不够则弹窗提示
	bool pay(int money){
		// Exact money is enough: 500 against a price of 500 pays and leaves 0.
		if(GameData.currentMoney < money){
			MainMenuGameControl.instance.showPopWindow();
			return false;
		}
		GameData.setMoney(GameData.currentMoney - money);
		return true;
	}

	void endHint(){
		if(TurtorialManager.instance != null){
			TurtorialManager.instance.onButtonClick();
		}
	}
}
