using System;
using System.IO;
using UnityEngine;

// The tests share the engine's state, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as examples/Play does, from a fresh saved game; Log collects what the engine
/// logs (exceptions in scripts included).
/// </summary>
public static class Start {
	public static StringWriter Log;

	public static void Boot(){
		Log = new StringWriter();
		Debug.output = Log;
		Host.printLabels = false;
		Host.Boot(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs"));
	}

	public static void Menu(){
		Boot();
		Host.EnterMenu("Tester");
	}

	/// <summary>The menu, the level unlocked and chosen, then the race's first frame.</summary>
	public static void CareerRace(int levelID){
		Menu();
		GameData.setIsLevelUnlock(levelID, true);
		Host.ChooseCareerLevel(levelID);
		Host.StartRace();
	}

	public static void QuickRace(int trackID){
		Menu();
		Host.ChooseQuickTrack(trackID);
		Host.StartRace();
	}

	public static void NoExceptions(){
		Xunit.Assert.DoesNotContain("Exception", Log.ToString());
	}
}
