using UnityEngine;

/// <summary>
/// Talents (tbl_fundation): row m_id i unlocks at player level m_level and pays m_gem gems once,
/// when claimed. DataManager.foundation holds one flag per row ('1' = claimed); msg shows while an
/// unlocked talent waits to be claimed.
/// </summary>
public class foundationControl : MonoBehaviour {

	public delegate void UpdateUIHandler(bool bShake);
	public event UpdateUIHandler UpdateUIGem;

	public GameObject msg;

	/// <summary>
	/// The level is the main scene's hero's, or the slots' (index 2).
	/// </summary>
	int ClaimableId(){
		Tabletbl_fundation.Instance().Load(Application.streamingAssetsPath + "/Config/Android/CN/tbl_fundation.dat", true);
		DataManager dm = SaveDataManager.Instance._dataManager;
		int level = dm.level[gameManager.Instance != null ? gameManager.Instance._hero : 2];
		for(int i = 0; i < dm.foundation.Length; i++){
			TableItemtbl_fundation item = Tabletbl_fundation.Instance().FindItem(i + 1);
			if(item != null && dm.foundation[i] == '0' && level >= item.m_level)
				return i + 1;
		}
		return -1;
	}

	public void updateFoundationMsg(){
		msg.SetActive(ClaimableId() > 0);
	}

	public void Claim(){
		int id = ClaimableId();
		if(id < 0)
			return;
		DataManager dm = SaveDataManager.Instance._dataManager;
		char[] flags = dm.foundation.ToCharArray();
		flags[id - 1] = '1';
		dm.foundation = new string(flags);
		dm.UpdateGemsNum(Tabletbl_fundation.Instance().FindItem(id).m_gem);
		if(UpdateUIGem != null)
			UpdateUIGem(true);
		updateFoundationMsg();
	}
}
