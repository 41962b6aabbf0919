/*
 * Enlarges the orthographic camera size on screens narrower than 800:480; for example, 4:3 gives
 * 1.6667 / 1.3333 = 1.25. Wider screens, and results outside 0 to 2, leave the size unchanged.
 */
using UnityEngine;

public class TestCamera : MonoBehaviour {
	
	float device_width;
	float device_height;

	public float adjustor;

	float standard_width = 800;
	float standard_height = 480;

	void Awake () {

		device_width = Screen.width;
		device_height = Screen.height;

		float standard_ratio = standard_width / standard_height;
		float device_ratio = device_width / device_height;

		if (device_ratio < standard_ratio) {

			adjustor = standard_ratio / device_ratio;


			if(adjustor < 2 && adjustor > 0)
			{
				camera.orthographicSize = adjustor;
			}

		}

		GameFuncShow.Instance.FuncShowLogic ();
	}


}
