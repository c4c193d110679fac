/*
 * Loads a test report as an XmlDocument, checks it against the report schema, and answers queries
 * on it. The queries are the formula tree, with each hypothesis given its evaluation, and the raw
 * or transformed samples of a term. Load reads and checks the file through XmlLoader, then uses
 * the private constructor so the check is not run twice. The public constructor runs the check
 * itself on a document it is handed. Nothing is cached: each query runs XPath on the stored
 * document with the "urr" prefix and builds its result anew.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using UnitRacer.Reporting.Xml;
using UnitRacer.Reporting.Xml.Serialization;
using UnitRacer.Reporting.Xml.Serialization.EvaluationElements;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using UnitRacer.Utils.Xml;

namespace UnitRacer.ReportInspector.DataAccess
{
	public class InMemoryReportReader : IReportReader, IDisposable
	{
		#region properties
		private readonly XmlDocument _report;
		/// <summary>
		/// A new manager is built on every access; it binds the "urr" prefix that every XPath
		/// expression in this class relies on to the report namespace.
		/// </summary>
		private XmlNamespaceManager NamespaceManager
		{
			get
			{
				XmlNamespaceManager nsManager = new SimpleXmlNamespaceManager();
				nsManager.AddNamespace("urr", XmlReportGenerator.XML_NAMESPACE);
				return nsManager;
			}
		}
		#endregion
		#region static
		/// <param name="reportPath">
		/// Path to report xml file
		/// </param>
		public static InMemoryReportReader Load(string reportPath)
		{
			FileInfo reportFile = new FileInfo(reportPath);
			InMemoryReportReader report = Load(reportFile);
			return report;
		}
		public static InMemoryReportReader Load(FileInfo reportFile)
		{
			// Read report from file
			string reportXml = File.ReadAllText(reportFile.FullName);
			// Validate 
			XmlLoader loader = new XmlLoader();
			loader.Schemas.Add(XmlReportGenerator.ReportSchema);
			// This load through the loader with ReportSchema attached is the check; the false flag
			// below tells the constructor it has already happened.
			XmlDocument report = loader.Load(reportXml);
			// create reader (without validation)
			InMemoryReportReader reader = new InMemoryReportReader(report, false);
			return reader;
		}
		#endregion
		#region private methods
		/// <summary>
		/// Each urr:evaluation element is re-parsed from its own OuterXml by
		/// EvaluationXmlSerializer, so the serializer sees the element itself. A report without
		/// evaluations yields an empty list.
		/// </summary>
		private IEnumerable<EvaluationElement> Evaluations
		{
			get
			{
				IEnumerable<XmlElement> evalNodes = _report
					.SelectNodes("./urr:report/urr:evaluations/urr:evaluation", NamespaceManager)
					.Cast<XmlElement>();
				EvaluationXmlSerializer serializer = new EvaluationXmlSerializer();
				ICollection<EvaluationElement> evaluations = new List<EvaluationElement>();
				foreach (XmlElement evalNode in evalNodes)
				{
					// deserialize evaluation
					StringReader stringReader = new StringReader(evalNode.OuterXml);
					XmlReader xr = new XmlTextReader(stringReader);
					EvaluationElement evaluation = serializer.Deserialize(xr);
					evaluations.Add(evaluation);
				}
				return evaluations;
			}
		}
		private FormulaXmlSerializer FormulaSerializer
		{
			get
			{
				FormulaXmlSerializer serializer = new FormulaXmlSerializer();
				return serializer;
			}
		}
		#endregion
		/// <param name="report">
		/// A valid XML document with the test report
		/// </param>
		public InMemoryReportReader(XmlDocument report)
			: this(report, true)
		{		
		}
		private InMemoryReportReader(XmlDocument report, bool needsValidation)
		{
			if (report == null)
			{
				throw new ArgumentNullException("report");
			}
			if (needsValidation)
			{
				// The caller's document is round-tripped through a loader that has the schema
				// attached. Only the check matters here: the loaded copy is dropped and the
				// caller's document is stored.
				string reportXml = report.OuterXml;
				XmlLoader loader = new XmlLoader
				{
					Schemas = { XmlReportGenerator.ReportSchema }
				};
				loader.Load(reportXml);
			}
			_report = report;
		}

		/// <summary>
		/// Returns a freshly deserialized tree on every call. It uses InnerXml, so the serializer
		/// gets the formula inside the urr:formula wrapper and not the wrapper itself.
		/// </summary>
		public FormulaElement Formula
		{
			get
			{
				// get formula node
				XmlNode formulaNode = _report.SelectSingleNode("./urr:report/urr:formula", NamespaceManager);
				// deserialize formula
				StringReader stringReader = new StringReader(formulaNode.InnerXml);
				XmlReader xr = new XmlTextReader(stringReader);
				FormulaElement formula = FormulaSerializer.Deserialize(xr);
				// Set the evaluations of the hypotheses
				foreach (EvaluationElement evaluation in Evaluations)
				{
					// Single requires exactly one hypothesis in the pre-order walk with the
					// evaluation's HypothesisID; zero or several matches throw.
					HypothesisElement hypothesisElement = formula
						.PreOrder
						.OfType<HypothesisElement>()
						.Single(he => he.ID == evaluation.HypothesisID);
					hypothesisElement.Evaluation = evaluation;
				}
				return formula;
			}
		}
		public IEnumerable<ulong> GetRawSamples(int termID)
		{
			// The matching urr:raw text holds single-space separated unsigned numbers, e.g. "12 7
			// 30" gives 12, 7, 30 in that order.
			string xpath = String.Format("./urr:report/urr:samples/urr:sample[@term = {0}]/urr:raw", termID);
			XmlNode samplesNode = _report.SelectSingleNode(xpath, NamespaceManager);
			ICollection<ulong> samples = new List<ulong>();
			foreach (string sample in samplesNode.InnerText.Split(' '))
			{
				ulong sampleValue = ulong.Parse(sample);
				samples.Add(sampleValue);
			}
			return samples;
		}
		public IEnumerable<ulong> GetTransformedSamples(int termID)
		{
			// Same parsing as GetRawSamples, but reads the urr:transformed child of the same
			// sample element.
			string xpath = String.Format("./urr:report/urr:samples/urr:sample[@term = {0}]/urr:transformed", termID);
			XmlNode samplesNode = _report.SelectSingleNode(xpath, NamespaceManager);
			ICollection<ulong> samples = new List<ulong>();
			foreach (string sample in samplesNode.InnerText.Split(' '))
			{
				ulong sampleValue = ulong.Parse(sample);
				samples.Add(sampleValue);
			}
			return samples;
		}
		/// <summary>
		/// The reader holds only the in-memory document, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{
			// nothing to do here
		}
	}
}
