// Stand-in for the NGUI package: the widgets the game's scripts use, with no drawing.
// A host reads the labels to show the screen, clicks a button with SendMessage("OnClick") and
// presses or lets one go with SendMessage("OnPress", bool).
using UnityEngine;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour {
}

public class UIWidget : MonoBehaviour {
	public int depth;
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour {
	public string value = "";
}

public class EventDelegate {
	public delegate void Callback();
	Callback callback;

	public EventDelegate(Callback call){
		callback = call;
	}

	public static void Add(List<EventDelegate> list, Callback call){
		list.Add(new EventDelegate(call));
	}

	public static void Execute(List<EventDelegate> list){
		foreach(EventDelegate del in new List<EventDelegate>(list)){
			del.callback();
		}
	}
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick(){
		if(isEnabled && enabled){
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIEventListener : MonoBehaviour {
	public delegate void BoolDelegate(GameObject go, bool state);
	public BoolDelegate onPress;

	void OnPress(bool isPressed){
		if(onPress != null){
			onPress(gameObject, isPressed);
		}
	}

	public static UIEventListener Get(GameObject go){
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if(listener == null){
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
