using System.Collections;
using System.Collections.Generic;

namespace UnitRacer.Generators
{
	/// <summary>
	/// Represents a generator that uses other generators for generating a sequence of values.
	/// </summary>
	public class CompositeGenerator : IArgumentGenerator, IList<System.Func<object>>
	{
		/// <summary>
		/// All list members delegate to this list, so positions set through the indexer, Insert or
		/// RemoveAt directly decide which slot of the Next result each generator fills.
		/// </summary>
		private readonly IList<System.Func<object>> _list;

		/// <summary>
		/// Initializes a new instance of the composite generator.
		/// </summary>
		public CompositeGenerator()
		{
			_list = new List<System.Func<object>>();
		}

		/// <summary>
		/// Generates the next value in the generators sequence.
		/// </summary>
		/// <remarks>
		/// Returns an array containing pseudorandom generated values.
		/// To be more specific, each element of the returned array
		/// containes the value that was generated be the generator at
		/// the same index in this collection of generators.
		/// </remarks>
		public object[] Next()
		{
			// Each call invokes every generator once, in list order, so element i of the result
			// always comes from the generator at index i; an empty list yields an empty array.
			var result = new object[Count];

			for (int i = 0; i < Count; i++)
			{
				var generator = this[i];
				// A generator that throws aborts the whole call; no partial array is returned.
				var generated = generator();
				result[i] = generated;
			}

			return result;
		}

		#region List<Func<object>> implementation

		public void Add(System.Func<object> item)
		{
			_list.Add(item);
		}

		public void Clear()
		{
			_list.Clear();
		}

		public bool Contains(System.Func<object> item)
		{
			var contains = _list.Contains(item);
			return contains;
		}

		public void CopyTo(System.Func<object>[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get
			{
				var count = _list.Count;
				return count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				var isReadOnly = _list.IsReadOnly;
				return isReadOnly;
			}
		}

		public bool Remove(System.Func<object> item)
		{
			bool removed = _list.Remove(item);
			return removed;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerator enumerator = ((IEnumerable)_list).GetEnumerator();
			return enumerator;
		}

		public IEnumerator<System.Func<object>> GetEnumerator()
		{
			IEnumerator<System.Func<object>> enumerator = _list.GetEnumerator();
			return enumerator;
		}

		public System.Func<object> this[int index]
		{
			get
			{
				var item = _list[index];
				return item;
			}
			set { _list[index] = value; }
		}

		public int IndexOf(System.Func<object> item)
		{
			var indexOf = _list.IndexOf(item);
			return indexOf;
		}

		public void Insert(int index, System.Func<object> item)
		{
			_list.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		#endregion
	}
}
