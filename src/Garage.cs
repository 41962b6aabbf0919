/*
 * Exposes one Transform field, assigned in the Inspector, that other scripts read.
 */
using UnityEngine;

public class Garage : MonoBehaviour {
	
	public Transform motoShowPlatform;
}
