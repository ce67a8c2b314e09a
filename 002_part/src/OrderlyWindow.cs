using UnityEngine;

/// <summary>
/// Base of the popups the UI managers show one at a time: AddWindowToShowList queues one, and
/// Process shows it while it is still inactive. A window reports its opening and its closing once
/// each through Opened/Closed, which reach the scene's manager (none in the start scene).
/// </summary>
public class OrderlyWindow : MonoBehaviour {

	public virtual void Process(){
		gameObject.SetActive(true);
	}

	public virtual void AddItem(TurnplateType type){
	}

	public static void Opened(GameObject wnd){
		if(UIManagerForMainScene.Instance != null){
			UIManagerForMainScene.Instance.SetCurrWindow(wnd);
		}else if(UIManager.Instance != null){
			UIManager.Instance.SetCurrWindow(wnd);
		}
	}

	public static void Closed(GameObject wnd){
		if(UIManagerForMainScene.Instance != null){
			UIManagerForMainScene.Instance.ClearCurrWindow(wnd);
		}else if(UIManager.Instance != null){
			UIManager.Instance.ClearCurrWindow(wnd);
		}
	}
}
