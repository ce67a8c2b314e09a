using UnityEngine;

/// <summary>
/// The collection screen: the suit pages and the monster gallery. While open it holds the normal
/// window slot, so the table stays paused until it closes.
/// </summary>
public class collectionScreenManager : MonoBehaviour {

	public CollectionSuitManager collectionSuitManager;
	public CollectionMonsterManager collectionMonsterManager;

	/// <summary>
	/// Runs before the screen first opens, so the gallery is filled before its Start.
	/// </summary>
	public void InitData(){
		collectionSuitManager.InitSuits();
		collectionMonsterManager.InitMonsters();
	}

	public void LoadSuit(SuitBaseData.SuitUnit unit, int count){
		collectionSuitManager.LoadSuit(unit, count);
	}

	public void SetUImonsterVisiable(MonsterType type, bool bVisible){
		collectionMonsterManager.SetMonsterVisiable(type, bVisible);
	}

	void OnEnable(){
		OrderlyWindow.Opened(gameObject);
	}

	void OnDisable(){
		OrderlyWindow.Closed(gameObject);
	}
}
