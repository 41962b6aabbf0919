/*
 * Shows the title screen only on the first menu visit of a run, since the static flag outlives
 * scene loads. Later visits hide it at once and start the menu's init.
 */
using UnityEngine;

//标题界面：第一次进入时触摸开始，之后再回到主菜单时不再显示
public class UIStart : MonoBehaviour {
	public static bool IsfirstEnter = true;

	public UIButton btTouch;

	void Awake(){
		EventDelegate.Add(btTouch.onClick, onTouch);
	}

	void Start(){
		if(!IsfirstEnter){
			gameObject.SetActiveRecursively(false);
			//在所有Start之后再初始化菜单
			MainMenuGameControl.instance.Invoke("init", 0);
		}
	}

	public void onTouch(){
		IsfirstEnter = false;
		gameObject.SetActiveRecursively(false);
		//伪loading未结束时，由disableFakeloading启动init
		if(Platform.hasWaitFakeLoadingOver){
			MainMenuGameControl.instance.init();
		}
	}
}
