/*
 * Lazily creates one shared instance; GameData calls its FuncShowLogic after loading and saving
 * data.
 */
using UnityEngine;

public class GameFuncShow {
	private static GameFuncShow _instance;

	public static GameFuncShow Instance {
		get {
			if(_instance == null)
			{
				_instance = new GameFuncShow();
			}
			return _instance;
		}
	}

	public void FuncShowLogic() {
	}

	public void GameShowUpdate() {
	}
}
