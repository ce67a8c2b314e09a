/*
 * Builds one prefab pool per item type and per monster type inside the ElementPool spawn pool when
 * the scene starts, keyed by an int type id. poolPrefabList maps a type to the prefab transform
 * that identifies its prefab pool, and poolParentList maps it to the parent transform its
 * instances go under. SpawnElement, DespawnElemet and SpawnedElements look both up by that id.
 * Instance is set in Awake, so it is null before then.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour {

    private static SpawnManager inst;
    public static SpawnManager Instance
    {
        get { return inst; }
    }
    private PathologicalGames.SpawnPool spawnPool;
    Dictionary<int, Transform> poolParentList = new Dictionary<int, Transform>();
    Dictionary<int, Transform> poolPrefabList = new Dictionary<int, Transform>();
    void Awake()
    {
        inst = this;
    }
	void Start () 
    {
        spawnPool = PathologicalGames.PoolManager.Pools["ElementPool"];
        InitPool();
	}

    void InitPool()
    {
        Dictionary<int, ItemBaseData.ItemBaseUnit> itemList = gameManager.Instance._bdm._itemBaseData.getList();
        Object obj = null;
        GameObject prefab = null;
        string path = string.Empty;
        string prefix = string.Empty;
        foreach (KeyValuePair<int, ItemBaseData.ItemBaseUnit> kpair in itemList)
        {
            prefix = gameManager.Instance._itemManager.ItemFloderName(kpair.Value.type);
            // The item prefab name is chosen by the current hero index, under a folder picked from
            // the item type. Items whose prefab cannot be loaded get no pool and are skipped
            // without a log.
            path = "Prefab/" + prefix + "/" + kpair.Value.prefab[gameManager.Instance._hero];
            obj = Resources.Load(path);
            if (obj != null)
            {
                prefab = obj as GameObject;
                CreatePoolByType(prefab, kpair.Value.id, kpair.Value.poolNum, kpair.Value.poolLimit);
            }

        }

        Dictionary<int, MonsterBaseData.MonsterBaseUnit> monsterList = gameManager.Instance._bdm._monsterBaseData.getList();

        foreach (KeyValuePair<int, MonsterBaseData.MonsterBaseUnit> kpair in monsterList)
        {
            path = "Prefab/monster/" +kpair.Value.prefab;
            obj = Resources.Load(path);
            if (obj != null)
            {
                prefab = obj as GameObject;
                // Monsters are keyed by pid and use a fixed preload of 15 and cullAbove of 20. If
                // an item and a monster share an id, only the pool made first is kept.
                CreatePoolByType(prefab, kpair.Value.pid, 15, 20);
            }
            else
            {
                Debug.Log("InitPool   prefab is null ==== >"+path);
            }

        }
    }
    public Transform SpawnElement(int type)
    {
        Transform parent;
        Transform prefab;
        // Returns null for a type with no pool.
        if (poolParentList.TryGetValue(type, out parent) && poolPrefabList.TryGetValue(type, out prefab))
        {
            return spawnPool.Spawn(prefab,parent);
        }
        return null;
     }

    public void DespawnElemet(int type, Transform inst, float delaytime = 0)
    {
        Transform parent;
        // A type with no pool does nothing, leaving the instance spawned.
        if (poolParentList.TryGetValue(type, out parent))
        {
            spawnPool.Despawn(inst, delaytime, parent);
        }
    }

    public List<Transform> SpawnedElements(int type)
    {
        List<Transform> list = new List<Transform>();

        if (poolPrefabList.ContainsKey(type))
        {
            PathologicalGames.PrefabPool pool = spawnPool.GetPrefabPool(poolPrefabList[type]);
            foreach (Transform itemTrans in pool.spawned)
            {
                // Only active instances are listed; an unknown type gives an empty list.
                if (itemTrans.gameObject.activeSelf)
                {
                    list.Add(itemTrans);
                }
            }
        }
        return list;
    }
    public Dictionary<int, List<Transform>> SpawnedElements()
    {
        Dictionary<int, List<Transform>> mydic = new Dictionary<int, List<Transform>>();
        foreach (KeyValuePair<int, Transform> kpair in poolPrefabList)
        {
            List<Transform> list = new List<Transform>();
            PathologicalGames.PrefabPool pool = spawnPool.GetPrefabPool(kpair.Value);
            foreach (Transform itemTrans in pool.spawned)
            {
                if (itemTrans.gameObject.activeSelf)
                {
                    list.Add(itemTrans);
                }
            }
            // Types with no active instance are left out of the result rather than mapped to an
            // empty list.
            if (list.Count > 0)
            {
                mydic.Add(kpair.Key, list);
            }
        }
        return mydic;
    }
        //创建一批对象池
    void CreatePoolByType(GameObject prefab, int type, int preloadAmount, int cullAbove)
    {
        // A second call for the same type only logs, so the first prefab registered for a type
        // stays.
        if (poolParentList.ContainsKey(type))
        {
            Debug.Log("this type pool was already created!!!   type=" + type);
            return;
        }

        if(spawnPool==null){
            spawnPool = PathologicalGames.PoolManager.Pools["ElementPool"];
        }
        Transform parentTrans = CommonMethods.CreatePoolByType(spawnPool, prefab, type, preloadAmount, cullAbove);
        poolPrefabList[type] = prefab.transform;
        poolParentList[type] = parentTrans;
    }
}
