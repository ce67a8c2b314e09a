/*
 * Keeps a per-hero snapshot of the items and monsters spawned in the play field, both in memory
 * and through the XML helper. Construction reads any snapshots already stored for heroes 0 and 1.
 * SaveData later walks the item manager's spawned elements and sorts them by key into item or
 * monster records. It then overwrites both the dictionaries and the stored data for one hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveManager {
    public class ItemSaveInfo {
        /// <summary>
        /// Enough to rebuild an item: its kind plus its world position, rotation and local scale.
        /// </summary>
        public EItemSpVaule _type;
        public Vector3 _position;
        public Quaternion _rotation;
        public Vector3 _scale;

        public ItemSaveInfo(EItemSpVaule type, Vector3 position, Quaternion rotation, Vector3 scale) {
            _type = type;
            _position = position;
            _rotation = rotation;
            _scale = scale;
        }
    }

    public class MonsterSaveInfo {
        public MonsterType _type;
        /// <summary>
        /// A monster is recorded by the name of the object it hangs under instead of by a position.
        /// </summary>
        public string _parentName;

        public MonsterSaveInfo(MonsterType type, string parentName) {
            _type = type;
            _parentName = parentName;
        }
    }

    public class SuitSaveInfo {
        public int _id;
        public int _count;

        public SuitSaveInfo(int id, int count) {
            _id = id;
            _count = count;
        }
    }

    public class GemSaveInfo {
        public GemType _type;
        public int _count;

        public GemSaveInfo(GemType type, int count) {
            _type = type;
            _count = count;
        }
    }

    /// <summary>
    /// Keyed by hero; a hero has an entry only after a read found stored data for it or after
    /// SaveData ran for it.
    /// </summary>
    public Dictionary<HeroType, List<ItemSaveInfo>> items;
    public Dictionary<HeroType, List<MonsterSaveInfo>> monsters;

    public SaveManager() {
        init();
    }

    private void init() {
        items = new Dictionary<HeroType, List<ItemSaveInfo>>();
        monsters = new Dictionary<HeroType, List<MonsterSaveInfo>>();
        ReadData();
    }

    //save game data
    public void SaveData(HeroType hero) {
        if (gameManager.Instance == null) {
            return;
        }

        var itemSaveInfos = new List<ItemSaveInfo>();
        var monsterSaveInfos = new List<MonsterSaveInfo>();

        foreach (var temp in gameManager.Instance._itemManager._sm.SpawnedElements()) {
            var list = temp.Value;
            foreach (var monsterOrTool in list) {
                //（本体）小于54的为道具等等
                if (temp.Key < 54) {
                    // Items whose ItemUnit has a non-null _timerText are left out of the save.
                    if (monsterOrTool.GetComponent<ItemUnit>()._timerText == null) {
                        //保存道具不用保存父物体
                        itemSaveInfos.Add(new ItemSaveInfo((EItemSpVaule)temp.Key, monsterOrTool.position,
                            monsterOrTool.rotation, monsterOrTool.localScale));
                    }
                } else {
                    monsterSaveInfos.Add(new MonsterSaveInfo((MonsterType)temp.Key, monsterOrTool.parent.name));
                }
            }
        }
        items[hero] = itemSaveInfos;
        monsters[hero] = monsterSaveInfos;

        XML.saveCoinData("saveCoinData_" + hero, itemSaveInfos);
        XML.saveMonsterData("saveMonsterData_" + hero, monsterSaveInfos);
    }

    public void ReadData() {
        for (int i = 0; i < 2; i++) {
            // The key string uses the enum member's name, not its number. A hero without the
            // firstInitCoins_ flag gets no entry, so lookups for it must allow a missing key.
            if (PlayerPrefs.HasKey("firstInitCoins_" + (HeroType)i)) {
                items[(HeroType)i] = XML.getCoinData("saveCoinData_" + (HeroType)i);
                monsters[(HeroType)i] = XML.getMonsterData("saveMonsterData_" + (HeroType)i);
            }
        }
    }
}
