/*
 * Collects the samples and test decisions produced while a formula is evaluated and writes them
 * into one XML report. The constructor numbers the formula's hypotheses and terms in pre-order,
 * then subscribes to the sampling events of the sample source of every functor term on a
 * hypothesis, and to the decision events of every test. Each sampling run is recorded into a
 * per-term SampleStorage and each decision into a per-hypothesis EvaluationElement. Finish, or
 * Dispose if Finish has not run, unsubscribes, writes the formula, samples and evaluations to
 * OutputPath, and disposes the storages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using UnitRacer.Grammar;
using UnitRacer.Reporting.Xml.Serialization;
using UnitRacer.Reporting.Xml.Serialization.EvaluationElements;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using UnitRacer.Sampling.Measuring;
using UnitRacer.Tests;
using UnitRacer.Utils;
using UnitRacer.Utils.Xml;

namespace UnitRacer.Reporting.Xml
{
	/// <summary>
	/// Represents a class that manages the data for an xml report.
	/// </summary>
	public sealed class XmlReportBuilder : IReportBuilder, IDisposable
	{
		private readonly IFormula _formula;
		/// <summary>
		/// Filled only by Test_OnHypothesisDecided; a hypothesis with no entry at Finish gets no
		/// evaluation element in the report.
		/// </summary>
		private readonly IDictionary<Hypothesis, EvaluationElement> _hypothesisEvaluationElements;
		private readonly IDictionary<Hypothesis, int> _hypothesisIDs;
		/// <summary>
		/// Read only as a membership check in FunctorTerm_OnSamplingFinished, so which hypothesis a
		/// shared source maps to does not matter there.
		/// </summary>
		private readonly IDictionary<ISampleSource, Hypothesis> _sampleSourceHypotheses;
		/// <summary>
		/// Keyed by term ID and filled lazily, so a term whose source never finished a sampling run
		/// has no entry and no sample element in the report.
		/// </summary>
		private readonly IDictionary<int, SampleStorage> _sampleStorages;
		private readonly IDictionary<ITerm, int> _termIDs;
		private readonly IEnumerable<ITest> _tests;
		/// <summary>
		/// Has no default; it must be set before Finish, since CreateReport opens the output file
		/// from it.
		/// </summary>
		private string _outputPath;

		/// <summary>
		/// The formula for which is a report being generated.
		/// </summary>
		public IFormula Formula
		{
			get { return _formula; }
		}

		/// <summary>
		/// Specifies the path to which the report should be generated.
		/// </summary>
		public string OutputPath
		{
			get { return _outputPath; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_outputPath = value;
			}
		}

		private FormulaXmlSerializer FormulaSerializer
		{
			get
			{
				var serializer = new FormulaXmlSerializer();
				return serializer;
			}
		}

		public XmlReportBuilder(IFormula formula, IEnumerable<ITest> tests)
		{
			if (formula == null)
			{
				throw new ArgumentNullException("formula");
			}
			if (tests == null)
			{
				throw new ArgumentNullException("tests");
			}
			if (tests.Any(t => t == null))
			{
				throw new ArgumentException("Collection of tests cannot have a null element.");
			}

			_formula = formula;
			_sampleSourceHypotheses = CreateHypothesisLookup(formula);
			_sampleStorages = new Dictionary<int, SampleStorage>();
			_termIDs = CreateTermIDAssignment(formula);
			// The lookups and the storage dictionary are built before subscribing because the
			// sampling handler reads them.
			SetSubscription(formula, true);

			_tests = tests;
			_hypothesisEvaluationElements = new Dictionary<Hypothesis, EvaluationElement>();
			_hypothesisIDs = CreateHypothesisIDAssignment(formula);
			// Subscribed last because the decision handler reads _hypothesisIDs and
			// _hypothesisEvaluationElements.
			SetSubscription(tests, true);
		}

		/// <summary>
		/// IDs start at 1 and follow pre-order, so if pre-order lists hypotheses H and then G, H
		/// gets 1 and G gets 2; a hypothesis met twice in the traversal makes Dictionary.Add throw
		/// ArgumentException.
		/// </summary>
		private IDictionary<Hypothesis, int> CreateHypothesisIDAssignment(IFormula formula)
		{
			IDictionary<Hypothesis, int> result = new Dictionary<Hypothesis, int>();
			int nextFreeID = 0;
			foreach (var hypothesis in formula.PreOrder.OfType<Hypothesis>())
			{
				nextFreeID++;
				result.Add(hypothesis, nextFreeID);
			}
			return result;
		}

		/// <summary>
		/// The indexer, not Add, lets a source shared by several hypotheses map to the last of them
		/// in pre-order instead of throwing.
		/// </summary>
		private IDictionary<ISampleSource, Hypothesis> CreateHypothesisLookup(IFormula formula)
		{
			IDictionary<ISampleSource, Hypothesis> result = new Dictionary<ISampleSource, Hypothesis>();
			foreach (var hypothesis in formula.PreOrder.OfType<Hypothesis>())
			{
				ICollection<FunctorTerm> functorTerms = new List<FunctorTerm>();
				if (hypothesis.Left is FunctorTerm)
				{
					functorTerms.Add((FunctorTerm) hypothesis.Left);
				}
				if (hypothesis.Right is FunctorTerm)
				{
					functorTerms.Add((FunctorTerm) hypothesis.Right);
				}
				foreach (var functorTerm in functorTerms)
				{
					result[functorTerm.SampleSource] = hypothesis;
				}
			}
			return result;
		}

		/// <summary>
		/// Writes the report root with formula, samples and evaluations sections in that order; the
		/// formula goes through a ConfigurableXmlWriter over the same document writer, with
		/// fragment conformance and no declaration, inside the open formula element.
		/// </summary>
		private void CreateReport()
		{
			using (var xmlWriter = new System.Xml.XmlTextWriter(OutputPath, Encoding.UTF8))
			{
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.IndentChar = '\t';
				xmlWriter.Indentation = 1;

				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("report", XmlReportGenerator.XML_NAMESPACE);

				xmlWriter.WriteStartElement("formula");
				var settings = new XmlWriterSettings
					{
						ConformanceLevel = ConformanceLevel.Fragment,
						Indent = true,
						IndentChars = "\t",
						OmitXmlDeclaration = true
					};
				using (var writer = new ConfigurableXmlWriter(xmlWriter, settings))
				{
					var transformer = new FormulaTransformer();
					FormulaElement formulaElement = transformer.Transform(_formula, _hypothesisIDs, _termIDs);
					FormulaSerializer.Serialize(writer, formulaElement);
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("samples");
				// Sample elements follow the order of _termIDs.Values; three raw samples whose
				// ToString gives 12, 15 and 11 are written as the text "12 15 11".
				foreach (int id in _termIDs.Values)
				{
					if (_sampleStorages.ContainsKey(id))
					{
						xmlWriter.WriteStartElement("sample");
						xmlWriter.WriteAttributeString("term", id.ToString());
						xmlWriter.WriteStartElement("raw");
						bool isFirstEntry = true;
						foreach (var rawSample in _sampleStorages[id].RawSamples)
						{
							if (!isFirstEntry)
							{
								xmlWriter.WriteString(" ");
							}
							xmlWriter.WriteString(rawSample.ToString());
							isFirstEntry = false;
						}
						xmlWriter.WriteEndElement();
						xmlWriter.WriteStartElement("transformed");
						isFirstEntry = true;
						foreach (var transformedSample in _sampleStorages[id].TransformedSamples)
						{
							if (!isFirstEntry)
							{
								xmlWriter.WriteString(" ");
							}
							xmlWriter.WriteString(transformedSample.ToString());
							isFirstEntry = false;
						}
						xmlWriter.WriteEndElement();
						xmlWriter.WriteEndElement();
					}
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement("evaluations");
				// Evaluations come in dictionary enumeration order, not sorted by ID; each element
				// carries its HypothesisID to link it to the formula.
				foreach (var evalElement in _hypothesisEvaluationElements.Values)
				{
					xmlWriter.WriteStartElement("evaluation");
					evalElement.WriteXml(xmlWriter);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Term IDs run from 1 across all hypotheses in pre-order: H(A, B) then G(C, D) gives A and
		/// B IDs 1 and 2 and C and D IDs 3 and 4. The HashSet gives a hypothesis with equal terms
		/// on both sides one ID; a term shared by two hypotheses makes Add throw ArgumentException.
		/// </summary>
		private IDictionary<ITerm, int> CreateTermIDAssignment(IFormula formula)
		{
			IDictionary<ITerm, int> result = new Dictionary<ITerm, int>();

			int nextFreeID = 0;
			foreach (var hypothesis in formula.PreOrder.OfType<Hypothesis>())
			{
				var terms = new HashSet<ITerm> {hypothesis.Left, hypothesis.Right};
				foreach (var term in terms)
				{
					nextFreeID++;
					result.Add(term, nextFreeID);
				}
			}

			return result;
		}

		/// <summary>
		/// Visits the same functor terms as CreateHypothesisLookup, so each source the sampling
		/// handler accepts is one this method subscribes to.
		/// </summary>
		private void SetSubscription(IFormula formula, bool active)
		{
			foreach (var hypothesis in formula.PreOrder.OfType<Hypothesis>())
			{
				ICollection<FunctorTerm> functorTerms = new List<FunctorTerm>();
				if (hypothesis.Left is FunctorTerm)
				{
					functorTerms.Add((FunctorTerm) hypothesis.Left);
				}
				if (hypothesis.Right is FunctorTerm)
				{
					functorTerms.Add((FunctorTerm) hypothesis.Right);
				}
				foreach (var functorTerm in functorTerms)
				{
					if (active)
					{
						// A source shared by several terms is subscribed once.
						functorTerm.SampleSource.SamplingFinished -= FunctorTerm_OnSamplingFinished;
						functorTerm.SampleSource.SamplingFinished += FunctorTerm_OnSamplingFinished;
					}
					else
					{
						functorTerm.SampleSource.SamplingFinished -= FunctorTerm_OnSamplingFinished;
					}
				}
			}
		}

		/// <summary>
		/// No removal precedes the add here, so a test listed twice is subscribed twice and its
		/// second handler call per decision throws InvalidOperationException.
		/// </summary>
		private void SetSubscription(IEnumerable<ITest> tests, bool active)
		{
			foreach (var test in tests)
			{
				if (active)
				{
					test.HypothesisDecided += Test_OnHypothesisDecided;
				}
				else
				{
					test.HypothesisDecided -= Test_OnHypothesisDecided;
				}
			}
		}

		private void FunctorTerm_OnSamplingFinished(ISampleSource sender, SampleSourceEventArgs args)
		{
			if (sender == null)
			{
				throw new ArgumentNullException("sender");
			}
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}
			if (!_sampleSourceHypotheses.ContainsKey(sender))
			{
				throw new ArgumentException(
					String.Format(
						"Sample source '{0}' is not part of the formula for which this builder has been configured.",
						sender));
			}

			// fetch the functor terms of this source; a sampling run goes to the first of them
			// that has no samples yet, and once each has some, to the last
			ICollection<FunctorTerm> functorTerms = _termIDs.Keys.OfType<FunctorTerm>().Where(ft => ft.SampleSource == sender).ToList();
			// With terms X and Y on one source, in _termIDs key order, run 1 goes to X, run 2 to
			// Y, and runs 3 onward also go to Y.
			FunctorTerm functorTerm = functorTerms.FirstOrDefault(ft => !_sampleStorages.ContainsKey(_termIDs[ft])) ?? functorTerms.Last();

			int termID = _termIDs[functorTerm];

			// create/fetch the sample storage
			if (!_sampleStorages.ContainsKey(termID))
			{
				SampleStorage store = new SampleStorage();
				_sampleStorages.Add(termID, store);
			}
			var sampleStorage = _sampleStorages[termID];

			sampleStorage.Record(args.Raw, args.Transformed);
		}

		private void Test_OnHypothesisDecided(ITest sender, HypothesisDecidedEventArgs args)
		{
			if (sender == null)
			{
				throw new ArgumentNullException("sender");
			}
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}
			if (!_hypothesisIDs.ContainsKey(args.Hypothesis))
			{
				throw new ArgumentException(
					String.Format(
						"Hypothesis '{0}' is not part of the formula for which this builder has been configured.",
						args.Hypothesis));
			}
			// Each hypothesis is decided at most once; a second decision throws instead of
			// replacing the first evaluation.
			if (_hypothesisEvaluationElements.ContainsKey(args.Hypothesis))
			{
				throw new InvalidOperationException(
					String.Format("Hypothesis '{0}' has already been decided.", args.Hypothesis));
			}
			// Type records the test's runtime type name, and SignificanceLevel is read from the
			// test at decision time.
			var element = new EvaluationElement
				{
					HypothesisID = _hypothesisIDs[args.Hypothesis],
					NotRejected = args.NotRejected,
					PValue = args.PValue,
					Test = new TestElement
						{
							SignificanceLevel = sender.SignificanceLevel,
							Type = sender.GetType().ToString()
						}
				};
			_hypothesisEvaluationElements.Add(args.Hypothesis, element);
		}

		/// <summary>
		/// Calls Finish only if it has not run, so disposing after an explicit Finish writes no
		/// second report.
		/// </summary>
		public void Dispose()
		{
			if (!Finished)
			{
				Finish();
			}
		}

		#region IReportBuilder implementation

		public bool Finished { get; private set; }

		/// <summary>
		/// Unsubscribes first so no sampling run or decision changes the dictionaries while the
		/// report is written or after the storages are disposed.
		/// </summary>
		public void Finish()
		{
			SetSubscription(_formula, false);
			SetSubscription(_tests, false);
			try
			{
				CreateReport();
			}
			finally
			{
				// Storages are disposed only after the report has read their samples, or failed to.
				foreach (var sampleStorage in _sampleStorages.Values)
				{
					sampleStorage.Dispose();
				}
				// Set even when CreateReport throws, so a later Dispose does not try again.
				Finished = true;
			}
		}

		#endregion
	}
}
