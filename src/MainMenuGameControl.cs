/*
 * Drives the main menu scene. Awake sets the static instance and grades the device once per
 * process; Start loads global data, copies saved settings into GlobalData, resets daily counters
 * on a new date, schedules the end of the fake loading screen, works out the sale window, logs
 * second-day progress and shows the current bike. Screens change through setState, which keeps
 * previousState and asks UIControlInMainMenu for the matching panel, and the other show and hide
 * methods also forward there. Update slides the camera while motoToCenter or motoToLeft is set.
 */
using UnityEngine;
using System.Collections.Generic;	//引入泛型支持

//主菜单游戏的主控制器
public class MainMenuGameControl : MonoBehaviour {
	//显示车库
	public Garage garage;
	//主菜单单例
	public static MainMenuGameControl instance;
	//是否获取过设备信息
	public static bool hasGetDeviceData = false;
	/// <summary>
	/// Static, so it survives menu reloads and the data systems load only once.
	/// </summary>
	public static bool hasGlobalInit = false;
	//主摄像机
	public Camera mainCamera;
	//摄像机位置
	public Vector3 cameraNormalPos;
	public Vector3 cameraRefitPos;
	//摄像机转向speed
	public float cameraTransSpeed = 10;
	//用以停止摄像机改变方向
	public bool motoToCenter = false;
	public bool motoToLeft = false;
	/// <summary>
	/// Rises by 0.05 on each frame the camera moves, up to 1, so the camera starts slowly and then
	/// speeds up.
	/// </summary>
	private float timeFactor = 0;
	public UIRoot thisRoot;

	//初始化菜单主控制器
	void Awake(){
		instance = this;
		//获取设备性能信息，低性能机器省略道路对对面的映像，节省drawcall
		if(!hasGetDeviceData){
			hasGetDeviceData = true;
			// SystemInfo sizes are in megabytes; the result decides in Start whether the garage
			// reflection is loaded.
			if(SystemInfo.systemMemorySize >= 500
				&& SystemInfo.graphicsMemorySize >= 120){
				GlobalData.isGoodDevice = true;
			}else{
				GlobalData.isGoodDevice = false;
			}
		}
		GameFuncShow.Instance.FuncShowLogic();
			
	}
	
	
	//禁止伪loading阶段
	public  void disableFakeloading(){
		//伪loading阶段完成后，设置本地消息推送
		if(GameData.isNotificationOn){
			Platform.setNotification(1, GameData.hasGetDailyBonus, 0, "Real Bike Racing", Platform.notification[0]);
			Platform.setNotification(2, false, 259200000, "Real Bike Racing", Platform.notification[1]);
		}
		
		Platform.disableFakeLoading();
		Platform.hasWaitFakeLoadingOver = true;
		Platform.showFullScreenSmall();
		if(!UIStart.IsfirstEnter){
			Invoke("init", 0.5f);
		}
		GameFuncShow.Instance.GameShowUpdate();
	}

	//产生当天的赛道ID，从0~maxTrackNum-1
	private int generateDailyTrackID(){
		// Random.Range with ints excludes the maximum, so this gives 0 to 8.
		return Random.Range(0, GlobalData.maxTrackNum);
	}

	//获取现在的系统时间，从而把每天的数据保存
	private int getCurrentDate(){
		int _year = System.DateTime.Now.Year;
		int _month = System.DateTime.Now.Month;
		int _day = System.DateTime.Now.Day;
		GameFuncShow.Instance.GameShowUpdate();
		// Packs the date as an integer: month 3, day 7 of year Y gives Y * 10000 + 307.
		return _year * 10000 + _month * 100 + _day;
	}

	//载入全局数据
	public void globalInit(){
		if(!hasGlobalInit){
			hasGlobalInit = true;
			AchievementData.init();										//成就系统初始化
			LevelData.init();											//关卡系统初始化
			MotoData.init();											//赛车系统初始化
			GameData.init();											//游戏数据初始化

			// Must follow LevelData.init, because it parses the text that init caches.
			LevelData.getLevels();										//获取所有关卡数据，用于显示
		}

		GameFuncShow.Instance.GameShowUpdate();
	}

	public void hideDailyBonus(){
		UIControlInMainMenu.instance.hideDailyBonus();
	}
	
	public void hidePopWindow(){
		UIControlInMainMenu.instance.isShowPopWindow = false;
		UIControlInMainMenu.instance.hidePopWindow();
	}

	public void hideSale(){
		UIControlInMainMenu.instance.hideSale();
	}

	public void hideSetting(){
		UIControlInMainMenu.instance.hideSetting();
	}
	
