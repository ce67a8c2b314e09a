/*
 * Keeps one container for each kind of table data, all public so other code can read them after
 * setup. Init builds every container first and then has each one load itself through
 * InitDataByTable, passing the same private flag, so all of them read from the same kind of
 * source. Each field stays null until Init has run.
 */
using UnityEngine;
public class BaseDataManager {
	public LevelBaseData _levelBaseData;
	public ItemBaseData _itemBaseData;
	public SpinBaseData _turnBaseData;
	public ItemDropBaseData _itemDropBaseData;

	public MonsterBaseData _monsterBaseData;
	public FruitMachineBaseData _fruitMachineBaseData;
	public MonsterRefreshBaseData _monsterRefreshBaseData;

	public OtherSettingBaseData _otherBaseData;
	public DailyMissionBaseData _dailyMissionBaseData;
	public SuitBaseData _suitBaseData;

	public OpenEggBaseData _openEggBaseData;

	public ShopBaseData _shopBaseData;
	public JewelSpinBaseData _jewelSpinBaseData;
	public ChestBaseData _chestBaseData;

	/// <summary>
	/// true :使用TableData
	/// false：使用JsonData
	/// </summary>
	private bool key=true;

	/// <summary>
	/// The containers are all built before any of them loads. The loads then run in the order the
	/// fields are declared. Each load gets the flag, which is set to true here and never changed in
	/// this class.
	/// </summary>
	public void Init(){
		_levelBaseData=new LevelBaseData();
		_itemBaseData = new ItemBaseData();
		_turnBaseData = new SpinBaseData();
		_itemDropBaseData = new ItemDropBaseData();

		_monsterBaseData=new MonsterBaseData();
		_fruitMachineBaseData = new FruitMachineBaseData();
		_monsterRefreshBaseData = new MonsterRefreshBaseData ();

		_otherBaseData = new OtherSettingBaseData ();
		_dailyMissionBaseData = new DailyMissionBaseData ();
		_suitBaseData = new SuitBaseData ();

		_openEggBaseData = new OpenEggBaseData ();
		_shopBaseData = new ShopBaseData ();
		_jewelSpinBaseData = new JewelSpinBaseData ();
		_chestBaseData = new ChestBaseData ();

		_levelBaseData.InitDataByTable (key);
		_itemBaseData.InitDataByTable (key);
		_turnBaseData.InitDataByTable (key);
		_itemDropBaseData.InitDataByTable (key);

		_monsterBaseData.InitDataByTable (key);
		_fruitMachineBaseData.InitDataByTable (key);
		_monsterRefreshBaseData.InitDataByTable (key);

		_otherBaseData.InitDataByTable(key);
		_dailyMissionBaseData.InitDataByTable (key);
		_suitBaseData.InitDataByTable (key);

		_openEggBaseData.InitDataByTable (key);
		_shopBaseData.InitDataByTable (key);
		_jewelSpinBaseData.InitDataByTable (key);
		_chestBaseData.InitDataByTable (key);
	}


}
