/*
 * Race-rule tests for career and quick races: track and grid set-up, countdown, ranking, laps,
 * knockouts, time trials, and the end of a race with its rewards, unlocks and records. Most tests
 * reach a running race through Go or Start. They then either hold the throttle every frame with
 * Throttle until the race completes, or move the player straight onto loop angles with Enter to
 * fire one trigger at a time. Rankings are set up by writing waypoint counts, positions and
 * segment cursors directly into the MotorController objects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests {
	/// <summary>
	/// These shortcuts read the singletons again on every access, so they stay valid after Start
	/// loads a new race.
	/// </summary>
	static GameController Gc => GameController.instance;
	static MotorController Player => GameController.instance.playerMoto;
	static UIControlInPlay Screens => UIControlInPlay.instance;
	/// <summary>
	/// Loop angles in radians for Scenes.LoopPoint: Half is the half-way trigger and Finish the
	/// finish line, which a lap needs in that order.
	/// </summary>
	const float Half = Mathf.PI, Finish = 0.12f;

	// The race to the end of the countdown, its add-speed hint touched away.
	static void Go(int levelID){
		Start.CareerRace(levelID);
		Assert.True(Host.RunUntil(() => Gc.startRace, 10));
		Host.TouchToContinue();
	}

	// The bike away from every trigger for a frame, then at angle on the loop for a frame.
	static void Enter(MotorController m, float angle){
		foreach(float a in new[]{Mathf.PI / 2, angle}){
			m.transform.position = Scenes.LoopPoint(GlobalData.currentTrackID, a);
			Host.Step();
		}
	}

	/// <summary>
	/// Flag(i) is the middle of the i-th quarter of the loop: Flag(0) = PI/4, Flag(1) = 3PI/4, up
	/// to Flag(3) = 7PI/4.
	/// </summary>
	static float Flag(int i) => (i + 0.5f) * Mathf.PI / 2;

	/// <summary>
	/// Called once per frame inside RunUntil: it keeps the throttle down, touches away any hint,
	/// and ends the wait once the race is complete.
	/// </summary>
	static bool Throttle(){
		Host.Press(UIPlay.instance.btAddSpeed, true);
		Host.TouchToContinue();
		return Gc.hasComplete;
	}

	[Fact]
	public void RaceSetUp(){
		Start.CareerRace(4);
		// Level 4 races track index 3, so that TrackInfo supplies the position, object names,
		// light data and ambient colour checked below.
		TrackInfo t = TrackData.allTrack[3];
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(3, Gc.trackID);
		Assert.Equal(t.pos, SceneLoader.currentTrack.transform.position);
		foreach(string part in new[]{t.name, t.extraCollider, t.highLoad, t.miniMapName}){
			Assert.NotNull(GameObject.Find(part + "(Clone)"));
		}
		Assert.Equal(t.mapPos, MiniMap.instance.transform.position);
		Assert.Same(Resources.Load("lightMap/" + t.lightMapName), LightmapSettings.lightmaps[0].lightmapFar);
		Assert.Same(Resources.Load("lightMap/" + t.lightProbes), LightmapSettings.lightProbes);
		Assert.Same(Resources.Load("skyBox/" + t.skyBoxName), GameObject.Find("sky").renderer.sharedMaterial.mainTexture);
		Assert.Equal(t.renderColor, RenderSettings.ambientLight);

		// Six distinct rider names. Slot 5 is the player in both SceneLoader.aiMoto and motoCtrl,
		// with the country of the biker for the selected colour.
		AiInfo[] info = SceneLoader.aiInfo;
		Assert.Equal(6, info.Select(a => a.name).Distinct().Count());
		Assert.Equal("Tester", info[5].name);
		Assert.Equal(BikerData.countryName[BikerData.playerBiker[GlobalData.currentColorIndex].countryID], info[5].country);
		Assert.Same(SceneLoader.playerMoto, SceneLoader.aiMoto[5]);
		Assert.Same(Player, Gc.motoCtrl[5]);
		Color[] paint = SceneLoader.aiMoto.Select(m => m.GetComponentInChildren<Renderer>().material.color).ToArray();
		Assert.Equal(GlobalData.motoColor[GlobalData.currentColorIndex], paint[5]);
		Assert.Equal(5, paint.Take(4).Append(paint[5]).Distinct().Count());
		for(int i = 0; i < 6; i++){
			Assert.Equal(t.motoPos[i], SceneLoader.aiMoto[i].transform.position);
			Assert.Equal(i < 5, Gc.motoCtrl[i].isAI);
			Assert.Equal(info[i].name + " - " + info[i].country, UIBikerShow.instance.lbBikers[i].text);
			if(i < 5){
				Assert.Contains(info[i].name, BikerData.aiNameList);
				Assert.Equal(BikerData.countryName[info[i].countryID], info[i].country);
			}
		}
		// The three front AI bikes get 1.2, 1.1 and 1.0 times the base torque of the race's AI
		// bike; the player's torque comes from its upgrade level.
		float torque = MotoData.getCurrentMotoValue(Gc.aiID, 2, 1);
		Assert.Equal(new[]{torque * 1.2f, torque * 1.1f, torque}, Gc.motoCtrl.Take(3).Select(m => m.motoTorque));
		Assert.Equal(MotoData.getCurrentMotoValue(0, 2, GameData.motoLevel[0]), Player.motoTorque);
		Assert.Equal(1, GlobalData.laps);
		Assert.Equal("1/1", UIPlay.instance.lbLaps.text);
		Assert.False(TimeFlagTrack.instance.timeFlagParent.activeInHierarchy);
		Assert.False(TimeFlagTrack.instance.tempTerminal.activeInHierarchy);

		Assert.True(UIBikerShow.instance.gameObject.activeInHierarchy);
		Assert.True(Host.RunUntil(() => !UIBikerShow.instance.gameObject.activeInHierarchy, 2.1f));
		Assert.True(UIPlay.instance.lbStartTime.gameObject.activeInHierarchy);
		Start.NoExceptions();

		// a track with no light map, as the first race since the start
		Start.Menu();
		// With the string "null" as its light map name, the track leaves the far light map empty
		// in a quick race.
		TrackData.allTrack[3].lightMapName = "null";
		Host.ChooseQuickTrack(3);
		Host.StartRace();
		Assert.Null(LightmapSettings.lightmaps[0].lightmapFar);
		Start.NoExceptions();
	}

	[Fact]
	public void Countdown(){
		Start.CareerRace(1);
		UILabel lb = UIPlay.instance.lbStartTime;
		List<string> shown = new List<string>();
		float first = 0;
		// Each new label text is recorded and startRace is checked against it: the race must start
		// on "0" and not before, and controls stay locked throughout.
		Assert.True(Host.RunUntil(() => {
			if(lb.gameObject.activeInHierarchy && (shown.Count == 0 || shown.Last() != lb.text)){
				shown.Add(lb.text);
				first = shown.Count == 1 ? Time.time : first;
				Assert.Equal(lb.text == "0", Gc.startRace);
			}
			Assert.False(UIPlay.instance.controlEnabled);
			return Gc.startRace;
		}, 10));
		Assert.Equal(new[]{"3", "2", "1", "0"}, shown);
		// The four labels span about three seconds. The add-speed hint then holds timeScale at 0
		// until it is touched away, and the label hides within 0.6 s.
		Assert.InRange(Time.time - first, 2.9f, 3.1f);
		Assert.True(TurtorialManager.instance.isInTurtorial);
		Assert.Equal(TurtorialType.HintAddSpeed, TurtorialManager.instance.currentTurtorial);
		Assert.Equal(0, Time.timeScale);
		Host.TouchToContinue();
		Assert.True(UIPlay.instance.controlEnabled);
		Host.Run(0.6f);
		Assert.False(lb.gameObject.activeInHierarchy);
		Start.NoExceptions();
	}

	[Fact]
	public void Ranking(){
		Start.CareerRace(1);
		// Nobody has passed a waypoint on the grid: the front row leads, the player starts last.
		Assert.Equal(new[]{1, 2, 3, 4, 5, 6}, Gc.rank);
		Assert.Equal("6th", UIPlay.instance.lbRank.text);
		// Ranks follow waypoints passed, most first: 5 (slot 1) is 1st, 4 (slot 3) is 2nd, 3 (slot
		// 0) is 3rd, 2 (the player, slot 5) is 4th, 1 (slot 2) is 5th and 0 (slot 4) is 6th.
		int[] points = {3, 5, 1, 4, 0, 2};
		for(int i = 0; i < 6; i++){
			Gc.motoCtrl[i].hasPassedPoint = points[i];
		}
		Host.Step();
		Assert.Equal(new[]{3, 1, 5, 2, 6, 4}, Gc.rank);
		Assert.Equal("4th", UIPlay.instance.lbRank.text);
		Start.NoExceptions();
	}

	[Fact]
	public void RankingTiesSplitByDistanceOrShared(){
		Start.CareerRace(1);
		// Three riders tie on 5 waypoints, two on 2 at the very same spot.
		int[] points = {5, 5, 3, 5, 2, 2};
		// Every bike sits on the same segment at these fractions, so ties on waypoints split by
		// distance along it. Among the 5s, slot 3 (0.8) beats slot 1 (0.4) and slot 0 (0.2),
		// giving 1, 2 and 3. Slot 2 is 4th, and slots 4 and 5, both at 0.5, share 5th, which the
		// player's label shows.
		float[] along = {0.2f, 0.4f, 0.3f, 0.8f, 0.5f, 0.5f};
		for(int i = 0; i < 6; i++){
			MotorController m = Gc.motoCtrl[i];
			m.hasPassedPoint = points[i];
			m.previousTargetCursor = 0;
			m.currentTargetCursor = 1;
			m.transform.position = Vector3.Lerp(m.mWayPoints[0], m.mWayPoints[1], along[i]);
		}
		Host.Step();
		Assert.Equal(new[]{3, 2, 4, 1, 5, 5}, Gc.rank);
		Assert.Equal("5th", UIPlay.instance.lbRank.text);
		Start.NoExceptions();
	}

	[Fact]
	public void NormalRace(){
		Start.CareerRace(16);
		Assert.Equal(2, GlobalData.laps);
		List<string> laps = new List<string>{UIPlay.instance.lbLaps.text};
		Assert.True(Host.RunUntil(() => {
			if(laps.Last() != UIPlay.instance.lbLaps.text){
				laps.Add(UIPlay.instance.lbLaps.text);
			}
			return Throttle();
		}, 60));
		Assert.Equal(new[]{"1/2", "2/2"}, laps);
		Assert.Equal(2, Player.hasPassedLaps);
		// At least one AI finishes, and an AI counts as finished exactly when it has two laps.
		Assert.Contains(Gc.motoCtrl, m => m.isAI && m.hasCompleteRace);
		foreach(MotorController m in Gc.motoCtrl.Where(m => m.isAI)){
			Assert.Equal(m.hasPassedLaps >= 2, m.hasCompleteRace);
		}

		// Level 1 ends at its temporary finish line, after half-way.
		Go(1);
		// Level 1's temporary finish sits at 1.5 PI. Entering it before Half does nothing;
		// entering it after Half ends the race with no lap counted.
		Assert.True(TimeFlagTrack.instance.tempTerminal.activeInHierarchy);
		Host.Press(UIPlay.instance.btAddSpeed, true);
		Enter(Player, 1.5f * Mathf.PI);
		Assert.False(Gc.hasComplete);
		Enter(Player, Half);
		Enter(Player, 1.5f * Mathf.PI);
		Assert.True(Gc.hasComplete);
		Assert.Equal(0, Player.hasPassedLaps);
		Start.NoExceptions();
	}

	[Fact]
	public void KnockOutRace(){
		// A fully upgraded bike outlasts the field.
		Start.Menu();
		GameData.setMotoLevel(0, GlobalData.motoMaxLevel);
		GameData.setIsLevelUnlock(2, true);
		Host.ChooseCareerLevel(2);
		Assert.True(Host.StartRace());
		Assert.Equal(8, Gc.knockOutTime);
		Assert.False(UIPlay.instance.lbLaps.gameObject.activeInHierarchy);
		List<float> times = new List<float>();
		bool[] seen = new bool[6];
		Assert.True(Host.RunUntil(() => {
			for(int i = 0; i < 6; i++){
				// On each new knockout, the rider's rank is one past nextKnockOutRank as it then
				// stands, its bike is disabled, and the out message names it. For the first
				// knockout that is rank 6, with nextKnockOutRank already at 5.
				if(Gc.hasKnockOut[i] && !seen[i]){
					seen[i] = true;
					times.Add(Time.time);
					Assert.Equal(Gc.nextKnockOutRank + 1, Gc.rank[i]);
					Assert.False(SceneLoader.aiMoto[i].activeSelf);
					Assert.Equal(SceneLoader.aiInfo[i].name + " out!", UIPlay.instance.lbOutFlag.text);
				}
			}
			return Throttle();
		}, 60));
		// All five AI riders go out at 8-second intervals, each within 0.05 s, which leaves the
		// player first and not failed.
		Assert.Equal(5, times.Count);
		for(int i = 1; i < times.Count; i++){
			Assert.InRange(times[i] - times[i - 1], 7.95f, 8.05f);
		}
		Assert.False(Gc.hasKnockOut[5]);
		Assert.False(Gc.isFailed);
		Assert.True(Host.RunUntil(() => Screens.completePanel.activeInHierarchy, 3.1f));
		Assert.Equal("1st", Screens.lbResult.text);

		// A player left standing is last when the first interval ends.
		Go(2);
		Assert.True(Host.RunUntil(() => Gc.hasComplete, 8.1f));
		Assert.True(Gc.isFailed);
		Assert.True(Gc.hasKnockOut[5]);
		Assert.Equal("You out!", UIPlay.instance.lbOutFlag.text);
		Assert.True(Host.RunUntil(() => Screens.completePanel.activeInHierarchy, 3.1f));
		Assert.Equal("Failed", Screens.lbResult.text);
		Start.NoExceptions();
	}

	[Fact]
	public void KnockOutSkipsAnIntervalWhenLastPlaceIsShared(){
		Go(2);
		MotorController[] m = Gc.motoCtrl;
		// Slots 3 and 4 tie on one waypoint at the same spot and share rank 5. The first interval
		// therefore passes with nobody out, and nextKnockOutRank stays 6.
		int[] points = {9, 8, 7, 1, 1, 5};
		for(int i = 0; i < 6; i++){
			m[i].isCrash = true;
			m[i].hasPassedPoint = points[i];
		}
		m[4].transform.position = m[3].transform.position;
		m[4].previousTargetCursor = m[3].previousTargetCursor;
		m[4].currentTargetCursor = m[3].currentTargetCursor;
		Host.Run(Gc.knockOutTime + 0.5f);
		Assert.Equal(5, Gc.rank[3]);
		Assert.Equal(5, Gc.rank[4]);
		Assert.DoesNotContain(true, Gc.hasKnockOut);
		Assert.Equal(6, Gc.nextKnockOutRank);

		// With zero waypoints, slot 4 is last alone, goes out at the next interval, and
		// nextKnockOutRank falls to 5.
		m[4].hasPassedPoint = 0;
		Assert.True(Host.RunUntil(() => Gc.hasKnockOut.Contains(true), Gc.knockOutTime));
		Assert.Equal(new[]{false, false, false, false, true, false}, Gc.hasKnockOut);
		Assert.False(SceneLoader.aiMoto[4].activeSelf);
		Assert.Equal(5, Gc.nextKnockOutRank);
		Start.NoExceptions();
	}

	[Fact]
	public void TimeTrial(){
		Start.CareerRace(3);
		Vector3[] w = Player.mWayPoints;
		float loop = 0;
		// The loop length sums every waypoint gap, the last one back to the first. The reward is
		// the time in seconds to ride a quarter of the loop at the AI bike's top speed taken as
		// km/h, hence the factor 3.6.
		for(int i = 0; i < w.Length; i++){
			loop += Vector3.Distance(w[i], w[(i + 1) % w.Length]);
		}
		float reward = loop / 4 / MotoData.getCurrentMotoValue(Gc.aiID, 0, 1) * 3.6f;
		// Track 2 adds 12 s at the first flag, 9 at the others; difficulty 1 adds 10.
		float[] extra = {12, 9, 9, 9};
		// The starting budget adds the player's bike value at index 1 to one reward and the first
		// extras.
		Assert.Equal(reward + extra[0] + 10 + MotoData.getCurrentMotoValue(0, 1, GameData.motoLevel[0]), Gc.timeTrailTimeLeft, 3);
		GameObject[] flags = TimeFlagTrack.instance.timeFlags;
		Assert.Equal(new[]{true, false, false, false}, flags.Select(f => f.activeInHierarchy));
		float left = Gc.timeTrailTimeLeft;
		int flag = 0;
		// Only the current flag is shown. When the index moves on, the budget must have grown by
		// the reward plus that flag's bonus, less the one frame that ticked away. The run must end
		// with the index at 2.
		Assert.True(Host.RunUntil(() => {
			int now = TimeFlagTrack.instance.currentIndex;
			if(now != flag){
				Assert.Equal(reward + extra[flag] - Host.frameTime, Gc.timeTrailTimeLeft - left, 2);
				Assert.True(flags[now].activeInHierarchy);
				Assert.False(flags[flag].activeInHierarchy);
				flag = now;
			}
			left = Gc.timeTrailTimeLeft;
			return Throttle();
		}, 60));
		Assert.Equal(2, flag);
		Assert.False(Gc.isFailed);

		// Standing still: the budget counts down to a failure (cut short).
		Go(3);
		left = Gc.timeTrailTimeLeft;
		Host.Run(1);
		Assert.Equal(left - 1, Gc.timeTrailTimeLeft, 1);
		Assert.Equal(Gc.timeTrailTimeLeft.ToString("0.0"), UIPlay.instance.lbTimeLeft.text);
		// With 0.5 s left, the race is still on after 0.4 s and ends failed within the next 0.2 s,
		// with the budget clamped to 0.
		Gc.timeTrailTimeLeft = 0.5f;
		Host.Run(0.4f);
		Assert.False(Gc.hasComplete);
		Assert.True(Host.RunUntil(() => Gc.hasComplete, 0.2f));
		Assert.True(Gc.isFailed);
		Assert.Equal(0, Gc.timeTrailTimeLeft);
		Assert.True(Host.RunUntil(() => Screens.completePanel.activeInHierarchy, 3.1f));
		Assert.Equal("Failed", Screens.lbResult.text);
		Start.NoExceptions();
	}

	[Fact]
	public void TimeFlagsWrapAndTheLastLapHidesItsLastFlag(){
		Go(21);
		TimeFlagTrack track = TimeFlagTrack.instance;
		Host.Press(UIPlay.instance.btAddSpeed, true);
		// Crossing all four flags in order wraps the index back to 0 and shows the first flag
		// again.
		for(int i = 0; i < 4; i++){
			Enter(Player, Flag(i));
		}
		Assert.Equal(0, track.currentIndex);
		Assert.True(track.timeFlags[0].activeInHierarchy);
		Enter(Player, Half);
		Enter(Player, Finish);
		Assert.Equal(1, Player.hasPassedLaps);
		// On the last lap, flags 0 and 1 bring the index to 2. Flag 2 then no longer advances it,
		// and no flag stays shown.
		Enter(Player, Flag(0));
		Enter(Player, Flag(1));
		Assert.Equal(2, track.currentIndex);
		Enter(Player, Flag(2));
		Assert.Equal(2, track.currentIndex);
		Assert.DoesNotContain(track.timeFlags, f => f.activeInHierarchy);
		Start.NoExceptions();
	}

	[Fact]
	public void RaceEnd(){
		Go(7);
		int money = GameData.currentMoney;
		// AI slot 0 is far ahead and the player is past the others, so the player finishes second.
		Gc.motoCtrl[0].hasPassedPoint = 100;
		Player.hasPassedPoint = 50;
		Host.Press(UIPlay.instance.btAddSpeed, true);
		Enter(Player, Half);
		Enter(Player, Finish);
		Host.Step();
		Assert.True(Gc.hasComplete);
		Assert.Equal(GameState.Complete, GlobalData.gameState);
		Assert.False(UIPlay.instance.gameObject.activeInHierarchy);
		Assert.False(Screens.completePanel.activeInHierarchy);
		Assert.True(Host.RunUntil(() => Screens.completePanel.activeInHierarchy, 3.1f));
		// Level 7 pays 2400, times 1.2 for second place.
		Assert.Equal("2nd", Screens.lbResult.text);
		Assert.Equal("+2880", Screens.lbReward.text);
		Assert.Equal(money + 2880, GameData.currentMoney);
		Assert.True(Screens.lbUnlock.gameObject.activeInHierarchy);
		Assert.Equal("Level 8 unlocked", Screens.lbUnlock.text);
		Start.NoExceptions();

		// The records are in the saved file.
		PlayerPrefs.filePath = PlayerPrefs.filePath;
		Assert.True(GameData.readIsLevelUnlock(8));
		Assert.Equal(2, GameData.readLevelRank(7));
		Assert.Equal(1, GameData.readSilverCupNum());
		Assert.Equal(1, GameData.readCompleteRaceNum());
		Assert.Equal(2880, GameData.readRaceGetMoney());
		Assert.Equal(money + 2880, GameData.readMoney());
	}

	[Fact]
	public void LapsCountOnlyAfterHalfWay(){
		Go(16);
		Host.Press(UIPlay.instance.btAddSpeed, true);
		// Finish without Half counts nothing. Half then Finish counts one lap and shows "2/2".
		// Another Finish without a new Half counts nothing.
		Enter(Player, Finish);
		Assert.Equal(0, Player.hasPassedLaps);
		Enter(Player, Half);
		Enter(Player, Finish);
		Assert.Equal(1, Player.hasPassedLaps);
		Assert.Equal("2/2", UIPlay.instance.lbLaps.text);
		Enter(Player, Finish);
		Assert.Equal(1, Player.hasPassedLaps);
		Start.NoExceptions();
	}

	[Fact]
	public void TriggersCountMovingForwardOrStandingTheWrongWay(){
		Go(16);
		MotorController p = Player;
		// Standing the right way, then moving the wrong way: neither counts.
		Enter(p, Half);
		Assert.False(p.willPassTerminal);
		p.isWrongDirection = true;
		p.speed = 50;
		Enter(p, Half);
		Assert.False(p.willPassTerminal);
		// Standing the wrong way counts.
		p.speed = 0;
		Enter(p, Half);
		Assert.True(p.willPassTerminal);
		Start.NoExceptions();
	}

	// In neighbouring lanes the AI riders keep their speed, and the race line keeps off the barrier.
	[Fact]
	public void AiRidersSideBySide(){
		Start.QuickRace(3);
		float slowest = 999;
		Assert.True(Host.RunUntil(() => {
			// The tilt is reapplied every frame. No bike may ever register a collision, and after
			// 5 s of level time every unfinished AI must stay above 30.
			Input.acceleration = new Vector3(0.75f, 0, 0);
			foreach(MotorController m in Gc.motoCtrl){
				Assert.False(m.GetComponent<MotoCollider>().isInCollision);
				if(m.isAI && !m.hasCompleteRace && Gc.levelTime > 5){
					slowest = Mathf.Min(slowest, m.speed);
				}
			}
			return Throttle();
		}, 300));
		Assert.True(slowest > 30);
		Start.NoExceptions();
	}

	[Fact]
	public void AiTorqueRotation(){
		Start.CareerRace(8);
		float start = Time.time;
		// Levels 5 to 8 race the second bike.
		Assert.Equal(1, Gc.aiID);
		// Slot 2 runs the base top speed. Slots 3 and 4 start with boosted torque and twice the
		// top speed; about 10 s in, both drop to the base top speed with 0.9 times the torque.
		float torque = MotoData.getCurrentMotoValue(1, 2, 1), top = MotoData.getCurrentMotoValue(1, 0, 1);
		MotorController[] m = Gc.motoCtrl;
		Assert.Equal(top, m[2].motoMaxSpeed);
		Assert.Equal(new[]{torque * 1.2f, torque * 1.1f}, new[]{m[3].motoTorque, m[4].motoTorque});
		Assert.Equal(new[]{top * 2, top * 2}, new[]{m[3].motoMaxSpeed, m[4].motoMaxSpeed});
		Assert.True(Host.RunUntil(() => {
			Host.TouchToContinue();
			return m[3].motoMaxSpeed == top;
		}, 11));
		Assert.InRange(Time.time - start, 9.95f, 10.05f);
		Assert.Equal(new[]{torque * 0.9f, torque * 0.9f}, new[]{m[3].motoTorque, m[4].motoTorque});
		Assert.Equal(top, m[4].motoMaxSpeed);
		Start.NoExceptions();

		// From level 29 on the AI riders keep the seventh bike.
		Start.CareerRace(29);
		Assert.Equal(6, Gc.aiID);
	}

	// From the race under way: ahead AI riders far in front, the player past the rest, half-way,
	// the finish line, then the complete screen.
	static void ToComplete(int ahead){
		// Slots 0 to ahead-1 get 100 waypoints and the player 50, so the player finishes in place
		// ahead+1; for example, ahead = 3 gives 4th.
		for(int i = 0; i < ahead; i++){
			Gc.motoCtrl[i].hasPassedPoint = 100;
		}
		Player.hasPassedPoint = 50;
		Host.Press(UIPlay.instance.btAddSpeed, true);
		Enter(Player, Half);
		Enter(Player, Finish);
		Assert.True(Host.RunUntil(() => Screens.completePanel.activeInHierarchy, 3.2f));
	}

	static UIButton Bt(string name) => Screens.completePanel.transform.FindChild(name).GetComponent<UIButton>();

	[Fact]
	public void FirstRaceRunsInStatePlay(){
		Start.CareerRace(1);
		Assert.True(Host.RunUntil(() => UIPlay.instance.lbStartTime.gameObject.activeInHierarchy, 2.1f));
		Assert.Equal(GameState.Play, GlobalData.gameState);
		Assert.True(AudioController.instance.audioSources[(int)AudioType.BackGroundMusicInPlay].isPlaying);
		Assert.False(UIPlay.instance.controlEnabled);
		Start.NoExceptions();
	}

	[Fact]
	public void UnlockByTheLevelsRule(){
		// 4th in a normal race unlocks nothing; 5th in a time trial finished in time unlocks.
		foreach(int level in new[]{7, 3}){
			Go(level);
			ToComplete(level == 7 ? 3 : 4);
			Assert.Equal(level == 7 ? "4th" : "5th", Screens.lbResult.text);
			Assert.Equal(level == 3, Screens.lbUnlock.gameObject.activeInHierarchy);
			Assert.Equal(level == 3, GameData.readIsLevelUnlock(level + 1));
		}
		Start.NoExceptions();
	}

	[Fact]
	public void LevelRecordsKeptInOrderOfTimeAndShown(){
		Go(7);
		ToComplete(0);
		// A first finish fills only rank 1, with the player's entry; ranks 2 and 3 show "-".
		Assert.EndsWith(" Tester moto01 | 2nd - | 3rd -", Screens.lbRecords.text);
		Host.Click(Bt("btRetry"));
		Assert.True(Host.RunUntil(() => Gc.startRace, 3.1f));
		// Records hold time, name and bike separated by commas, and the time uses two decimals in
		// the invariant culture. The player's time falls between the two seeded entries, which
		// moves the old second entry to third.
		GameData.setLevelTopNameAndScore(7, 1, "0.01,Ann,moto03");
		GameData.setLevelTopNameAndScore(7, 2, "99.00,Bob,moto02");
		ToComplete(0);
		string mine = Gc.levelTime.ToString("0.00", CultureInfo.InvariantCulture) + ",Tester,moto01";
		Assert.Equal("1st 0.01 Ann moto03 | 2nd " + mine.Replace(",", " ") + " | 3rd 99.00 Bob moto02", Screens.lbRecords.text);
		PlayerPrefs.filePath = PlayerPrefs.filePath;
		Assert.Equal(mine, GameData.readLevelTopNameAndScore(7, 2));
		Assert.Equal("99.00,Bob,moto02", GameData.readLevelTopNameAndScore(7, 3));
		Start.NoExceptions();
	}

	[Fact]
	public void RatePromptAndBikeScreenButtons(){
		Go(7);
		ToComplete(0);
		UIRate rate = UIRate.instance;
		// Later hides the prompt without setting hasRate, so the prompt returns after the next
		// finish. Rate opens the store address and saves hasRate, and showRate keeps the prompt
		// closed after that.
		Host.Click(rate.btLater);
		Assert.False(rate.gameObject.activeSelf || GameData.hasRate);
		Host.Click(Bt("btRetry"));
		Assert.True(Host.RunUntil(() => Gc.startRace, 3));
		ToComplete(0);
		Assert.True(rate.gameObject.activeSelf);
		Host.Click(rate.btRate);
		Assert.False(rate.gameObject.activeSelf);
		Assert.Contains("OpenURL: " + rate.storeUrl, Start.Log.ToString());
		PlayerPrefs.filePath = PlayerPrefs.filePath;
		Assert.True(GameData.readHasRate());
		Gc.showRate();
		Assert.False(rate.gameObject.activeSelf);

		// btSelectMoto leaves the race for the bike selection screen, which must be up within 5 s
		// in the SelectMoto state.
		Host.Click(Bt("btSelectMoto"));
		Assert.True(Host.RunUntil(() => UISelectMoto.instance != null && UISelectMoto.instance.gameObject.activeInHierarchy, 5));
		Assert.Equal(GameState.SelectMoto, GlobalData.gameState);
		Start.NoExceptions();
	}

	[Fact]
	public void BrakeHintOnceInLevelOnesBrakeZone(){
		Go(1);
		// Holding the throttle on level 1 reaches the brake zone within 20 s, which opens the
		// brake hint with speed detection on. Detection is off once the race is over.
		Assert.True(Host.RunUntil(() => {
			Host.Press(UIPlay.instance.btAddSpeed, true);
			return TurtorialManager.instance.isInTurtorial;
		}, 20));
		Assert.Equal(TurtorialType.HintBrake, TurtorialManager.instance.currentTurtorial);
		Assert.True(Gc.isDetectSpeed);
		Assert.True(Host.Race(20));
		Assert.False(Gc.isDetectSpeed);
		Host.Click(Bt("btRetry"));
		// After the retry the loop stops on either a finish or a hint, and no hint may be open, so
		// the brake hint shows only once.
		Assert.True(Host.RunUntil(() => {
			Host.Press(UIPlay.instance.btAddSpeed, true);
			return Gc.hasComplete || TurtorialManager.instance.isInTurtorial;
		}, 30));
		Assert.False(TurtorialManager.instance.isInTurtorial);
		Start.NoExceptions();
	}
}