	//菜单主控制器初始化
	public  void init(){

		playMenu();						//播放菜单背景音乐
		//在当前状态还是空的情况下，设为HomePage
		if(GlobalData.gameState == GameState.NULL){
			// A first entry goes to HomePage and may show naming and the daily bonus; a return
			// keeps the stored state without touching previousState.
			setState(GameState.HomePage);
			if(!GameData.hasCreateName){					//若主页初始化界面，且玩家没有取名字
				showCreateName();								//显示创建名字界面
			}
			//判断是否显示每日奖励界面
			if(DailyTimeManger.Instance.CanShowBonus() && DailyTimeManger.Instance.getDailyBonusDay() != -1 && GameData.readHadPassTutorial((int)TurtorialType.StartCareer)){
				instance.showDailyBonus();
			}
		}else{
			setState(GlobalData.gameState, false);
		}		

		GameFuncShow.Instance.GameShowUpdate();
	}

	//判断日期
	private bool isToday(){
		// Also saves a new date, so only the first call on a new day returns false; Start relies
		// on that to reset the daily counters.
		int _today = getCurrentDate();
		if(_today == GameData.readCurrentDate()){
			return true;
		}
		GameData.currentDate = _today;
		GameData.setCurrentDate(_today);
		GameFuncShow.Instance.GameShowUpdate();
		return false;
	}
	
