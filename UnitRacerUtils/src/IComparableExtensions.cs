/*
 * Named comparison predicates built on CompareTo. Each method checks the receiver for null, calls
 * CompareTo on it with the other value, and tests the sign of the result against zero. Every
 * predicate has a non-generic IComparable overload and a generic IComparable<T> overload, so
 * callers can write readable conditions such as a.IsLessThan(b) for either kind of comparable
 * type.
 */
using System;

namespace UnitRacer.Utils
{
	public static class IComparableExtensions
	{
		public static bool IsEqualTo(this IComparable instance, IComparable other)
		{
			// A null receiver throws NullReferenceException, as an instance call would; a null
			// other is passed straight to CompareTo, which decides what it means.
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			// Equality here means only that CompareTo returns zero, not that Equals returns true.
			var result = instance.CompareTo(other) == 0;
			return result;
		}

		public static bool IsEqualTo<T>(this IComparable<T> instance, T other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) == 0;
			return result;
		}

		public static bool IsGreaterThan(this IComparable instance, IComparable other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			// Only the sign of CompareTo is used, never its magnitude, since implementations may
			// return any positive or negative number.
			var result = instance.CompareTo(other) > 0;
			return result;
		}

		public static bool IsGreaterThan<T>(this IComparable<T> instance, T other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) > 0;
			return result;
		}

		public static bool IsGreaterThanOrEqualTo(this IComparable instance, IComparable other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) >= 0;
			return result;
		}

		public static bool IsGreaterThanOrEqualTo<T>(this IComparable<T> instance, T other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) >= 0;
			return result;
		}

		public static bool IsLessThan(this IComparable instance, IComparable other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) < 0;
			return result;
		}

		public static bool IsLessThan<T>(this IComparable<T> instance, T other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) < 0;
			return result;
		}

		public static bool IsLessThanOrEqualTo(this IComparable instance, IComparable other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) <= 0;
			return result;
		}

		public static bool IsLessThanOrEqualTo<T>(this IComparable<T> instance, T other)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			var result = instance.CompareTo(other) <= 0;
			return result;
		}
	}
}
