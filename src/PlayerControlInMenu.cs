/*
 * Spins whatever bike MotoShowManager is showing about its vertical axis. init puts the angle back
 * to 0, and Update does nothing while no bike is shown.
 */
using UnityEngine;

//车库转台：慢慢旋转展示的摩托车
public class PlayerControlInMenu : MonoBehaviour {
	public static PlayerControlInMenu instance;

	public float rotateSpeed = 20;		//度/秒
	private float angle = 0;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public void init(){
		angle = 0;
	}

	void Update(){
		GameObject moto = MotoShowManager.instance.currentMoto;
		if(moto != null){
			// The angle stays under 360: at 20 degrees per second it wraps every 18 seconds.
			angle = (angle + rotateSpeed * Time.deltaTime) % 360;
			moto.transform.localEulerAngles = new Vector3(0, angle, 0);
		}
	}
}
