/*
 * Exposes one shared, static registry of spawn pools program-wide.
 */
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager 
	{
		static public readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
}
