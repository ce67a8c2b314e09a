/*
 * Checks the SpawnPool object pool with one prefab, Coin, which the constructor registers through
 * a PrefabPool afresh for each test. Spawns and despawns are traced through the pool's spawned
 * list and each instance's active state.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
	SpawnPool pool;
	Transform prefab;

	public PoolTests()
	{
		prefab = new GameObject("Coin").transform;
		pool = new GameObject("ElementPool").AddComponent<SpawnPool>();
		pool._perPrefabPoolOptions.Add(new PrefabPool(prefab));
	}

	[Fact]
	public void SpawnReusesADespawnedInstanceAndARepeatedDespawnIsIgnored()
	{
		// PoolManager.Pools finds the pool by its GameObject name.
		Transform first = PoolManager.Pools["ElementPool"].Spawn("Coin");
		pool.Despawn(first);
		// A second despawn of an already despawned instance is ignored, so the next spawn reuses
		// it and the one after creates a new instance.
		pool.Despawn(first);

		Transform again = pool.Spawn(prefab);
		Transform other = pool.Spawn(prefab);

		Assert.Same(first, again);
		Assert.NotSame(first, other);
		Assert.True(again.gameObject.activeSelf);
		Assert.Equal(new[] { again, other }, pool.GetPrefabPool(prefab).spawned);
	}

	[Fact]
	public void TimedDespawnKeepsTheInstanceSpawnedUntilItsTime()
	{
		Transform parent = new GameObject("parent").transform;
		Transform inst = pool.Spawn(prefab, null);
		// After its 1 s delay the instance is deactivated, moved under parent and dropped from
		// spawned; 0.9 s falls short of that, and 0.2 s more passes it.
		pool.Despawn(inst, 1f, parent);

		EngineHost.RunSeconds(0.9f);
		Assert.True(inst.gameObject.activeSelf);

		EngineHost.RunSeconds(0.2f);
		Assert.False(inst.gameObject.activeSelf);
		Assert.Same(parent, inst.parent);
		Assert.Empty(pool.GetPrefabPool(prefab).spawned);
	}
}
