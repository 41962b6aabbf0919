using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bikes' dust effects: the child named "dust" of each racer, gathered when the prefab is
/// made (after SceneLoader placed the bikes).
/// </summary>
public class FXManager : MonoBehaviour {
	public static FXManager instance;

	public GameObject[] dust;

	void Awake(){
		instance = this;
		List<GameObject> found = new List<GameObject>();
		for (int i = 0; i < SceneLoader.aiMoto.Length; i++){
			//slots stay empty when the AI is not loaded
			if (SceneLoader.aiMoto[i] != null){
				Transform child = SceneLoader.aiMoto[i].transform.FindChild("dust");
				if (child != null){
					found.Add(child.gameObject);
				}
			}
		}
		dust = found.ToArray();
	}

	void OnDestroy(){
		instance = null;
	}

	public void disableDust(){
		for (int i = 0; i < dust.Length; i++){
			dust[i].SetActiveRecursively(false);
		}
	}
}
