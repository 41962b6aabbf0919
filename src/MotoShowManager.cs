/*
 * Shows one bike on the garage platform. Each showMoto call destroys the previous model and loads
 * the chosen one by its data name. It then seats the bike at the platform's origin, switches off
 * its racing scripts and paints it in that bike's saved color.
 */
using UnityEngine;

//在车库展台上展示摩托车
public class MotoShowManager : MonoBehaviour {
	public static MotoShowManager instance;

	[HideInInspector]
	public GameObject currentMoto;

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	public void showMoto(int id){
		if(currentMoto != null){
			Destroy(currentMoto);
		}
		currentMoto = Instantiate(Resources.Load("moto/" + MotoData.allMoto[id].name)) as GameObject;
		currentMoto.transform.parent = MainMenuGameControl.instance.garage.motoShowPlatform;
		currentMoto.transform.localPosition = Vector3.zero;
		currentMoto.transform.localEulerAngles = Vector3.zero;
		//展示用，不参与比赛
		foreach(Behaviour b in currentMoto.GetComponentsInChildren<Behaviour>()){
			// Disabled rather than removed, so the model keeps these components but none of them
			// runs on the platform.
			if(b is MotorController || b is AIControl || b is MotoCollider){
				b.enabled = false;
			}
		}
		Color color = GlobalData.motoColor[GameData.motoColorIndex[id]];
		foreach(Renderer r in currentMoto.GetComponentsInChildren<Renderer>()){
			r.material.color = color;
		}
	}
}
