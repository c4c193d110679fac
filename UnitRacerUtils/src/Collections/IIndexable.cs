using System.Collections.Generic;

namespace UnitRacer.Utils.Collections
{
	/// <summary>
	/// Represents a list that can be accessed with an index.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IIndexable<out T> : IEnumerable<T>
	{
		/// <summary>
		/// Provides access to an element in an indexable.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		T this[int index] { get; }

		/// <summary>
		/// Gets the number of elements in this indexable.
		/// </summary>
		int Count { get; }
	}	
}
