/*
 * Keeps this object 3 units above the player bike, pointing straight down and turned with the
 * bike's yaw. init must run after SceneLoader.loadScene and before the first Update, which reads
 * playerMoto every frame.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	public static Shadow instance;

	Transform playerMoto;

	Transform myTransform;
	void Awake()
	{
		instance = this;
		myTransform = transform;
	}


	public void init()
	{
		playerMoto = SceneLoader.playerMoto.transform;



		transform.position = playerMoto.position + Vector3.up * 3;
		transform.eulerAngles = new Vector3(90,playerMoto.eulerAngles.y,0);
	}

	void OnDestroy()
	{
		instance = null;
	}

	// Update is called once per frame
	void Update () {
		myTransform.position = playerMoto.position + Vector3.up * 3;
		myTransform.eulerAngles = new Vector3(90,playerMoto.eulerAngles.y,0);

	}
}
