/*
 * Test harness that measures the player bike's 0-100 acceleration time and its 100-0 braking time
 * and distance from keyboard input, shown in GUIText labels and logged. Each measurement has a
 * start flag that becomes a running flag on the same frame and stamps Time.realtimeSinceStartup;
 * releasing the key cancels it. The bike is looked up by the name playerMoto, which SceneLoader
 * assigns.
 */
using UnityEngine;

public class TempCountTime : MonoBehaviour {
	MotorController moto;

	public float addSpeedTime;
	public float brakeTime;
	public float brakeDis;


	float startAddTime;
	float startBrakeTime;


	public bool startAddSpeed =false;
	public bool isAddSpeed = false;


	public bool startBrake = false;
	public bool isBrake = false;
	

	public GUIText addSpeedTimeUI;
	public GUIText brakeTimeUI;
	public GUIText brakeDisUI;

	public void init()
	{
		moto = GameObject.Find("playerMoto").GetComponent<MotorController>();
		Debug.Log (moto);


	}

	// Update is called once per frame
	void Update () {
		if(moto == null)
		{
			init();
		}

		// Arms only when W is pressed while nearly stopped, at speed under 3; holding W then stops
		// the clock on the first frame that speed reaches 100.
		if(Input.GetKeyDown(KeyCode.W) && (moto.speed < 3))
		{
			addSpeedTime = 0;
			
			addSpeedTimeUI.text = "0--100km/h Time: " + addSpeedTime.ToString("000") +"s";
			
			
						
			startAddSpeed = true;

		}


		if(Input.GetKeyUp(KeyCode.W))
		{
			startAddSpeed = false;
			isAddSpeed = false;
		}



		if(startAddSpeed)
		{
			startAddSpeed = false;
			isAddSpeed = true;
			startAddTime = Time.realtimeSinceStartup;
		}



		if(Input.GetKey(KeyCode.W))
		{
			if(isAddSpeed && (moto.speed >= 100))
			{
				isAddSpeed = false;

				addSpeedTime = Time.realtimeSinceStartup - startAddTime;
				addSpeedTimeUI.text = "0--100km/h Time: " + addSpeedTime.ToString("0.00") +"s";
				Debug.LogWarning("0--100km/h Time: " + addSpeedTime.ToString("0.00") + "s");
			}


		}




		if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.Space))
		{
			// Every braking frame with speed between 97 and 103 re-arms the run, so time and
			// distance count from the last frame spent in that band.
			if(Mathf.Abs(moto.speed - 100) < 3)
			{
				startBrake = true;
				brakeDis = 0;
				
				brakeTime = 0;


				brakeTimeUI.text = "100--0km/h Time: " + brakeTime.ToString("0.00") + "s";
				
				
				
			}
			
			
			
			
			
			if(startBrake)
			{
				startBrake = false;
				isBrake = true;
				startBrakeTime = Time.realtimeSinceStartup;
			}
			
			
			
			if(isBrake)
			{
				// Distance adds rigidbody speed times frame time, in world units per second.
				brakeDis += moto.rigidbody.velocity.magnitude * Time.deltaTime; 
			}
			


			if(isBrake && moto.speed < 3 )
			{
				isBrake = false;
				
				brakeTime = Time.realtimeSinceStartup - startBrakeTime;
				
				brakeTimeUI.text = "100--0km/h Time: " + brakeTime.ToString("0.00") + "s";
				brakeDisUI.text = "100--0km/h distance: " + brakeDis.ToString("00.00") + "m";
				
				Debug.LogWarning("100--0km/h Time: " + brakeTime.ToString("0.00") + "s");
				Debug.LogWarning("100--0km/h distance: " + brakeDis.ToString("00.00") + "m");
				
			}
			
		}else{
			startBrake =false;
			isBrake = false;
		}
		
		
		GameFuncShow.Instance.FuncShowLogic ();

	}
}
