/*
 * Play-mode tests that start races through the Start and Host harness, drive them with simulated
 * touches, key presses, tilt input and frame steps, and assert on the game's singletons, camera
 * components, MiniMap and Shadow. Most tests follow one path: Racing or Start.CareerRace sets up a
 * level, the countdown runs out, the add-speed hint is touched away, and then inputs are applied
 * while time moves on with Run, Step or RunUntil. Screen size and SystemInfo memory are static, so
 * the tests that change them put them back in finally blocks. Each test ends with
 * Start.NoExceptions.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests {
	// A career race past the countdown and the add-speed hint.
	static MotorController Racing(int levelID){
		Start.CareerRace(levelID);
		// RunUntil must see startRace within 5 simulated seconds or the helper fails. The touch
		// then dismisses the add-speed hint, which keeps time stopped until it is gone.
		Assert.True(Host.RunUntil(() => GameController.instance.startRace, 5));
		Host.TouchToContinue();
		return GameController.instance.playerMoto;
	}

	/// <summary>
	/// Holds the add-speed button for the given simulated seconds and leaves it held afterwards;
	/// HeldButtonsThrottleAndBrake releases it with a false press.
	/// </summary>
	static void Throttle(float seconds){
		Host.Press(UIPlay.instance.btAddSpeed, true);
		Host.Run(seconds);
	}

	static UIButton Bt(GameObject panel, string name){
		return panel.transform.FindChild(name).GetComponent<UIButton>();
	}

	static MotorController Ai(int slot){
		return SceneLoader.aiMoto[slot].GetComponent<MotorController>();
	}

	static GameObject Rock(Vector3 pos){
		GameObject rock = new GameObject("rock");
		rock.transform.position = pos;
		rock.AddComponent<SphereCollider>().radius = 1;
		return rock;
	}

	/// <summary>
	/// Sets roll to z degrees, keeps yaw and zeroes pitch: Tilt(bike, 70) leans a bike over and
	/// Tilt(bike, 0) stands it up again.
	/// </summary>
	static void Tilt(MotorController bike, float z){
		bike.transform.eulerAngles = new Vector3(0, bike.transform.eulerAngles.y, z);
	}

	/// <summary>
	/// The first race starts inside the tutorial, where a focus-gained event neither creates
	/// UIPause nor shows the pause panel. Only after the hint is dismissed do losing and regaining
	/// focus pause the game.
	/// </summary>
	[Fact]
	public void PauseAndResume(){
		Start.CareerRace(1);
		GameController gc = GameController.instance;
		UIControlInPlay screens = UIControlInPlay.instance;
		Host.RunUntil(() => gc.startRace, 5);
		Assert.True(TurtorialManager.instance.isInTurtorial);
		Engine.SetFocus(true);
		Assert.Null(UIPause.instance);
		Assert.False(screens.pausePanel.activeSelf);
		Host.TouchToContinue();
		Throttle(1);

		// Losing focus writes the preferences file, so a value set just before shows up in it at
		// once.
		GameData.bestSpeed = 321;
		Engine.SetFocus(false);
		Assert.Contains("i\tbestspeed\t321", File.ReadAllText(PlayerPrefs.filePath));
		Engine.SetFocus(true);
		Assert.Equal(GameState.Pause, GlobalData.gameState);
		Assert.Equal(0, Time.timeScale);
		Assert.True(screens.pausePanel.activeSelf);
		Assert.NotNull(UIPause.instance);
		float levelTime = gc.levelTime;
		Host.Run(1);
		Assert.Equal(levelTime, gc.levelTime);
		// with the pause screen open, focus coming back does not pause again
		Engine.SetFocus(true);
		Assert.NotEqual(GameState.Pause, GlobalData.previousState);

		// Resume restores Play and timeScale 1, hides the panel and clears UIPause.instance, after
		// which levelTime advances again.
		Host.Click(Bt(screens.pausePanel, "btResume"));
		Assert.Equal(GameState.Play, GlobalData.gameState);
		Assert.Equal(1, Time.timeScale);
		Assert.False(screens.pausePanel.activeSelf);
		Assert.Null(UIPause.instance);
		Host.Run(0.5f);
		Assert.True(gc.levelTime > levelTime);
		Start.NoExceptions();
	}

	[Fact]
	public void Retry(){
		Start.CareerRace(1);
		Assert.True(Host.Race(120));
		GameController gc = GameController.instance;
		Host.Click(Bt(UIControlInPlay.instance.completePanel, "btRetry"));
		Assert.False(gc.hasComplete);
		Assert.False(gc.startRace);
		Assert.False(UIControlInPlay.instance.completePanel.activeSelf);
		// Every bike is back on the grid of track 0, the track level 1 races on, with its lap and
		// waypoint counts cleared.
		for(int i = 0; i < GameController.motoNum; i++){
			MotorController bike = Ai(i);
			Assert.Equal(TrackData.allTrack[0].motoPos[i], bike.transform.position);
			Assert.Equal(0, bike.hasPassedLaps);
			Assert.Equal(0, bike.hasPassedPoint);
		}
		Assert.Equal("3", UIPlay.instance.lbStartTime.text);
		Assert.False(UIPlay.instance.controlEnabled);
		Assert.True(Host.RunUntil(() => gc.startRace, 3.1f));
		// the throttle held across the line is let go
		Assert.False(UIPlay.instance.isAddSpeed);
		Host.Run(2);
		Assert.Equal(0, gc.playerMoto.speed);
		Start.NoExceptions();
	}

	[Fact]
	public void CrashAndRecovery(){
		// steered fully outward at speed into the track's barrier, and an AI rider put into it:
		// each stands up on its line (the road's middle, its lane), clear of it, and races on
		MotorController p = Racing(1), ai = Ai(0);
		MotoCollider hit = p.GetComponent<MotoCollider>();
		// Full negative tilt, with the throttle pressed on every frame, must crash the player
		// within 8 seconds; MotoCollider reports the contact.
		Input.acceleration = new Vector3(-1, 0, 0);
		Assert.True(Host.RunUntil(() => { Host.Press(UIPlay.instance.btAddSpeed, true); return p.isCrash; }, 8));
		Assert.True(hit.isInCollision);
		ai.transform.position = GameObject.Find("barrier").transform.position;
		Camera cam = Camera.main;
		SmoothFollow follow = cam.GetComponent<SmoothFollow>();
		SmoothLookat look = cam.GetComponent<SmoothLookat>();
		// On impact the bike stops, lies at about 80 degrees of roll and loses control. The camera
		// becomes its child and shakes while SmoothLookat is off.
		Assert.Equal(0, p.speed);
		Assert.Equal(80, p.transform.eulerAngles.z, 1);
		Assert.False(UIPlay.instance.controlEnabled);
		Assert.True(follow.isShake);
		Assert.Same(p.transform, cam.transform.parent);
		Assert.False(look.enabled);
		Host.Run(1.05f);
		Assert.Null(cam.transform.parent);
		Assert.False(follow.enabled);
		Assert.True(UIPlay.instance.blackScreen.activeSelf);
		Assert.True(p.isCrash && ai.isCrash);
		Assert.True(Host.RunUntil(() => !p.isCrash, 1));
		// The cross product of ab and ap is zero only when the bike lies on the line through the
		// two waypoints. A dot product between 0 and |ab|² also puts it between them, not past
		// either end. For example, with a at the origin, b at (10,0,0) and p at (4,0,0), the cross
		// is 0 and the dot is 40, inside 0..100.
		Vector3 a = p.mWayPoints[p.previousTargetCursor], ab = p.mWayPoints[p.currentTargetCursor] - a, ap = p.transform.position - a;
		Assert.Equal(0, Vector3.Cross(ab, ap).magnitude, 2);
		Assert.InRange(Vector3.Dot(ab, ap), 0, ab.sqrMagnitude);
		Assert.Equal(0, Mathf.DeltaAngle(0, p.transform.eulerAngles.z), 1);
		Assert.False(UIPlay.instance.blackScreen.activeSelf);
		Assert.True(UIPlay.instance.controlEnabled);
		Assert.True(follow.enabled && look.enabled);
		Input.acceleration = Vector3.zero;
		// A second of throttle with the tilt cleared must take both bikes above 10 with no
		// collision left, so neither was put back inside the barrier.
		Throttle(1);
		Assert.True(p.speed > 10 && ai.speed > 10);
		Assert.False(hit.isInCollision || ai.GetComponent<MotoCollider>().isInCollision);
		Start.NoExceptions();
	}

	[Fact]
	public void ChaseCamera(){
		MotorController p = Racing(1);
		Camera cam = Camera.main;
		SmoothFollow follow = cam.GetComponent<SmoothFollow>();
		SmoothLookat look = cam.GetComponent<SmoothLookat>();
		Throttle(3);
		// Field of view follows speed linearly: at half of motoMaxSpeed it sits halfway between
		// minView and maxView. Three seconds of throttle must push it more than 5 degrees above
		// minView.
		Assert.Equal(Mathf.Lerp(follow.minView, follow.maxView, p.speed / p.motoMaxSpeed), cam.fieldOfView, 2);
		Assert.True(cam.fieldOfView > follow.minView + 5);

		Input.acceleration = new Vector3(0.5f, 0, 0);
		Host.Run(1);
		float lean = Mathf.DeltaAngle(0, cam.transform.eulerAngles.z);
		Assert.InRange(lean, -look.maxAngleZ * 0.7f, -3);
		Input.acceleration = new Vector3(-0.5f, 0, 0);
		Host.Run(1);
		Assert.InRange(Mathf.DeltaAngle(0, cam.transform.eulerAngles.z), 3, look.maxAngleZ * 0.7f);
		Input.acceleration = Vector3.zero;

		// While look-back is held, SmoothLookat is off and the camera faces opposite the bike's
		// yaw. On release it is back behind the bike, more than 4 units along its forward axis.
		Host.Press(UIPlay.instance.btLookBack, true);
		Host.Step();
		Assert.False(look.enabled);
		Assert.Equal(0, Mathf.DeltaAngle(p.transform.eulerAngles.y + 180, cam.transform.eulerAngles.y), 1);
		Host.Press(UIPlay.instance.btLookBack, false);
		Host.Step();
		Assert.True(look.enabled);
		Assert.True(Vector3.Dot(p.transform.position - cam.transform.position, p.transform.forward) > 4);

		Assert.True(Host.Race(120));
		Vector3 finish = p.transform.position + Quaternion.Euler(0, p.transform.eulerAngles.y, 0) * new Vector3(1, 0, 1) * follow.maxDis;
		Assert.Equal(finish.x, cam.transform.position.x, 2);
		Assert.Equal(finish.z, cam.transform.position.z, 2);
		Start.NoExceptions();
	}

	/// <summary>
	/// Markers follow one scale and offset from world to minimap space. k is the distance between
	/// the minimap reference points divided by the distance between the world reference points, and
	/// b sends mapPoint1 onto miniMapPoint1, so each marker sits at k·bike + b in x and z.
	/// </summary>
	static void AssertMarkersOnBikes(){
		MiniMap map = MiniMap.instance;
		float k = Vector3.Distance(map.miniMapPoint1.position, map.miniMapPoint2.position) / Vector3.Distance(map.mapPoint1.position, map.mapPoint2.position);
		Vector3 b = map.miniMapPoint1.position - k * map.mapPoint1.position;
		for(int i = 0; i < 6; i++){
			Transform marker = GameController.instance.miniPoint[i];
			Vector3 bike = SceneLoader.aiMoto[i].transform.position;
			Assert.Equal(k * bike.x + b.x, marker.position.x, 3);
			Assert.Equal(k * bike.z + b.z, marker.position.z, 3);
			Assert.True(marker.gameObject.activeSelf);
		}
	}

	[Fact]
	public void MiniMapMarkers(){
		Start.CareerRace(2);
		GameController gc = GameController.instance;
		Assert.Equal("miniPoint5", gc.miniPoint[0].name);
		AssertMarkersOnBikes();
		Assert.True(Host.Race(120));
		// Level 2 is a knockout race. Afterwards exactly the knocked-out riders have hidden
		// markers, at least one rider was knocked out, and a retry must show every marker again.
		int outs = 0;
		for(int i = 0; i < 6; i++){
			Assert.Equal(!gc.hasKnockOut[i], gc.miniPoint[i].gameObject.activeSelf);
			outs += gc.hasKnockOut[i] ? 1 : 0;
		}
		Assert.True(outs > 0);
		Host.Click(Bt(UIControlInPlay.instance.completePanel, "btRetry"));
		AssertMarkersOnBikes();
		Start.NoExceptions();
	}

	[Fact]
	public void ShadowFollowsPlayerBike(){
		MotorController p = Racing(1);
		Throttle(2);
		Transform shadow = Shadow.instance.transform;
		// The shadow sits exactly 3 units above the bike and faces down (90 degrees pitch) with
		// the bike's yaw, to within half a degree.
		Assert.Equal(p.transform.position + Vector3.up * 3, shadow.position);
		Assert.True(Quaternion.Angle(Quaternion.Euler(90, p.transform.eulerAngles.y, 0), shadow.rotation) < 0.5f);
		Start.NoExceptions();
	}

	[Fact]
	public void TiltSteering(){
		Racing(1);
		// In the default mode a sideways tilt of 0.5 reads as a direction ratio of 0.7, and -0.9
		// saturates at -1. Pressing the right button does not change that result.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Host.Step();
		Assert.Equal(0.7f, UIPlay.directionRatio, 3);
		Input.acceleration = new Vector3(-0.9f, 0, 0);
		Host.Step();
		Assert.Equal(-1, UIPlay.directionRatio);
		Host.Press(UIPlay.instance.btRight, true);
		Host.Step();
		Assert.Equal(-1, UIPlay.directionRatio);

		// After btGravity is toggled in the settings menu, the same 0.5 tilt is ignored: btLeft
		// gives -1 and releasing it gives 0.
		Start.Menu();
		Host.Click(UIPublic.instance.btSetting);
		Host.Click(UIControlInMainMenu.instance.btGravity);
		Host.Click(UIControlInMainMenu.instance.btSettingClose);
		Host.ChooseCareerLevel(1);
		Host.StartRace();
		Host.RunUntil(() => GameController.instance.startRace, 5);
		Host.TouchToContinue();
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Host.Press(UIPlay.instance.btLeft, true);
		Host.Step();
		Assert.Equal(-1, UIPlay.directionRatio);
		Host.Press(UIPlay.instance.btLeft, false);
		Host.Step();
		Assert.Equal(0, UIPlay.directionRatio);
		Start.NoExceptions();
	}

	[Fact]
	public void AccelerationAndBrakingTestTool(){
		MotorController p = Racing(1);
		GameObject go = new GameObject("tool");
		TempCountTime tool = go.AddComponent<TempCountTime>();
		tool.addSpeedTimeUI = new GameObject("add").AddComponent<GUIText>();
		tool.brakeTimeUI = new GameObject("brake").AddComponent<GUIText>();
		tool.brakeDisUI = new GameObject("dis").AddComponent<GUIText>();
		// Holding W must reach 100 within 10 seconds, and the measured time must match 100 /
		// motoTorque within 0.1 s, so a torque of 50 gives about 2 s. Holding S then must stop the
		// bike in 1.8 to 2.1 s and 20 to 35 m.
		Input.SetKey(KeyCode.W, true);
		Assert.True(Host.RunUntil(() => p.speed >= 100, 10));
		Host.Step();
		Assert.InRange(tool.addSpeedTime, 100 / p.motoTorque - 0.1f, 100 / p.motoTorque + 0.1f);
		Assert.Equal("0--100km/h Time: " + tool.addSpeedTime.ToString("0.00") + "s", tool.addSpeedTimeUI.text);
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.S, true);
		Assert.True(Host.RunUntil(() => p.speed == 0, 5));
		Assert.InRange(tool.brakeTime, 1.8f, 2.1f);
		Assert.InRange(tool.brakeDis, 20, 35);
		Assert.Equal("100--0km/h Time: " + tool.brakeTime.ToString("0.00") + "s", tool.brakeTimeUI.text);
		Assert.Equal("100--0km/h distance: " + tool.brakeDis.ToString("00.00") + "m", tool.brakeDisUI.text);
		Start.NoExceptions();
	}

	[Fact]
	public void DeviceInfoScreenAndCameraFit(){
		Start.Boot();
		GameObject go = new GameObject("info");
		TestDeveices info = go.AddComponent<TestDeveices>();
		info.screenSize = new GameObject("a").AddComponent<GUIText>();
		info.memory = new GameObject("b").AddComponent<GUIText>();
		info.graphicMemory = new GameObject("c").AddComponent<GUIText>();
		info.shaderlevel = new GameObject("d").AddComponent<GUIText>();
		Host.Step();
		Assert.Equal("Screen: | 800 x 480", info.screenSize.text);
		Assert.Equal("memory: | " + SystemInfo.systemMemorySize, info.memory.text);
		Assert.Equal("graphsic memory: | " + SystemInfo.graphicsMemorySize, info.graphicMemory.text);
		Assert.Equal("shader level: | " + SystemInfo.graphicsShaderLevel, info.shaderlevel.text);
		// Screen size is static, so it goes back to 800 by 480 even when a camera fit assertion
		// fails.
		try{
			Assert.Equal(1.25f, FitCamera(1024, 768), 3);
			Assert.Equal(5, FitCamera(480, 800));
			Assert.Equal(5, FitCamera(1280, 720));
		}finally{
			Screen.width = 800;
			Screen.height = 480;
		}
		Start.NoExceptions();
	}

	/// <summary>
	/// Sets the screen size, adds a Camera and a TestCamera, and reads the orthographic size
	/// straight afterwards. 1024 by 768 gives 1.25, while 480 by 800 and 1280 by 720 both give 5.
	/// </summary>
	static float FitCamera(int w, int h){
		Screen.width = w;
		Screen.height = h;
		GameObject go = new GameObject("cam");
		go.AddComponent<Camera>();
		go.AddComponent<TestCamera>();
		return go.camera.orthographicSize;
	}

	[Fact]
	public void TreeBillboardsAndSeaMaterial(){
		Racing(1);
		Host.Step();
		Transform tree = GameObject.Find("tree").transform;
		// The tree is pitched -90 degrees and yawed toward the camera, with yaw = atan2(dx, dz) in
		// degrees; a camera straight along +x from the tree gives 90.
		Vector3 look = Camera.main.transform.position - tree.position;
		float yaw = Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg;
		Assert.True(Quaternion.Angle(Quaternion.Euler(-90, yaw, 0), tree.rotation) < 2);
		// The sea uses materials/sea_agt by default. With system memory set to 256, a new race
		// picks materials/commonSea, and the static memory value is restored in finally.
		Assert.Same(Resources.Load("materials/sea_agt"), GameObject.Find("sea").renderer.sharedMaterial);

		int memory = SystemInfo.systemMemorySize;
		SystemInfo.systemMemorySize = 256;
		try{
			Start.CareerRace(1);
		}finally{
			SystemInfo.systemMemorySize = memory;
		}
		Assert.Same(Resources.Load("materials/commonSea"), GameObject.Find("sea").renderer.sharedMaterial);
		Start.NoExceptions();
	}

	[Fact]
	public void CrashRulesOfCollisions(){
		// at rest in the countdown: slow upright AI on a rock, tilted AI on AI, tilted player on a rock
		Start.CareerRace(1);
		MotorController p = GameController.instance.playerMoto;
		// Each overlap is set up in one frame and checked after a single Step. An upright AI on a
		// rock does not crash, nor do tilted AI against AI, but the player tilted to 70 degrees on
		// a rock does.
		GameObject rock = Rock(Ai(0).transform.position);
		Tilt(Ai(1), 70);
		Ai(2).transform.position = Ai(1).transform.position;
		Tilt(p, 70);
		GameObject rock2 = Rock(p.transform.position);
		Host.Step();
		Assert.False(Ai(0).isCrash);
		Assert.False(Ai(1).isCrash || Ai(2).isCrash);
		Assert.True(p.isCrash);
		Object.Destroy(rock);
		Object.Destroy(rock2);
		Tilt(Ai(1), 0);
		Ai(2).transform.position = TrackData.allTrack[0].motoPos[2];

		Assert.True(Host.RunUntil(() => GameController.instance.startRace, 5));
		Host.TouchToContinue();
		Throttle(5);
		Assert.False(p.isCrash);
		// at speed: a faster AI bike on the player, then the player riding the wrong way
		Assert.True(p.speed > 60 && Ai(4).speed > p.speed);
		Ai(4).transform.position = p.transform.position;
		Host.Step();
		Assert.False(p.isCrash || Ai(4).isCrash);
		p.isWrongDirection = true;
		Ai(0).transform.position = p.transform.position;
		Host.Step();
		Assert.True(p.isCrash);
		Assert.False(Ai(0).isCrash);
		Start.NoExceptions();
	}

	[Fact]
	public void HeldButtonsThrottleAndBrake(){
		MotorController p = Racing(1);
		UIPlay ui = UIPlay.instance;
		Host.Press(ui.btAddSpeed, true);
		Host.Run(2);
		float speed = p.speed;
		Assert.True(speed > 20);
		Host.Press(ui.btAddSpeed, false);
		Host.Run(1);
		// After one second of coasting, the speed must be down by coastDeceleration, checked to
		// whole units. Then 0.2 s of braking takes off 0.2 × brakeDeceleration more, so a brake
		// deceleration of 50 removes another 10.
		Assert.Equal(speed - p.coastDeceleration, p.speed, 0);
		Host.Press(ui.btReduceSpeed, true);
		Host.Run(0.2f);
		Assert.Equal(speed - p.coastDeceleration - 0.2f * p.brakeDeceleration, p.speed, 0);
		speed = p.speed;
		Host.Press(ui.btReduceSpeed, false);
		Host.Press(ui.btAddSpeed, true);
		Host.Run(0.5f);
		Assert.True(p.speed > speed);
		Start.NoExceptions();
	}
}
