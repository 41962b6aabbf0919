using UnityEngine;

/// <summary>
/// A bike's paint, its return to the grid on a retry, and its fall and recovery after a crash.
/// </summary>
public class MotoManager : MonoBehaviour {
	public int colorIndex;
	//seconds lying on the road after a crash
	public float recoverTime = 2.0f;

	private MotorController motoCtrl;

	void Awake(){
		motoCtrl = GetComponent<MotorController>();
	}

	public void init(){
		Color color = GlobalData.motoColor[motoCtrl.isAI ? colorIndex : GlobalData.currentColorIndex];
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++){
			renderers[i].material.color = color;
		}
	}

	public void reset(){
		CancelInvoke("standUp");
		TrackInfo track = TrackData.allTrack[GameController.instance.trackID];
		transform.position = track.motoPos[motoCtrl.currentLoadID];
		transform.eulerAngles = track.motoAngle[motoCtrl.currentLoadID];
		motoCtrl.initRace();
	}

	public void crashAnimation(Vector3 velocity){
		motoCtrl.speed = 0;
		rigidbody.velocity = Vector3.zero;
		//lies on its side; tilt before the camera is attached so it does not tilt too
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 80);
		if (!motoCtrl.isAI){
			GameController.instance.disableCameraControl(transform);
		}
		Invoke("standUp", recoverTime);
	}

	void standUp(){
		transform.position = motoCtrl.hitPos;
		Vector3 heading = motoCtrl.mWayPoints[motoCtrl.currentTargetCursor] - motoCtrl.hitPos;
		heading.y = 0;
		transform.rotation = Quaternion.LookRotation(heading);
		motoCtrl.isCrash = false;
		if (!motoCtrl.isAI){
			if (!GameController.instance.hasComplete){
				UIPlay.instance.enableControl();
			}
			GameController.instance.setToNormalScreen();
			GameController.instance.enableCameraControl();
		}
	}
}
