/*
 * Xunit tests that drive the menus through Host clicks, steps and boots, then check the panels,
 * GameData and saved prefs. Touch waits out the fake loading and taps the title screen. Only
 * checks which one of the four main panels is active. Hint and PressHint check, and then end, the
 * running tutorial hint. Several tests change GameData, save it and boot again from
 * PlayerPrefs.filePath to see how the menu reacts on the next launch; most end with
 * Start.NoExceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests {
	static UIControlInMainMenu M { get { return UIControlInMainMenu.instance; } }

	/// <summary>
	/// Packs a date as year * 10000 + month * 100 + day, the form GameData.firstDate and
	/// currentDate are compared in; month 3, day 2 adds 302.
	/// </summary>
	static int Date(DateTime d){
		return d.Year * 10000 + d.Month * 100 + d.Day;
	}

	static void Touch(){
		// Waits, with a limit of 10 passed to RunUntil, until Platform reports the fake loading
		// over, then taps the title screen's touch button.
		Host.RunUntil(delegate(){ return Platform.hasWaitFakeLoadingOver; }, 10);
		Host.Click(UnityEngine.Object.FindObjectOfType<UIStart>().btTouch);
	}

	static void Only(GameObject panel){
		foreach(GameObject p in new GameObject[]{M.homePagePanel, M.careerPanel, M.selectTrackPanel, M.selectMotoPanel}){
			Assert.Equal(p == panel, p.active);
		}
	}

	[Fact]
	public void TitleAndMainMenuStart(){
		Start.Boot();
		Host.Step();
		int today = Date(DateTime.Now);
		Assert.True(GlobalData.isGoodDevice);
		// On a good device the garage holds a Reflect clone; DataTests checks that a low-memory
		// device gets none.
		Assert.NotNull(MainMenuGameControl.instance.garage.transform.Find("Reflect(Clone)"));
		Assert.Equal(LevelData.levelTotalCount, LevelData.levels.Length);
		Assert.Equal(10000, GameData.currentMoney);
		Assert.Equal(today, GameData.firstDate);
		Assert.Equal(today, GameData.currentDate);
		Assert.False(GameData.isFirstPlay);
		Assert.InRange(DateTime.Now.Ticks / 10000000 - GameData.startSaleTime, 0, 1);
		Assert.Equal(MainMenuGameControl.instance.garage.motoShowPlatform, MotoShowManager.instance.currentMoto.transform.parent);
		// The home page stays hidden until the title screen is touched.
		Assert.False(M.homePagePanel.active);
		Touch();
		Assert.Equal(GameState.HomePage, GlobalData.gameState);
		Only(M.homePagePanel);
		Assert.True(M.createNamePanel.active);
		Assert.False(M.dailyBonusPanel.active);
		M.nameInput.value = "Ann";
		Host.Click(M.btNameOK);
		// the next day, tutorial 0 passed, yesterday's bonus taken
		GameData.setHasPassTutorial(0, true);
		// firstDate and currentDate are set to yesterday, so the next boot sees a new day. It
		// resets the bonus flag and the reward-video count, logs the second-day event and opens
		// the bonus panel at Day 2.
		GameData.setFirstDate(Date(DateTime.Now.AddDays(-1)));
		GameData.setCurrentDate(GameData.firstDate);
		GameData.setHasGetDailyBonus(true);
		GameData.setRewardVideoCount(3);
		GameData.saveData();
		// Booting from the same prefs file acts as the next launch; the name saved through
		// btNameOK keeps the create-name panel shut.
		Host.Boot(PlayerPrefs.filePath);
		Touch();
		Assert.False(GameData.hasGetDailyBonus);
		Assert.Equal(0, GameData.rewardVideoCount);
		Assert.True(GameData.hasLogSecondDayData);
		Assert.Contains("event second day level 0", Start.Log.ToString());
		Assert.Equal("Ann", GameData.playerName);
		Assert.False(M.createNamePanel.active);
		Assert.True(M.dailyBonusPanel.active);
		Assert.Equal("Day 2: 1000", M.txtDailyBonus.text);
		Start.NoExceptions();
	}

	[Fact]
	public void MenuNavigation(){
		Start.Menu();
		Host.TouchToContinue();
		// Tutorials 0 to 7 are marked passed so the walk below runs without tutorial hints.
		for(int i = 0; i < 8; i++){
			GameData.hasPassTutorial[i] = true;
		}
		MainMenuGameControl c = MainMenuGameControl.instance;
		UIPublic pub = UIPublic.instance;
		Host.Click(UIHomePage.instance.btCareer);
		Only(M.careerPanel);
		Assert.Equal(GameState.HomePage, GlobalData.previousState);
		Host.Click(pub.btBack);
		Only(M.homePagePanel);
		Host.Click(UIHomePage.instance.btQuickStart);
		Only(M.selectTrackPanel);
		Host.Click(UISelectTrack.instance.btTrack[1]);
		Only(M.selectMotoPanel);
		// motoToCenter stays true while the camera moves to cameraRefitPos, and Host.Run(3) is
		// enough for the move to end.
		Assert.True(c.motoToCenter);
		Host.Run(3);
		Assert.False(c.motoToCenter);
		Assert.True(Vector3.Distance(c.mainCamera.transform.position, c.cameraRefitPos) < 0.1f);
		Host.Click(pub.btBack);
		// Back from the bike screen returns to QuickStart, the track screen's state, and the
		// camera moves back to cameraNormalPos.
		Assert.Equal(GameState.QuickStart, GlobalData.gameState);
		Host.Run(3);
		Assert.True(Vector3.Distance(c.mainCamera.transform.position, c.cameraNormalPos) < 0.1f);

		Host.Click(pub.btGold);
		// Each pop-up sets both its panel and its isShow flag, and each close clears both.
		Assert.True(M.goldPanel.active && M.isShowGold);
		Host.Click(M.btGoldClose);
		Assert.False(M.goldPanel.active || M.isShowGold);
		Host.Click(pub.btMoney);
		Assert.True(M.moneyPanel.active && M.isShowMoney);
		Host.Click(M.btMoneyClose);
		Assert.False(M.moneyPanel.active || M.isShowMoney);
		c.showAchievement();
		Assert.True(M.achievementPanel.active && M.isShowAchievement);
		Host.Click(M.btAchievementClose);
		Assert.False(M.achievementPanel.active || M.isShowAchievement);
		c.showPopWindow();
		Assert.True(M.popWindowPanel.active && M.isShowPopWindow);
		c.hidePopWindow();
		Assert.False(M.popWindowPanel.active || M.isShowPopWindow);
		Host.Click(pub.btSetting);
		Assert.True(M.settingPanel.active);
		Host.Click(M.btMusic);
		Assert.False(GameData.isMusicOn);
		Assert.Contains("Music Off", M.txtSetting.text);
		c.hideSetting();
		Assert.False(M.settingPanel.active);
		// Back from the track screen while the money panel is open closes that panel and returns
		// to the home page.
		Host.Click(pub.btMoney);
		Host.Click(pub.btBack);
		Assert.False(M.moneyPanel.active || M.isShowMoney);
		Only(M.homePagePanel);
		Start.NoExceptions();
	}

	[Fact]
	public void ChoosingARace(){
		Start.Menu();
		GameData.setIsLevelUnlock(2, true);
		// Only ids 1 and 2 are unlocked, so choosing level 3 fails, shows Locked and stays in
		// CareerUI.
		Assert.False(Host.ChooseCareerLevel(3));
		Assert.Equal("Locked", UICareerMode.instance.txtInfo.text);
		Assert.Equal(GameState.CareerUI, GlobalData.gameState);
		// Button 1 picks level 2, which is a knock-out race on track 1 in the Normal race type.
		Host.Click(UICareerMode.instance.btSelectTrack[1]);
		Assert.Equal(GameState.SelectMoto, GlobalData.gameState);
		Assert.Equal(2, GlobalData.currentLevel.levelID);
		Assert.Equal(1, GlobalData.currentTrackID);
		Assert.Equal(PlayMethod.KnockOut, GlobalData.currentPlayMethod);
		Assert.Equal(RaceType.Normal, GlobalData.currentRaceType);
		Host.TouchToContinue();
		// Two Backs leave the bike screen and then the career screen.
		Host.Click(UIPublic.instance.btBack);
		Host.Click(UIPublic.instance.btBack);
		Assert.True(Host.ChooseQuickTrack(3));
		Assert.Equal(RaceType.Quick, GlobalData.currentRaceType);
		Assert.Equal(3, GlobalData.currentTrackID);
		Assert.Equal(PlayMethod.Normal, GlobalData.currentPlayMethod);
		Assert.Equal(0, GlobalData.currentLevel.levelID);
		Assert.True(Host.StartRace());
		Assert.Equal("Game", Application.loadedLevelName);
		Start.NoExceptions();
	}

	[Fact]
	public void LoadingScreen(){
		Start.Menu();
		GameData.setIsLevelUnlock(2, true);
		Host.ChooseCareerLevel(2);
		Host.TouchToContinue();
		Host.Click(UISelectMoto.instance.btStart);
		List<string> progress = new List<string>();
		Loading l = UnityEngine.Object.FindObjectOfType<Loading>();
		// The progress text is recorded once per step while the Loading scene is loaded. It reads
		// 0, 25, 50, 75 and 90 percent before the Game scene takes over.
		while(Application.loadedLevelName == "Loading"){
			Host.Step();
			progress.Add(l.progressTXT.text);
		}
		Assert.Equal(new string[]{"0%", "25%", "50%", "75%", "90%"}, progress);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotNull(l.currentTrack.mainTexture);
		// The picture and description shown are those for level 2, the level chosen above.
		Assert.Equal(417, l.currentTrack.width);
		Assert.Equal("Make sure you are not the last one at then end of timing", l.description.text);
		Host.Run(1);
		// Leaving the race for CareerUI passes through Loading again, this time with the picture
		// and description hidden, and reaches MainMenu within 2.
		GameController.instance.setState(GameState.CareerUI);
		Host.Step();
		Host.Step();
		l = UnityEngine.Object.FindObjectOfType<Loading>();
		Assert.False(l.currentTrack.gameObject.active || l.description.gameObject.active || Loading.showTrack);
		Assert.True(Host.RunUntil(delegate(){ return Application.loadedLevelName == "MainMenu"; }, 2));
		Start.NoExceptions();
	}

	[Theory]
	[InlineData(GameState.CareerUI)]
	[InlineData(GameState.QuickStart)]
	[InlineData(GameState.SelectMoto)]
	public void BackToTheMenu(GameState state){
		// The state the race is left in decides which panel opens once MainMenu loads, and the
		// title screen (UIStart) is not shown again.
		Start.CareerRace(1);
		Host.Run(1);
		GameController.instance.setState(state);
		Assert.True(Host.RunUntil(delegate(){ return Application.loadedLevelName == "MainMenu"; }, 3));
		Host.Run(0.2f);
		Assert.Equal(state, GlobalData.gameState);
		Only(state == GameState.CareerUI ? M.careerPanel : state == GameState.QuickStart ? M.selectTrackPanel : M.selectMotoPanel);
		Assert.Null(UnityEngine.Object.FindObjectOfType<UIStart>());
		Start.NoExceptions();
	}

	// A running hint on bt: raised by 16 and enabled, time paused or not; the click ends and saves it.
	static void Hint(TurtorialType type, UIButton bt, bool pause){
		TurtorialManager t = TurtorialManager.instance;
		Assert.True(t.isInTurtorial);
		Assert.Equal(type, t.currentTurtorial);
		Assert.Equal(16, bt.GetComponent<UISprite>().depth);
		Assert.True(bt.isEnabled);
		// Hints during the race pause time (timeScale 0); menu hints leave it at 1.
		Assert.Equal(pause ? 0 : 1, Time.timeScale);
		t.onButtonClick();
		Assert.False(t.isInTurtorial);
		Assert.Equal(0, bt.GetComponent<UISprite>().depth);
		Assert.Equal(1, Time.timeScale);
		// Passing a hint is saved under haspasstutorial followed by the enum's number.
		Assert.Equal(1, PlayerPrefs.GetInt("haspasstutorial" + (int)type));
	}

	[Fact]
	public void TutorialHints(){
		Start.Menu();
		TurtorialManager t = TurtorialManager.instance;
		// Quick Start stays disabled until the StartCareer hint has been passed.
		Assert.False(UIHomePage.instance.btQuickStart.isEnabled);
		Hint(TurtorialType.StartCareer, UIHomePage.instance.btCareer, false);
		Assert.True(UIHomePage.instance.btQuickStart.isEnabled);
		// With StartCareer passed, onHintCareerMode leaves no hint running.
		t.onHintCareerMode();
		Assert.False(t.isInTurtorial);
		Host.Click(UIHomePage.instance.btCareer);
		Hint(TurtorialType.FirstCity, UICareerMode.instance.btSelectTrack[0], false);
		Host.Click(UICareerMode.instance.btSelectTrack[0]);
		UISelectMoto moto = UISelectMoto.instance;
		Hint(TurtorialType.HintStart, moto.btStart, false);
		// The bike screen's hints are started by these calls one after another, each checked and
		// ended by Hint.
		t.onHintUpgrade();
		Hint(TurtorialType.HintUpgrade, moto.btUpgrade, false);
		t.onHintNextMoto();
		Hint(TurtorialType.HintNextMoto, moto.btNext, false);
		t.onHintBuySecondMoto();
		Hint(TurtorialType.HintBuySecondMoto, moto.btBuy, false);
		Assert.True(Host.StartRace());
		Func<bool> hint = delegate(){ return TurtorialManager.instance.isInTurtorial; };
		Assert.True(Host.RunUntil(hint, 5));
		Hint(TurtorialType.HintAddSpeed, UIPlay.instance.btAddSpeed, true);
		// With isDetectSpeed set and btAddSpeed held, the brake hint is the next one to start.
		GameController.instance.isDetectSpeed = true;
		Host.Press(UIPlay.instance.btAddSpeed, true);
		Assert.True(Host.RunUntil(hint, 5));
		Hint(TurtorialType.HintBrake, UIPlay.instance.btReduceSpeed, true);
		Start.NoExceptions();
	}

	// The running hint is on bt; pressing bt ends it and does its job.
	static void PressHint(TurtorialType type, UIButton bt){
		Assert.True(TurtorialManager.instance.isInTurtorial);
		Assert.Equal(type, TurtorialManager.instance.currentTurtorial);
		Host.Click(bt);
	}

	[Fact]
	public void BikeScreenBuysAndUpgradesWithItsHints(){
		Start.Menu();
		// With HintStart marked passed, the bike screen opens straight on HintNextMoto.
		GameData.setHasPassTutorial((int)TurtorialType.HintStart, true);
		Host.ChooseCareerLevel(1);
		UISelectMoto s = UISelectMoto.instance;
		// Buy is disabled while the owned bike 0 is shown.
		Assert.False(s.btBuy.isEnabled);
		PressHint(TurtorialType.HintNextMoto, s.btNext);
		Assert.Equal("Price 6000", s.txtMotoPrice.text);
		Assert.Equal(0, GlobalData.currentPlayerMotoID);
		PressHint(TurtorialType.HintBuySecondMoto, s.btBuy);
		Assert.True(GameData.isMotoBuy[1]);
		Assert.Equal(2, GameData.hasMotoNum);
		Assert.Equal(1, GlobalData.currentPlayerMotoID);
		PressHint(TurtorialType.HintUpgrade, s.btUpgrade);
		Assert.False(TurtorialManager.instance.isInTurtorial);
		// The start money of 10000 less 6000 for bike 1 leaves 4000, so the upgrade cost 1000. The
		// upgrade then runs for 00:02:00.
		Assert.Equal(3000, GameData.currentMoney);
		Assert.Equal(1, GameData.upgradeNum);
		Assert.Equal("Upgrading 00:02:00", s.txtMotoPrice.text);
		// refused: an upgrade under way, a bike at the top level, a bike it can't pay for
		Host.Click(s.btUpgrade);
		// The bike is set to the top level with no upgrade running, so the level alone is left to
		// refuse this click.
		GameData.motoLevel[1] = GlobalData.motoMaxLevel;
		GameData.isMotoUpgrade[1] = false;
		Host.Click(s.btUpgrade);
		Assert.False(GameData.isMotoUpgrade[1] || M.popWindowPanel.active);
		// Back at level 1, the test moves on to bike 2 and tries to buy it with 3000. A pop-up
		// opens and the money, ownership and current bike stay unchanged.
		GameData.motoLevel[1] = 1;
		Host.Click(s.btNext);
		Host.Click(s.btBuy);
		Assert.True(M.popWindowPanel.active);
		Assert.False(GameData.isMotoBuy[2]);
		Assert.Equal(3000, GameData.currentMoney);
		Assert.Equal(1, GlobalData.currentPlayerMotoID);
		// back and in again: the garage shows the current bike, as the labels do
		Host.Click(M.btPopWindowClose);
		Host.Click(UIPublic.instance.btBack);
		Host.ChooseCareerLevel(1);
		// Bike 1 shows as moto02(Clone).
		Assert.Equal("moto02(Clone)", MotoShowManager.instance.currentMoto.name);
		// the wait passes: the level rises when the menu starts, and the race uses it
		GameData.setStartUpgradeTime(1, GameData.startUpgradeTime[1] - 120);
		GameData.saveData();
		Host.Boot(PlayerPrefs.filePath);
		Host.Step();
		// The start time was moved back by the 120 seconds of the wait, so the boot completes the
		// upgrade and bike 1 goes from level 1 to 2.
		Assert.Equal(2, GameData.motoLevel[1]);
		Assert.False(GameData.isMotoUpgrade[1]);
		Host.EnterMenu("Tester");
		Host.ChooseCareerLevel(1);
		Assert.Equal("Level 2", UISelectMoto.instance.txtMotoLevel.text);
		Assert.True(Host.StartRace());
		// At level 2, bike 1's race top speed is 163.
		Assert.Equal(163, GameController.instance.playerMoto.motoMaxSpeed);
		Start.NoExceptions();
	}

	[Fact]
	public void DailyBonusByDate(){
		Start.Menu();
		DailyTimeManger d = DailyTimeManger.Instance;
		GameData.firstDate = Date(DateTime.Now.AddDays(-3));
		// Three days after firstDate give 3, and nine days give 2. The label shows one more than
		// this value, and it pays 500 per shown day: Day 3 pays 1500.
		Assert.Equal(3, d.getDailyBonusDay());
		GameData.firstDate = Date(DateTime.Now.AddDays(-9));
		Assert.Equal(2, d.getDailyBonusDay());
		int money = GameData.currentMoney;
		MainMenuGameControl.instance.showDailyBonus();
		Assert.Equal("Day 3: 1500", M.txtDailyBonus.text);
		Host.Click(M.btDailyBonusOK);
		MainMenuGameControl.instance.hideDailyBonus();
		Assert.Equal(money + 1500, GameData.currentMoney);
		// Once the bonus is taken, the day reads -1 and no bonus can be shown.
		Assert.Equal(-1, d.getDailyBonusDay());
		Assert.False(d.CanShowBonus());
	}

	static void SaleBoot(long start){
		// Clears isOnSale and stores a sale start, then relaunches into the menu so that the boot
		// decides the sale window from that start.
		GameData.setIsOnSale(false);
		GameData.setStartSaleTime(start);
		GameData.saveData();
		Host.Boot(PlayerPrefs.filePath);
		Host.EnterMenu("Tester");
		Host.TouchToContinue();
	}

	[Fact]
	public void SaleWindowByDate(){
		Start.Boot();
		Host.Step();
		long now = Timer.instance.StartCountTime();
		// The sale lasts 24 h from its start. A start 30 h ago is past that, so the next start is
		// set 48 h after it, at now + 18 h.
		SaleBoot(now - 30 * 3600);
		Assert.False(GameData.isOnSale || UIHomePage.instance.btSale.gameObject.active);
		Assert.Equal((now + 18 * 3600).ToString(), PlayerPrefs.GetString("startSaleTime"));
		// A start 60 h ago moves 48 h on to 12 h ago, inside the window, leaving about 12:00; one
		// hour ago leaves a time starting with 2.
		SaleBoot(now - 60 * 3600);
		Assert.True(GameData.isOnSale);
		Host.Click(UIHomePage.instance.btSale);
		Assert.True(M.salePanel.active);
		Assert.Matches("^(11:59|12:00)", M.txtSaleTime.text);
		SaleBoot(now - 3600);
		Host.Click(UIHomePage.instance.btSale);
		Assert.StartsWith("2", M.txtSaleTime.text);
		// the window ends with its panel closed
		Host.Click(M.btSaleClose);
		// A start 24 h back puts the window exactly at its end; one step closes the panel and
		// button and saves isonsale as 0.
		GameData.startSaleTime = now - 24 * 3600;
		Host.Step();
		Assert.False(M.salePanel.active || GameData.isOnSale || UIHomePage.instance.btSale.gameObject.active);
		Assert.Equal("00:00:00", M.txtSaleTime.text);
		Assert.Equal(0, PlayerPrefs.GetInt("isonsale"));
	}

	[Fact]
	public void AchievementsTakeEachRungOnce(){
		Start.Menu();
		// 12 completed races pass the first rung of 10. Taking it pays 500 and raises the target
		// to 50.
		GameData.setCompleteRaceNum(12);
		GameData.saveData();
		Host.Boot(PlayerPrefs.filePath);
		Host.EnterMenu("Tester");
		Host.TouchToContinue();
		int money = GameData.currentMoney;
		// a count reached in this launch is takeable when the panel opens
		GameData.setHasMotoNum(2);
		Host.Click(UIHomePage.instance.btAchievement);
		Assert.Equal("Races completed 12/10", M.txtAchievements[0].text);
		Assert.True(M.btTakeAchievements[0].gameObject.active);
		// With hasMotoNum set to 2 just above, achievement 2 becomes takeable while achievement 1
		// does not.
		Assert.False(M.btTakeAchievements[1].gameObject.active);
		Assert.True(M.btTakeAchievements[2].gameObject.active);
		Host.Click(M.btTakeAchievements[0]);
		Assert.Equal(money + 500, GameData.currentMoney);
		// Taking the reward advances achievement 0 to its next rung (saved as 1) and drops
		// canGetAchievementIndex[0] to -1.
		Assert.Equal(1, PlayerPrefs.GetInt("nextachievementget0"));
		Assert.Equal("Races completed 12/50", M.txtAchievements[0].text);
		Assert.False(M.btTakeAchievements[0].gameObject.active);
		Assert.Equal(-1, GameData.canGetAchievementIndex[0]);
		Start.NoExceptions();
	}
}
