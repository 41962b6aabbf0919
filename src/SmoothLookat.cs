/*
 * Keeps the camera aimed at the bike's cameraLookTarget child, either by a damped slerp or by
 * copying the pitch and yaw of cameraChild's LookAt. Once the race starts, it rolls the camera
 * against the steering input. SmoothFollow reads target and toggles this component.
 */
using UnityEngine;

public class SmoothLookat : MonoBehaviour {
	

	
	public Transform target;
	public Transform cameraChild;
	public float rotationSpeed;
	public bool smooth = true;
	public float damping = 6.0f;
	
	public float maxAngleZ = 20;
	
	float wantedAngleZ = 0;

	Vector3 cameraAngle = Vector3.zero;

	Transform myTransform ;

	
	public void init()
	{
		target = SceneLoader.playerMoto.transform.FindChild ("cameraLookTarget");
		transform.LookAt (target);

	}

	
	Quaternion wantedRotation ;
	
	float currentAngleZ = 0;
	void LateUpdate(){
		if(target)
		{
			if (smooth) {
				wantedRotation = Quaternion.LookRotation (target.position - myTransform.position);
				myTransform.rotation = Quaternion.Slerp (myTransform.rotation, wantedRotation,damping * Time.deltaTime);
			
			} else {
				cameraChild.LookAt(target);
				myTransform.eulerAngles = new Vector3(cameraChild.eulerAngles.x,cameraChild.eulerAngles.y,myTransform.eulerAngles.z);
			}
			

			if(GameController.instance.startRace)
			{
				cameraAngle = myTransform.eulerAngles;
				
				// Roll opposes steering: directionRatio 0.5 with maxAngleZ 20 aims for -10
				// degrees. After the finish the goal is 0, and LerpAngle takes the short way
				// across 0/360.
				wantedAngleZ = - maxAngleZ * UIPlay.directionRatio;
				currentAngleZ = cameraAngle.z;

				if(GameController.instance.hasComplete)
				{
					wantedAngleZ = 0;
				}
				
				currentAngleZ = Mathf.LerpAngle(currentAngleZ,wantedAngleZ,Time.deltaTime*rotationSpeed);
				
				cameraAngle = new Vector3(cameraAngle.x,cameraAngle.y,currentAngleZ);
				
				myTransform.eulerAngles = cameraAngle;
			}

		}


		
		
		GameFuncShow.Instance.GameShowUpdate ();
	}

	public void reset()
	{
		transform.LookAt (target);
	}

	void Start () {
		myTransform = transform;
	}
}
