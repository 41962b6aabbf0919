using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// The start: `career LEVEL` or `quick TRACK`. Runs from the title screen through the menu, the
/// loading screen and the race to the complete screen, printing the labels as they change.
/// </summary>
public static class Program {
	public static int Main(string[] args){
		int id;
		bool career = args.Length == 2 && args[0] == "career";
		int last = career ? LevelData.levelTotalCount : TrackData.allTrack.Length - 1;
		if(args.Length != 2 || (!career && args[0] != "quick") || !int.TryParse(args[1], out id) || id < (career ? 1 : 0) || id > last){
			Console.WriteLine("usage: career LEVEL (1.." + LevelData.levelTotalCount + ") | quick TRACK (0.." + (TrackData.allTrack.Length - 1) + ")");
			return 2;
		}
		Debug.output = null;
		Host.printLabels = true;
		Host.Boot("playerprefs.txt");
		Random.seed = Environment.TickCount;
		Host.EnterMenu("Rider");
		bool chosen = career ? Host.ChooseCareerLevel(id) : Host.ChooseQuickTrack(id);
		if(!chosen){
			Host.PrintLabels(0);
			Console.WriteLine("Refused: " + args[0] + " " + id + " is locked.");
			return 1;
		}
		if(!Host.StartRace() || !Host.Race(600)){
			Host.PrintLabels(0);
			Console.WriteLine("The race did not reach the complete screen.");
			return 1;
		}
		Host.PrintLabels(0);
		GameController gc = GameController.instance;
		Console.WriteLine();
		Console.WriteLine("Result: " + (gc.isFailed ? "failed" : GlobalData.rankString[gc.getMotoRank(gc.playerLoadID) - 1])
			+ " in " + gc.levelTime.ToString("0.0") + " s of racing, reward " + UIControlInPlay.instance.lbReward.text);
		Console.WriteLine("Money: " + GameData.currentMoney + ", levels unlocked: 1.." + (GameData.getUnlockLevel() + 1));
		return 0;
	}
}
