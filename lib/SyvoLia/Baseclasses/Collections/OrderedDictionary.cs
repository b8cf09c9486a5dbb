/*
 * A dictionary that keeps its entries in the order they were added or inserted, so that they can
 * be reached by key and by position. Keys are held in a list beside a dictionary; removing an
 * entry or inserting one shifts the positions of those after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace SyvoLia.Baseclasses.Collections
{
    /// <summary>
    /// Represents a dictionary whose items can be accessed directly via an index or a key.
    /// </summary>
    [Serializable]
    public class OrderedDictionary<TKey, TValue> : IOrderedDictionary<TKey, TValue>
    {
        /// <summary>
        /// Holds the values, while the keys list below holds the order; every add, insert and
        /// remove updates both so they always hold the same keys.
        /// </summary>
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
        private readonly List<TKey> keys = new List<TKey>();

        public int Count
        {
            get { return keys.Count; }
        }

        /// <summary>
        /// Positional access reads and replaces the value of the key at that position; the key and
        /// its position stay the same, and a bad index throws from the list.
        /// </summary>
        public TValue this[int index]
        {
            get { return dictionary[keys[index]]; }
            set { dictionary[keys[index]] = value; }
        }

        public TValue this[TKey key]
        {
            get { return dictionary[key]; }
            // An existing key keeps its position and only gets a new value; a new key goes to the
            // end, so after setting "a", "b", then "a" again, the order stays a, b.
            set
            {
                if (!dictionary.ContainsKey(key))
                    keys.Add(key);
                dictionary[key] = value;
            }
        }

        /// <summary>
        /// A read-only wrapper over the live key list, so it shows later changes.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get { return keys.AsReadOnly(); }
        }

        public ICollection<TValue> Values
        {
            // Unlike Keys, this is a snapshot built in key order when read.
            get { return keys.ConvertAll(key => dictionary[key]).AsReadOnly(); }
        }

        /// <summary>
        /// The dictionary is added to first, so a duplicate key throws before the key list changes;
        /// the result is the new position, e.g. 2 when two entries were already there.
        /// </summary>
        public int Add(TKey key, TValue value)
        {
            dictionary.Add(key, value);
            keys.Add(key);
            return keys.Count - 1;
        }

        /// <summary>
        /// Entries at index and after move up one position.
        /// </summary>
        public void Insert(int index, TKey key, TValue value)
        {
            dictionary.Add(key, value);
            keys.Insert(index, key);
        }

        public bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        public bool Remove(TKey key)
        {
            // The key list is only searched once the dictionary confirms the key exists; later
            // entries then move down one position.
            if (!dictionary.Remove(key))
                return false;
            keys.Remove(key);
            return true;
        }

        public void RemoveAt(int index)
        {
            // The key is read from the list before the list entry is removed, because the
            // dictionary is keyed by it.
            dictionary.Remove(keys[index]);
            keys.RemoveAt(index);
        }

        public virtual void Clear()
        {
            dictionary.Clear();
            keys.Clear();
        }

        /// <summary>
        /// The values in their order.
        /// </summary>
        public List<TValue> GetAsList()
        {
            // A new list on every call, in key order.
            return keys.ConvertAll(key => dictionary[key]);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Yields pairs in key order; changing the dictionary during the loop makes the key
            // list's enumerator throw.
            foreach (TKey key in keys)
                yield return new KeyValuePair<TKey, TValue>(key, dictionary[key]);
        }

        #region Explicit members of the non-generic and collection interfaces

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            Add(key, value);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // Both key and value must match, with the default comparers.
            return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            foreach (KeyValuePair<TKey, TValue> pair in this)
                array[arrayIndex++] = pair;
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when key and value both match, then drops the key.
            return ((ICollection<KeyValuePair<TKey, TValue>>)this).Contains(item) && Remove(item.Key);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get { return false; }
        }

        object IOrderedDictionary.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (TValue)value; }
        }

        void IOrderedDictionary.Insert(int index, object key, object value)
        {
            Insert(index, (TKey)key, (TValue)value);
        }

        IDictionaryEnumerator IOrderedDictionary.GetEnumerator()
        {
            // Routes to the non-generic enumerator below so both give the same order.
            return ((IDictionary)this).GetEnumerator();
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            // The entries are copied into the framework's non-generic OrderedDictionary so its
            // enumerator yields them in this order; the enumerator walks that copy, not this
            // object.
            OrderedDictionary ordered = new OrderedDictionary();
            foreach (TKey key in keys)
                ordered.Add(key, dictionary[key]);
            return ordered.GetEnumerator();
        }

        object IDictionary.this[object key]
        {
            // A missing key gives null instead of throwing, as non-generic dictionaries do; a key
            // of the wrong type still throws on the cast.
            get { return dictionary.TryGetValue((TKey)key, out TValue value) ? (object)value : null; }
            set { this[(TKey)key] = (TValue)value; }
        }

        ICollection IDictionary.Keys
        {
            get { return keys.ToArray(); }
        }

        ICollection IDictionary.Values
        {
            get { return GetAsList().ToArray(); }
        }

        bool IDictionary.IsFixedSize
        {
            get { return false; }
        }

        bool IDictionary.IsReadOnly
        {
            get { return false; }
        }

        void IDictionary.Add(object key, object value)
        {
            Add((TKey)key, (TValue)value);
        }

        bool IDictionary.Contains(object key)
        {
            // A key of another type counts as absent instead of throwing.
            return key is TKey && ContainsKey((TKey)key);
        }

        void IDictionary.Remove(object key)
        {
            // A key of another type is ignored.
            if (key is TKey)
                Remove((TKey)key);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Non-generic copies store DictionaryEntry items, in key order.
            foreach (KeyValuePair<TKey, TValue> pair in this)
                array.SetValue(new DictionaryEntry(pair.Key, pair.Value), index++);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // Locking on this object is the only synchronisation offered.
            get { return this; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
