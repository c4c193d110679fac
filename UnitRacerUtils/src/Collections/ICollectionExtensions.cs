/*
 * Adds or removes every element of a sequence on an ICollection, one call per element, in sequence
 * order.
 */
using System;
using System.Collections.Generic;

namespace UnitRacer.Utils.Collections {
	public static class ICollectionExtensions {
		public static void AddRange<TElement>(this ICollection<TElement> collection, IEnumerable<TElement> range) {
			if (collection == null) {
				throw new NullReferenceException();
			}

			foreach (var e in range) {
				collection.Add(e);
			}
		}

		public static bool RemoveRange<TElement>(this ICollection<TElement> collection, IEnumerable<TElement> range) {
			if (collection == null) {
				throw new NullReferenceException();
			}

			if (range == null) {
				throw new ArgumentNullException("range");
			}

			bool result = true;
			foreach (var e in range) {
				// &= never short-circuits, so later elements are still removed; one failed Remove
				// makes the result false, e.g. removing [1, 9] from {1, 2} removes 1 and returns
				// false.
				result &= collection.Remove(e);
			}

			return result;
		}
	}
}
