using System;
using UnitRacer.Grammar;

namespace UnitRacer.Tests.Shared
{
	/// <summary>Provides helper methods for classification of <see cref="Hypothesis" /> instances.</summary>
	internal static class TestHelper
	{
		/// <summary>Returns value indicating whether or not the given hypothesis compares one functor term with one constant term.</summary>
		/// <param name="hypothesis">The hypothesis to classify.</param>
		/// <exception cref="ArgumentNullException">hypothesis</exception>
		public static bool IsOneSample(Hypothesis hypothesis)
		{
			if (hypothesis == null) { throw new ArgumentNullException("hypothesis"); }
			// Exactly one side must be a functor term; two functors or none fail here.
			if (!((hypothesis.Left is FunctorTerm) ^ (hypothesis.Right is FunctorTerm)))
			{ return false; }
			// Exactly one side must be a constant, so functor versus constant is the only accepted
			// shape.
			if (!((hypothesis.Left is ConstantTerm) ^ (hypothesis.Right is ConstantTerm)))
			{ return false; }
			return true;
		}

		/// <summary>Returns value indicating whether or not the given hypothesis uses a one-tailed relation operator.</summary>
		/// <param name="hypothesis">The hypothesis to classify.</param>
		/// <exception cref="ArgumentNullException">hypothesis</exception>
		public static bool IsOneTailed(Hypothesis hypothesis)
		{
			if (hypothesis == null) { throw new ArgumentNullException("hypothesis"); }
			switch (hypothesis.Operator)
			{
				case RelationOperator.Less:
				case RelationOperator.LessOrEqual:
				case RelationOperator.GreaterOrEqual:
				case RelationOperator.Greater:
					return true;
				// Equal is two-tailed; unknown operator values fall through to the same answer.
				case RelationOperator.Equal:
				default:
					return false;
			}
		}
	}
}
