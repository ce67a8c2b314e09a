using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// A pool of reusable instances, listed in PoolManager.Pools under its GameObject's name while it
	/// exists. Each prefab it serves has a PrefabPool in _perPrefabPoolOptions, set in the scene or
	/// added by the game.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

		private void Awake()
		{
			PoolManager.Pools.Add(this);
		}

		private void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		/// <summary>
		/// Null when the prefab has no PrefabPool here.
		/// </summary>
		public PrefabPool GetPrefabPool(Transform prefab)
		{
			return this._perPrefabPoolOptions.Find(p => p.prefab == prefab);
		}

		public Transform Spawn(Transform prefab)
		{
			return this.Spawn(prefab, null);
		}

		public Transform Spawn(string prefabName)
		{
			return this.Spawn(prefabName, null);
		}

		/// <summary>
		/// Finds the prefab by its GameObject name among the registered prefabs.
		/// </summary>
		public Transform Spawn(string prefabName, Transform parent)
		{
			return this.Spawn(this._perPrefabPoolOptions.Find(p => p.prefab.name == prefabName).prefab, parent);
		}

		/// <summary>
		/// Reuses a despawned instance of the prefab, or clones a new one, puts it under parent (the
		/// pool's own transform when null), activates it and sends it OnSpawned.
		/// </summary>
		public Transform Spawn(Transform prefab, Transform parent)
		{
			PrefabPool pool = this.GetPrefabPool(prefab);
			pool.despawned.RemoveAll(t => t == null);
			Transform inst;
			if (pool.despawned.Count > 0)
			{
				inst = pool.despawned[0];
				pool.despawned.RemoveAt(0);
			}
			else
			{
				inst = ((GameObject)Instantiate(prefab.gameObject)).transform;
			}
			inst.parent = parent != null ? parent : this.transform;
			pool.spawned.Add(inst);
			PoolManagerUtils.SetActive(inst.gameObject, true);
			Broadcast(inst, "OnSpawned");
			return inst;
		}

		public void Despawn(Transform instance)
		{
			this.Despawn(instance, null);
		}

		/// <summary>
		/// After the given seconds of scaled time; called off if the instance goes inactive meanwhile.
		/// </summary>
		public void Despawn(Transform instance, float seconds, Transform parent)
		{
			if (seconds <= 0f)
			{
				this.Despawn(instance, parent);
				return;
			}
			this.StartCoroutine(this.DoDespawnAfterSeconds(instance, seconds, parent));
		}

		private IEnumerator DoDespawnAfterSeconds(Transform instance, float seconds, Transform parent)
		{
			GameObject go = instance.gameObject;
			while (seconds > 0f)
			{
				yield return null;
				if (!PoolManagerUtils.activeInHierarchy(go))
				{
					yield break;
				}
				seconds -= Time.deltaTime;
			}
			this.Despawn(instance, parent);
		}

		/// <summary>
		/// An instance that is not currently spawned from this pool is ignored.
		/// </summary>
		private void Despawn(Transform instance, Transform parent)
		{
			PrefabPool pool = this._perPrefabPoolOptions.Find(p => p.spawned.Contains(instance));
			if (pool == null)
			{
				return;
			}
			pool.spawned.Remove(instance);
			pool.despawned.Add(instance);
			if (parent != null)
			{
				instance.parent = parent;
			}
			Broadcast(instance, "OnDespawned");
			PoolManagerUtils.SetActive(instance.gameObject, false);
		}

		/// <summary>
		/// Sends the message to the instance and its active children, as BroadcastMessage does.
		/// </summary>
		private static void Broadcast(Transform instance, string message)
		{
			foreach (Transform t in instance.GetComponentsInChildren<Transform>())
			{
				t.gameObject.SendMessage(message);
			}
		}
	}
}
