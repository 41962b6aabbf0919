/*
 * Turns device tilt into a steering value: each frame inputRatio is set from the accelerometer's x
 * axis and published through the static instance.
 */
using UnityEngine;

public class GravityControl : MonoBehaviour {
	public static GravityControl instance;
	
	// 0~1左右转向的增益
	public float inputRatio;
	
	private float accelerometerUpdateInterval = 1.0f / 60.0f;
	private float lowPassKernelWidthInSeconds = 1.0f;
	private float lowPassFilterFactor;
	private Vector3 lowPassValue = Vector3.zero;
	
	void Awake(){ 		//Awake is always called before any Start functions
		instance = this;
	}
	
	Vector3 lowPassFilterAccelerometer(){
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, lowPassFilterFactor);
		
		return lowPassValue;
	}
	
	void OnDestroy(){
		instance = null;
	}
	
	// Use this for initialization
	void Start () {
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		
		lowPassValue = Input.acceleration;
	}
	
	// Update is called once per frame
	void Update () {
		// Scales by 1.4 and then clamps to -1..1: x = 0.5 gives 0.7, while x = 0.8 gives 1.12 and
		// is cut to 1.
		inputRatio = Input.acceleration.x * 1.4f;
		if(Mathf.Abs(inputRatio) > 1){
			if(inputRatio > 0)
				inputRatio = 1;
			else inputRatio = -1;
		}
		
		GameFuncShow.Instance.FuncShowLogic();
	}
}
