using System;
using System.Collections.Generic;

namespace MultiKeyDictionary
{
	/// <summary>
	/// Values keyed by a pair of keys. Add throws on a pair already present.
	/// </summary>
	public class MultiKeyDictionary<K1, K2, V>
	{
		private Dictionary<Tuple<K1, K2>, V> _data = new Dictionary<Tuple<K1, K2>, V> ();

		public void Add (K1 key1, K2 key2, V value)
		{
			_data.Add (Tuple.Create (key1, key2), value);
		}

		public bool ContainsKey (K1 key1, K2 key2)
		{
			return _data.ContainsKey (Tuple.Create (key1, key2));
		}

		public V this [K1 key1, K2 key2] {
			get { return _data [Tuple.Create (key1, key2)]; }
		}
	}
}
