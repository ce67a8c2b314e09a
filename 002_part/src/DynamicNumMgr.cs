using UnityEngine;
using System.Collections.Generic;

/// <summary> Makes the counted numbers and advances them one tick a frame. </summary>
public class DynamicNumMgr : MonoBehaviour {
    private static DynamicNumMgr me;
    public static DynamicNumMgr Instance { get { return me; } }
    List<DynamicAddNum> items = new List<DynamicAddNum>();

    void Awake() {
        me = this;
    }

    public DynamicAddNum GenItem() {
        DynamicAddNum item = new DynamicAddNum();
        items.Add(item);
        return item;
    }

    void Update() {
        foreach (DynamicAddNum item in items) item.Tick();
    }
}
