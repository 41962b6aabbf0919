/*
 * Fills four GUIText labels once at start with screen resolution, system memory, graphics memory
 * and shader level from Unity's Screen and SystemInfo.
 */
using UnityEngine;

public class TestDeveices : MonoBehaviour {
	public GUIText screenSize;
	public GUIText memory;
	public GUIText graphicMemory;
	public GUIText shaderlevel;
	
	// Use this for initialization
	void Start () {
		screenSize.text = "Screen: | "+ Screen.width + " x " + Screen.height;
		
		memory.text = "memory: | "+ SystemInfo.systemMemorySize;
		
		
		graphicMemory.text = "graphsic memory: | "+ SystemInfo.graphicsMemorySize;
		
		
		shaderlevel.text = "shader level: | " + SystemInfo.graphicsShaderLevel;

		GameFuncShow.Instance.FuncShowLogic ();
	}
}
