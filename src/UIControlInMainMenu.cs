/*
 * Owns every main-menu panel. Start hides them all, each show method for the four main screens
 * activates one and hides the others, and the popups open and close on their own. Button callbacks
 * are wired once in Awake. Several handlers change GameData and then call saveData, while the
 * setting toggles leave saving to hideSetting. While a sale runs, Update refreshes its countdown
 * each frame and ends the sale once the time is up.
 */
using UnityEngine;

//主菜单界面控制：四个主界面同一时间只显示一个，其余为弹窗
public class UIControlInMainMenu : MonoBehaviour {
	public static UIControlInMainMenu instance;

	/// <summary>
	/// Update closes the matching popup on any frame its flag is false, so a popup opened by its
	/// show method stays up only while its flag is true.
	/// </summary>
	public bool isShowGold = false;
	public bool isShowMoney = false;
	public bool isShowPopWindow = false;
	public bool isShowAchievement = false;

	//主界面
	public GameObject homePagePanel;
	public GameObject careerPanel;
	public GameObject selectTrackPanel;
	public GameObject selectMotoPanel;
	//弹窗
	public GameObject achievementPanel;
	public GameObject createNamePanel;
	public GameObject dailyBonusPanel;
	public GameObject goldPanel;
	public GameObject moneyPanel;
	public GameObject popWindowPanel;
	public GameObject salePanel;
	public GameObject settingPanel;

	public UIInput nameInput;
	public UIButton btNameOK;
	public UILabel txtDailyBonus;
	public UIButton btDailyBonusOK;
	public UILabel txtSaleTime;
	public UIButton btSaleClose;
	public UILabel txtSetting;
	public UIButton btSound, btMusic, btGravity, btSettingClose;
	//可选的关闭按钮
	public UIButton btGoldClose, btMoneyClose, btAchievementClose, btPopWindowClose;
	//成就列表：每个成就一行与领取按钮
	public UILabel[] txtAchievements;
	public UIButton[] btTakeAchievements;

	const long saleTime = 24 * 60 * 60;		//促销时长一天

	void Awake(){
		instance = this;
		wire(btNameOK, onCreateName);
		wire(btDailyBonusOK, hideDailyBonus);
		wire(btSaleClose, hideSale);
		wire(btSound, onSound);
		wire(btMusic, onMusic);
		wire(btGravity, onGravity);
		wire(btSettingClose, hideSetting);
		wire(btGoldClose, hideGold);
		wire(btMoneyClose, hideMoney);
		wire(btAchievementClose, hideAchievement);
		wire(btPopWindowClose, hidePopWindow);
		for(int i = 0; i < btTakeAchievements.Length; i++){
			// This is a per-button copy of the index; capturing i itself would give every closure
			// the loop's final value.
			int id = i;
			EventDelegate.Add(btTakeAchievements[i].onClick, delegate(){ onTakeAchievement(id); });
		}
	}

	void wire(UIButton bt, EventDelegate.Callback call){
		// A null button is skipped instead of throwing, so the optional close buttons may stay
		// unassigned.
		if(bt != null){
			EventDelegate.Add(bt.onClick, call);
		}
	}

	//所有界面的脚本Awake之后再隐藏，init之前只显示标题
	void Start(){
		GameObject[] panels = {homePagePanel, careerPanel, selectTrackPanel, selectMotoPanel, achievementPanel,
			createNamePanel, dailyBonusPanel, goldPanel, moneyPanel, popWindowPanel, salePanel, settingPanel};
		foreach(GameObject panel in panels){
			panel.SetActiveRecursively(false);
		}
	}

	void OnDestroy(){
		instance = null;
	}

	void Update(){
		// This runs even while the sale panel is hidden, so the sale still ends and is saved when
		// its time runs out.
		if(GameData.isOnSale){
			refreshSale();
		}
		hideCleared(goldPanel, isShowGold);
		hideCleared(moneyPanel, isShowMoney);
		hideCleared(popWindowPanel, isShowPopWindow);
		hideCleared(achievementPanel, isShowAchievement);
	}

	//切换界面时setState清除了标记的弹窗随之关闭
	void hideCleared(GameObject panel, bool isShow){
		if(!isShow && panel.active){
			panel.SetActiveRecursively(false);
		}
	}

	//显示一个主界面，隐藏另外三个；选车界面摄像机移到中间
	void showMainPanel(GameObject panel){
		homePagePanel.SetActiveRecursively(panel == homePagePanel);
		careerPanel.SetActiveRecursively(panel == careerPanel);
		selectTrackPanel.SetActiveRecursively(panel == selectTrackPanel);
		selectMotoPanel.SetActiveRecursively(panel == selectMotoPanel);
		// The two flags are always opposite; only the bike-select screen sets motoToCenter.
		MainMenuGameControl.instance.motoToCenter = panel == selectMotoPanel;
		MainMenuGameControl.instance.motoToLeft = panel != selectMotoPanel;
	}

	public void showHomePage(){
		showMainPanel(homePagePanel);
		UIHomePage.instance.show();
	}

	public void showSecondary(){
		showMainPanel(careerPanel);
		UICareerMode.instance.show();
	}

	public void showSelectTrack(){
		showMainPanel(selectTrackPanel);
		UISelectTrack.instance.show();
	}

	public void showSelectMoto(){
		showMainPanel(selectMotoPanel);
		UISelectMoto.instance.show();
	}

	public void showAchievement(){
		achievementPanel.SetActiveRecursively(true);
		refreshAchievement();
	}

