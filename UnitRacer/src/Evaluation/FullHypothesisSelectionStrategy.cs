/*
 * Selects the Hypothesis nodes of a formula tree, in the order the formula's PreOrder sequence
 * yields them. ApplyOn checks the formula and wraps it in a lazy Enumerable. Each GetEnumerator
 * call builds a fresh Enumerator over a new PreOrder enumeration, so no traversal happens until a
 * caller iterates, and separate iterations never share a position. The Enumerator passes through
 * hypotheses and silently drops every other node, such as composite formulas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnitRacer.Grammar;

namespace UnitRacer.Evaluation
{
	/// <summary>
	///   Represents an implementation of <see cref="IHypothesisSelectionStrategy" /> interface that simply passes through
	///   all <see cref="Hypothesis" /> instances reachable from the given formula in tree pre-order.
	/// </summary>
	public class FullHypothesisSelectionStrategy : IHypothesisSelectionStrategy
	{
		class Enumerable : IEnumerable<Hypothesis>
		{
			private readonly IFormula _formula;

			public Enumerable(IFormula formula)
			{
				if (formula == null) { throw new ArgumentNullException("formula"); }
				_formula = formula;
			}

			#region IEnumerable<Hypothesis> Members

			public IEnumerator<Hypothesis> GetEnumerator()
			{ return new Enumerator(_formula); }

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator()
			{
				IEnumerator<Hypothesis> enumerator = GetEnumerator();
				return enumerator;
			}

			#endregion
		}

		class Enumerator : IEnumerator<Hypothesis>
		{
			private readonly IEnumerator<IFormula> _formulaEnumerator;

			public Enumerator(IFormula formula)
			{
				if (formula == null) { throw new ArgumentNullException("formula"); }
				_formulaEnumerator = formula.PreOrder.GetEnumerator();
			}

			#region IEnumerator<Hypothesis> Members

			/// <summary>
			/// Valid only after MoveNext has returned true; the cast cannot fail then, because
			/// MoveNext stops only on Hypothesis nodes.
			/// </summary>
			public Hypothesis Current
			{ get { return (Hypothesis)_formulaEnumerator.Current; } }

			public void Dispose()
			{ _formulaEnumerator.Dispose(); }

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get
				{
					Hypothesis current = Current;
					return current;
				}
			}

			/// <summary>
			/// Keeps advancing the pre-order enumerator past non-Hypothesis nodes, so a composite
			/// node contributes nothing itself; returns false once the tree is exhausted.
			/// </summary>
			public bool MoveNext()
			{
				while (_formulaEnumerator.MoveNext())
				{ if (_formulaEnumerator.Current is Hypothesis) { return true; } }

				return false;
			}

			public void Reset()
			{ _formulaEnumerator.Reset(); }

			#endregion
		}

		#region IHypothesisSelectionStrategy Members

		public IEnumerable<Hypothesis> ApplyOn(IFormula formula)
		{
			if (formula == null) { throw new ArgumentNullException("formula"); }
			// The null check runs eagerly here, while walking the tree is deferred until the
			// result is enumerated.
			var result = new Enumerable(formula);
			return result;
		}

		#endregion
	}
}
