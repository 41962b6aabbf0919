/*
 * Swaps in a sea material when the object wakes. Good devices get the material matching
 * currentSea, with WaterAGT taking the final else branch; other devices always get
 * materials/commonSea.
 */
using UnityEngine;

public class SeaMaterial : MonoBehaviour {
	public enum SeaType{WaterAGT,SeaAGT,SeaMala};

	public SeaType currentSea;
	void Awake()
	{
		if(GlobalData.isGoodDevice)
		{
			if(currentSea == SeaType.SeaAGT)
			{
				gameObject.renderer.material = Resources.Load("materials/sea_agt") as Material;
			}else if(currentSea == SeaType.SeaMala)
			{
				gameObject.renderer.material = Resources.Load("materials/seaMala") as Material;
			}else{
				gameObject.renderer.material = Resources.Load("materials/water_agt") as Material;
			}
		}else
		{
			gameObject.renderer.material = Resources.Load("materials/commonSea") as Material;
		}

		GameFuncShow.Instance.FuncShowLogic();
	}
}
