/*
 * Keeps one monster per mapManager.monsterDummy slot. Init sizes the slots and builds refreshList
 * from normal monsters whose levelLimit is at most the hero level. CheckMonsters fills each empty
 * slot with a random list entry. Spawn takes an instance from SpawnManager, places it on the dummy
 * and records it in DataManager. MonsterDead pays the award, returns the instance and refills the
 * slots. Init must run before any other call, since it creates current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 转盘上的怪物：每个monsterDummy一只，从等级够的怪物中随机刷出，死后补上。
/// </summary>
public class MonsterManager : MonoBehaviour {
	private gameManager _gm;
	private monster[] current;	//与mapManager.monsterDummy对应
	private List<int> refreshList = new List<int> ();	//当前等级可刷出的怪物
	private bool bossForTeachCreated = false;

	public void Init () {
		_gm = gameManager.Instance;
		// A null entry marks an empty slot for CheckMonsters to fill.
		current = new monster[mapManager.Instance.monsterDummy.Length];
		UpdateRefreshUnit ();
	}

	//等级变化后更新可刷出的怪物
	public void UpdateRefreshUnit () {
		refreshList.Clear ();
		foreach (KeyValuePair<int, MonsterBaseData.MonsterBaseUnit> kv in _gm._bdm._monsterBaseData.getList ()) {
			// Bosses never enter this list; they appear only through restoreMonster or
			// CreateBossForTeach.
			if (kv.Value.type == MonsterBaseData.MonsterBaseType.monster && kv.Value.levelLimit <= _gm.getHeroLevel ()) {
				refreshList.Add (kv.Key);
			}
		}
	}

	public void initMonster () {
		CheckMonsters ();
	}

	public void restoreMonster (MonsterType type, string parentName) {
		Transform[] dummies = mapManager.Instance.monsterDummy;
		for (int i = 0; i < dummies.Length; i++) {
			// Only an empty slot with the saved dummy name is filled, so restoring twice does not
			// stack monsters, and a name with no match spawns nothing.
			if (dummies [i].name == parentName && current [i] == null) {
				Spawn ((int)type, i);
				return;
			}
		}
	}

	//补满空的怪物点
	public void CheckMonsters () {
		for (int i = 0; i < current.Length; i++) {
			// With an empty list, for example when no monster is unlocked yet, the slots stay
			// empty.
			if (current [i] == null && refreshList.Count > 0) {
				Spawn (refreshList [Random.Range (0, refreshList.Count)], i);
			}
		}
	}

	monster Spawn (int pid, int slot) {
		Transform t = SpawnManager.Instance.SpawnElement (pid);
		// When SpawnManager returns nothing the slot stays null and is tried again on the next
		// CheckMonsters.
		if (t == null) {
			return null;
		}
		t.parent = mapManager.Instance.monsterDummy [slot];
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		monster m = t.GetComponent<monster> ();
		m.FillData (_gm.getMonsterData (pid));
		// Reset on every spawn, so only CreateBossForTeach leaves it set.
		m.ForTeachBoss = false;
		_gm._dataManager.SetMonsterSpawned ((MonsterType)pid);
		if (m.data.type == MonsterBaseData.MonsterBaseType.boss) {
			_gm._dataManager.UpdateCurrentBossId (_gm._hero, pid);
		}
		current [slot] = m;
		return m;
	}

	void Remove (int slot) {
		SpawnManager.Instance.DespawnElemet (current [slot].data.pid, current [slot].transform);
		current [slot] = null;
	}

	//死亡动画结束（destroyMonster）后调用
	public void MonsterDead (monster m) {
		int slot = System.Array.IndexOf (current, m);
		// A monster not held in any slot, for example one already removed, is ignored, so a second
		// call pays nothing.
		if (slot < 0) {
			return;
		}
		// The award is given while m still holds its slot, before Remove hands the instance back
		// to SpawnManager.
		m.DeadAward_later ();
		Remove (slot);
		CheckMonsters ();
	}

	//怪物数量没有读取者
	public void UpdateMonsterCount (MonsterType type, int delta) {
	}

	/// <summary>
	/// 新手引导：第一个Boss替换第一个怪物点上的怪物，只出现一次。
	/// </summary>
	public IEnumerator CreateBossForTeach () {
		if (bossForTeachCreated) {
			yield break;
		}
		bossForTeachCreated = true;
		foreach (KeyValuePair<int, MonsterBaseData.MonsterBaseUnit> kv in _gm._bdm._monsterBaseData.getList ()) {
			if (kv.Value.type == MonsterBaseData.MonsterBaseType.boss) {
				// The tutorial boss takes slot 0 whatever was there, and only the first boss in
				// table order is used.
				if (current [0] != null) {
					Remove (0);
				}
				monster boss = Spawn (kv.Key, 0);
				boss.ForTeachBoss = true;
				yield return new WaitForSeconds (0.5f);
				TeachManager.stTargetMonPos = boss.transform.position;
				TeachManager.Instance.ShowTeachView (TeachType_View.FirstBoss);
				yield break;
			}
		}
	}

	public void Pause () {
		SetSpeed (0);
	}

	public void Resume () {
		SetSpeed (1);
	}

	void SetSpeed (float speed) {
		foreach (monster m in current) {
			// Empty slots are skipped.
			if (m != null) {
				m.GetComponent<Animator> ().speed = speed;
			}
		}
	}
}
