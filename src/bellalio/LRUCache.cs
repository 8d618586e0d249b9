/*
 * A fixed-size in-memory cache that drops the least recently used entry when a new key would
 * exceed its capacity. Get and Put both count as a use. Get of an unknown key gives the type's
 * default (null for images and byte arrays). Calls may come from several threads at once, so
 * every operation runs under one lock.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class LRUCache<TKey, TValue> : ICache<TKey, TValue>
	{
		private readonly int _capacity;
		private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> _map = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
		// Most recently used first.
		private readonly LinkedList<KeyValuePair<TKey, TValue>> _order = new LinkedList<KeyValuePair<TKey, TValue>>();

		public LRUCache(int capacity)
		{
			_capacity = capacity;
		}

		/// <summary>
		/// Stores the value under the key, replacing any earlier one. Returns true when the key was
		/// new, false when an existing entry was replaced.
		/// </summary>
		public bool Put(TKey key, TValue value)
		{
			lock (_map) {
				LinkedListNode<KeyValuePair<TKey, TValue>> node;
				bool isNew = !_map.TryGetValue(key, out node);
				if (!isNew) {
					_order.Remove(node);
				} else if (_map.Count >= _capacity && _order.Last != null) {
					_map.Remove(_order.Last.Value.Key);
					_order.RemoveLast();
				}
				_map[key] = _order.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
				return isNew;
			}
		}

		/// <summary>
		/// Removes every entry that holds this value.
		/// </summary>
		public void ClearValue(TValue value)
		{
			lock (_map) {
				var comparer = EqualityComparer<TValue>.Default;
				var node = _order.First;
				while (node != null) {
					var next = node.Next;
					if (comparer.Equals(node.Value.Value, value)) {
						_map.Remove(node.Value.Key);
						_order.Remove(node);
					}
					node = next;
				}
			}
		}

		public TValue Get(TKey key)
		{
			lock (_map) {
				LinkedListNode<KeyValuePair<TKey, TValue>> node;
				if (!_map.TryGetValue(key, out node)) {
					return default(TValue);
				}
				_order.Remove(node);
				_order.AddFirst(node);
				return node.Value.Value;
			}
		}
	}
}
