/*
 * Chase camera for the player bike, run by a small state machine in LateUpdate. During the race it
 * either trails behind the bike with speed-dependent distance, height and field of view, or looks
 * backwards while GameController.isSwitchVision is set. After the finish it swings to a diagonal
 * view, and a timed shake overrides both. On each view change, initPos or initBackVision snaps the
 * camera once, then setPos or setBackVision eases toward the goal. It shares the object with a
 * SmoothLookat, reading its target and enabling it only in the forward views.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	public float distance = 10.0f;
	public float heightDamping = 5.0f;
	public float rotationDamping = 3.0f;

	public float stopSpeed = 1;
	public float MaxSpeedScale = 0.4f;
	public float minSpeedScale = 1;
	public float cameraField = 10.0f;

	public float maxView = 100;
	public float minView = 60;

	public float minDis;
	public float maxDis;

	public float minHeight;
	public float maxHeight;

	public float shakeTime = 1.0f;

	public float backVisionHeight;
	public float normalHeight;
	float height;
	
	public MotorController myCtrl = null;


	float backAngle = 0.0f;
	
	public Transform target;

	Transform myTransform ;

	SmoothLookat thisLook;


	void Awake()
	{
		thisLook = GetComponent<SmoothLookat>();

		
	}

	float t = 0;
	float wantedRotationAngle = 0;
	float wantedHeight= 0;

	float currentRotationAngle = 0;
	float currentHeight = 0;

	Quaternion currentRotation;


	float speedEffectRatio = 0;



	/// <summary>
	/// Each flag means its view has already been snapped into place; entering one view clears the
	/// other's flag, so switching back snaps again.
	/// </summary>
	bool hasInitBackVision = false;
	[HideInInspector]
	public bool hasInitNormalPos = false;





	public float shakeDistance;
	public float shakeEuler;
	public bool isShake = false;

	public float forwardSpeed;


	/// <summary>
	/// Invoked by startShake after shakeTime: it detaches the camera from the bike and disables
	/// this component, so LateUpdate stops moving the camera.
	/// </summary>
	public void endShake()
	{
		transform.parent = null;
		isShake = false;
		enabled = false;  

		GameController.instance.setToBlackScreen();

		GameFuncShow.Instance.FuncShowLogic ();
	}




	/// <summary>
	/// Must run after SceneLoader.loadScene because it reads playerMoto, and initPos depends on the
	/// SmoothLookat target already being set.
	/// </summary>
	public void init()
	{
		target = SceneLoader.playerMoto.transform;

		myCtrl = target.GetComponent<MotorController>();

		initPos ();

		GameFuncShow.Instance.FuncShowLogic ();
	}
	/// <summary>
	/// Snap for the rear view: the camera sits at the look target's horizontal position, raised by
	/// backVisionHeight, facing the bike's yaw plus 180 degrees.
	/// </summary>
	void initBackVision()
	{
		
		height = backVisionHeight;
		backAngle = 180.0f;
		wantedRotationAngle = target.eulerAngles.y + backAngle;
		wantedHeight = thisLook.target.position.y + height;

		
		currentRotationAngle = wantedRotationAngle ;
		currentHeight = wantedHeight;
		
		
		transform.position = thisLook.target.position;
		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		transform.eulerAngles = new Vector3 (0, currentRotationAngle, 0);

		GameFuncShow.Instance.FuncShowLogic ();
	}


	/// <summary>
	/// Snaps the camera distance units behind the bike along its yaw, at normalHeight above it, and
	/// aims it at the look target. Current angle and height are set equal to the wanted values so
	/// the damped follow starts without a jump.
	/// </summary>
	public void initPos()
	{


		height = normalHeight;
		
		wantedRotationAngle = target.eulerAngles.y;
		wantedHeight = target.position.y + height;
		
		
		currentRotationAngle = wantedRotationAngle ;

		currentRotation = Quaternion.Euler (0, wantedRotationAngle, 0);
		currentHeight = wantedHeight;
		
		
		
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3(transform.position.x,wantedHeight,transform.position.z);
		
		
		transform.LookAt(thisLook.target);
		GameFuncShow.Instance.FuncShowLogic ();
	}


	void LateUpdate () {
		
		if (target) {

			if (myCtrl == null) {
				myCtrl = target.GetComponent<MotorController>();

				Debug.Log ("there is no moto controller!");
			}
			else if (!GameController.instance.hasComplete) {

				if(isShake)
				{
					shake();
				}else
				{
					
					
					setSpeedRatio();


					
					if (GameController.instance.isSwitchVision) {

						if (!hasInitBackVision) {
							initBackVision();
							hasInitBackVision = true;
							hasInitNormalPos =false;

							thisLook.enabled = false;
						}else
						{
							setBackVision();
						}
					}else {
						
						if(!hasInitNormalPos)
						{
							initPos ();
							hasInitNormalPos = true;

							hasInitBackVision = false;
							


							thisLook.enabled = true;
							
							
						}
						else
						{
							setPos();
						}
						
						

					}



					setSpeedEffectScale ();
				}
				
			}else {
				if(!hasInitNormalPos)
				{
					hasInitNormalPos = true;
					thisLook.enabled = true;
				}
				
				setCompletePos();
			}
		}

		



		GameFuncShow.Instance.FuncShowLogic ();

	}

	public void reset()
	{
		initPos ();

		backAngle = 0;

		isShake = false;
		enabled = true;

		thisLook.enabled = true;

		hasInitNormalPos = false;



		GameController.instance.isSwitchVision = false;

		GameFuncShow.Instance.FuncShowLogic ();
	}

	/// <summary>
	/// Post-race view. The offset is rotation * (1,0,1) * distance, a diagonal to the bike's
	/// forward-right of length about 1.41 * maxDis. Only height is damped; the horizontal position
	/// follows the bike's yaw at once.
	/// </summary>
	public void setCompletePos()
	{
		height = normalHeight;
		distance = maxDis;

		wantedRotationAngle = target.eulerAngles.y;
		wantedHeight = target.position.y + height;

		currentRotationAngle = myTransform.eulerAngles.y;
		currentHeight = myTransform.position.y;


		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, 0.3f*Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		currentRotation = Quaternion.Euler (0, wantedRotationAngle, 0);

		myTransform.position = target.position;


		myTransform.position += currentRotation * new Vector3(1,0,1) * distance;
		myTransform.position = new Vector3(myTransform.position.x,currentHeight,myTransform.position.z);


		
		GameFuncShow.Instance.FuncShowLogic ();
	}


	
	void setBackVision()
	{
		
		height = backVisionHeight;
		backAngle = 180.0f;
		wantedRotationAngle = target.eulerAngles.y + backAngle;
		wantedHeight = thisLook.target.position.y + height;
		
		
		
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		
		
		
		transform.position = thisLook.target.position;
		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		transform.eulerAngles = new Vector3 (0, currentRotationAngle, 0);

		GameFuncShow.Instance.FuncShowLogic ();
		
	}
	
	/// <summary>
	/// With minView 60 and maxView 100, half of motoMaxSpeed gives t = 0.5 and an 80 degree field
	/// of view, and distance and height sit halfway between their min and max.
	/// </summary>
	void setPos()
	{

		camera.fieldOfView = Mathf.Lerp (minView, maxView, t);
		
		distance = Mathf.Lerp (minDis, maxDis, t);
		height = Mathf.Lerp (minHeight, maxHeight, t);

		backAngle = 0;
		wantedRotationAngle = target.eulerAngles.y + backAngle;
		wantedHeight = target.position.y + height;

		// Starts from the camera's actual yaw and height each frame, so each step closes damping *
		// deltaTime of the remaining gap. For example, rotationDamping 3 at 60 fps closes 5% per
		// frame.
		currentRotationAngle = myTransform.eulerAngles.y;
		currentHeight = myTransform.position.y;

		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		
		currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		myTransform.position = target.position;


		myTransform.position -= currentRotation * Vector3.forward * distance;
		myTransform.position = new Vector3 (myTransform.position.x, currentHeight, myTransform.position.z);



		GameFuncShow.Instance.FuncShowLogic ();
	}
	
	
	
	
	void setSpeedEffectScale()
	{


		if (GlobalData.isGoodDevice) {

			if (GameController.instance.speedEffect != null) {

				// Shrinks the speed effect as speed rises: t = 0 keeps scale 1, t = 0.5 gives 0.7
				// and t = 1 gives 0.4.
				speedEffectRatio = 1 - (0.6f) * t;
				
				GameController.instance.speedEffect.transform.localScale = Vector3.one * speedEffectRatio;
			}

		}



	}



	
	void setSpeedRatio()
	{
		t = Mathf.Clamp01 (myCtrl.speed / myCtrl.motoMaxSpeed);
	}
	
	
	void Start()
	{
		myTransform = transform;


		backAngle = 0;



		if (GameController.instance.testTrackLength) {
			myCtrl = target.GetComponent<MotorController>();

			initPos ();
		}
		
		GameFuncShow.Instance.FuncShowLogic ();
	}




	/// <summary>
	/// Parenting to the player makes the camera move with the bike while shake adds jitter;
	/// endShake is scheduled to undo this.
	/// </summary>
	public void startShake(Transform player)
	{
		transform.parent = player;

		isShake = true;

		Invoke("endShake",shakeTime);
	}
	/// <summary>
	/// Each frame adds a random offset inside a sphere of radius shakeDistance * deltaTime to the
	/// position, and likewise up to shakeEuler * deltaTime degrees to the rotation. Nothing resets
	/// these offsets, so they accumulate.
	/// </summary>
	public void shake()
	{

		myTransform.position += Random.insideUnitSphere * Time.deltaTime *shakeDistance;

		myTransform.eulerAngles += Random.insideUnitSphere * Time.deltaTime * shakeEuler; 

	}
}
