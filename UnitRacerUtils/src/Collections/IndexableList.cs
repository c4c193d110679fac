/*
 * Exposes an IList through IIndexable by forwarding the indexer, Count and both enumerators to the
 * wrapped list, which is held by reference, so index errors and enumeration behavior are those of
 * the source list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnitRacer.Utils.Collections {
	public class IndexableList<T> : IIndexable<T> {
		private readonly IList<T> _source;

		public IndexableList(IList<T> source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			_source = source;
		}

		public T this[int index] {
			get { return _source[index]; }
		}

		public int Count {
			get { return _source.Count; }
		}

		public IEnumerator<T> GetEnumerator() {
			IEnumerator<T> e = _source.GetEnumerator();
			return e;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			IEnumerator e = ((IEnumerable) _source).GetEnumerator();
			return e;
		}
	}
}
