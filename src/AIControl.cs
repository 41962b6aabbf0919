using UnityEngine;

/// <summary>
/// An AI rider: its lane, a top speed raised by speedChangeRatio until its first lap is done, and
/// the brake (set by MotoCollider on contact) let go after brakeTime.
/// </summary>
public class AIControl : MonoBehaviour {
	public CurrentRoad currentRoad = CurrentRoad.Mid;
	public bool speedChange;
	public float speedChangeRatio;
	public float brakeTime = 0.5f;

	private MotorController motoCtrl;
	private bool isSpeedChanged;
	private float brakePassedTime;

	void Awake(){
		motoCtrl = GetComponent<MotorController>();
	}

	void Update(){
		if (speedChange){
			bool change = motoCtrl.hasPassedLaps < 1;
			if (change != isSpeedChanged){
				if (change){
					motoCtrl.motoMaxSpeed *= 1 + speedChangeRatio;
				}else{
					motoCtrl.motoMaxSpeed /= 1 + speedChangeRatio;
				}
				isSpeedChanged = change;
			}
		}

		if (motoCtrl.brake){
			brakePassedTime += Time.deltaTime;
			if (brakePassedTime >= brakeTime){
				motoCtrl.brake = false;
				brakePassedTime = 0;
			}
		}
	}
}
