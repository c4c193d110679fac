using System.Threading;
using UnitRacer.Experiments.Programmatic;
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
			Thread.Sleep(2);
		}

		public static void RegisterFastAndSlow(Experiment experiment)
		{
			experiment.Methods["fast"] = new MethodOperand(FunctorFactory.Create(() => Fast()));
			experiment.Methods["slow"] = new MethodOperand(FunctorFactory.Create(() => Slow()));
		}
	}

	public class EngineTests
	{
		[Fact]
		public void EvaluatesWhichMethodIsFaster()
		{
			var experiment = new Experiment((fast, slow, mean) => mean(fast) < mean(slow));
			Workload.RegisterFastAndSlow(experiment);
			var reversed = new Experiment((fast, slow, mean) => mean(slow) < mean(fast));
			Workload.RegisterFastAndSlow(reversed);

			Assert.True(Engine.Evaluate(experiment));
			Assert.False(Engine.Evaluate(reversed));
		}
	}
}
