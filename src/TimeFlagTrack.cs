/*
 * Shows one time flag at a time: showTimeFlag hides the whole flag hierarchy, reactivates only the
 * parent, then activates flag i. On weaker devices that flag's glare stays off, and i must index
 * both timeFlags and timeGlares.
 */
using UnityEngine;

public class TimeFlagTrack : MonoBehaviour {
	public GameObject timeFlagParent;
	public GameObject[] timeFlags;

	public GameObject[] timeGlares;
	
	public GameObject tempTerminal;
	
	public static TimeFlagTrack instance;
	
	public int currentIndex = 0;
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public void showTimeFlag(int i) 
	{
		timeFlagParent.SetActiveRecursively (false);

		timeFlagParent.SetActive (true);
		
		timeFlags [i].SetActiveRecursively (true);


		if (!GlobalData.isGoodDevice) {
			timeGlares[i].SetActiveRecursively(false);
		}
		
		GameFuncShow.Instance.GameShowUpdate ();
	}
}
