using UnityEngine;

/// <summary>
/// One reel position. target is the icon; a symbol effect may hide it, so it is shown again with
/// the next symbol.
/// </summary>
public class SingleSlot : MonoBehaviour {
    public GameObject target;
    TableItemtbl_3rdsolt_item data;
    public TableItemtbl_3rdsolt_item Data { get { return data; } }

    public void SetData(TableItemtbl_3rdsolt_item item) {
        data = item;
        target.SetActive(true);
        target.GetComponent<MeshRenderer>().material.mainTexture = SlotManager.Instance.GetTexture(item.m_icon);
    }
}
