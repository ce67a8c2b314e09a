using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// The instances of one prefab inside a SpawnPool: those in use and those waiting to be reused.
	/// </summary>
	[System.Serializable]
	public class PrefabPool
	{
		public Transform prefab;

		/// <summary>
		/// Where the game puts this prefab's instances; SpawnPool itself does not read it.
		/// </summary>
		public Transform parent;

		public List<Transform> spawned = new List<Transform>();

		internal List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}
	}
}
