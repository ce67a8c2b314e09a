/*
 * Shows a tip when tip data is loaded, then loads the scene named in the data manager, or "main"
 * if that name is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingScene : MonoBehaviour {

	public UILabel Tips;

	private void Awake()
	{
		if (TipsBaseData.Instance != null) {
			Tips.text = TipsBaseData.Instance.GetOneTip ();
		}
	}

	void Start () {
		string sceneName = SaveDataManager.Instance._dataManager.getGotoSceneName ();
		if(sceneName == string.Empty){
			sceneName = "main";
		}
		SceneManager.LoadScene (sceneName);
	}
}
