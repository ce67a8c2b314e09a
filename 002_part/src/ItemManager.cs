/*
 * Spawns, places and despawns pooled item objects through the spawn manager _sm, filling each one
 * with its table row from gameManager. A single spawn goes either to a given position or to one of
 * mapManager's spawn points. Spawning several items runs as a coroutine that spaces the spawns out
 * with WaitForSeconds across arrays of spawn points. The timed and free-board variants also attach
 * a UI board, created under a UIManagerForMainScene parent, which the ItemUnit then holds and
 * destroys. Pause gathers items of certain types into keyChestList, and Resume acts only on that
 * gathered list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ItemManager:MonoBehaviour{

	const string itemSaveFile="/itemData";
	[SerializeField]public float _CurrentCoins=0;
	public float _CoinSpawnTimer=0;
	public SpawnManager _sm;
	public int _swawnLevel=2;
	public Vector3 spawnPos4Test=new Vector3(0.5f,46.5f,-20f);
	private float coinOffset;

	/// <summary>
	/// If this is empty, the top-spawn coroutine fills it from mapManager's table-top points on
	/// first use.
	/// </summary>
	public Transform[] tableUpDummy;
	/// <summary>
	/// The public center-spawn methods reassign this just before starting the center coroutine. The
	/// coroutine falls back to the plain center points if it is empty.
	/// </summary>
	public Transform [] tableCenterDummy;
	/// <summary>
	/// Filled by Pause and read by Resume. Items spawned after a Pause are not in it.
	/// </summary>
	private List<Transform> keyChestList=new List<Transform>();


	void Start(){
	
	}
	
	void OnDestroy(){

	}

	public void TUpdate(){
	}

	//=======================================================test
	public void Spawn4Test(int id) {
		Spawn (id, spawnPos4Test);
	}
	//========================================================================

	public List<Transform> SpawnedItems(int type){
		return _sm.SpawnedElements(type);
	}
	public Dictionary<int,List<Transform>> SpawnedItems(){
		return _sm.SpawnedElements();
	}

	public Transform Spawn(int id,Vector3 pos,bool bPlaySound=true){
		return _spawn(id,pos,bPlaySound);
	}

	/// <summary>
	/// The dummy's localPosition is passed on and becomes the new item's localPosition inside
	/// _spawn.
	/// </summary>
	public Transform SpawnSp(int id,bool bPlaySound=true){
		return _spawn(id,mapManager.Instance.spwanDummy_tableSp.localPosition,bPlaySound);
	}

	public Transform SpawnTeach(int id,bool bPlaySound=true){
		return _spawn(id,mapManager.Instance.spwanDummy_tableTeach.localPosition,bPlaySound);
	}

	/// <summary>
	/// The board is reparented into the UI and its scale is reset to one. It is then handed to the
	/// item, which destroys it in Despawn or OnDestroy.
	/// </summary>
	public Transform SpawnFreeBoardSp(int id,bool bPlaySound=true){
		Transform t=_spawn(id,mapManager.Instance.spwanDummy_tableSp.localPosition,bPlaySound);
		ItemUnit iu=t.GetComponent<ItemUnit>();
		Transform FreeBoardObj=GameObject.Instantiate(UIManagerForMainScene.Instance.freeBoard);
		FreeBoardObj.parent=UIManagerForMainScene.Instance.freeBoardParent;
		FreeBoardObj.localScale=Vector3.one;
		iu.SetFreeSlotItem(FreeBoardObj.GetComponent<FreeSlotBoard>());
		return t;
	}

	/// <summary>
	/// A type of 0 picks the plain timer board, and any other value picks the bomb board. The
	/// board's world position is stored for TeachManager before the TimeBox teaching view is
	/// scheduled 0.5 seconds later.
	/// </summary>
	public Transform SpawnLimtItemSp(int id,float timeLimit,int type){
		Transform t=_spawn(id,mapManager.Instance.spwanDummy_tableSp.localPosition,true);
		ItemUnit iu=t.GetComponent<ItemUnit>();
		Transform timeboardObj;
		if(type==0){
			timeboardObj=GameObject.Instantiate(UIManagerForMainScene.Instance.timeBoard);
		}else{
			timeboardObj=GameObject.Instantiate(UIManagerForMainScene.Instance.timeBoardBomb);
		}
		timeboardObj.parent=UIManagerForMainScene.Instance.timeBoardParent;
		timeboardObj.localScale=Vector3.one;
		iu.SetLimitTimeItem(timeLimit,timeboardObj.GetComponent<TimeBoard>(),type);
		TeachManager.stTargetMonPos = timeboardObj.transform.position;
		TeachManager.Instance.ShowTeachViewDelay(TeachType_View.TimeBox,0.5f);
		return t;
	}

	/// <summary>
	/// First the physics is put to sleep and the attached boards are destroyed. Any Animator,
	/// including one added by RandomCoinsToChange, is removed so a reused object does not keep the
	/// coin-change animation. The scale and the on-table flag are reset, and the object goes back
	/// to the pool under the id taken from its data.
	/// </summary>
	public void Despawn(ItemUnit coin,float delayTime=0.0f){
		Rigidbody rg = coin.GetComponent<Rigidbody>();
		if (rg != null)
			rg.Sleep ();
		if (coin._timerText != null) {
			GameObject.Destroy (coin._timerText.gameObject);
		}
		if (coin._freeBoard != null) {
			GameObject.Destroy (coin._freeBoard.gameObject);
		}
		Animator anim = coin.GetComponent<Animator> ();
		if (anim != null) {
			GameObject.Destroy (coin.GetComponent<Animator> ());
		}
		coin.transform.localScale = Vector3.one;
		coin.IsOnTable = false;
		_sm.DespawnElemet((int)coin.coinSpVaule,coin.transform,delayTime);
	}
	IEnumerator _spwanWithDelay(int id,Vector3 pos,float delay){
		yield return new WaitForSeconds (delay);
		_spawn (id, pos);
	}
	/// <summary>
	/// The pool can return null, and that null is passed back to the caller unchanged. Otherwise
	/// the item is placed, its rotation is reset, its rigidbody is woken and its data is filled for
	/// the given id. Gems are then tilted by -15 degrees on x.
	/// </summary>
	private Transform _spawn(int id,Vector3 pos,bool bPlaySound=true){
		Transform coin=_sm.SpawnElement(id);
		if(coin!=null){
			coin.localPosition=pos;
			coin.rotation=Quaternion.Euler(new Vector3(0,0,0));
			Rigidbody rg = coin.GetComponent<Rigidbody>();
			if(rg!=null&&rg.IsSleeping()){
				rg.WakeUp();
			}
			ItemUnit cu= coin.GetComponent<ItemUnit>();
			if(cu!=null){
				cu.FillData(gameManager.Instance.getItemData(id));
				if(cu.coinType==EItemType.Gem){
					coin.rotation=Quaternion.Euler(new Vector3(-15,0,0));	
				}
			}
			// The sound is marked as already played, so OnCollisionEnter never plays the landing
			// sound for this item.
			if(!bPlaySound){
				coin.GetComponent<ItemUnit>().bPlaySound=false;
				coin.GetComponent<ItemUnit>().bSoundPlayed=true;
			}
		}
		return coin;
	}

	/// <summary>
	/// A count of 1 uses one random top point. Larger counts cycle through the points with i modulo
	/// the array length. In orderly mode there is a wait after every spawn. In together mode the
	/// wait comes only when i modulo the length equals 3: with 8 points and a count of 10, the only
	/// wait is after i=3. With 3 or fewer points there is never a wait.
	/// </summary>
	IEnumerator SpawnMultiple_tableUp(int id,int count,float deltaTime,bool bTogether){
		if(tableUpDummy.Length==0){
			tableUpDummy=mapManager.Instance.spwanDummy_tableTop;
		}
		if(count==1){
			_spawn (id,tableUpDummy[UnityEngine.Random.Range(0,tableUpDummy.Length)].position);
		}else{
			for(int i=0;i<count;i++){
				_spawn (id,tableUpDummy[i%tableUpDummy.Length].position);
				if(bTogether){
					if(i!=0&&i%tableUpDummy.Length==3)
						yield return new WaitForSeconds (deltaTime);
				}else{
					yield return new WaitForSeconds (deltaTime);
				}
			}
		}
	}
	/// <summary>
	/// Uses the 777 center points, orderly, with a 0.1 second delay (0.2 halved).
	/// </summary>
	public void SpawnMultiple_tableCenter777(int id,int count){
		float deltatime = 0.2f;
		tableCenterDummy=mapManager.Instance.spwanDummy_tableCenter777;
		StartCoroutine(SpawnMultiple_tableCenter(id,count,deltatime/2.0f,false));
	}
	/// <summary>
	/// Full passes over all points repeat while the remaining count is at least the number of
	/// points. The remainder is spawned on the first points of a shuffled copy, where each point is
	/// inserted at a random index. Example: 6 points and a count of 14 give two full passes, which
	/// spawn 12, then 2 on random points. A count of 0 ends the coroutine at once.
	/// </summary>
	IEnumerator SpawnMultiple_tableCenter(int id,int count,float deltaTime,bool bTogether){
		if(tableCenterDummy.Length==0){
			tableCenterDummy=mapManager.Instance.spwanDummy_tableCenter;
		}
		int remainCount=count;
		while(true){
			if(remainCount==0)
				break;
			if(remainCount<tableCenterDummy.Length){
				System.Random rd = new System.Random();
				List<Transform> newList=new List<Transform>();
				foreach(var g in tableCenterDummy){
					newList.Insert(rd.Next(newList.Count + 1), g);
				}
				for(int i=0;i<newList.Count&&i<remainCount;i++){
					if(!bTogether){
						if(i!=0&&(i+1)%3==0){
							yield return new WaitForSeconds (deltaTime);
						}
					}
					_spawn (id,newList[i].position);
				}
				break;
			}
			// In orderly mode the wait comes before spawning on indices 2, 5, 8 and so on. In
			// together mode it comes once per pass, before the last point.
			for(int i=0;i<tableCenterDummy.Length;i++){
				if(bTogether){
					if((i+1)%tableCenterDummy.Length==0)
						yield return new WaitForSeconds (deltaTime);
				}else{
					if((i+1)%3==0)
						yield return new WaitForSeconds (deltaTime);
				}
				_spawn (id,tableCenterDummy[i].position);
			}
			remainCount-=tableCenterDummy.Length;
		}
	}

	IEnumerator SpawnMultiple_tableOut(int id,int count,float deltaTime){

		for(int i=0;i<count;i++){
			yield return new WaitForSeconds (deltaTime);
		}
	}

	IEnumerator SpawnMultiple_fixedPos(int id,int count,Vector3 position,float deltaTime){
		for(int i=0;i<count;i++){
			_spawn (id,position);
			yield return new WaitForSeconds (deltaTime);
		}
	}
		
	/// <summary>
	/// The top-together case waits three times the delay. The center-orderly case halves the delay,
	/// so the default waits 0.1 seconds. Both center cases reset the points to the plain center
	/// set, so points left by a 777 call are not reused. Enum values not listed here do nothing.
	/// </summary>
	public void SpawnMultiple(int id, int count,SpawnPosType posType, float deltaTime=0.2f){
		switch(posType){
			case SpawnPosType.POS_TableTop_orderly:
			StartCoroutine(SpawnMultiple_tableUp(id,count,deltaTime,false));
				break;
			case SpawnPosType.POS_TableTop_together:
			StartCoroutine(SpawnMultiple_tableUp(id,count,deltaTime*3,true));
				break;
			case SpawnPosType.POS_TableCenter_orderly:
				tableCenterDummy=mapManager.Instance.spwanDummy_tableCenter;
				StartCoroutine(SpawnMultiple_tableCenter(id,count,deltaTime/2.0f,false));
				break;
			case SpawnPosType.POS_TableCenter_together:
				tableCenterDummy=mapManager.Instance.spwanDummy_tableCenter;
				StartCoroutine(SpawnMultiple_tableCenter(id,count,deltaTime,true));
				break;
			case SpawnPosType.POS_TableOut:
				StartCoroutine(SpawnMultiple_tableOut(id,count,deltaTime));
				break;
		}
	}

	public void SpawnMultiple_monsterToTable(int id,int count,Transform monParent,float deltaTime=0.02f){
		StartCoroutine(_SpawnMultiple_monsterToTable(id,count,monParent,deltaTime));
	}
	/// <summary>
	/// The push direction runs from the monster toward the special table point. Each item spawns 20
	/// units above the monster and is pushed along that direction with a force of 100000. A null
	/// spawn is skipped without waiting.
	/// </summary>
	IEnumerator _SpawnMultiple_monsterToTable(int id,int count,Transform monParent,float deltaTime){
		Vector3 dir = mapManager.Instance.spwanDummy_tableSp.localPosition - monParent.position;
		dir = dir.normalized;
		Vector3 pos = monParent.position;
		pos.y += 20;
		for(int i=0;i<count;i++){
			Transform inst = _spawn(id,pos);
			if(inst==null)
				continue;
			Debug.Log("_SpawnMultiple_monsterToTable   name ="+ inst.name+"  monPos="+monParent.position);
			inst.GetComponent<Rigidbody> ().AddForce (dir * 100000);
			yield return new WaitForSeconds (deltaTime);
		}
	}

	public void SpawnMultiple(int id, int count,Vector3 position, float deltaTime=0.2f){
		StartCoroutine(SpawnMultiple_fixedPos(id,count,position,deltaTime));
	}

	public void SpawnDefaultCoins(){
	}

	public void SaveItemsToFile(){
	}

	public void LoadItemsFromFile(){
	}

	/// <summary>
	/// Picks random items of type 1. An item that is not on the table is skipped, but the skip
	/// still uses up one of the count's iterations, so fewer than count items may change. Each
	/// changed item is removed from the list so it is not picked again. A missing Animator is added
	/// with the coin1 controller loaded from Resources.
	/// </summary>
	public void RandomCoinsToChange(int count,CoinChangeType type){
		Debug.Log ("RandomCoinsToChange  begin");
		List<Transform> list=SpawnedItems(1);
		if (list.Count == 0)
			return;
		Transform tempItem=null;
		Animator anim=null;
		for(int i=0;i<count&&list.Count>0;i++){
			int index=UnityEngine.Random.Range(0,list.Count);
			tempItem = list[index];
			ItemUnit unit = tempItem.GetComponent<ItemUnit>();
			if(unit.IsOnTable==false){
				continue;
			}
			anim=tempItem.GetComponent<Animator>();
			if(anim==null){
				anim=tempItem.gameObject.AddComponent<Animator>();
				anim.runtimeAnimatorController=GameObject.Instantiate(Resources.Load("Anim/coin1")) as RuntimeAnimatorController;
			}
			// Any change type other than the three handled below leaves this as None, and None's
			// id is still passed to FillData.
			EItemSpVaule itemSp=EItemSpVaule.None;
			switch(type){
				case CoinChangeType.ToLong:
				anim.SetTrigger("toLong");
				itemSp=EItemSpVaule.Coin5;
					break;
				case CoinChangeType.ToBig:
				anim.SetTrigger("toBig");
				itemSp=EItemSpVaule.Coin6;
					break;
				case CoinChangeType.ToHalfLong:
				anim.SetTrigger("toHalfLong");
				itemSp=EItemSpVaule.Coin7;
					break;
			}
			SoundManager.Instance.PlaySoundOverlap(SoundType.game_coinbig, false);
			list.Remove(tempItem);
			Debug.Log("RandomCoinsToChange  name="+unit.name);
			unit.FillData(gameManager.Instance.getItemData((int)itemSp));
		}
		Debug.Log ("RandomCoinsToChange  end");
	}

	/// <summary>
	/// Several item types share one folder name. Any type not listed returns an empty string.
	/// </summary>
	public string ItemFloderName(int type){
		string name = string.Empty;
		switch ((EItemType)type) {
		case EItemType.Coin:
		case EItemType.VCoin:
		case EItemType.SCoin:
			name = "coin";
			break;
		case EItemType.Combo:
			name = "combo";
			break;
		case EItemType.Gem:
			name = "gems";
			break;
		case EItemType.Egg:
			name = "egg";
			break;
		case EItemType.CrystalBall:
			name = "ball";
			break;
		case EItemType.Key:
		case EItemType.Chest:
		case EItemType.LABA:
			name = "baoxiang";
			break;
		default:
			break;
		}
		return name;
	}

	//////////////////////////
	///暂停
	/////////////////////////////
	public void Pause()
	{
		// The list is cleared and then refilled with the spawned items of types 45 through 50
		// inclusive, so a repeated Pause does not collect duplicates.
		keyChestList.Clear ();
		for (int i = 45; i <= 50; i++)
		{
			keyChestList.AddRange(SpawnedItems (i));
		}
		foreach (Transform tran in keyChestList)
		{
			tran.GetComponent<ItemUnit>().Pause();
		}
	}
	/// <summary>
	/// The list is not cleared here. ItemUnit.Resume only sets a flag, so calling this again has
	/// the same result.
	/// </summary>
	public void Resume()
	{
		foreach (Transform tran in keyChestList)
		{
			tran.GetComponent<ItemUnit>().Resume();
		}
	}
}
