/*
 * Tests small rules that the engine and inspector build on. They cover TriBool's three-valued
 * logic, how ExplicitSamplingStrategy skips and keeps values, and when the outlier filter may drop
 * a value. They also cover functors over base-class and interface methods, the sampler's
 * twenty-value minimum, the forms Transformation.Create accepts, time-unit conversion, Nanos
 * formatting and the preference store's key rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnitRacer.Generators;
using UnitRacer.Grammar;
using UnitRacer.ReportInspector.Preferences;
using UnitRacer.Sampling.Filters;
using UnitRacer.Sampling.Functors;
using UnitRacer.Sampling.Measuring;
using UnitRacer.Sampling.Strategies;
using UnitRacer.Utils;
using Xunit;

namespace UnitRacer.Tests
{
	public class RulesTests
	{
		[Fact]
		public void TriBoolFollowsStrongThreeValuedLogic()
		{
			TriBool yes = TriBool.True, no = TriBool.False, unknown = TriBool.Indeterminate;

			// False decides an And and true decides an Or whatever the unknown side is; in every
			// other case the unknown carries through, and negating it stays unknown.
			Assert.Equal(no, no & unknown);
			Assert.Equal(unknown, yes & unknown);
			Assert.Equal(yes, yes | unknown);
			Assert.Equal(unknown, no | unknown);
			Assert.Equal(unknown, !unknown);
			Assert.Equal(no, !yes);
			// The short-circuit forms give the same answers as & and |.
			Assert.Equal(yes, unknown || yes);
			Assert.Equal(no, no && unknown);
		}

		[Fact]
		public void ExplicitStrategySkipsThenTakesAndNeedsTwenty()
		{
			// Skips 2 values and then keeps 20; Collect throws while the kept values are still too
			// few.
			var strategy = new ExplicitSamplingStrategy(2, 20);
			Assert.Throws<InvalidOperationException>(() => strategy.Collect());

			bool[] wantsMore = Enumerable.Range(1, 22).Select(i => strategy.Put((ulong)i)).ToArray();

			// Put returns whether more values are wanted. Values 1 and 2 are skipped and 3 to 22
			// are kept, so only the 22nd Put, which completes the 20, returns false.
			Assert.Equal(Enumerable.Repeat(true, 21).Concat(new[] { false }), wantsMore);
			Assert.Equal(Enumerable.Range(3, 20).Select(i => (ulong)i), strategy.Collect());
			// A target below 20 is refused.
			Assert.Throws<ArgumentOutOfRangeException>(() => new ExplicitSamplingStrategy(0, 19));
		}

		[Fact]
		public void OutlierFilterDropsALoneFarValueOnlyWhileTwentyRemain()
		{
			var filter = new KnorrNgOutlierFilter { Fraction = 0.9 };
			// thirty holds 31 values, thirty of 100 and one of 100000; nineteen holds 20 values
			// the same way.
			ulong[] thirty = Enumerable.Repeat(100UL, 30).Concat(new[] { 100000UL }).ToArray();
			ulong[] nineteen = Enumerable.Repeat(100UL, 19).Concat(new[] { 100000UL }).ToArray();

			// Dropping the far value from 31 leaves 30, so it goes; from 20 it would leave 19,
			// below twenty, so nineteen comes back whole.
			Assert.Equal(Enumerable.Repeat(100UL, 30), filter.Process(thirty));
			Assert.Equal(nineteen, filter.Process(nineteen));

			// The five top values have five neighbours each, the last value among them, which the
			// threshold of floor(0.22 * 25) = 5 keeps.
			ulong[] twoClusters = Enumerable.Repeat(0UL, 20).Concat(Enumerable.Repeat(1000UL, 5)).ToArray();
			Assert.Equal(twoClusters, new KnorrNgOutlierFilter { Fraction = 0.78 }.Process(twoClusters));
		}

		[Fact]
		public void InstanceFunctorsCallMethodsOfBaseClassesAndInterfaces()
		{
			var list = new List<int> { 1, 2 };
			// The functor is typed on IList<int>, so Clear is called through the interface on the
			// List instance.
			FunctorFactory.Create<IList<int>>(list, l => l.Clear()).Execute(new object[0]);
			Assert.Empty(list);

			// ToString is inherited from object, and Execute returns the call's result.
			Assert.Equal("UnitRacer.Tests.Joiner", FunctorFactory.Create(new Joiner(), j => j.ToString()).Execute(new object[0]));
			// A lambda whose body calls no method on its parameter is refused with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => FunctorFactory.Create(new Joiner(), j => Workload.Fast()));
		}

		[Fact]
		public void SamplerRefusesFewerThanTwentyValues()
		{
			var strategy = new ExplicitSamplingStrategy(0, 20);
			// FixedSamples replaces whatever is measured with 19 zeros, one short of the minimum,
			// so enumerating the sampler must throw.
			strategy.Filters.Add(new FixedSamples(new ulong[19]));
			var sampler = new StandardPerformanceSampler(FunctorFactory.Create(() => Workload.Fast()), NoArgumentGenerator.Instance, strategy);

			Assert.Throws<PerformanceSamplingException>(() => sampler.ToList());
		}

		[Fact]
		public void TransformationAcceptsOneScalingOrShiftOfTheValue()
		{
			// 3 * x scales 10 to 30; x + 1 µs shifts 10 ns by 1000 ns to 1010.
			Assert.Equal(30UL, Transformation.Create(x => 3 * x).Transform(10));
			Assert.Equal(1010UL, Transformation.Create(x => x + Nanos.FromMicros(1)).Transform(10));

			// Only a single scaling or a single shift of x is accepted; a combination, a division,
			// or a constant that ignores x throws FormatException.
			Assert.Throws<FormatException>(() => Transformation.Create(x => 2 * x + 1));
			Assert.Throws<FormatException>(() => Transformation.Create(x => x / 2));
			Assert.Throws<FormatException>(() => Transformation.Create(x => 5));
		}

		[Fact]
		public void TimeOrdersConvertDownAndUp()
		{
			// 1 h = 3600 s; 1 day = 86,400 s × 10^9 ns; and 1500 ms converted to seconds is cut
			// from 1.5 down to 1.
			Assert.Equal(3600d, TimeOrderHelper.GetConversionRatio(TimeOrder.Hours, TimeOrder.Seconds));
			Assert.Equal(86400000000000UL, TimeOrderHelper.Convert(1, TimeOrder.Days, TimeOrder.Nanoseconds));
			Assert.Equal(1UL, TimeOrderHelper.Convert(1500, TimeOrder.Milliseconds, TimeOrder.Seconds));
		}

		[Fact]
		public void NanosFormatAsHoursMinutesSecondsAndMillis()
		{
			// 3,723,456,000,000 ns = 3723.456 s = 1 h 2 min 3.456 s.
			Assert.Equal("01:02:03.456", Nanos.Format(3723456000000));
			Assert.Equal("00:00:00.005", Nanos.Format(Nanos.FromMillis(5)));
		}

		[Fact]
		public void PreferenceKeysAreLettersAndDigitsOnly()
		{
			var preferences = new XmlPreferenceManager(Path.GetTempFileName() + ".xml");

			// Letters and digits are accepted as a key; a dot, or an empty key, throws
			// ArgumentException on set as well as on Get.
			preferences["ScreenSize2"] = "10;20";
			Assert.Equal("10;20", preferences["ScreenSize2"]);
			Assert.Throws<ArgumentException>(() => preferences["Screen.Size"] = "10;20");
			Assert.Throws<ArgumentException>(() => preferences.Get(""));
		}
	}
}
