/*
 * Wraps a list in an IndexableList view without copying it, so later changes to the list show
 * through.
 */
using System;
using System.Collections.Generic;

namespace UnitRacer.Utils.Collections {
	public static class IListExtensions {
		public static IIndexable<T> AsIndexable<T>(this IList<T> instance) {
			if (instance == null) {
				throw new NullReferenceException();
			}

			IIndexable<T> result = new IndexableList<T>(instance);
			return result;
		}
	}
}