	//每个成就的计数与下一目标，可领取时显示领取按钮（可领取的一级按当前计数重算）
	void refreshAchievement(){
		AchievementData.getAchievementData();
		for(int i = 0; i < AchievementData.achievementNum; i++){
			int next = GameData.nextAchievementGetIndex[i];
			int[] targets = AchievementData.targets[i];
			// The text is the name, the count and "/next target", or " done" once next has passed
			// the last target. For example, targets {10,50} with next 2 reads done.
			txtAchievements[i].text = AchievementData.names[i] + " " + AchievementData.getCount(i) + (next < targets.Length ? "/" + targets[next] : " done");
			// The take button shows once the claimable index has reached next: with next 1, a
			// claimable index of 1 shows it and 0 hides it.
			btTakeAchievements[i].gameObject.SetActiveRecursively(GameData.canGetAchievementIndex[i] >= next);
		}
	}

	//领取下一级的奖励
	public void onTakeAchievement(int id){
		// rung is the tier being claimed. It pays that tier's reward, moves the index up one and
		// redraws the list before saving; rung 0 pays rewards[id][0] and sets the index to 1.
		int rung = GameData.nextAchievementGetIndex[id];
		GameData.setMoney(GameData.currentMoney + AchievementData.rewards[id][rung]);
		GameData.setNextAchievementGetIndex(id, rung + 1);
		refreshAchievement();
		GameData.saveData();
	}

	public void hideAchievement(){
		isShowAchievement = false;
		achievementPanel.SetActiveRecursively(false);
	}

	public void showCreateName(){
		// The field is filled with the stored name before the panel opens.
		nameInput.value = GameData.playerName;
		createNamePanel.SetActiveRecursively(true);
	}

	//保存输入的名字
	public void onCreateName(){
		GameData.setPlayerName(nameInput.value);
		GameData.setHasCreateName(true);
		GameData.saveData();
		createNamePanel.SetActiveRecursively(false);
	}

	public void showDailyBonus(){
		int day = DailyTimeManger.Instance.getDailyBonusDay();
		// The day index is zero-based, so day 0 reads "Day 1".
		txtDailyBonus.text = "Day " + (day + 1) + ": " + DailyTimeManger.Instance.getDailyBonusMoney(day);
		dailyBonusPanel.SetActiveRecursively(true);
	}

	//关闭时领取当天奖励
	public void hideDailyBonus(){
		// Closing the panel is the claim; the hasGetDailyBonus flag makes a second close pay
		// nothing.
		if(!GameData.hasGetDailyBonus){
			int day = DailyTimeManger.Instance.getDailyBonusDay();
			GameData.setMoney(GameData.currentMoney + DailyTimeManger.Instance.getDailyBonusMoney(day));
			GameData.setHasGetDailyBonus(true);
			GameData.saveData();
		}
		dailyBonusPanel.SetActiveRecursively(false);
	}

	public void showGold(){
		goldPanel.SetActiveRecursively(true);
	}

	public void hideGold(){
		isShowGold = false;
		goldPanel.SetActiveRecursively(false);
	}

	public void showMoney(){
		moneyPanel.SetActiveRecursively(true);
	}

	public void hideMoney(){
		isShowMoney = false;
		moneyPanel.SetActiveRecursively(false);
	}

	public void showPopWindow(){
		popWindowPanel.SetActiveRecursively(true);
	}

	public void hidePopWindow(){
		isShowPopWindow = false;
		popWindowPanel.SetActiveRecursively(false);
	}

	public void showSale(){
		salePanel.SetActiveRecursively(true);
		refreshSale();
	}

	public void hideSale(){
		salePanel.SetActiveRecursively(false);
	}

	//显示促销剩余时间 hh:mm:ss，时间到则结束促销
	void refreshSale(){
		long left = Timer.instance.GetTimeLeft(saleTime, GameData.startSaleTime);
		// left is in seconds: 3725 prints as 01:02:05.
		txtSaleTime.text = string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
		// At zero or below the sale is switched off and saved, which also stops Update from
		// calling here.
		if(left <= 0){
			GameData.setIsOnSale(false);
			GameData.saveData();
			hideSale();
		}
	}

	public void showSetting(){
		refreshSetting();
		settingPanel.SetActiveRecursively(true);
	}

	public void hideSetting(){
		// The toggles below do not call saveData themselves, so their changes are written here.
		GameData.saveData();
		settingPanel.SetActiveRecursively(false);
	}

	public void onSound(){
		GameData.setIsSoundOn(!GameData.isSoundOn);
		refreshSetting();
	}

	public void onMusic(){
		GameData.setIsMusicOn(!GameData.isMusicOn);
		// Switching music on starts the menu track; switching it off stops all audio.
		if(GameData.isMusicOn){
			AudioController.instance.play(AudioType.Menu);
		}else{
			AudioController.instance.stopAll();
		}
		refreshSetting();
	}

	public void onGravity(){
		GameData.setGravity(!GameData.isGravityControl);
		// The saved choice is copied into GlobalData so both stay in step.
		GlobalData.isGravityControl = GameData.isGravityControl;
		refreshSetting();
	}

	void refreshSetting(){
		txtSetting.text = "Sound " + (GameData.isSoundOn ? "On" : "Off") + "  Music " + (GameData.isMusicOn ? "On" : "Off")
			+ "  Gravity " + (GameData.isGravityControl ? "On" : "Off");
	}
}
