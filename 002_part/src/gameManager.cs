/*
 * Coordinates the main play scene and exposes itself through a static instance for other scripts.
 * Awake builds the base data tables, makes sure the persistent SaveDataManager exists, takes its
 * save and data managers, and reads the chosen hero. Start then sets up the board for that hero.
 * On the hero's first run it spawns the default coins, monsters and gems. On later runs it
 * restores the saved items, monsters and gem counts, then reloads suit collection counts from a
 * packed string. Scene switches, quit, focus loss and pause each write the suit string into the
 * data manager before saving, so it is included in the save.
 */
using UnityEngine;
using System.Collections.Generic;

public class gameManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so Instance is null until this object's Awake runs; mapManager's Awake
	/// reads Instance._hero and relies on it being set.
	/// </summary>
	private static gameManager me;
	public static gameManager Instance {
		get{return me;}
	}

	public Transform combo_1Position;

	public Transform ball_1Position;
	public Transform ball_2Position;
	public Transform eggPosition;
	public Transform chestPosition1;
	public Transform chestPosition2;

	public Transform longCoinPosition1;
	public Transform longCoinPosition2;

	/// <summary>
	/// Indexes per-hero arrays such as comboCoin and level and is cast to HeroType for save keys;
	/// addGem and clearGem do nothing for values other than 0 and 1.
	/// </summary>
	public int _hero; // 0 Kei ，1 Pisa.

	public BaseDataManager _bdm;
	public GameObject skillpush;
	public Transform _maingame;

	//only for Kei and Pisa
	public DataManager _dataManager;
	public animationManager _animationManager;
	public SaveManager _saveManager;
	public ItemManager _itemManager;
	public MonsterManager _monsterManager;
	public GemManager _gemManager;

	public ExpBunnerMananger _expBunnerManager;	
	
	private string dataMgrSaveFile = "/dataMgrData";


	private void Awake(){
		me = this;
		_bdm = new BaseDataManager ();
		_bdm.Init ();
		_animationManager = new animationManager ();
		// Only the first scene that finds no SaveDataManager creates one from the prefab; later
		// loads reuse the existing instance and skip Init.
		if (SaveDataManager.Instance == null) {
			GameObject obj = GameObject.Instantiate ((GameObject)Resources.Load ("Prefab/SaveDataManager"));
			SaveDataManager.Instance.Init (); //Awake里没法保证各个脚本的Awake的执行顺序，只能手动
		}
		_saveManager = SaveDataManager.Instance._saveManager;
		_dataManager = SaveDataManager.Instance._dataManager;
		_dataManager.SetGameManager (this);
		//游戏启动时是明文读条，需要手动初始化前台玩家选择的英雄类型
		_hero = (int)_dataManager.curChooseHero;
		unityPlatformMessageHandle.InitSelf ();

		LoadTables ();
	}

	void Start(){
		UIManagerForMainScene.Instance.InitCollection ();

		bool isNewDay = _dataManager.CheckIsNewday ();
		UIManagerForMainScene.Instance.InitDailyMission (isNewDay);

		// Runs before both branches because both initMonster and restoreMonster below depend on
		// it.
		_monsterManager.Init ();

		// Only the key's presence is checked, per hero, so the stored 0 has no meaning; once set,
		// every later Start takes the restore branch.
		if (PlayerPrefs.HasKey ("firstInitCoins_" + (HeroType)_hero) == false) {
			initGameSceneCoins ();
			_monsterManager.initMonster ();
			_gemManager.FirstInitGems ();
			PlayerPrefs.SetInt ("firstInitCoins_" + (HeroType)_hero, 0);
		} else {
			{
				logicManager.Instance.comboNum = getCombonum ();
				// Each saved item is spawned at the origin and then given its saved position,
				// rotation and scale.
				List<SaveManager.ItemSaveInfo> itemlist = SaveDataManager.Instance._saveManager.items [(HeroType)_hero];
				GameObject newcoin = null;
				for (int i = 0; i < itemlist.Count; i++) {
					newcoin = Instance._itemManager.Spawn ((int)itemlist [i]._type, Vector3.zero, false).gameObject;
					newcoin.transform.position = itemlist [i]._position;
					newcoin.transform.rotation = itemlist [i]._rotation;
					newcoin.transform.localScale = itemlist [i]._scale;
					ItemUnit item = newcoin.GetComponent<ItemUnit> ();
					//freeslot的板子和高速币的关联丢失,重新创建板子绑定
					if (item.coinType == EItemType.LABA) {
						// localScale is reset after parenting because assigning Transform.parent
						// keeps the board's world scale.
						Transform board = GameObject.Instantiate (UIManagerForMainScene.Instance.freeBoard);
						board.parent = UIManagerForMainScene.Instance.freeBoardParent;
						board.localScale = Vector3.one;
						item.SetFreeSlotItem (board.GetComponent<FreeSlotBoard> ());
					}
				}

				List<SaveManager.MonsterSaveInfo> monsterlist = SaveDataManager.Instance._saveManager.monsters [(HeroType)_hero];
				for (int i = 0; i < monsterlist.Count; i++) {
					Instance._monsterManager.restoreMonster (monsterlist [i]._type, monsterlist [i]._parentName);
				}
				// Called once, after every saved monster has been restored.
				Instance._monsterManager.CheckMonsters ();

				// One character per gem type: index i maps to GemType i+1 and holds a single
				// digit, so counts run from 0 to 9; for example "021" loads 0, 2 and 1 for types
				// 1, 2 and 3.
				char[] gemDataList = null;
				if (_hero == 0) {
					gemDataList = _dataManager.gemData0.ToCharArray ();
				} else {
					gemDataList = _dataManager.gemData1.ToCharArray ();
				}
				int num = 0;
				for (int i = 0; i < gemDataList.Length; i++) {
					num = int.Parse (gemDataList [i].ToString ());
					Instance._gemManager.LoadGem ((GemType)(i + 1), num);//0表示空
				}
			}
		}

		// Expects the "id:count/id:count" form written by SaveSuitData; "12:3/15:1" loads suit 12
		// with 3 and suit 15 with 1, and entries with count 0 or an unknown id are skipped.
		if(_dataManager.suitData != string.Empty)
		{
			SuitBaseData.SuitUnit suit = null;
			string[] arr = _dataManager.suitData.Split( '/');
			for(int i=0;i<arr.Length;i++)
			{
				string[] pair = arr[i].Split(':');
				int count = int.Parse(pair[1]);
				if(count >0)
				{
					int id = int.Parse(pair[0]);
					suit = Instance._bdm._suitBaseData.getById(id);
					if(suit != null)
					{
						UIManagerForMainScene.Instance.collectionScreenMgr.LoadSuit(suit, count);
					}
				}
			}
			//套装道具收集后就不移除,而是保留到掉落
			UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager.CheckSuitComlete(0);
			UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager.CheckSuitComlete(1);
		}

		BuriedPoint.CollectUniqueScenePlayer (_hero);
	}

	private void LoadTables(){

	}

	public  void EnablePushBoard (){
		skillpush.GetComponent<Animator> ().enabled = true;
	}

	public  int openLABA (){
		return FruitMachine.instance.Begin ();

	}

	//被吃掉
	public void coinCollect(GameObject coinObj,logicManager.coinDestroyAreaType destroyAreaType){
		// The coin itself is passed on; a child collider resolves to its parent, and a parentless
		// object is ignored.
		if (coinObj.GetComponent<ItemUnit> () != null) {
			// Components with an ItemUnit are resolved as they are; otherwise the parent object is
			// resolved.
			logicManager.Instance.resolveDestroyedCoin (coinObj, destroyAreaType);
		} else {
			if (coinObj.transform.parent == null) {
				return;
			}
			logicManager.Instance.resolveDestroyedCoin (coinObj.transform.parent.gameObject, destroyAreaType);
		}
	}

	/// <summary>
	/// Expects a Rigidbody and an ItemUnit on obj. It parks the object below the table with zeroed
	/// rotation and sleeps its body before despawning it with no delay.
	/// </summary>
	public void DestroyObj(GameObject obj){
		if (obj != null) {
			obj.transform.rotation = Quaternion.Euler (Vector3.zero);
			obj.transform.position = new Vector3 (0, -100, 0);
			obj.GetComponent<Rigidbody> ().Sleep ();
			_itemManager.Despawn (obj.GetComponent<ItemUnit>(), 0f);
		} else {
			Debug.Log ("destroy gameobject is null");
		}
	}

	//初始化轮盘上的金块和限制金币
	private void initGameSceneCoins(){

		mapManager.Instance.SpawnDefaultCoins ();
		//特定金币
		if (_hero == 1) {
			GameObject newCoin = null;

			newCoin = Instance._itemManager.Spawn (30, Vector3.zero, true).gameObject;
			newCoin.transform.position = new Vector3 (3f, 37.4f, 27.3f);

			newCoin = Instance._itemManager.Spawn (47, Vector3.zero, true).gameObject;
			newCoin.transform.position = new Vector3 (6.5f, 37.4f, 16f);

			newCoin = Instance._itemManager.Spawn (48, Vector3.zero, true).gameObject;
			newCoin.transform.position = new Vector3 (13.7f, 30.9f, 30f);

			newCoin = Instance._itemManager.Spawn (44, Vector3.zero, true).gameObject;
			newCoin.transform.position = new Vector3 (-7.7f, 37.4f, 32.6f);

			newCoin = Instance._itemManager.Spawn (52, Vector3.zero, true).gameObject;
			newCoin.transform.position = new Vector3 (-8.5f, 37.4f, 37.1f);

			newCoin = Instance._itemManager.Spawn (52, Vector3.zero, true).gameObject;
			newCoin.transform.position = new Vector3 (3.4f, 37.4f, 38.6f);
		}
	}

	public void playAnimation(GameObject obj,string name){
		_animationManager.playAnimationClip (obj,name);
	}

	public void playAnimation2(GameObject obj,string name,bool staus){
		_animationManager.playAnimationClip2 (obj,name,staus);
	}

	//怪物死亡后调用
	public void afterMonsterDie(monster m){
		_monsterManager.MonsterDead (m);
	}

	public void startSkillWall(){
		mapManager.Instance.StartSkill_wall ();
	}

	public void SwitchScene()
	{
		// Suit data must be written before Save so the saved data includes it; the "loading" scene
		// then reads the target name set here.
		SaveSuitData();
		SaveDataManager.Instance.Save ((HeroType)_hero);
		_dataManager.setGotoSceneName (sceneType.start.ToString ());
		_dataManager.LastSceneIndex = _hero;//记住玩家最后停留的关卡
		Application.LoadLevel ("loading");
	}

	/// <summary>
	/// Restores normal time scale, then after one second sends the game to the start scene through
	/// "loading" without saving again.
	/// </summary>
	private void OnSaveFinished(){
		Time.timeScale = 1.0f;
		Invoke ("Switch", 1.0f);
	}

	private void Switch(){
		Instance._dataManager.setGotoSceneName (sceneType.start.ToString ());
		Application.LoadLevel ("loading");
	}

	void OnApplicationQuit(){
		// Same order as SwitchScene: suit string first, then the save for the current hero.
		SaveSuitData ();
		BuriedPoint.CollectPoint_onEnd ();
		SaveDataManager.Instance.Save ((HeroType)_hero);
	}

	void OnApplicationFocus(bool focus){
		if (focus) {
			BuriedPoint.CollectPoint_onResume ();
		} else {
			// Losing focus saves just like pausing, so both callbacks firing in a row saves twice.
			SaveSuitData ();
			BuriedPoint.CollectPoint_onPause ();
			SaveDataManager.Instance.Save ((HeroType)_hero);
		}
	}

	void OnApplicationPause(bool isPause){
		if (isPause) {
			SaveSuitData ();
			BuriedPoint.CollectPoint_onPause ();
			SaveDataManager.Instance.Save ((HeroType)_hero);
		} else {
			BuriedPoint.CollectPoint_onResume ();
		}
	}

	public void Pause(){
		mapManager.Instance.Pause ();
		_monsterManager.Pause ();
		_itemManager.Pause ();

		// Touch input stops at once; Resume turns it back on only after a 0.5 second Invoke.
		EasyTouch.SetEnabled (false);
	}

	public void Resume(){
		mapManager.Instance.Resume ();
		_monsterManager.Resume ();
		_itemManager.Resume ();

		Invoke("EnableEasyTouchDelay",0.5f);
	}

	void EnableEasyTouchDelay()
	{
		EasyTouch.SetEnabled (true);
	}

	public ItemBaseData.ItemBaseUnit getItemData(int itemID){
		return _bdm._itemBaseData.GetItemBaseUnit (itemID);
	}

	public int getMonsterLife(int monsterID){
		return _bdm._monsterBaseData.getMonsterHP (monsterID,_hero);
	}

	public Dictionary<int,int[]> getMonsterDropData(int monsterID){
		return _bdm._monsterBaseData.getDropData (monsterID,_hero);
	}

	public MonsterBaseData.MonsterBaseUnit getMonsterData(int monsterID){
		return _bdm._monsterBaseData.getMonsterData (monsterID);
	}

	public void setComboNum(int num){
		// Stores the count for the current hero, then refreshes the combo display from the updated
		// value.
		_dataManager.UpdateComboNum (num,_hero);
		UIManagerForMainScene.Instance.updateComboNumShow ();
	}

	public int getCombonum(){
		return _dataManager.comboCoin [_hero];
	}

	public int getHeroLevel(){
		return _dataManager.level [_hero];
	}

	public int getGem(){
		return (int)_dataManager.gems;
	}
	public int getCoin(){
		return (int)_dataManager.coins;
	}
	public int getKey1(){
		return (int)_dataManager.key1;
	}
	public int getKey2(){
		return (int)_dataManager.key2;
	}

	/// <summary>
	/// type is a 1-based GemType and is passed as a 0-based index, so type 3 becomes index 2,
	/// matching the character order read in Start.
	/// </summary>
	public void addGem(int type){
		if (_hero == 0) {
			_dataManager.AddGem0 (type-1);
		} else if (_hero == 1) {
			_dataManager.AddGem1 (type-1);
		}
	}

	public void clearGem(){
		if (_hero == 0) {
			_dataManager.ClearGem0 ();
		} else if (_hero == 1) {
			_dataManager.ClearGem1 ();
		}
	}

	//保存套装道具的收集情况,游戏退出时调用,套装合成后清空
	public void SaveSuitData()
	{
		string result = string.Empty;
		// Walks hero indices 0 to 3 and joins every item with a positive count; two items give
		// "12:3/15:1", and none give an empty string, which makes Start skip the suit restore.
		for (int heroIndex = 0; heroIndex < 4; heroIndex++) {
			CollectionItem[] list = UIManagerForMainScene.Instance.CollectionItems (heroIndex);
			foreach (CollectionItem item in list) {
				if (item.Count > 0) {
					if (result != string.Empty) {
						result += "/";
					}
					result += item.Id + ":" + item.Count;
				}
			}
		}	
		_dataManager.suitData = result;
	}
}
