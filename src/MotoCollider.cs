/*
 * Decides when a bike crashes and counts its progress. OnCollisionEnter weighs roll angle, what
 * was hit, relative speed and wrong-way driving; crash marks motoCtrl as crashed, plays the crash
 * animation and, for the player, disables control. Trigger gates count laps, handle the first
 * level's brake zone and temporary finish, and in time trials add time and move the checkpoint.
 * Update crashes a tipped bike that is still in contact and makes AI brake while in contact.
 */
using UnityEngine;

public class MotoCollider : MonoBehaviour {
	[HideInInspector]
	public MotorController motoCtrl;
	[HideInInspector]
	public MotoManager motoMana;
	//road层
	public LayerMask roadLayer;

	private Rigidbody myRigidbody;
	//判断是否在碰撞中
	public bool isInCollision = false;
	//Crash的临界速度
	public float dangerSpeed = 60;
	//允许碰撞的车前后最大倾角不crash
	public float collideMaxAngle = 65;

	//crash动作
	private void crash(){
		//如果是玩家，则播放crash的音效
		if (!motoCtrl.isAI){ 
			AudioController.instance.play(AudioType.Shuaidao);
			UIPlay.instance.disableControl();
		}
		motoCtrl.isCrash = true;
		motoCtrl.hitPos = transform.position;
		motoMana.crashAnimation(myRigidbody.velocity * 0.5f);
		//关闭尘土
		if (FXManager.instance != null){
			FXManager.instance.disableDust();
		}
	}
	//满足一定条件下摩托车会crash
	void OnCollisionEnter(Collision collision) {
		if (motoCtrl != null){
			//判断比赛是否结束
			if (!GameController.instance.hasComplete){
				//如果碰撞的层不是道路，标记为碰撞中
				if (collision.gameObject.layer != LayerMask.NameToLayer("Road")){
					isInCollision = true;
				}

				//满足条件下，不管速度是多快，只要前轮着地就会crash，但如果AI，就不会crash
				//必须检查车的角度是否已经翻过来了
				if ((transform.eulerAngles.z < 90 && transform.eulerAngles.z > collideMaxAngle) || (transform.eulerAngles.z > 270 && transform.eulerAngles.z < 360 - collideMaxAngle)){
				//AI 不会出现crash
					if (motoCtrl.isAI){
						// An AI leaves here, skipping the sound and the speed checks below.
						return;
					}
					//如果玩家，且没有crash，且不是道路，则会crash
					if (!motoCtrl.isCrash &&
						collision.gameObject.layer != LayerMask.NameToLayer("Road")){
						crash();
					}
				}
				
				//播放碰撞音效
				if (!motoCtrl.isAI && collision.gameObject.CompareTag("AIMoto")){
					AudioController.instance.play(AudioType.Collider);
				}
				
				// Skips AI-against-AI contacts; every other pairing goes on.
				if (!motoCtrl.isAI || !collision.gameObject.CompareTag("AIMoto")){
					// A wrong-way player hitting an AI crashes whatever the angle or speed.
					if (!motoCtrl.isAI && motoCtrl.isWrongDirection && collision.gameObject.CompareTag("AIMoto")){
						crash();
					}
					//改变出现crash的条件，如果没有crash，且不是道路则crash,如果超过crash的临界速度则crash
					if (!motoCtrl.isCrash && collision.gameObject.layer != LayerMask.NameToLayer("Road")){
						// An AI hitting the player crashes only when it is faster than the player.
						if (motoCtrl.isAI && collision.gameObject.layer == LayerMask.NameToLayer("PlayerMoto") && motoCtrl.speed > GameController.instance.playerMoto.speed){
							crash();
						}else if (collision.gameObject.layer == LayerMask.NameToLayer("Moto") || 
							collision.gameObject.layer == LayerMask.NameToLayer("PlayerMoto")){
							//增加crash的角度检测
							if ((transform.eulerAngles.z < 90 && transform.eulerAngles.z > collideMaxAngle) || (transform.eulerAngles.z > 270 && transform.eulerAngles.z < 360 - collideMaxAngle)){
								crash();
							}
						}else if(motoCtrl.speed > dangerSpeed){
							// Any other non-road obstacle crashes the bike above dangerSpeed.
							crash();
						}
					}
				}
			}
		}
	}
	//碰撞退出时，如果不是道路，则取消碰撞中标记
	void OnCollisionExit(Collision collision) {
		if (collision.gameObject.layer != LayerMask.NameToLayer("Road")){
			isInCollision = false;
		}
	}
	//车进入trigger时计数增加
	void OnTriggerEnter(Collider other){
		// While the race is on, gates count only when the bike is not wrong-way with a gear above
		// 0, or is wrong-way in gear 0.
		if (!GameController.instance.hasComplete){
			//检测车的方向是正常的，或者不是wrongDirection,
			//碰到下一个路标，路标数加一
			if ((!motoCtrl.isWrongDirection && motoCtrl.currentGear > 0) ||
				 (motoCtrl.isWrongDirection && motoCtrl.currentGear == 0)){
				//第一关使用临时终点
				if (GlobalData.currentLevel.levelID == 1 && other.name.CompareTo("tempColliderTerminal") == 0 && motoCtrl.willPassTerminal){
					motoCtrl.willPassTerminal = false;
					motoCtrl.willPassHalfWay = true;
					// On level 1 the temporary finish ends the race for the player at once.
					if (!motoCtrl.isAI){
						GameController.instance.setState(GameState.Complete);
					}else{
						motoCtrl.hasCompleteRace = true;
					}

					
				}else if (other.name.CompareTo("colliderTerminal") == 0){
					//如果之前计数为false,则滤掉多次计数
					if (motoCtrl.willPassTerminal){
						//增加圈数
						motoCtrl.hasPassedLaps++;
						//设置通过计数
						motoCtrl.willPassTerminal = false;
						//设置下一个半路计数判断
						motoCtrl.willPassHalfWay = true;
						
						//地图中UILabel显示圈数，为玩家服务
						if (!motoCtrl.isAI){
							UIPlay.instance.showLaps();
						}else{
							//跑完规定圈数，则比赛完成，为AI服务
							if (GlobalData.currentPlayMethod == PlayMethod.Normal && motoCtrl.hasPassedLaps >= GlobalData.laps){
								// Only AI finish here, and only in Normal races; the player's lap
								// count is shown through UIPlay.
								motoCtrl.hasCompleteRace = true;
							}
						}
					}
				}else if (other.name.CompareTo("colliderHalf") == 0){
					//形成闭环，必须从终点开始to半路，然后才到终点
					if (motoCtrl.willPassHalfWay){
						motoCtrl.willPassHalfWay = false;
						motoCtrl.willPassTerminal = true;
					}
				}
			}

			if (!motoCtrl.isAI){
				// The start of the brake zone arms the speed check only until the HintBrake
				// tutorial is passed, and the end of the zone disarms it.
				if (GlobalData.currentLevel.levelID == 1){
					//玩家碰到制动刹车区的结尾，检查到速度为零
					if(other.name.CompareTo("colliderEndBrake") == 0){
						GameController.instance.isDetectSpeed = false;
					}else if(!GameData.hasPassTutorial[(int)TurtorialType.HintBrake] && other.name.CompareTo("colliderStartBrake") == 0){
						//玩家碰到制动刹车区的开端，检查到速度不为零
						GameController.instance.isDetectSpeed = true;
					}
				}
				
				//在有计数器赛道，计时计数器锁定并且加时
				if (GlobalData.currentPlayMethod == PlayMethod.TimeTrail &&
				   other.name.CompareTo("timeFlag") == 0){
					// The time added is the base reward plus the extra for the current checkpoint,
					// read before the index moves.
					GameController.instance.timeTrailTimeLeft += GameController.instance.timeRewardInTimeTrail + GameController.instance.timeExtraAddAtCount[TimeFlagTrack.instance.currentIndex];	//合计加时
					UIPlay.instance.showAddTimeHint(GameController.instance.timeRewardInTimeTrail + GameController.instance.timeExtraAddAtCount[TimeFlagTrack.instance.currentIndex]);
					// With laps 3, a bike on its last lap (two laps passed) that reaches the
					// second-to-last flag hides it instead of moving on.
					if (TimeFlagTrack.instance != null){
						//如果为最后一圈的倒数第二个检查点，则检查点会消失，不再进入下一检查点
						//若不是，则正常运行
						if (motoCtrl.hasPassedLaps == GlobalData.laps - 1 && TimeFlagTrack.instance.currentIndex == TimeFlagTrack.instance.timeFlags.Length - 2){
							TimeFlagTrack.instance.timeFlags[TimeFlagTrack.instance.currentIndex].SetActiveRecursively(false);
						}else{
							//进入下一个检查点
							TimeFlagTrack.instance.currentIndex++;
							//从第一个检查点开始循环
							if (TimeFlagTrack.instance.currentIndex >= GlobalData.flagCount){
								// With flagCount 4, index 4 wraps back to 0.
								TimeFlagTrack.instance.currentIndex = 0;
							}
							//显示下一个检查点
							TimeFlagTrack.instance.showTimeFlag(TimeFlagTrack.instance.currentIndex);
						}
					}
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		//加载
		myRigidbody = rigidbody;
		motoMana = GetComponent<MotoManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so a bike that tips while still touching something crashes even
		// without a new collision.
		if (isInCollision){
			if ((transform.eulerAngles.z < 90 && transform.eulerAngles.z > collideMaxAngle) || (transform.eulerAngles.z > 270 && transform.eulerAngles.z < 360 - collideMaxAngle)){
				if (!motoCtrl.isCrash){
					crash();
				}
			}
			
			//AI碰到东西有刹车
			if (motoCtrl.isAI){
				motoCtrl.brake = true;
			}
		}
	}
}
