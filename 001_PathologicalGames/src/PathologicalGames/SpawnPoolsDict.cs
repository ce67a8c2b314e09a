using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// The SpawnPools by name. A pool adds itself in Awake and removes itself in OnDestroy, so a
	/// reloaded scene can register the same name again.
	/// </summary>
	public class SpawnPoolsDict
	{
		private Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

		/// <summary>
		/// Throws KeyNotFoundException when no pool of that name exists.
		/// </summary>
		public SpawnPool this[string key]
		{
			get { return this._pools[key]; }
		}

		internal void Add(SpawnPool spawnPool)
		{
			this._pools[spawnPool.name] = spawnPool;
		}

		internal void Remove(SpawnPool spawnPool)
		{
			SpawnPool registered;
			if (this._pools.TryGetValue(spawnPool.name, out registered) && registered == spawnPool)
			{
				this._pools.Remove(spawnPool.name);
			}
		}
	}
}
