using UnityEngine;

/// <summary>
/// Kinematic bike: speed in km/h rises by motoTorque per second toward motoMaxSpeed and the bike
/// runs from waypoint to waypoint of the track's loop, shifted sideways by its lane or steering.
/// </summary>
public class MotorController : MonoBehaviour {
	public float speed;
	public float motoTorque;
	public float motoMaxSpeed;
	public int currentGear;
	public bool brake;
	public bool isAI = true;
	public bool isCrash;
	public Vector3 hitPos;
	public bool isWrongDirection;
	public int hasPassedLaps;
	public int hasPassedPoint;
	public bool hasCompleteRace;
	public int currentLoadID;
	public Vector3[] mWayPoints;
	public int previousTargetCursor;
	public int currentTargetCursor;
	public bool willPassTerminal;
	public bool willPassHalfWay = true;

	//km/h lost per second
	public float brakeDeceleration = 50;
	public float coastDeceleration = 5;
	public float stopDeceleration = 20;
	//metres
	public float reachDistance = 2;
	public float laneWidth = 2;
	public float steerWidth = 4;

	private Rigidbody myRigidbody;
	private AIControl aiControl;

	void Awake(){
		myRigidbody = rigidbody;
		aiControl = GetComponent<AIControl>();
		MotoCollider motoCollider = GetComponent<MotoCollider>();
		if (motoCollider != null){
			motoCollider.motoCtrl = this;
		}
	}

	public void setMotoAttribute(int motoID, bool isAI){
		this.isAI = isAI;
		int level = isAI ? 1 : GameData.motoLevel[motoID];
		motoMaxSpeed = MotoData.getCurrentMotoValue(motoID, 0, level);
		motoTorque = MotoData.getCurrentMotoValue(motoID, 2, level);
		//GameController calls this once the bike is on its slot: ready before the first ranking
		initRace();
	}

	public Vector3[] getMWayPoints(){
		Transform points = GameObject.Find(TrackData.allTrack[GameController.instance.trackID].wayPointName).transform;
		mWayPoints = new Vector3[points.childCount];
		for (int i = 0; i < mWayPoints.Length; i++){
			mWayPoints[i] = points.GetChild(i).position;
		}
		return mWayPoints;
	}

	public void complete(){
		hasCompleteRace = true;
	}

	/// <summary>
	/// Race state as on the grid: standing, no laps or points, and the cursors on the waypoints
	/// around the bike (current = the first one ahead).
	/// </summary>
	public void initRace(){
		speed = 0;
		currentGear = 0;
		brake = false;
		isCrash = false;
		isWrongDirection = false;
		hasCompleteRace = false;
		willPassHalfWay = true;
		willPassTerminal = false;
		hasPassedLaps = 0;
		hasPassedPoint = 0;
		myRigidbody.velocity = Vector3.zero;

		if (mWayPoints == null){
			getMWayPoints();
		}
		int length = mWayPoints.Length;
		int nearest = 0;
		for (int i = 1; i < length; i++){
			if (Vector3.Distance(transform.position, mWayPoints[i]) < Vector3.Distance(transform.position, mWayPoints[nearest])){
				nearest = i;
			}
		}
		int next = (nearest + 1) % length;
		if (Vector3.Dot(transform.position - mWayPoints[nearest], mWayPoints[next] - mWayPoints[nearest]) > 0){
			nearest = next;
		}
		currentTargetCursor = nearest;
		previousTargetCursor = (nearest + length - 1) % length;
	}

	//current waypoint moved across the road by the lane (AI) or the steering (player)
	Vector3 getTarget(){
		Vector3 segment = mWayPoints[currentTargetCursor] - mWayPoints[previousTargetCursor];
		Vector3 side = Vector3.Cross(Vector3.up, segment).normalized;
		float offset = isAI ? ((int)aiControl.currentRoad - 1) * laneWidth : UIPlay.directionRatio * steerWidth;
		return mWayPoints[currentTargetCursor] + side * offset;
	}

	void Update(){
		if (!GameController.instance.startRace){
			return;
		}
		float dt = Time.deltaTime;
		bool throttle = !hasCompleteRace;
		if (!isAI){
			bool control = !hasCompleteRace && UIPlay.instance.controlEnabled;
			throttle = control && (Input.GetKey(KeyCode.W) || UIPlay.instance.isAddSpeed);
			brake = control && (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.Space) || UIPlay.instance.isReduceSpeed);
		}

		if (isCrash){
			speed = 0;
		}else if (brake){
			speed -= brakeDeceleration * dt;
		}else if (throttle){
			speed = speed < motoMaxSpeed ? Mathf.Min(speed + motoTorque * dt, motoMaxSpeed) : Mathf.Max(speed - coastDeceleration * dt, motoMaxSpeed);
		}else{
			speed -= (hasCompleteRace ? stopDeceleration : coastDeceleration) * dt;
		}
		if (speed < 0){
			speed = 0;
		}
		currentGear = speed > 0 ? Mathf.Min(1 + (int)(speed / 40), 6) : 0;

		if (isCrash || speed <= 0){
			myRigidbody.velocity = Vector3.zero;
			return;
		}

		Vector3 target = getTarget();
		//reached or passed the waypoint: aim at the next one
		if (Vector3.Distance(transform.position, target) < reachDistance ||
			Vector3.Dot(target - transform.position, mWayPoints[currentTargetCursor] - mWayPoints[previousTargetCursor]) <= 0){
			previousTargetCursor = currentTargetCursor;
			currentTargetCursor = (currentTargetCursor + 1) % mWayPoints.Length;
			hasPassedPoint++;
			target = getTarget();
		}

		Vector3 direction = (target - transform.position).normalized;
		transform.position += direction * speed / 3.6f * dt;
		Vector3 heading = new Vector3(direction.x, 0, direction.z);
		if (heading != Vector3.zero){
			transform.rotation = Quaternion.LookRotation(heading);
		}
		myRigidbody.velocity = direction * speed / 3.6f;
	}
}
