/*
 * Implements three-valued logic over True, False and Indeterminate. The & and | operators follow
 * Kleene's rules: False decides a conjunction, True decides a disjunction, and any other mix
 * involving Indeterminate stays Indeterminate. Each instance wraps a private enum value, and
 * instances are compared by that value rather than by reference.
 */
using System;

namespace UnitRacer.Grammar
{
	/// <summary>Represents the tri-state logical system.</summary>
	public sealed class TriBool
	/*	"http://en.wikipedia.org/wiki/Three-valued_logic" */
	{
		#region Operators

		public static implicit operator TriBool(Boolean value)
		{ return (value ? TriBool.True : TriBool.False); }

		/// <summary>
		/// Defining true and false lets a TriBool drive if, while and the short-circuit &amp;&amp;
		/// and ||. Indeterminate counts as neither, so if (Indeterminate) takes the else branch.
		/// </summary>
		public static bool operator false(TriBool value)
		{ return (value == TriBool.False); }

		public static bool operator true(TriBool value)
		{ return (value == TriBool.True); }


		public static TriBool operator !(TriBool value)
		{
			if (value == TriBool.True) { return TriBool.False; }
			if (value == TriBool.False) { return TriBool.True; }
			return TriBool.Indeterminate;
		}

		public static TriBool operator ~(TriBool value)
		{
			if (value == TriBool.True) { return TriBool.False; }
			if (value == TriBool.False) { return TriBool.True; }
			return TriBool.Indeterminate;
		}


		/// <summary>
		/// Example: True &amp; Indeterminate gives Indeterminate, while False &amp; Indeterminate
		/// gives False, because a single False decides the conjunction.
		/// </summary>
		public static TriBool operator &(TriBool value1, TriBool value2)
		{
			if (value1 == TriBool.True && value2 == TriBool.True) { return TriBool.True; }
			if (value1 == TriBool.False || value2 == TriBool.False) { return TriBool.False; }
			return TriBool.Indeterminate;
		}

		public static TriBool operator |(TriBool value1, TriBool value2)
		{
			if (value1 == TriBool.True || value2 == TriBool.True) { return TriBool.True; }
			if (value1 == TriBool.False && value2 == TriBool.False) { return TriBool.False; }
			return TriBool.Indeterminate;
		}


		/// <summary>
		/// Equality must go through this operator or Equals: each read of True, False or
		/// Indeterminate builds a new instance, so two reads of TriBool.True are different
		/// references.
		/// </summary>
		public static bool operator ==(TriBool value1, TriBool value2)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(value1, value2)) { return true; }

			// If one is null, but not both, return false.
			if (((object)value1 == null) || ((object)value2 == null)) { return false; }

			// Return true if the fields match
			return value1.Equals(value2);
		}

		public static bool operator !=(TriBool value1, TriBool value2)
		{ return !(value1 == value2); }

		#endregion

		private enum TriBoolValue
		{
			False,
			Indeterminate,
			True
		}

		private readonly TriBoolValue _value;

		private TriBool(TriBoolValue value)
		{ _value = value; }

		public static TriBool False { get { return new TriBool(TriBoolValue.False); } }

		public static TriBool Indeterminate { get { return new TriBool(TriBoolValue.Indeterminate); } }

		public static TriBool True { get { return new TriBool(TriBoolValue.True); } }

		#region System.Object overrides

		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (obj.GetType() != GetType()) { return false; }
			TriBool right = (TriBool)obj;
			return _value.Equals(right._value);
		}

		public override int GetHashCode()
		{ return _value.GetHashCode(); }

		/// <summary>
		/// Returns the enum member name, such as Indeterminate.
		/// </summary>
		public override string ToString()
		{ return _value.ToString(); }

		#endregion
	}
}
