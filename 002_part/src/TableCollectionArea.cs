/*
 * Marks coins as on or off the table as they enter or leave this trigger, by setting IsOnTable on
 * the ItemUnit of the collider's parent. Other tags, parentless colliders and parents without an
 * ItemUnit are ignored.
 */
using UnityEngine;

/// <summary>
/// 优化
/// 区域外硬币 不进行碰撞检测
/// </summary>
public class TableCollectionArea : MonoBehaviour {

	void OnTriggerEnter(Collider collisionInfo)
	{
		SetOnTableFlag(collisionInfo,true);
	}
	void OnTriggerExit(Collider collisionInfo)
	{
		SetOnTableFlag(collisionInfo,false);
	}
	
	void SetOnTableFlag(Collider collisionInfo,bool bOn)
	{
        if (collisionInfo.tag == "coin" && collisionInfo.transform.parent != null)
		{
            ItemUnit item = collisionInfo.transform.parent.GetComponent<ItemUnit>();
            if (item != null)
            {
                item.IsOnTable = bOn;
            }
		}
	}
}