	//加载Garage反射
	void loadGarageReflect(){
		GameObject garageReflect = Instantiate(Resources.Load("gameResources/Reflect")) as GameObject;
		if(garageReflect != null){
			garageReflect.transform.parent = garage.transform;
			garageReflect.transform.localPosition = new Vector3(0, -1.4f, 0);
			// Placed 1.4 below the garage and flipped by a negative y scale to mirror it.
			garageReflect.transform.localScale = new Vector3(1, -1, 1);
		}

		GameFuncShow.Instance.GameShowUpdate();
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	//开始播放菜单界面背景音乐
	void playMenu(){
		//播放菜单界面的背景音乐
		AudioController.instance.play(AudioType.Menu);
	}
	
	public void setState(GameState state){
		setState(state, true);
	}
	
	//设置人物界面显示，设置显示界面
	public void setState(GameState state, bool changePreviousState) {

		// All overlay flags are cleared before any screen change; the show methods set them back.
		UIControlInMainMenu.instance.isShowGold = false;
		UIControlInMainMenu.instance.isShowMoney = false;
		UIControlInMainMenu.instance.isShowPopWindow = false;
		UIControlInMainMenu.instance.isShowAchievement = false;
		//在当前状态为空的情况下，默认为HomePage
		if(GlobalData.gameState == GameState.NULL){
			// Turns NULL into HomePage first, so previousState receives HomePage rather than NULL.
			GlobalData.gameState = GameState.HomePage;
		}

		if(changePreviousState){
			GlobalData.previousState = GlobalData.gameState;
		}
		GlobalData.gameState = state;
		//显示对应的主菜单界面
		switch(state){
			// Only these four states open a panel here; other states only update gameState.
			case GameState.HomePage:
				UIControlInMainMenu.instance.showHomePage();
				break;
			case GameState.CareerUI:
				UIControlInMainMenu.instance.showSecondary();
				break;
			case GameState.QuickStart:
				UIControlInMainMenu.instance.showSelectTrack();
				break;
			case GameState.SelectMoto:
				UIControlInMainMenu.instance.showSelectMoto();
				break;
		}
		GameFuncShow.Instance.GameShowUpdate();
	}
	public	void showAchievement(){
		UIControlInMainMenu.instance.isShowAchievement = true;
		UIControlInMainMenu.instance.showAchievement();
	}

	//显示创建玩家名字界面
	public void showCreateName(){
		UIControlInMainMenu.instance.showCreateName();
	}

	public void showDailyBonus(){
		UIControlInMainMenu.instance.showDailyBonus();
	}
	
	//显示金币
	public void showGold(){
		UIControlInMainMenu.instance.isShowGold = true;
		UIControlInMainMenu.instance.showGold();
	}

	//显示金钱
	public void showMoney(){
		UIControlInMainMenu.instance.isShowMoney = true;
		UIControlInMainMenu.instance.showMoney();
	}
	
	//显示弹窗
	public void showPopWindow(){
		UIControlInMainMenu.instance.isShowPopWindow = true;
		UIControlInMainMenu.instance.showPopWindow();
	}

	public void showSale(){
		UIControlInMainMenu.instance.showSale();
	}

	public void showSetting(){
		UIControlInMainMenu.instance.showSetting();
	}
	
//初始化游戏
	// Use this for initialization
	void Start () {
		//调试模式
		GameController.debugMode = false;
		//设置camera
		mainCamera = Camera.main;
		//加载garage反射
		if(GlobalData.isGoodDevice){
			loadGarageReflect();
		}
		//载入全局数据
		globalInit();
		//载入全局参数
		GlobalData.init();
		UISelectMoto.finishUpgrades();
		PlayerControlInMenu.instance.init();

		//对date数据进行判断
		if(!isToday()){
			//重置每日奖励
			GameData.hasGetDailyBonus = false;
			GameData.setHasGetDailyBonus(GameData.hasGetDailyBonus);
			//reward计数
			GameData.rewardVideoCount = 0;
			GameData.setRewardVideoCount(GameData.rewardVideoCount);
		}
		//取消伪loading
		if(!Platform.hasWaitFakeLoadingOver){
			// Once disableFakeloading sets hasWaitFakeLoadingOver, later menu loads skip this
			// delayed call.
			Invoke("disableFakeloading", Platform.lanuchWaitTime);
		}

		//计算程序启动时间，记录促销所需数据
		//首次启动
		if(GameData.isFirstPlay){
			// DateTime ticks divided by ticks per second give whole seconds, the unit used for the
			// sale times here.
			GameData.startSaleTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
			GameData.setStartSaleTime(GameData.startSaleTime);
			GameData.isFirstPlay = false;
			GameData.setIsFirstPlay(GameData.isFirstPlay);
		}
		//没有购买过且不在促销中
		//计算下一个促销时段的开始时间
		if(!GameData.hasBuySale && !GameData.isOnSale){
			// A sale is on when now lies strictly between startSaleTime and one day later.
			if(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond > GameData.startSaleTime && System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond < GameData.startSaleTime + 1 * 24 * 60 * 60){
				GameData.isOnSale = true;
				GameData.setIsOnSale(true);
			}else{
				// Steps forward in two-day strides until the window's end is no longer in the past,
				// so a window still under way is kept, then checks again whether now falls in it.
				while(GameData.startSaleTime + 1 * 24 * 60 * 60 < System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond){
					GameData.startSaleTime += 2 * 24 * 60 * 60;
				}
				// Example: with start S and now S + 3.5 days, the loop moves S to S + 2 and then S
				// + 4 days, and since now is before S + 4 days no sale starts.
				GameData.setStartSaleTime(GameData.startSaleTime);
				if(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond > GameData.startSaleTime && System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond < GameData.startSaleTime + 1 * 24 * 60 * 60){
					GameData.isOnSale = true;
					GameData.setIsOnSale(true);
				}
			}
		}
		int _today = getCurrentDate();
		//当第一次没有设置初次登陆时间的时候，设置初次登陆时间
		if(!GameData.hasSetFirstDate){
			_today = getCurrentDate();
			GameData.firstDate = _today;
			GameData.setFirstDate(GameData.firstDate);
			GameData.hasSetFirstDate = true;
			GameData.setHasSetFirstDate(GameData.hasSetFirstDate);
		}
		//当初次登陆之后的某天第一次启动时，打log，记录玩家当前进度与摩托车等级
		if(!GameData.hasLogSecondDayData){
			// Runs on the first launch whose date differs from firstDate; the saved flag stops
			// later logs.
			if(_today != GameData.firstDate){
				int _tempProgress = 0;
				// Counts leading unlocked levels and steps back one to the last unlocked index:
				// levels 0 to 4 open and 5 locked gives 4.
				for(_tempProgress = 0; _tempProgress < LevelData.levelTotalCount; _tempProgress++){
					if(!GameData.isLevelUnlock[_tempProgress]){
						break;
					}
				}
				
				// With no level unlocked the count stays 0 instead of dropping to -1.
				if(_tempProgress > 0){
					_tempProgress--;
				}
				Platform.flurryEvent_onLogLevelSecondDay(_tempProgress);
				
				// Same scan over bought bikes; the result indexes motoLevel for the log.
				for(_tempProgress = 0; _tempProgress < GlobalData.playerMotoNum; _tempProgress++){
					if(!GameData.isMotoBuy[_tempProgress]){
						break;
					}
				}
				
				if(_tempProgress > 0){
						_tempProgress--;
				}

				Platform.flurryEvent_onLogMotoLevel(_tempProgress, GameData.motoLevel[_tempProgress]);

				GameData.hasLogSecondDayData = true;
				GameData.setHasLogSecondDayData(GameData.hasLogSecondDayData);
				
			}
		}

		//展示当前摩托车
		MotoShowManager.instance.showMoto(GlobalData.currentPlayerMotoID);
		GameData.saveData();
		//赋值成就系统为当前系统
		AchievementData.getAchievementData();
		Platform.hideFeatureView();

		GameFuncShow.Instance.FuncShowLogic();
	}
	
	// Update is called once per frame
	void Update () {
		// motoToCenter takes priority over motoToLeft; each move stops once the camera is within
		// 0.1 units of its target.
		if (motoToCenter){
			mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, cameraRefitPos, Time.deltaTime * cameraTransSpeed * timeFactor);
			timeFactor += 0.05f;
			timeFactor = Mathf.Clamp01(timeFactor);
			if (Vector3.Distance(mainCamera.transform.position, cameraRefitPos) < 0.1f){
				motoToCenter = false;
			}
		}else{
			if(motoToLeft){
				mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, cameraNormalPos, Time.deltaTime * cameraTransSpeed * timeFactor);
				timeFactor += 0.05f;
				timeFactor = Mathf.Clamp01(timeFactor);
				if (Vector3.Distance(mainCamera.transform.position, cameraNormalPos) < 0.1f){
					motoToLeft = false;
				}
				
			}
		}

		GameFuncShow.Instance.GameShowUpdate();
	}
}
