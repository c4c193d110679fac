/*
 * Models an atomic comparison between two terms under a relation operator. It is a leaf of the
 * formula tree, so its pre-order and post-order sequences contain only itself. Its truth value
 * starts Indeterminate and changes only when Value is assigned, which rejects null.
 */
using System;
using System.Collections.Generic;
using UnitRacer.Utils;

namespace UnitRacer.Grammar
{
	/// <summary>Represent an atomic hypotesis in this specific instance of CSPL logical system.</summary>
	public class Hypothesis : IAtom
	{
		private ITerm _left;
		private ITerm _right;
		private TriBool _value;

		public ITerm Left
		{
			get { return _left; }
			set
			{
				if (value == null)
				{ throw new ArgumentNullException("value"); }
				_left = value;
			}
		}

		public ITerm Right
		{
			get { return _right; }
			set
			{
				if (value == null)
				{ throw new ArgumentNullException("value"); }
				_right = value;
			}
		}

		public RelationOperator Operator { get; set; }

		/// <summary>Initializes an instance of Hypotesis.</summary>
		public Hypothesis(RelationOperator @operator, ITerm left, ITerm right)
		{
			if (left == null)
			{ throw new ArgumentNullException("left"); }
			if (right == null)
			{ throw new ArgumentNullException("right"); }
			// A hypothesis comparing two constants is rejected at construction; at least one side
			// must be something other than a ConstantTerm.
			if (left is ConstantTerm && right is ConstantTerm)
			{ throw new System.ArgumentException("CSPL formula operator cannot compare two constants. At leat one functor term is expected."); }
			_left = left;
			_right = right;
			Operator = @operator;
			_value = TriBool.Indeterminate;
		}

		public override string ToString()
		{
			string operatorName = Operator.GetStringValue();
			string result = string.Format("{0} {1} {2}", _left, operatorName, _right);
			return result;
		}

		#region IFormula Members

		public IEnumerable<IFormula> PreOrder
		{ get { return new IFormula[] {this}; } }

		public IEnumerable<IFormula> PostOrder
		{ get { return new IFormula[] {this}; } }

		public TriBool Value
		{ get { return _value; } 
			set {
				// Casting null to TriBool sends this through the custom == operator, which treats
				// two nulls as equal via ReferenceEquals, so a null assignment is caught here.
				if (value == (TriBool)null)
				{ throw new ArgumentNullException("value"); }
				_value = value;
			}
		}

		#endregion
	}
}
