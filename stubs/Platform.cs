// Stand-in for the native ad, analytics, local-notification and coin-store bridge.
// Analytics events and notifications are written with Debug.Log; the ad calls do nothing;
// there is no platform store, so reads answer -1 and saves answer false.
using UnityEngine;

public class Platform {
	public static string[] notification = new string[]{"Your daily bonus is waiting!", "Come back and race!"};
	public static float lanuchWaitTime = 2.0f;
	public static bool hasWaitFakeLoadingOver = false;

	public static void disableFakeLoading(){
	}

	public static void hideFeatureView(){
	}

	public static void showFullScreenSmall(){
	}

	public static void flurryEvent_onRetryTime(int levelID){
		Debug.Log("event retry level " + levelID);
	}

	public static void flurryEvent_onLogLevelSecondDay(int progress){
		Debug.Log("event second day level " + progress);
	}

	public static void flurryEvent_onLogMotoLevel(int motoID, int level){
		Debug.Log("event moto " + motoID + " level " + level);
	}

	public static void setNotification(int id, bool hasGetBonus, long delayMs, string title, string text){
		Debug.Log("notification " + id + " in " + delayMs + " ms: " + title + ": " + text);
	}

	public static int readMoney(){
		return -1;
	}

	public static int readCoins(){
		return -1;
	}

	public static bool saveMoney(int money){
		return false;
	}

	public static bool saveCoins(int coins){
		return false;
	}
}
