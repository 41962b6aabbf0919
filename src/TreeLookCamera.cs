using UnityEngine;

/// <summary>
/// Billboard for tree sprites: it turns toward the main camera around the vertical axis only.
/// </summary>
public class TreeLookCamera : MonoBehaviour {
	Transform mainCamera;
	// Use this for initialization
	void Start () {
		// Caches Camera.main once. A camera switched after Start is not followed.
		mainCamera = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(mainCamera);
		// LookAt also tilts the object; forcing x to -90 and z to 0 keeps only the yaw, so trees
		// stay upright.
		transform.eulerAngles = new Vector3(-90f, transform.eulerAngles.y, 0f);
	}
}
