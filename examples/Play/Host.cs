using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Plays the engine's and the player's part: starts the game as a fresh process would, runs the
/// player loop, presses the buttons a player would and prints the labels whose text changes and
/// each hint it touches away.
/// </summary>
public static class Host {
	public const float frameTime = 1.0f / 30;
	public static bool printLabels = false;
	static Dictionary<FieldInfo, object> firstStatics;
	static Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();
	static Dictionary<UILabel, float> shownAt = new Dictionary<UILabel, float>();

	/// <summary>
	/// A fresh start of the game: the scripts' static fields as at process start, a new engine,
	/// the saved game in prefsPath, then the menu scene.
	/// </summary>
	public static void Boot(string prefsPath){
		restoreStatics();
		Engine.Reset();
		Random.seed = 7;
		PlayerPrefs.filePath = prefsPath;
		Scenes.Register();
		shown.Clear();
		shownAt.Clear();
		Engine.LoadLevelNow("MainMenu");
	}

	static void restoreStatics(){
		bool first = firstStatics == null;
		if(first){
			firstStatics = new Dictionary<FieldInfo, object>();
		}
		foreach(Type type in typeof(GameController).Assembly.GetTypes()){
			foreach(FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)){
				if(f.IsLiteral || f.IsInitOnly || type.IsGenericTypeDefinition){
					continue;
				}
				if(first){
					firstStatics[f] = copy(f.GetValue(null));
				}else{
					f.SetValue(null, copy(firstStatics[f]));
				}
			}
		}
	}

	static object copy(object value){
		Array array = value as Array;
		return array != null ? array.Clone() : value;
	}

	public static void Step(){
		Engine.Step(frameTime);
		if(printLabels){
			PrintLabels(0.5f);
		}
	}

	public static void Run(float seconds){
		for(float t = 0; t < seconds; t += frameTime){
			Step();
		}
	}

	/// <summary>Steps until done() holds or maxSeconds of frames have run; answers done().</summary>
	public static bool RunUntil(Func<bool> done, float maxSeconds){
		for(float t = 0; t < maxSeconds && !done(); t += frameTime){
			Step();
		}
		return done();
	}

	/// <summary>Prints the shown labels whose text changed, each at most once in minGap seconds.</summary>
	public static void PrintLabels(float minGap){
		float now = Time.realtimeSinceStartup;
		foreach(UILabel label in Object.FindObjectsOfType<UILabel>()){
			string old;
			float at;
			if(label.gameObject.name != "label" && (shown.TryGetValue(label, out old) ? old != label.text : label.text != "")
				&& (!shownAt.TryGetValue(label, out at) || now - at >= minGap)){
				shown[label] = label.text;
				shownAt[label] = now;
				Console.WriteLine(Time.realtimeSinceStartup.ToString("0.0").PadLeft(6) + "s  " + label.gameObject.name + ": " + label.text);
			}
		}
	}

	public static void Click(UIButton bt){
		bt.gameObject.SendMessage("OnClick");
		Step();
	}

	/// <summary>Touches a button down or lets it go; a disabled button takes no touch.</summary>
	public static void Press(UIButton bt, bool pressed){
		if(bt.isEnabled || !pressed){
			bt.gameObject.SendMessage("OnPress", pressed);
		}
	}

	/// <summary>Touches the screen to go on from a running hint, as its "touch to continue" says.</summary>
	public static void TouchToContinue(){
		if(TurtorialManager.instance != null && TurtorialManager.instance.isInTurtorial){
			if(printLabels){
				Console.WriteLine(Time.realtimeSinceStartup.ToString("0.0").PadLeft(6) + "s  hint: " + TurtorialManager.instance.currentTurtorial);
			}
			TurtorialManager.instance.onButtonClick();
			Step();
		}
	}

	/// <summary>From the title to the home page: waits out the fake loading, touches the title, names the player and takes the daily bonus.</summary>
	public static void EnterMenu(string playerName){
		RunUntil(delegate(){ return Platform.hasWaitFakeLoadingOver; }, 10);
		UIStart title = Object.FindObjectOfType(typeof(UIStart)) as UIStart;
		if(title != null){
			Click(title.btTouch);
		}
		RunUntil(delegate(){ return GlobalData.gameState != GameState.NULL; }, 5);
		UIControlInMainMenu menu = UIControlInMainMenu.instance;
		if(menu.createNamePanel.active){
			menu.nameInput.value = playerName;
			Click(menu.btNameOK);
		}
		if(menu.dailyBonusPanel.active){
			Click(menu.btDailyBonusOK);
		}
	}

	/// <summary>Career mode, then the level's button; answers whether the bike screen opened.</summary>
	public static bool ChooseCareerLevel(int levelID){
		TouchToContinue();
		Click(UIHomePage.instance.btCareer);
		TouchToContinue();
		UICareerMode career = UICareerMode.instance;
		for(int page = (levelID - 1) / career.btSelectTrack.Length; page > 0; page--){
			Click(career.NextBtn.GetComponent<UIButton>());
		}
		Click(career.btSelectTrack[(levelID - 1) % career.btSelectTrack.Length]);
		return GlobalData.gameState == GameState.SelectMoto;
	}

	public static bool ChooseQuickTrack(int trackID){
		TouchToContinue();
		Click(UIHomePage.instance.btQuickStart);
		Click(UISelectTrack.instance.btTrack[trackID]);
		return GlobalData.gameState == GameState.SelectMoto;
	}

	/// <summary>Start on the bike screen, through the loading screen, to the race's first frame.</summary>
	public static bool StartRace(){
		TouchToContinue();
		Click(UISelectMoto.instance.btStart);
		return RunUntil(delegate(){ return GameController.instance != null && GameController.instance.playerMoto != null; }, 20);
	}

	/// <summary>
	/// Holds the throttle, tilts the phone into the bends (the inside line) and goes on from each
	/// hint until the complete screen shows; answers
	/// whether it did within maxSeconds.
	/// </summary>
	public static bool Race(float maxSeconds){
		return RunUntil(delegate(){
			if(UIPlay.instance != null){
				Press(UIPlay.instance.btAddSpeed, true);
				Input.acceleration = new Vector3(0.75f, 0, 0);
			}
			TouchToContinue();
			return UIControlInPlay.instance != null && UIControlInPlay.instance.completePanel.activeInHierarchy;
		}, maxSeconds);
	}
}
