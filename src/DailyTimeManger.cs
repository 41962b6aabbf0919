/*
 * Works out today's place in a repeating seven-day bonus cycle counted from the saved first date,
 * and what that day pays.
 */
using System;

/// <summary>
/// Lazily created singleton for the 7-day daily bonus cycle, counted from GameData.firstDate.
/// </summary>
public class DailyTimeManger {
	public const int cycleDays = 7;
	private static DailyTimeManger _instance;

	public static DailyTimeManger Instance {
		get {
			if(_instance == null)
			{
				_instance = new DailyTimeManger();
			}
			return _instance;
		}
	}

	public bool CanShowBonus(){
		return !GameData.hasGetDailyBonus;
	}

	//第几天的奖励(0~6)，今天已领取则为-1
	public int getDailyBonusDay(){
		if(GameData.hasGetDailyBonus){
			return -1;
		}
		int first = GameData.firstDate;
		// firstDate packs year·10000 + month·100 + day into one int, and division and remainder
		// unpack it.
		DateTime firstDay = new DateTime(first / 10000, first / 100 % 100, first % 100);
		int days = (DateTime.Now.Date - firstDay).Days;
		// The extra + cycleDays keeps negative gaps in 0..6; days = -2 gives 5.
		return (days % cycleDays + cycleDays) % cycleDays;
	}

	public int getDailyBonusMoney(int day){
		// Day 0 pays 500 and day 6 pays 3500.
		return 500 * (day + 1);
	}
}
