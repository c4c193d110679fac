/*
 * Extension helpers over sequences: copying into a list or an IIndexable, emptiness tests,
 * bracketed string rendering, and appending one element by set union. The non-generic overloads
 * cast to object and forward to the generic ones. The ToStringExplicit overloads chain down to the
 * four-string version, which does all the formatting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnitRacer.Utils.Collections
{
	public static class IEnumerableExtensions
	{
		public static IIndexable<T> AsIndexable<T>(this IEnumerable<T> instance)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var list = instance.ToList();
			IIndexable<T> indexable = new IndexableList<T>(list);
			return indexable;
		}

		public static IEnumerable<T> Duplicate<T>(this IEnumerable<T> instance)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			ICollection<T> enumeration = new List<T>(instance);
			return enumeration;
		}


		public static bool IsEmpty(this IEnumerable enumeration)
		{
			var result = enumeration.Cast<object>().IsEmpty();
			return result;
		}

		public static bool IsEmpty<T>(this IEnumerable<T> enumeration)
		{
			// Count() walks the whole sequence unless it is a collection with a stored count, so a
			// lazy source is fully enumerated just to test for emptiness.
			return enumeration.Count() == 0;
		}

		public static string ToStringExplicit(this IEnumerable enumeration)
		{
			var result = enumeration.Cast<object>().ToStringExplicit();
			return result;
		}

		public static string ToStringExplicit<T>(this IEnumerable<T> enumeration)
		{
			var result = enumeration.ToStringExplicit(openingString: "[", delimiter: ", ", closingString: "]");
			return result;
		}

		public static string ToStringExplicit<T>(this IEnumerable<T> enumeration, string openingString, string delimiter, string closingString)
		{
			var result = enumeration.ToStringExplicit(openingString, delimiter, delimiter, closingString);
			return result;
		}

		public static string ToStringExplicit<T>(this IEnumerable<T> enumeration, string openingString, string delimiter, string lastDelimiter, string closingString)
		{
			if (enumeration == null)
			{
				throw new NullReferenceException();
			}
			var result = new StringBuilder();

			result.Append(openingString);
			var index = 0;
			// The sequence is enumerated twice, once here and once in the loop, because the count
			// decides which delimiter precedes the last element.
			var enumerationSize = enumeration.Count();
			foreach (var element in enumeration)
			{
				if (index != 0)
				{
					// With ", " and " and ", [a, b, c] gives "a, b and c": index 1 is below 2 and
					// gets the delimiter, index 2 gets lastDelimiter.
					if (index > 0 && index < enumerationSize - 1)
					{
						result.Append(delimiter);
					}
					else
					{
						result.Append(lastDelimiter);
					}
				}
				result.Append(element);

				index++;
			}
			result.Append(closingString);

			return result.ToString();
		}

		public static IEnumerable<T> Union<T>(this IEnumerable<T> instance, T element)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			// Enumerable.Union drops duplicates, so an element already present is not added again.
			var result = instance.Union(new T[] { element });
			return result;
		}
	}
}
