using UnityEngine;

/// <summary>
/// Talents (tbl_fundation): row m_id i unlocks at player level m_level. DataManager.foundation holds
/// one flag per row ('1' = claimed); msg shows while an unlocked talent is unclaimed.
/// </summary>
public class foundationControl : MonoBehaviour {

	public delegate void UpdateUIHandler(bool bShake);
	public event UpdateUIHandler UpdateUIGem;

	public GameObject msg;

	/// <summary>
	/// The level is the main scene's hero's, or the slots' (index 2).
	/// </summary>
	public void updateFoundationMsg(){
		Tabletbl_fundation.Instance().Load(Application.streamingAssetsPath + "/Config/Android/CN/tbl_fundation.dat", true);
		DataManager dm = SaveDataManager.Instance._dataManager;
		int level = dm.level[gameManager.Instance != null ? gameManager.Instance._hero : 2];
		bool claimable = false;
		for(int i = 0; i < dm.foundation.Length; i++){
			if(dm.foundation[i] == '0' && level >= Tabletbl_fundation.Instance().FindItem(i + 1).m_level)
				claimable = true;
		}
		msg.SetActive(claimable);
	}

	/// <summary>
	/// msg's button: claims the first unlocked talent not yet claimed and credits its gems.
	/// </summary>
	public void claimFoundation(){
		DataManager dm = SaveDataManager.Instance._dataManager;
		int level = dm.level[gameManager.Instance != null ? gameManager.Instance._hero : 2];
		for(int i = 0; i < dm.foundation.Length; i++){
			TableItemtbl_fundation row = Tabletbl_fundation.Instance().FindItem(i + 1);
			if(dm.foundation[i] == '0' && level >= row.m_level){
				dm.foundation = dm.foundation.Substring(0, i) + "1" + dm.foundation.Substring(i + 1);
				dm.UpdateGemsNum(row.m_gem);
				if(UpdateUIGem != null)
					UpdateUIGem(true);
				break;
			}
		}
		updateFoundationMsg();
	}
}
