// Stand-in for Mirror's SyncList<T> / SyncDictionary<K,V>: one world, so a change is seen at once and its Callback runs immediately.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mirror
{
    public class SyncList<T> : IList<T>
    {
        public enum Operation : byte { OP_ADD, OP_CLEAR, OP_INSERT, OP_REMOVEAT, OP_SET }
        /// <summary>
        /// Callback runs only in this process, right after the change. Nothing reaches a peer's
        /// received list, while Mirror sends each change to observing clients.
        /// </summary>
        public Action<Operation, int, T, T> Callback;

        readonly List<T> objects = new List<T>();
        readonly IEqualityComparer<T> comparer = EqualityComparer<T>.Default;

        public int Count => objects.Count;
        /// <summary>
        /// This is always false here, and every change is applied wherever it is made. Mirror's
        /// sync collections are read-only where this side may not write them, and they refuse
        /// changes made there.
        /// </summary>
        public bool IsReadOnly => false;

        public T this[int i]
        {
            get => objects[i];
            set
            {
                if (comparer.Equals(objects[i], value)) return;
                T old = objects[i];
                objects[i] = value;
                Callback?.Invoke(Operation.OP_SET, i, old, value);
            }
        }

        public void Add(T item) { objects.Add(item); Callback?.Invoke(Operation.OP_ADD, objects.Count - 1, default, item); }
        public void Insert(int index, T item) { objects.Insert(index, item); Callback?.Invoke(Operation.OP_INSERT, index, default, item); }
        public void RemoveAt(int index) { T old = objects[index]; objects.RemoveAt(index); Callback?.Invoke(Operation.OP_REMOVEAT, index, old, default); }
        public bool Remove(T item) { int i = IndexOf(item); if (i < 0) return false; RemoveAt(i); return true; }
        public void Clear() { objects.Clear(); Callback?.Invoke(Operation.OP_CLEAR, 0, default, default); }
        public int IndexOf(T item) => objects.IndexOf(item);
        public bool Contains(T item) => objects.Contains(item);
        public void CopyTo(T[] array, int index) => objects.CopyTo(array, index);
        public List<T>.Enumerator GetEnumerator() => objects.GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();
    }

    public class SyncDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        public enum Operation : byte { OP_ADD, OP_CLEAR, OP_REMOVE, OP_SET }
        public Action<Operation, TKey, TValue> Callback;

        readonly Dictionary<TKey, TValue> objects = new Dictionary<TKey, TValue>();

        public int Count => objects.Count;
        /// <summary>
        /// This is always false here as well, so any side can change the dictionary. In Mirror, a
        /// side that may not write the dictionary sees it as read-only.
        /// </summary>
        public bool IsReadOnly => false;
        public ICollection<TKey> Keys => objects.Keys;
        public ICollection<TValue> Values => objects.Values;

        public TValue this[TKey key]
        {
            get => objects[key];
            set
            {
                bool had = objects.ContainsKey(key);
                objects[key] = value;
                Callback?.Invoke(had ? Operation.OP_SET : Operation.OP_ADD, key, value);
            }
        }

        public void Add(TKey key, TValue value) { objects.Add(key, value); Callback?.Invoke(Operation.OP_ADD, key, value); }
        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
        public bool Remove(TKey key)
        {
            if (!objects.TryGetValue(key, out TValue old)) return false;
            objects.Remove(key);
            Callback?.Invoke(Operation.OP_REMOVE, key, old);
            return true;
        }
        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);
        public void Clear() { objects.Clear(); Callback?.Invoke(Operation.OP_CLEAR, default, default); }
        public bool ContainsKey(TKey key) => objects.ContainsKey(key);
        public bool Contains(KeyValuePair<TKey, TValue> item) => objects.TryGetValue(item.Key, out TValue v) && EqualityComparer<TValue>.Default.Equals(v, item.Value);
        public bool TryGetValue(TKey key, out TValue value) => objects.TryGetValue(key, out value);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index) => ((ICollection<KeyValuePair<TKey, TValue>>)objects).CopyTo(array, index);
        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => objects.GetEnumerator();
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();
    }
}
