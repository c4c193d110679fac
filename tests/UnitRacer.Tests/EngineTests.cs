/*
 * Runs whole experiments through the static Engine. A formula is written as a lambda over method
 * aliases and a mean function, each alias is bound to a MethodOperand, and Engine.Evaluate returns
 * whether the formula holds. Workload pairs a no-op method with one that sleeps 2 ms, so the
 * comparisons of their means have a clear answer. The third test checks that argument generators
 * reach static, instance and delegate functors, counting the calls through the shared StaticCalls
 * list, a Joiner and a list of dates.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnitRacer.Experiments.Programmatic;
using UnitRacer.Generators;
using UnitRacer.Sampling.Functors;
using Xunit;

// Engine and its tests are static and shared, so no two tests may evaluate at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnitRacer.Tests
{
	internal static class Workload
	{
		public static void Fast()
		{
		}

		public static void Slow()
		{
			// Sleeping 2 ms per call puts this method far above the empty Fast method, so
			// comparisons of their means have a clear winner.
			Thread.Sleep(2);
		}

		/// <summary>
		/// The aliases "fast" and "slow" must match the parameter names of the formula lambda,
		/// because a formula alias with no method is refused.
		/// </summary>
		public static void RegisterFastAndSlow(Experiment experiment)
		{
			experiment.Methods["fast"] = new MethodOperand(FunctorFactory.Create(() => Fast()));
			experiment.Methods["slow"] = new MethodOperand(FunctorFactory.Create(() => Slow()));
		}
	}

	/// <summary>
	/// Serves as the instance target of a functor; it records each argument array so the test can
	/// count the calls and inspect the parts.
	/// </summary>
	internal class Joiner
	{
		public readonly List<string[]> Received = new List<string[]>();

		public void Join(string[] parts)
		{
			Received.Add(parts);
		}
	}

	public class EngineTests
	{
		/// <summary>
		/// Static, so it is shared across test instances. The test clears it first, and disabled
		/// parallelization keeps other tests from adding to it at the same time.
		/// </summary>
		public static readonly List<object[]> StaticCalls = new List<object[]>();

		public static void Static(string text, DayOfWeek day)
		{
			StaticCalls.Add(new object[] { text, day });
		}

		[Fact]
		public void EvaluatesWhichMethodIsFaster()
		{
			var experiment = new Experiment((fast, slow, mean) => mean(fast) < mean(slow));
			Workload.RegisterFastAndSlow(experiment);
			var reversed = new Experiment((fast, slow, mean) => mean(slow) < mean(fast));
			Workload.RegisterFastAndSlow(reversed);

			// Each Evaluate call samples both methods anew; the reversed formula must come out
			// false.
			Assert.True(Engine.Evaluate(experiment));
			Assert.False(Engine.Evaluate(reversed));
		}

		[Fact]
		public void EvaluatesOneAndTwoSampleHypothesesWithOrNotAndConstants()
		{
			// The negated first conjunct is true, because slow is not faster. mean(fast) > 1 s is
			// false, but "|| true" makes the second conjunct true. The last disjunction holds
			// through its second side. The whole formula therefore holds even though some
			// hypotheses inside it fail.
			var holds = new Experiment((fast, slow, mean) =>
				!(mean(slow) < mean(fast)) && (mean(fast) > Nanos.FromSeconds(1) || true) && (mean(slow) < mean(fast) || mean(fast) < Nanos.FromSeconds(1)));
			Workload.RegisterFastAndSlow(holds);
			// "&& false" forces the result to false whatever the hypothesis yields.
			var fails = new Experiment((fast, slow, mean) => mean(fast) < mean(slow) && false);
			Workload.RegisterFastAndSlow(fails);

			Assert.True(Engine.Evaluate(holds));
			Assert.False(Engine.Evaluate(fails));
		}

		[Fact]
		public void GeneratorsFeedStaticInstanceAndDelegateFunctors()
		{
			StaticCalls.Clear();
			var strings = new StringRandom(8);
			var days = new EnumRandom(typeof(DayOfWeek));
			var parts = ArrayComposer<string>.For<string>(3, strings.Next);
			var dates = new DateTimeRandom { MinValue = new DateTime(2000, 1, 1), MaxValue = new DateTime(2000, 12, 31) };
			var joiner = new Joiner();
			var receivedDates = new List<DateTime>();
			// Three aliases come first, with mean as the last lambda parameter; each alias is
			// bound below to a different kind of functor.
			var experiment = new Experiment((s, i, d, mean) => mean(s) < Nanos.FromSeconds(1) && mean(i) < Nanos.FromSeconds(1) && mean(d) < Nanos.FromSeconds(1));
			experiment.Methods["s"] = new MethodOperand(FunctorFactory.Create(() => Static(Arg.Of<string>(), Arg.Of<DayOfWeek>())),
				new CompositeGenerator { () => strings.Next(), () => days.Next() });
			experiment.Methods["i"] = new MethodOperand(FunctorFactory.Create(joiner, j => j.Join(Arg.Of<string[]>())),
				new FuncWrapper(() => new object[] { parts.GetNext() }));
			experiment.Methods["d"] = new MethodOperand(FunctorFactory.Create(new Action<DateTime>(receivedDates.Add)),
				new FuncWrapper(() => new object[] { dates.Next() }));

			Assert.True(Engine.Evaluate(experiment));

			// Each functor ran exactly 20 times with freshly generated arguments: 8-character
			// strings from StringRandom(8), arrays of three such strings, and dates inside the
			// year 2000 set by the DateTimeRandom bounds.
			Assert.Equal(20, StaticCalls.Count);
			Assert.All(StaticCalls, c => Assert.Equal(8, ((string)c[0]).Length));
			Assert.Equal(20, joiner.Received.Count);
			Assert.All(joiner.Received, p => Assert.All(p, part => Assert.Equal(8, part.Length)));
			Assert.Equal(20, receivedDates.Count);
			Assert.All(receivedDates, d => Assert.Equal(2000, d.Year));
		}
	}
}
