/*
 * Tests the XML report end to end. Engine writes a report for a two-sample and a one-sample
 * hypothesis, and InMemoryReportReader loads back the formula, each hypothesis's evaluation and
 * each functor term's samples. Other tests write a report through XmlReportBuilder directly, run
 * the example program, and check that the loader validates against the schema. WriteReport sets
 * the output path on the static Engine.ReportGenerator and is also used by InspectorTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using UnitRacer.Characteristics;
using UnitRacer.Grammar;
using UnitRacer.ReportInspector.DataAccess;
using UnitRacer.Reporting.Xml;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using Xunit;

namespace UnitRacer.Tests
{
	public class ReportTests
	{
		/// <summary>
		/// Writes, through Engine, the report of an experiment with a two-sample and a one-sample hypothesis.
		/// </summary>
		internal static string WriteReport()
		{
			// A bound of 1000 ms against a no-op method, so both hypotheses are expected to hold.
			var experiment = new Experiment((fast, slow, mean) => mean(fast) < mean(slow) && mean(fast) < Nanos.FromMillis(1000));
			Workload.RegisterFastAndSlow(experiment);
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			Engine.ReportGenerator.OutputPath = path;
			// The second argument is needed for a report to be written to OutputPath; the test
			// relies on the file being there afterwards.
			Assert.True(Engine.Evaluate(experiment, true));
			return path;
		}

		[Fact]
		public void ReaderLoadsWhatTheEngineWrote()
		{
			var report = InMemoryReportReader.Load(WriteReport());

			// PreOrder visits the And before its children, so the hypotheses come in formula
			// order: first fast against slow, then fast against the constant.
			var hypotheses = report.Formula.PreOrder.OfType<HypothesisElement>().ToArray();
			Assert.Equal(2, hypotheses.Length);
			foreach (var hypothesis in hypotheses)
			{
				Assert.True(hypothesis.Evaluation.NotRejected);
				// Not being rejected at significance 0.05 goes with a p-value of at least 0.05.
				Assert.InRange(hypothesis.Evaluation.PValue, 0.05, 1.0);
				Assert.Equal(0.05, hypothesis.Evaluation.Test.SignificanceLevel);
			}
			Assert.Equal(typeof(WelchsTTest).ToString(), hypotheses[0].Evaluation.Test.Type);
			Assert.Equal(typeof(OneSampleTTest).ToString(), hypotheses[1].Evaluation.Test.Type);
			Assert.Equal(Nanos.FromMillis(1000), ((ConstantTermElement)hypotheses[1].Right).Value);

			// fast occurs in both hypotheses, so the two hypotheses give three functor term
			// elements; OfType drops the constant on the right of the second.
			var terms = hypotheses.SelectMany(h => new[] { h.Left, h.Right }).OfType<FunctorTermElement>().ToArray();
			Assert.Equal(3, terms.Length);
			foreach (var term in terms)
			{
				Assert.Equal(20, report.GetRawSamples(term.ID).Count());
				// The transformations are identities, and both lists come from the one sampling that the test decided on.
				Assert.Equal(report.GetRawSamples(term.ID), report.GetTransformedSamples(term.ID));
			}
		}

		[Fact]
		public void TermsSharingASampleSourceEachRecordOneSampling()
		{
			FunctorTerm first = TTestTests.Term(90, 110);
			var below = new Hypothesis(RelationOperator.Less, first, new ConstantTerm(1000));
			// above reuses the sample source of first, so two terms draw on one source, yet each
			// must end up with its own 20-sample record.
			var above = new Hypothesis(RelationOperator.Greater, new FunctorTerm(typeof(Mean), first.SampleSource), new ConstantTerm(10));
			var test = new OneSampleTTest();
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			var builder = new XmlReportBuilder(new CompositeFormula(FormulaCompositionOperator.And, new IFormula[] { below, above }), new[] { test }) { OutputPath = path };
			// The builder takes the test at construction and the hypotheses are decided
			// afterwards; Finish comes last and writes the file.
			test.NotRejects(below);
			test.NotRejects(above);
			builder.Finish();

			var report = InMemoryReportReader.Load(path);
			var terms = report.Formula.PreOrder.OfType<HypothesisElement>().Select(h => (FunctorTermElement)h.Left);
			Assert.Equal(new[] { 20, 20 }, terms.Select(t => report.GetRawSamples(t.ID).Count()));
		}

		[Fact]
		public void ExampleWritesAReportTheReaderLoads()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			// Calls the example's Main directly; both of its hypotheses, reversing against the 5
			// ms sleep and against 1 ms, must hold.
			UnitRacer.Example.Program.Main(new[] { path });

			var hypotheses = InMemoryReportReader.Load(path).Formula.PreOrder.OfType<HypothesisElement>();
			Assert.Equal(new[] { true, true }, hypotheses.Select(h => h.Evaluation.NotRejected));
		}

		[Fact]
		public void LoadRefusesAnElementTheSchemaDoesNotKnow()
		{
			string path = WriteReport();
			// An element the schema does not know, inserted before <evaluations>, must make
			// loading fail validation rather than be skipped.
			File.WriteAllText(path, File.ReadAllText(path).Replace("<evaluations>", "<unknown /><evaluations>"));

			Assert.ThrowsAny<XmlSchemaException>(() => InMemoryReportReader.Load(path));
		}
	}
}
