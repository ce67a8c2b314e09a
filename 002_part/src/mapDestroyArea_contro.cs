/*
 * A trigger zone that passes any entering object tagged "coin" to gameManager.coinCollect,
 * together with this zone's area type.
 */
using UnityEngine;

public class mapDestroyArea_contro : MonoBehaviour {
	public logicManager.coinDestroyAreaType areaType = logicManager.coinDestroyAreaType.map;

	private void OnTriggerEnter (Collider collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "coin") {
			gameManager.Instance.coinCollect (collisionInfo.gameObject,areaType);
		}
	}
}
