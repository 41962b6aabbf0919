/*
 * Static stopwatch helpers: StartCountTime returns the current second count, which callers pass
 * back to GetPassedTime or GetTimeLeft.
 */
using UnityEngine;
using System;
/// <summary>
/// All times here are whole seconds taken from DateTime ticks.
/// </summary>
public class Timer : MonoBehaviour {

	public static Timer instance;
	void Awake()
	{
		instance = this;
	}


	long startTime;

	long timeLeft;
	long timePassed;
	public long GetPassedTime(long thisStartTime)
	{
		timePassed = DateTime.Now.Ticks / TimeSpan.TicksPerSecond - thisStartTime;

		if(timePassed < 0)
		{
			timePassed = 0;
		}

		GameFuncShow.Instance.FuncShowLogic ();

		return timePassed;
	}

	/// <summary>
	/// Example: thisAllTime 300 with a start 120 seconds ago gives 180, and after 300 seconds the
	/// result stays at 0.
	/// </summary>
	public long GetTimeLeft(long thisAllTime, long thisStartTime)
	{

		timeLeft = thisAllTime - GetPassedTime (thisStartTime);

		if (timeLeft < 0) {
			timeLeft = 0;
		}

		GameFuncShow.Instance.FuncShowLogic ();

		return timeLeft;


	}



	void OnDestroy()
	{
		instance = null;
	}


	public long StartCountTime()
	{
		return startTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
	}
}
