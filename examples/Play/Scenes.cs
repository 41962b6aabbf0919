/*
 * Builds the game's three scenes and every asset its scripts load by path, so Host can run the
 * game from the title screen onward. Host.Boot calls Register after resetting the engine and
 * before it loads MainMenu. Register hands Engine one builder per scene and registers the assets
 * at once; a scene is built only when Engine loads it by name. Each builder makes objects with the
 * helpers Obj, Add, Label and Button and fills the scripts' public fields by hand. The waypoints,
 * lap triggers, time flags and barrier of every track all take their positions from LoopPoint, so
 * they lie on one circle.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The engine's part of the game: the three scenes (MainMenu, Loading, Game) and the prefabs and
/// blank placeholder art that the scripts load by path, wired as the editor would wire them.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Number of waypoints spaced evenly round the loop in track(); with 16 they are 22.5 degrees
	/// apart.
	/// </summary>
	public const int waypointCount = 16;
	/// <summary>
	/// Radius of the loop in world units, so a lap is 2·PI·50, about 314 units. LoopPoint, the
	/// barrier offset and the minimap's second point all scale from it.
	/// </summary>
	public const float trackRadius = 50;

	public static void Register(){
		// These names must match the names scenes are loaded by, such as "MainMenu" in Host.Boot.
		Engine.RegisterScene("MainMenu", buildMainMenu);
		Engine.RegisterScene("Loading", buildLoading);
		Engine.RegisterScene("Game", buildGame);
		// Every prefab, texture and material is registered here, before any scene is built.
		registerAssets();
	}

	// ---- building blocks ----

	public static GameObject Obj(string name, Transform parent){
		GameObject go = new GameObject(name);
		// With a null parent the object stays at the scene root.
		if(parent != null){
			go.transform.parent = parent;
		}
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component {
		// Each component gets a new object of its own, named as given; Host.PrintLabels prints
		// that name beside a label's text.
		return Obj(name, parent).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text){
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A button with a label under it; call is wired only for buttons that no script wires itself.
	static UIButton Button(string name, Transform parent, EventDelegate.Callback call){
		UIButton bt = Add<UIButton>(name, parent);
		bt.gameObject.AddComponent<UISprite>();
		// The caption child is always named "label", and Host.PrintLabels skips objects with that
		// name, so button captions are never printed.
		Label("label", bt.transform, name);
		if(call != null){
			EventDelegate.Add(bt.onClick, call);
		}
		return bt;
	}

	static void Art(GameObject go){
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
	}

	// Built inactive, so nothing wakes before it is registered; copies wake when instantiated.
	static GameObject Prefab(string path, System.Action<GameObject> build){
		// The object takes the last path segment as its name, e.g. "moto/moto01" gives "moto01".
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.active = false;
		if(build != null){
			build(go);
		}
		Resources.Register(path, go);
		go.active = true;
		return go;
	}

	static Camera MainCamera(){
		Camera cam = Add<Camera>("Main Camera", null);
		// Unity's Camera.main looks for the "MainCamera" tag; each of the three scenes builds
		// exactly one such camera.
		cam.gameObject.tag = "MainCamera";
		return cam;
	}

	static void Audio(){
		AudioController audio = Add<AudioController>("AudioController", null);
		// Ten sources, one for each AudioType value 0 to 9. AudioController.getSource indexes this
		// array by the enum's number.
		audio.audioSources = new AudioSource[10];
		for(int i = 0; i < audio.audioSources.Length; i++){
			// Each child is named after its enum member, e.g. index 1 gives "Shuaidao"; every
			// index from 0 to 9 has a named member.
			audio.audioSources[i] = Add<AudioSource>(((AudioType)i).ToString(), audio.transform);
		}
	}

	static void Tutorial(Transform ui){
		TurtorialManager tm = Add<TurtorialManager>("TurtorialManager", ui);
		tm.background = Obj("background", tm.transform);
		tm.ojHighLight = Add<UISprite>("highLight", tm.transform);
		// A looping one-second clip, added to the highlight's Animation under the name
		// "highLightShare".
		AnimationClip clip = new AnimationClip();
		clip.length = 1;
		clip.wrapMode = WrapMode.Loop;
		tm.ojHighLight.gameObject.AddComponent<Animation>().AddClip(clip, "highLightShare");
		tm.txtTouchToContinue = Label("txtTouchToContinue", tm.transform, "Touch to continue").gameObject;
		Add<PlayAnimationWhenPause>("PlayAnimationWhenPause", null);
	}

	// ---- scenes ----

	static void buildMainMenu(){
		Camera cam = MainCamera();
		cam.transform.position = new Vector3(0, 1.5f, -6);
		MainMenuGameControl ctrl = Add<MainMenuGameControl>("MainMenuGameControl", null);
		// cameraNormalPos copies the camera's starting position, so the two agree when the scene
		// opens.
		ctrl.cameraNormalPos = cam.transform.position;
		ctrl.cameraRefitPos = new Vector3(1.5f, 1.2f, -4);
		ctrl.garage = Add<Garage>("Garage", null);
		ctrl.garage.motoShowPlatform = Obj("motoShowPlatform", ctrl.garage.transform).transform;
		Audio();
		Add<Timer>("Timer", null);
		Add<MotoShowManager>("MotoShowManager", null);
		Add<PlayerControlInMenu>("PlayerControlInMenu", null);

		UIRoot root = Add<UIRoot>("UI Root", null);
		ctrl.thisRoot = root;
		Transform ui = root.transform;
		UIControlInMainMenu menu = Add<UIControlInMainMenu>("UIControlInMainMenu", ui);
		Transform m = menu.transform;

		UIHomePage home = Add<UIHomePage>("homePage", m);
		menu.homePagePanel = home.gameObject;
		home.btCareer = Button("btCareer", home.transform, null);
		home.btQuickStart = Button("btQuickStart", home.transform, null);
		home.btAchievement = Button("btAchievement", home.transform, null);
		home.btSale = Button("btSale", home.transform, null);

		UICareerMode career = Add<UICareerMode>("career", m);
		menu.careerPanel = career.gameObject;
		// Ten level buttons per page. Host.ChooseCareerLevel clicks NextBtn (levelID - 1) / 10
		// times and then button (levelID - 1) % 10; level 23, for example, takes two Next clicks
		// and then btLevel2.
		career.btSelectTrack = new UIButton[10];
		for(int i = 0; i < career.btSelectTrack.Length; i++){
			career.btSelectTrack[i] = Button("btLevel" + i, career.transform, null);
		}
		career.NextBtn = Button("NextBtn", career.transform, null).gameObject;
		career.txtInfo = Label("txtInfo", career.transform, "");

		UISelectTrack track = Add<UISelectTrack>("selectTrack", m);
		menu.selectTrackPanel = track.gameObject;
		// One button per TrackData.allTrack entry, so Host.ChooseQuickTrack's trackID indexes this
		// array directly, starting at 0.
		track.btTrack = new UIButton[TrackData.allTrack.Length];
		for(int i = 0; i < track.btTrack.Length; i++){
			track.btTrack[i] = Button("btTrack" + i, track.transform, null);
		}

		UISelectMoto moto = Add<UISelectMoto>("selectMoto", m);
		menu.selectMotoPanel = moto.gameObject;
		moto.btStart = Button("btStart", moto.transform, null);
		moto.btUpgrade = Button("btUpgrade", moto.transform, null);
		moto.btNext = Button("btNext", moto.transform, null);
		moto.btBuy = Button("btBuy", moto.transform, null);
		moto.txtMotoName = Label("txtMotoName", moto.transform, "");
		moto.txtMotoLevel = Label("txtMotoLevel", moto.transform, "");
		moto.txtMotoPrice = Label("txtMotoPrice", moto.transform, "");

		menu.achievementPanel = Obj("achievement", m);
		menu.btAchievementClose = Button("btAchievementClose", menu.achievementPanel.transform, null);
		// Both arrays are sized by AchievementData.achievementNum (8): one label and one take
		// button for each achievement ladder.
		menu.txtAchievements = new UILabel[AchievementData.achievementNum];
		menu.btTakeAchievements = new UIButton[AchievementData.achievementNum];
		for(int i = 0; i < AchievementData.achievementNum; i++){
			menu.txtAchievements[i] = Label("txtAchievement" + i, menu.achievementPanel.transform, "");
			menu.btTakeAchievements[i] = Button("btTake" + i, menu.achievementPanel.transform, null);
		}
		// Host.EnterMenu checks createNamePanel.active and, if it is set, writes the name into
		// nameInput and clicks btNameOK; it does the same with dailyBonusPanel and btDailyBonusOK.
		menu.createNamePanel = Obj("createName", m);
		menu.nameInput = Add<UIInput>("nameInput", menu.createNamePanel.transform);
		menu.btNameOK = Button("btNameOK", menu.createNamePanel.transform, null);
		menu.dailyBonusPanel = Obj("dailyBonus", m);
		menu.txtDailyBonus = Label("txtDailyBonus", menu.dailyBonusPanel.transform, "");
		menu.btDailyBonusOK = Button("btDailyBonusOK", menu.dailyBonusPanel.transform, null);
		menu.goldPanel = Obj("gold", m);
		menu.btGoldClose = Button("btGoldClose", menu.goldPanel.transform, null);
		menu.moneyPanel = Obj("money", m);
		menu.btMoneyClose = Button("btMoneyClose", menu.moneyPanel.transform, null);
		menu.popWindowPanel = Obj("popWindow", m);
		// This label goes into no field here, so its text stays "Not enough money".
		Label("txtPopWindow", menu.popWindowPanel.transform, "Not enough money");
		menu.btPopWindowClose = Button("btPopWindowClose", menu.popWindowPanel.transform, null);
		menu.salePanel = Obj("sale", m);
		menu.txtSaleTime = Label("txtSaleTime", menu.salePanel.transform, "");
		menu.btSaleClose = Button("btSaleClose", menu.salePanel.transform, null);
		menu.settingPanel = Obj("setting", m);
		Transform s = menu.settingPanel.transform;
		menu.txtSetting = Label("txtSetting", s, "");
		menu.btSound = Button("btSound", s, null);
		menu.btMusic = Button("btMusic", s, null);
		menu.btGravity = Button("btGravity", s, null);
		menu.btSettingClose = Button("btSettingClose", s, null);

		UIPublic pub = Add<UIPublic>("public", ui);
		pub.txtMoney = Label("txtMoney", pub.transform, "");
		pub.txtGold = Label("txtGold", pub.transform, "");
		pub.btGold = Button("btGold", pub.transform, null);
		pub.btMoney = Button("btMoney", pub.transform, null);
		pub.btSetting = Button("btSetting", pub.transform, null);
		pub.btBack = Button("btBack", pub.transform, null);

		UIStart title = Add<UIStart>("title", ui);
		// Host.EnterMenu clicks btTouch once Platform reports the fake loading is over.
		title.btTouch = Button("btTouch", title.transform, null);
		// The menu scene and the game scene each get their own TurtorialManager from this call.
		Tutorial(ui);
	}

	static void buildLoading(){
		// Host.StartRace steps through this scene until GameController.instance and its playerMoto
		// both exist.
		MainCamera();
		Loading loading = Add<Loading>("Loading", null);
		loading.rotateSpeed = 180;
		loading.progressTXT = Label("progressTXT", loading.transform, "0%");
		loading.circleSprite = Add<UISprite>("circle", loading.transform).transform;
		loading.description = Label("description", loading.transform, "");
		loading.currentTrack = Add<UITexture>("trackPicture", loading.transform);
	}

	static void buildGame(){
		Camera cam = MainCamera();
		SmoothFollow follow = cam.gameObject.AddComponent<SmoothFollow>();
		// distance 6 lies between minDis 5 and maxDis 7, and normalHeight 2 lies between minHeight
		// 1.8 and maxHeight 2.4.
		follow.distance = 6;
		follow.minDis = 5;
		follow.maxDis = 7;
		follow.minHeight = 1.8f;
		follow.maxHeight = 2.4f;
		follow.normalHeight = 2;
		follow.backVisionHeight = 2;
		follow.shakeDistance = 2;
		follow.shakeEuler = 20;
		SmoothLookat look = cam.gameObject.AddComponent<SmoothLookat>();
		look.rotationSpeed = 5;
		look.cameraChild = Obj("cameraChild", cam.transform).transform;
		Art(Obj("sky", null));
		Audio();
		Add<GravityControl>("GravityControl", null);
		// BrakeMark.Update reads GameController.instance each frame; the marks it lays become
		// children of this object.
		Add<BrakeMark>("BrakeMark", null);

		GameController gc = Add<GameController>("GameController", null);
		gc.engineAudio = gc.gameObject.AddComponent<AudioSource>();
		gc.uiCamera = Obj("UICamera", null).transform;
		gc.timeExtraAddAtCount = new float[]{10, 8, 8, 8};
		gc.timeExtraAddWithDifficult = new float[]{10, 6, 3};

		UIRoot root = Add<UIRoot>("UI Root", null);
		gc.thisRoot = root;
		Transform ui = root.transform;
		gc.miniPoint = new Transform[6];
		for(int i = 0; i < gc.miniPoint.Length; i++){
			gc.miniPoint[i] = Add<UISprite>("miniPoint" + i, ui).transform;
		}

		UIPlay play = Add<UIPlay>("UIPlay", ui);
		Transform p = play.transform;
		// Host.Race presses btAddSpeed on every frame through Host.Press, which sends OnPress
		// rather than a click.
		play.btAddSpeed = Button("btAddSpeed", p, play.onAddSpeedClick);
		play.btReduceSpeed = Button("btReduceSpeed", p, play.onReduceSpeedClick);
		play.btLeft = Button("btLeft", p, null);
		play.btRight = Button("btRight", p, null);
		play.btPause = Button("btPause", p, play.onPause);
		play.btLookBack = Button("btLookBack", p, null);
		play.lbStartTime = Label("lbStartTime", p, "");
		play.lbLaps = Label("lbLaps", p, "");
		play.lbRank = Label("lbRank", p, "");
		play.lbSpeed = Label("lbSpeed", p, "");
		play.lbTimeLeft = Label("lbTimeLeft", p, "");
		play.lbOutFlag = Label("lbOutFlag", p, "");
		play.lbAddTime = Label("lbAddTime", p, "");
		play.blackScreen = Add<UISprite>("blackScreen", p).gameObject;

		UIControlInPlay screens = Add<UIControlInPlay>("UIControlInPlay", ui);
		screens.uiPlay = play.gameObject;
		UIPause pause = Add<UIPause>("pause", screens.transform);
		screens.pausePanel = pause.gameObject;
		Button("btResume", pause.transform, pause.onResume);
		Button("btPauseMenu", pause.transform, pause.onMenu);
		// Host.Race stops once completePanel is active in the hierarchy, and Program then reads
		// lbReward from it.
		screens.completePanel = Obj("complete", screens.transform);
		Transform c = screens.completePanel.transform;
		screens.lbResult = Label("lbResult", c, "");
		screens.lbReward = Label("lbReward", c, "");
		screens.lbMoney = Label("lbMoney", c, "");
		screens.lbUnlock = Label("lbUnlock", c, "");
		screens.lbRecords = Label("lbRecords", c, "");
		Button("btRetry", c, screens.onRetry);
		Button("btMenu", c, screens.onMenu);
		Button("btSelectMoto", c, screens.onSelectMoto);

		UIBikerShow show = Add<UIBikerShow>("UIBikerShow", ui);
		// lbBikers comes already sized from UIBikerShow; this loop only fills each slot with a
		// label.
		for(int i = 0; i < show.lbBikers.Length; i++){
			show.lbBikers[i] = Label("lbBiker" + i, show.transform, "");
		}
		Tutorial(ui);
	}

	// ---- prefabs and art ----

	static void registerAssets(){
		for(int i = 0; i < GlobalData.playerMotoNum; i++){
			// Bike paths are numbered from 1 with two digits: i = 0 gives "moto/moto01" and i = 9
			// gives "moto/moto10".
			Prefab("moto/moto" + (i + 1).ToString("00"), bike);
		}
		for(int i = 0; i < TrackData.allTrack.Length; i++){
			// Prefab runs each delegate at once, and each delegate also captures its own copy of
			// the index in trackID.
			int trackID = i;
			TrackInfo info = TrackData.allTrack[i];
			Prefab("track/" + info.name, delegate(GameObject go){ track(go, trackID); });
			Prefab("track/" + info.highLoad, Art);
			Prefab("miniMap/" + info.miniMapName, delegate(GameObject go){ miniMap(go, trackID); });
			Resources.Register("lightMap/" + info.lightMapName, new Texture2D(64, 64));
			Resources.Register("lightMap/" + info.lightProbes, new LightProbes());
			Resources.Register("skyBox/" + info.skyBoxName, new Texture2D(64, 64));
			// The literal string "null" marks a track with no extra collider; only other names get
			// a prefab.
			if(info.extraCollider != "null"){
				Prefab("track/" + info.extraCollider, null);
			}
		}
		foreach(string name in new string[]{"agt", "mountain", "indiana", "br01", "italy", "br02", "holland", "japan", "malaysia"}){
			Resources.Register("UITexture/" + name, new Texture2D(400, 220));
		}
		foreach(string name in new string[]{"sea_agt", "seaMala", "water_agt", "commonSea"}){
			Resources.Register("materials/" + name, new Material((Shader)null));
		}
		Prefab("gameResources/motoShadow", delegate(GameObject go){ go.AddComponent<Shadow>(); Art(go); });
		Prefab("gameResources/FXManager", delegate(GameObject go){ go.AddComponent<FXManager>(); });
		Prefab("gameResources/Effect_Speed", Art);
		Prefab("gameResources/Reflect", Art);
		Prefab("UI/UIRate", delegate(GameObject go){
			UIRate rate = go.AddComponent<UIRate>();
			rate.btRate = Button("btRate", go.transform, null);
			rate.btLater = Button("btLater", go.transform, null);
		});
	}

	static void bike(GameObject go){
		go.layer = LayerMask.NameToLayer("Moto");
		// Every bike prefab starts with the tag "AIMoto" and an AIControl.
		go.tag = "AIMoto";
		go.AddComponent<MotorController>();
		go.AddComponent<MotoManager>();
		go.AddComponent<AIControl>();
		go.AddComponent<MotoCollider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>().radius = 0.5f;
		// This is a local position: 1 unit up and 2 ahead in the bike's own space.
		Obj("cameraLookTarget", go.transform).transform.localPosition = new Vector3(0, 1, 2);
		Obj("dust", go.transform);
		Art(Obj("body", go.transform));
	}

	/// <summary>
	/// A point of the track's loop: a circle through the middle of the grid, leaving it along the
	/// grid's heading and turning right; angle 0 is the grid, 2 PI a whole lap.
	/// </summary>
	public static Vector3 LoopPoint(int trackID, float angle){
		TrackInfo info = TrackData.allTrack[trackID];
		Vector3 start = Vector3.zero;
		foreach(Vector3 pos in info.motoPos){
			// start is the mean of the grid positions. Dividing each position by the count before
			// adding gives the same mean.
			start += pos / info.motoPos.Length;
		}
		// Only the first grid slot's yaw sets the heading.
		Quaternion heading = Quaternion.Euler(0, info.motoAngle[0].y, 0);
		Vector3 toStart = heading * Vector3.left * trackRadius;
		Vector3 center = start - toStart;
		// toStart runs from the centre to the grid, to the left of the heading, so the centre lies
		// to the grid's right. With yaw 0 and the grid at the origin, the centre is (50,0,0);
		// angle PI/2 gives (50,0,50) and angle PI gives (100,0,0).
		return center + toStart * Mathf.Cos(angle) + heading * Vector3.forward * trackRadius * Mathf.Sin(angle);
	}

	static GameObject Trigger(string name, Transform parent, Vector3 pos){
		GameObject go = Obj(name, parent);
		go.transform.position = pos;
		SphereCollider col = go.AddComponent<SphereCollider>();
		col.radius = 8;
		col.isTrigger = true;
		return go;
	}

	static void track(GameObject go, int trackID){
		TrackInfo info = TrackData.allTrack[trackID];
		// The children below are placed by world position after this pose is set, so on the built
		// template they land on LoopPoint's circle whatever info.pos and info.angle are.
		go.transform.position = info.pos;
		go.transform.eulerAngles = info.angle;
		Transform points = Obj(info.wayPointName, go.transform).transform;
		for(int i = 0; i < waypointCount; i++){
			// Point i sits at angle (i + 0.5)·2·PI/16. So point0 is 11.25 degrees past the grid
			// and point15 is 11.25 degrees before it.
			Obj("point" + i, points).transform.position = LoopPoint(trackID, (i + 0.5f) * 2 * Mathf.PI / waypointCount);
		}
		// At 0.12 rad this trigger's centre is about 6 units of arc past the grid (0.12 × 50).
		// That is inside its own 8-unit radius and short of point0 at about 9.8 units.
		Trigger("colliderTerminal", go.transform, LoopPoint(trackID, 0.12f));
		// At PI this trigger sits on the far side of the loop, 100 units across from the grid.
		Trigger("colliderHalf", go.transform, LoopPoint(trackID, Mathf.PI));
		TimeFlagTrack flags = Add<TimeFlagTrack>("TimeFlagTrack", go.transform);
		flags.timeFlagParent = Obj("timeFlags", flags.transform);
		flags.timeFlags = new GameObject[GlobalData.flagCount];
		flags.timeGlares = new GameObject[GlobalData.flagCount];
		for(int i = 0; i < GlobalData.flagCount; i++){
			// Flags are spaced like the waypoints, at (i + 0.5)·2·PI/flagCount.
			flags.timeFlags[i] = Trigger("timeFlag", flags.timeFlagParent.transform, LoopPoint(trackID, (i + 0.5f) * 2 * Mathf.PI / GlobalData.flagCount));
			flags.timeFlags[i].AddComponent<TimeFlagRotate>();
			flags.timeGlares[i] = Obj("glare", flags.timeFlags[i].transform);
		}
		// At 1.5·PI, three quarters of the way round the lap.
		flags.tempTerminal = Trigger("tempColliderTerminal", go.transform, LoopPoint(trackID, 1.5f * Mathf.PI));
		Art(Obj("road", go.transform));
		//roadside barrier outside the loop a quarter lap on: only a bike steered fully outward reaches it
		GameObject barrier = Obj("barrier", go.transform);
		// The midpoint of angle 0 and angle PI is the loop's centre.
		Vector3 center = (LoopPoint(trackID, 0) + LoopPoint(trackID, Mathf.PI)) / 2;
		// The barrier is pushed out through the quarter-lap point to radius 50 + 23 = 73. With a
		// 20-unit sphere its near surface is at 53, which is 3 units outside the loop line.
		barrier.transform.position = center + (LoopPoint(trackID, Mathf.PI / 2) - center) * (trackRadius + 23) / trackRadius;
		barrier.AddComponent<SphereCollider>().radius = 20;
		GameObject tree = Obj("tree", go.transform);
		tree.transform.position = LoopPoint(trackID, 0.5f) + Vector3.right * 20;
		tree.AddComponent<TreeLookCamera>();
		Art(tree);
		// Only track 0 gets the sea and the two brake-zone triggers.
		if(trackID == 0){
			GameObject sea = Obj("sea", go.transform);
			sea.AddComponent<MeshRenderer>();
			sea.AddComponent<SeaMaterial>().currentSea = SeaMaterial.SeaType.SeaAGT;
			// Level 1's brake zone (MotoCollider), a stretch after half-way.
			Trigger("colliderStartBrake", go.transform, LoopPoint(trackID, 3.6f));
			// At 4.1 rad this is 0.5 rad, or 25 units of arc, after colliderStartBrake at 3.6.
			// Both lie past colliderHalf at PI (about 3.14).
			Trigger("colliderEndBrake", go.transform, LoopPoint(trackID, 4.1f));
		}
	}

	static void miniMap(GameObject go, int trackID){
		MiniMap map = go.AddComponent<MiniMap>();
		map.mapPoint1 = Obj("mapPoint1", go.transform).transform;
		map.mapPoint2 = Obj("mapPoint2", go.transform).transform;
		// The two world points are 2·trackRadius = 100 apart, the loop's diameter. The two minimap
		// points below are 1 apart, and both sit 100 up.
		map.mapPoint2.localPosition = new Vector3(2 * trackRadius, 0, 0);
		map.miniMapPoint1 = Obj("miniMapPoint1", go.transform).transform;
		map.miniMapPoint1.localPosition = new Vector3(0, 100, 0);
		map.miniMapPoint2 = Obj("miniMapPoint2", go.transform).transform;
		map.miniMapPoint2.localPosition = new Vector3(1, 100, 0);
	}
}
