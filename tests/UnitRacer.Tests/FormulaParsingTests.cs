/*
 * Checks how Experiment.BuildFormula turns a lambda over method aliases into a formula tree. &&
 * and || become CompositeFormula nodes, ! and != become NegatedFormula around a Hypothesis, and
 * Nanos values and integer literals become ConstantTerm. Comparisons between two constants fold
 * into ConstantAtom. An alias with no registered method, or a comparison without a characteristic,
 * throws FormulaParsingException.
 */
using System.Linq;
using UnitRacer.Experiments.Programmatic;
using UnitRacer.Experiments.Programmatic.Parsing;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Functors;
using Xunit;

namespace UnitRacer.Tests
{
	public class FormulaParsingTests
	{
		[Fact]
		public void AndOrNotAndNanosBecomeTheirFormulas()
		{
			// && binds tighter than ||, so the root is the Or with the And as its first child; !=
			// is built as the negation of an Equal hypothesis.
			var experiment = new Experiment((fast, slow, mean) => mean(fast) < mean(slow) && !(mean(fast) >= Nanos.FromMillis(5)) || mean(slow) != 7);
			Workload.RegisterFastAndSlow(experiment);

			var or = Assert.IsType<CompositeFormula>(experiment.BuildFormula());
			Assert.Equal(FormulaCompositionOperator.Or, or.Operator);
			var and = Assert.IsType<CompositeFormula>(or.Children.First());
			Assert.Equal(FormulaCompositionOperator.And, and.Operator);
			Assert.Equal(RelationOperator.Less, Assert.IsType<Hypothesis>(and.Children.First()).Operator);
			var atLeast = Assert.IsType<Hypothesis>(Assert.IsType<NegatedFormula>(and.Children.Last()).Child);
			Assert.Equal(RelationOperator.GreaterOrEqual, atLeast.Operator);
			Assert.Equal(Nanos.FromMillis(5), Assert.IsType<ConstantTerm>(atLeast.Right).Value);
			var equal = Assert.IsType<Hypothesis>(Assert.IsType<NegatedFormula>(or.Children.Last()).Child);
			Assert.Equal(RelationOperator.Equal, equal.Operator);
			// The integer literal 7 becomes an unsigned long constant.
			Assert.Equal(7UL, Assert.IsType<ConstantTerm>(equal.Right).Value);
		}

		[Fact]
		public void ComparisonsOfConstantsAreFolded()
		{
			// 1 ms = 1,000,000 ns differs from 2 µs = 2,000 ns, so the first comparison folds to
			// True. 1 s = 1,000,000,000 ns is not less than 999 ms = 999,000,000 ns, so the second
			// folds to False.
			var experiment = new Experiment((fast, mean) => Nanos.FromMillis(1) != Nanos.FromMicros(2) && Nanos.FromSeconds(1) < Nanos.FromMillis(999));

			var and = Assert.IsType<CompositeFormula>(experiment.BuildFormula());
			Assert.Equal(new[] { TriBool.True, TriBool.False }, and.Children.Select(c => Assert.IsType<ConstantAtom>(c).Value));
		}

		[Fact]
		public void AliasesMayHoldUnderscores()
		{
			var experiment = new Experiment((fast_one, mean) => mean(fast_one) < 5);
			experiment.Methods["fast_one"] = new MethodOperand(FunctorFactory.Create(() => Workload.Fast()));

			Assert.IsType<Hypothesis>(experiment.BuildFormula());
		}

		[Fact]
		public void AliasWithoutMethodIsRefused()
		{
			var experiment = new Experiment((fast, slow, mean) => mean(fast) < mean(slow));
			experiment.Methods["fast"] = new MethodOperand(FunctorFactory.Create(() => Workload.Fast()));

			var error = Assert.Throws<FormulaParsingException>(() => experiment.BuildFormula());
			// The message names the alias that has no method, quoted.
			Assert.Contains("'slow'", error.Message);
		}

		[Fact]
		public void ComparisonWithoutCharacteristicIsRefused()
		{
			// A bare alias compared with a number has no characteristic such as mean, so parsing
			// refuses it.
			var experiment = new Experiment((fast, mean) => fast < 5);
			experiment.Methods["fast"] = new MethodOperand(FunctorFactory.Create(() => Workload.Fast()));

			Assert.Throws<FormulaParsingException>(() => experiment.BuildFormula());
		}
	}
}
