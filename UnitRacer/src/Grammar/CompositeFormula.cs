using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Utils;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Grammar
{
	/// <summary>
	///   Represents a composite formula composed of multiple <see cref="IFormula" /> using specific <see cref="Operator" />
	///   in this implementation of CSPL logical system
	/// </summary>
	public class CompositeFormula : IFormula
	{
		private IEnumerable<IFormula> _children;

		public IEnumerable<IFormula> Children
		{
			get { return _children; }
			set
			{
				if (value == null)
				{ throw new ArgumentNullException("value"); }
				// A composite must have at least one child, which Aggregate in Value relies on.
				if (value.IsEmpty())
				{ throw new ArgumentException("Child formulas cannot be empty.", "value"); }

				if (value.Any(f => f == null))
				{ throw new ArgumentException("Collection of child formulas cannot contain a null element.", "value"); }

				// A copy is stored, so later changes to the caller's sequence do not alter the
				// formula.
				_children = value.Duplicate();
			}
		}

		public FormulaCompositionOperator Operator { get; set; }

		public CompositeFormula(FormulaCompositionOperator compositionOperator, IEnumerable<IFormula> children)
		{
			// Children is set through the property so the empty and null-element checks also run
			// in the constructor.
			Children = children;
			Operator = compositionOperator;
		}

		/// <summary>Determines the aggregating function based on this formula's operator.</summary>
		/// <returns>
		///   A <see langword="Func" /> object that can be used to aggregate truth value
		///   of multiple collected <see cref="IFormula" /> instances.
		/// </returns>
		/// <exception cref="UnexpectedEnumValueException">Thrown when an unknown <see cref="Operator" />.</exception>
		private Func<TriBool, TriBool, TriBool> GetAggregator()
		{
			// Only And and Or are supported; any other value throws when Value is read, not at
			// construction.
			switch (Operator)
			{
				case FormulaCompositionOperator.And:
					return (aggregation, value) => aggregation & value;
				case FormulaCompositionOperator.Or:
					return (aggregation, value) => aggregation | value;
				default:
					throw new UnexpectedEnumValueException(Operator);
			}
		}

		public override string ToString()
		{
			string delimiter = string.Format(" {0} ", Operator.GetStringValue());
			string result = Children.ToStringExplicit("(", delimiter, ")");
			return result;
		}

		#region IFormula Members

		/// <summary>Enumerates all of the formulas in a pre-order manner.</summary>
		public IEnumerable<IFormula> PreOrder
		{
			get
			{
				var result = new FormulaPreOrderUnfolder(this, Children);
				return result;
			}
		}

		/// <summary>Enumerates all of the formulas in a post-order manner.</summary>
		public IEnumerable<IFormula> PostOrder
		{
			get
			{
				var result = new FormulaPostOrderUnfolder(this, Children);
				return result;
			}
		}

		/// <summary>Gets the value if the underlying formula has been proven with the grven degree of confidence.</summary>
		/// <value>The value of the underlying formula.</value>
		public TriBool Value
		{
			get
			{
				Func<TriBool, TriBool, TriBool> aggregate = GetAggregator();
				// Folds children left to right; with one child its value is returned unchanged.
				TriBool result = Children.Select(c => c.Value).Aggregate(aggregate);
				return result;
			}
		}

		#endregion
	}
}
