/*
 * Xunit tests of saved game data, the level table and the timer. Most tests boot the game and take
 * one Host.Step before reading GameData. SavedGame writes values, saves them, and boots again from
 * the same prefs file to check that they come back. The other tests check defaults on a fresh
 * boot, PlayerPrefs key names, how reads and writes treat ids out of range, the fields of
 * LevelData entries, and how the timer keeps its counts from going negative.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests {
	/// <summary>
	/// Boots the game and runs one host step; after that the tests read GameData as it was loaded
	/// or defaulted.
	/// </summary>
	static void Boot(){
		Start.Boot();
		Host.Step();
	}

	[Fact]
	public void SavedGame(){
		string path = Path.Combine(Path.GetTempPath(), "game-tests-saved-game.prefs");
		// Deleting the prefs file first makes the first boot start from defaults, so the second
		// boot can only find what this test saved.
		File.Delete(path);
		Host.Boot(path);
		Host.Step();
		GameData.setMoney(123);
		GameData.setIsLevelUnlock(5, true);
		GameData.setLevelRank(5, 2);
		GameData.setLevelTopNameAndScore(5, 1, "20.5,Ann,1");
		GameData.setMotoLevel(3, 4);
		GameData.saveData();
		// These two are assigned directly rather than through a setter and then saved with
		// saveAllData, so the reload checks that this call writes them too.
		GameData.currentGold = 77;
		GameData.isMotoBuy[2] = true;
		GameData.saveAllData();
		Host.Boot(path);
		Host.Step();
		Assert.Equal(123, GameData.currentMoney);
		// Level setters take 1-based ids and the arrays are 0-based: level 5 lands at index 4, and
		// top entry 1 lands at [4, 0]. Bike 3's level sits at motoLevel[3].
		Assert.True(GameData.isLevelUnlock[4]);
		Assert.Equal(2, GameData.levelRank[4]);
		Assert.Equal("20.5,Ann,1", GameData.levelTop3ScoreAndName[4, 0]);
		Assert.Equal(4, GameData.motoLevel[3]);
		Assert.Equal(77, GameData.currentGold);
		Assert.True(GameData.isMotoBuy[2]);
		File.Delete(path);
	}

	[Fact]
	public void SavedGameDefaultsByDevice(){
		Start.Boot();
		// bike 0's default paint is a colour with a higher index than its own
		GlobalData.motoDefaultColorIndex[0] = 2;
		Host.Step();
		Assert.True(GameData.isMotoColorBuy[2]);
		Assert.Equal(1, PlayerPrefs.GetInt("ismoto2colorbuy"));
		Assert.Equal(10000, GameData.currentMoney);
		Assert.True(GameData.isLevelUnlock[0] && !GameData.isLevelUnlock[1]);
		Assert.True(GameData.isMotoBuy[0] && !GameData.isMotoBuy[1]);
		Assert.Equal(7, GameData.levelRank[0]);
		Assert.True(GameData.isMusicOn);
		int memory = SystemInfo.systemMemorySize;
		// With systemMemorySize at 256 the boot treats the device as not good: music defaults off
		// and the garage gets no Reflect clone. The finally restores the static value for the
		// tests that follow.
		SystemInfo.systemMemorySize = 256;
		try {
			Boot();
		} finally {
			SystemInfo.systemMemorySize = memory;
		}
		Assert.False(GlobalData.isGoodDevice);
		Assert.False(GameData.isMusicOn);
		Assert.Null(MainMenuGameControl.instance.garage.transform.Find("Reflect(Clone)"));
	}

	[Fact]
	public void SavedKeysAndRangeChecks(){
		Boot();
		GameData.setLevelRank(1, 2);
		GameData.setIsLevelUnlock(2, true);
		GameData.setLevelTopNameAndScore(1, 3, "x");
		GameData.saveData();
		// Traced keys: the rank of level 1 is stored under levelrank1, the unlock of level 2 under
		// islevelunlock1, and entry 3 of level 1 under level0topScore2.
		Assert.Equal(2, PlayerPrefs.GetInt("levelrank1"));
		Assert.Equal(1, PlayerPrefs.GetInt("islevelunlock1"));
		Assert.Equal("x", PlayerPrefs.GetString("level0topScore2"));
		// Both 0 and 41 read back as rank 7, the value levelRank[0] holds by default. Reads for id
		// 41, entry 4 and upgrade 10 give false or null.
		Assert.Equal(7, GameData.readLevelRank(0));
		Assert.Equal(7, GameData.readLevelRank(41));
		Assert.False(GameData.readIsLevelUnlock(41));
		Assert.Null(GameData.readLevelTopNameAndScore(1, 4));
		Assert.False(GameData.readIsMotoUpgrade(10));
		GameData.setLevelRank(41, 1);
		GameData.setIsLevelUnlock(0, true);
		GameData.setLevelTopNameAndScore(41, 1, "y");
		GameData.setIsMotoUpgrade(-1, true);
		GameData.setIsMotoColorBuy(5, true);
		// Out-of-range writes leave the current values alone: track 9, bike 10 and colour 5 for
		// bike 0 are refused, and the asserts below check these last three.
		GameData.setCurrentTrackID(9);
		GameData.setCurrentPlayerMotoID(10);
		GameData.setMotoColorIndex(0, 5);
		Assert.Equal(0, GameData.currentTrack);
		Assert.Equal(0, GameData.currentPlayerMoto);
		Assert.Equal(GlobalData.motoDefaultColorIndex[0], GameData.motoColorIndex[0]);
	}

	[Fact]
	public void UnlockLevelCases(){
		Boot();
		// getUnlockLevel gives the highest unlocked index. Only index 0 is unlocked by default,
		// giving 0. With ids 2 and 3 unlocked it gives 2, with all of them levelTotalCount - 1,
		// and with none -1.
		Assert.Equal(0, GameData.getUnlockLevel());
		GameData.setIsLevelUnlock(2, true);
		GameData.setIsLevelUnlock(3, true);
		Assert.Equal(2, GameData.getUnlockLevel());
		for(int id = 1; id <= LevelData.levelTotalCount; id++){
			GameData.setIsLevelUnlock(id, true);
		}
		Assert.Equal(LevelData.levelTotalCount - 1, GameData.getUnlockLevel());
		for(int id = 1; id <= LevelData.levelTotalCount; id++){
			GameData.setIsLevelUnlock(id, false);
		}
		Assert.Equal(-1, GameData.getUnlockLevel());
	}

	[Fact]
	public void LevelTable(){
		Boot();
		Assert.Equal(LevelData.levelTotalCount, LevelData.levels.Length);
		for(int id = 1; id <= LevelData.levelTotalCount; id++){
			// getLevel(id) returns the same entry as levels[id - 1].
			Assert.Equal(LevelData.getLevel(id), LevelData.levels[id - 1]);
		}
		Assert.Equal(10000, LevelData.levels[39].rewardMoney);
	}

	[Fact]
	public void LevelFieldsByRaceType(){
		Boot();
		// Each race type fills only its own field: type 1 sets lapsInNormal, type 2
		// timePerKnockOut and type 3 lapsInTimeTrail. The other fields stay at their defaults, so
		// struct equality holds.
		Assert.Equal(new LevelStruct{levelID = 31, trackID = 0, raceType = 1, lapsInNormal = 3, rewardMoney = 7900, difficulty = 3}, LevelData.getLevel(31));
		Assert.Equal(new LevelStruct{levelID = 14, trackID = 3, raceType = 2, timePerKnockOut = 10, rewardMoney = 4000, difficulty = 2}, LevelData.getLevel(14));
		Assert.Equal(new LevelStruct{levelID = 15, trackID = 4, raceType = 3, lapsInTimeTrail = 1, rewardMoney = 4250, difficulty = 2}, LevelData.getLevel(15));
	}

	[Fact]
	public void TimerCounts(){
		Start.Boot();
		long start = Timer.instance.StartCountTime();
		// StartCountTime counts whole seconds (Ticks / 10^7). A second boundary can fall between
		// the two reads, hence ranges one wide.
		Assert.InRange(DateTime.Now.Ticks / 10000000 - start, 0, 1);
		Assert.InRange(Timer.instance.GetPassedTime(start - 30), 30, 31);
		Assert.InRange(Timer.instance.GetTimeLeft(100, start - 30), 69, 70);
	}

	[Fact]
	public void TimerNeverNegative(){
		Start.Boot();
		long now = Timer.instance.StartCountTime();
		// A start an hour in the future gives 0 passed and all 60 left. One an hour past gives 0
		// left, not a negative count.
		Assert.Equal(0, Timer.instance.GetPassedTime(now + 3600));
		Assert.Equal(60, Timer.instance.GetTimeLeft(60, now + 3600));
		Assert.Equal(0, Timer.instance.GetTimeLeft(60, now - 3600));
	}
}
