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
		//back on its line between the waypoints (an AI's lane, the road's middle for the player), off the roadside it hit
		Vector3 from = motoCtrl.mWayPoints[motoCtrl.previousTargetCursor];
		Vector3 segment = motoCtrl.mWayPoints[motoCtrl.currentTargetCursor] - from;
		float lane = motoCtrl.isAI ? ((int)GetComponent<AIControl>().currentRoad - 1) * motoCtrl.laneWidth : 0;
		transform.position = from + segment * Mathf.Clamp01(Vector3.Dot(motoCtrl.hitPos - from, segment) / segment.sqrMagnitude) + Vector3.Cross(Vector3.up, segment).normalized * lane;
		transform.rotation = Quaternion.LookRotation(new Vector3(segment.x, 0, segment.z));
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
