using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skid marks laid under this object behind the player's bike while it brakes at speed, on good
/// devices only; the oldest mark goes once maxMarks are down.
/// </summary>
public class BrakeMark : MonoBehaviour {
	public static BrakeMark instance;

	public float minSpeed = 30;
	public float markSpacing = 1.0f;
	public int maxMarks = 50;

	private List<GameObject> marks = new List<GameObject>();

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public void reset(){
		for (int i = 0; i < marks.Count; i++){
			Destroy(marks[i]);
		}
		marks.Clear();
	}

	void Update(){
		if (!GlobalData.isGoodDevice){
			return;
		}
		MotorController moto = GameController.instance.playerMoto;
		if (moto == null || !moto.brake || moto.speed <= minSpeed){
			return;
		}
		Transform bike = moto.transform;
		if (marks.Count > 0 && Vector3.Distance(marks[marks.Count - 1].transform.position, bike.position) < markSpacing){
			return;
		}
		GameObject mark = new GameObject("brakeMark");
		mark.transform.position = bike.position;
		mark.transform.eulerAngles = new Vector3(0, bike.eulerAngles.y, 0);
		mark.transform.parent = transform;
		marks.Add(mark);
		if (marks.Count > maxMarks){
			Destroy(marks[0]);
			marks.RemoveAt(0);
		}
	}
}
