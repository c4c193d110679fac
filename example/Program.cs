using System;
using System.Threading;
using UnitRacer.Experiments.Programmatic;
using UnitRacer.Generators;
using UnitRacer.Sampling.Functors;

namespace UnitRacer.Example
{
	/// <summary>
	/// Checks that reversing a random string is faster than a 5 ms sleep and faster than 1 ms, and
	/// writes the report to the path given as the first argument.
	/// </summary>
	public static class Program
	{
		public static string Reverse(string text)
		{
			char[] chars = text.ToCharArray();
			Array.Reverse(chars);
			return new string(chars);
		}

		public static void Sleep()
		{
			Thread.Sleep(5);
		}

		public static void Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("Usage: UnitRacer.Example.exe REPORT.xml");
				return;
			}

			var experiment = new Experiment((reverse, sleep, mean) => mean(reverse) < mean(sleep) && mean(reverse) < Nanos.FromMillis(1));
			var strings = new StringRandom(100);
			experiment.Methods["reverse"] = new MethodOperand(FunctorFactory.Create(() => Reverse(Arg.Of<string>())), new CompositeGenerator { () => strings.Next() });
			experiment.Methods["sleep"] = new MethodOperand(FunctorFactory.Create(() => Sleep()));
			Console.WriteLine("Formula: {0}", experiment.BuildFormula());

			Engine.ReportGenerator.OutputPath = args[0];
			bool result = Engine.Evaluate(experiment, true);
			Console.WriteLine("Result: {0}", result);
			Console.WriteLine("Report: {0}", args[0]);
		}
	}
}
