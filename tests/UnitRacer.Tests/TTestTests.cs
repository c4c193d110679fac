/*
 * Checks the p-values and decisions of the one-sample and Welch's t-tests against values computed
 * here with MathNet's StudentT distribution. Term builds a mean term whose sampler runs a no-op
 * method, but whose strategy ends in FixedSamples, so every decision works on twenty known values.
 * Decide subscribes to HypothesisDecided to capture the p-value, then asks for the decision. The
 * cases cover one-tailed claims written either way round, the opposite claim, and two-tailed
 * equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Distributions;
using UnitRacer.Characteristics;
using UnitRacer.Generators;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Filters;
using UnitRacer.Sampling.Functors;
using UnitRacer.Sampling.Measuring;
using UnitRacer.Sampling.Strategies;
using Xunit;

namespace UnitRacer.Tests
{
	/// <summary>
	/// Lets a test decide hypotheses on fixed samples: as a filter of the sampling strategy it
	/// replaces the measured values with the given ones.
	/// </summary>
	internal class FixedSamples : ISampleFilter
	{
		private readonly ulong[] _values;

		public FixedSamples(ulong[] values)
		{
			// Stored as given, not copied; Process hands back this same array every time.
			_values = values;
		}

		public IEnumerable<ulong> Process(IEnumerable<ulong> data)
		{
			// The measured data is ignored entirely, so both the count and the values come from
			// the array.
			return _values;
		}
	}

	public class TTestTests
	{

		/// <summary>Twenty values alternating low and high: mean (low + high) / 2.</summary>
		internal static FunctorTerm Term(ulong low, ulong high)
		{
			var strategy = new ExplicitSamplingStrategy(0, 20);
			// Indices 0 to 19 alternate, giving ten lows and ten highs. For example, 90 and 110
			// give mean 100 and sample variance 20 × 10² / 19 = 2000 / 19.
			strategy.Filters.Add(new FixedSamples(Enumerable.Range(0, 20).Select(i => i % 2 == 0 ? low : high).ToArray()));
			var sampler = new StandardPerformanceSampler(FunctorFactory.Create(() => Workload.Fast()), NoArgumentGenerator.Instance, strategy);
			// The identity transformation passes the fixed values through unchanged before the
			// mean is taken.
			return new FunctorTerm(typeof(Mean), new StandardSampleSource(sampler, Transformation.Create(x => x)));
		}

		private static double Decide(ITest test, Hypothesis hypothesis, bool expectedNotRejected)
		{
			double pValue = double.NaN;
			// The handler is attached before NotRejects so it captures this decision's p-value;
			// pValue stays NaN if no event arrives.
			test.HypothesisDecided += (sender, args) => pValue = args.PValue;
			// The test must first accept the shape of this hypothesis before it is asked to
			// decide.
			Assert.True(test.CanDecide(hypothesis));
			Assert.Equal(expectedNotRejected, test.NotRejects(hypothesis));
			return pValue;
		}

		// Values 90 and 110: mean 100, standard error sqrt(2000 / 19 / 20).
		private static readonly double OneSampleError = Math.Sqrt(2000.0 / 19 / 20);

		[Fact]
		public void OneSampleOneTailedKeepsTheClaimedSideWhicheverSideTheConstantIsOn()
		{
			double p = Decide(new OneSampleTTest(), new Hypothesis(RelationOperator.Less, Term(90, 110), new ConstantTerm(105)), true);
			// The claim is mean < 105. With t = 5 / 2.294 ≈ 2.18 and 19 degrees of freedom, p ≈
			// 0.98, well above 0.05, so the claim is not rejected.
			Assert.Equal(StudentT.CDF(0, 1, 19, 5 / OneSampleError), p, 6);

			// Putting the constant on the left with > must give the same p-value.
			double swapped = Decide(new OneSampleTTest(), new Hypothesis(RelationOperator.Greater, new ConstantTerm(105), Term(90, 110)), true);
			Assert.Equal(p, swapped, 6);

			// Claiming the opposite side gives the complement, about 0.02, which is below 0.05, so
			// the claim is rejected.
			double wrongSide = Decide(new OneSampleTTest(), new Hypothesis(RelationOperator.Greater, Term(90, 110), new ConstantTerm(105)), false);
			Assert.Equal(1 - p, wrongSide, 6);
		}

		[Fact]
		public void OneSampleTwoTailedRejectsADistantMean()
		{
			double p = Decide(new OneSampleTTest(), new Hypothesis(RelationOperator.Equal, Term(90, 110), new ConstantTerm(110)), false);
			// The mean 100 lies 10 below 110, so t ≈ −10 / 2.294 ≈ −4.36, and the two-tailed p
			// doubles the lower tail.
			Assert.Equal(2 * StudentT.CDF(0, 1, 19, -10 / OneSampleError), p, 6);

			// A constant equal to the sample mean gives t = 0 and p = 2 × 0.5 = 1.
			Assert.Equal(1.0, Decide(new OneSampleTTest(), new Hypothesis(RelationOperator.Equal, Term(90, 110), new ConstantTerm(100)), true), 6);
		}

		// Left 90 and 110, right 100 and 140: means 100 and 120, and Welch's t and degrees of freedom.
		private static readonly double LeftError = 2000.0 / 19 / 20, RightError = 8000.0 / 19 / 20;
		/// <summary>
		/// The means differ by 120 − 100 = 20, divided by the combined standard error. LeftError
		/// and RightError are squared standard errors, each sample variance divided by its size of
		/// 20; for 100 and 140 the variance is 20 × 20² / 19 = 8000 / 19.
		/// </summary>
		private static readonly double WelchT = 20 / Math.Sqrt(LeftError + RightError);
		/// <summary>
		/// Welch–Satterthwaite degrees of freedom, with 19 = n − 1 for both samples; the values
		/// here give about 27.9.
		/// </summary>
		private static readonly double WelchDegrees = Math.Pow(LeftError + RightError, 2) / ((LeftError * LeftError + RightError * RightError) / 19);

		[Fact]
		public void WelchOneTailedKeepsTheClaimedSideWhicheverWayItIsWritten()
		{
			double p = Decide(new WelchsTTest(), new Hypothesis(RelationOperator.Less, Term(90, 110), Term(100, 140)), true);
			// t ≈ 3.9 makes p close to 1, since the left mean lies well below the right, so the
			// claim is not rejected.
			Assert.Equal(StudentT.CDF(0, 1, WelchDegrees, WelchT), p, 9);

			double swapped = Decide(new WelchsTTest(), new Hypothesis(RelationOperator.Greater, Term(100, 140), Term(90, 110)), true);
			Assert.Equal(p, swapped, 9);

			double wrongSide = Decide(new WelchsTTest(), new Hypothesis(RelationOperator.Greater, Term(90, 110), Term(100, 140)), false);
			Assert.Equal(1 - p, wrongSide, 9);
		}

		[Fact]
		public void WelchTwoTailedRejectsDistantMeansOnEitherSide()
		{
			double p = Decide(new WelchsTTest(), new Hypothesis(RelationOperator.Equal, Term(90, 110), Term(100, 140)), false);
			// Two-tailed: twice the lower tail at −t, and the same value for either order of the
			// terms.
			Assert.Equal(2 * StudentT.CDF(0, 1, WelchDegrees, -WelchT), p, 9);

			double swapped = Decide(new WelchsTTest(), new Hypothesis(RelationOperator.Equal, Term(100, 140), Term(90, 110)), false);
			Assert.Equal(p, swapped, 9);
		}
	}
}
