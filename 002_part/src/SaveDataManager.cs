/*
 * Persistent holder of DataManager and SaveManager. Awake stores the instance and keeps the object
 * across scene loads, Init creates both managers, and Save writes the hero's data through
 * SaveManager before DataManager saves everything.
 */
using UnityEngine;

/// <summary>
/// 存档管理：由 Prefab/SaveDataManager 创建，跨场景保留，创建者随后调用 Init
/// </summary>
public class SaveDataManager : MonoBehaviour
{
	private static SaveDataManager me;
	public static SaveDataManager Instance
	{
		get
		{
			return me;
		}
	}

	private DataManager dataManager;
	public DataManager _dataManager
	{
		get
		{
			return dataManager;
		}
	}

	private SaveManager saveManager;
	public SaveManager _saveManager
	{
		get
		{
			return saveManager;
		}
	}

	void Awake()
	{
		me = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Init()
	{
		dataManager = new DataManager();
		saveManager = new SaveManager();
	}

	public void Save(HeroType hero)
	{
		saveManager.SaveData(hero);
		dataManager.SaveAllData();
	}
}
