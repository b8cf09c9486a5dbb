/*
 * Generic ordered dictionary contract that joins the non-generic IOrderedDictionary with
 * IDictionary<TKey,TValue>, so entries can be reached both by key and by position. Its int indexer
 * hides the inherited object-typed one and returns TValue, Add returns the position of the new
 * entry, and Insert places a key and value at a given position.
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
	/// <remarks>
	///  <p>Along with <see cref="System.Collections.Specialized.IOrderedDictionary"/>, this interface provides indexed access to a dictionary.</p>
	/// </remarks>
	public interface IOrderedDictionary<TKey, TValue> : IOrderedDictionary, IDictionary<TKey, TValue>
	{
		/// <summary>
		/// Gets or sets the item with the specified index.
		/// </summary>
		/// <param name="index">Index.</param>
		new TValue this[int index]
		{
			// An implementer must supply the hidden object indexer and the void Add explicitly;
			// when TKey is int, calls to the int and key indexers become ambiguous.
			get;
			set;
		}
		
		/// <summary>
		/// Adds the specified key and value to the dictionary.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <returns>Index of the new element in the dictionary.</returns>
		int Add(TKey key, TValue value);
		
		/// <summary>
		/// Inserts the element with the given key and value at the specified index
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="key">Key</param>
		/// <param name="value">Value.</param>
		void Insert(int index, TKey key, TValue value);
	}
}
