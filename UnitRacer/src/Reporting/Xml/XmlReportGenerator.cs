using System.Collections.Generic;
using System.Xml;
using UnitRacer.Grammar;
using UnitRacer.Tests;
using UnitRacer.Utils.Resources;

namespace UnitRacer.Reporting.Xml
{
    /// <summary>
    ///   A XML report generator for UnitRacer.
    /// </summary>
    public class XmlReportGenerator : IReportGenerator
    {
        #region Public Constants

        /// <summary>
        ///   Holds the default extension for the generated report files.
        /// </summary>
        public const string REPORT_FILE_DEFAULT_EXTENSION = "xml";

        /// <summary>
        ///   The XML namespace shared by the generated report documents.
        /// </summary>
        public const string XML_NAMESPACE = "http://unitracer.example/UnitRacer/Reporting/Xml/ReportSchema";

        #endregion

        /// <summary>
        ///   Loads the XML Schema document from the embedded resource.
        /// </summary>
        /// <returns>An instance of <see cref="XmlDocument" /> type representing the XML Schema.</returns>
        public static XmlDocument ReportSchema
        {
            get
            {
                // Reads "Report.xsd" from this assembly's resources under this class's namespace.
                // Moving the class to another namespace changes the resource lookup.
                string schema = EmbeddedResourceProvider.Get<string>(typeof (XmlReportGenerator).Namespace, "Report.xsd",
                                                                     typeof (XmlReportGenerator).Assembly);

                // Parsed again on every access, so each caller gets its own document and can
                // modify it freely.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(schema);
                return doc;
            }
        }

        #region IReportGenerator Members

        public string OutputPath { get; set; }

        /// <summary>
        ///   Gets a default implementation of <see cref="IReportBuilder" /> responsible for the
        ///   coordinaction of the generating process of the report.
        /// </summary>
        /// <param name="formula">
        ///   The formula evaluated by the algorithm upon which
        ///   the builder will base its report.
        /// </param>
        /// <param name="tests">
        ///   The tests evaluated by the algorithm upon which
        ///   the builder will base its report.
        /// </param>
        public XmlReportBuilder GetBuilder(IFormula formula, IEnumerable<ITest> tests)
        {
            // The output path is copied when the builder is created. Changing OutputPath later
            // does not affect builders already handed out.
            XmlReportBuilder builder =
                new XmlReportBuilder(formula, tests)
                    {
                        OutputPath = OutputPath,
                    };
            return builder;
        }

        #endregion

        #region IReportGenerator Members

        /// <summary>
        /// The explicit interface member forwards to the strongly typed overload, so both return
        /// the same kind of builder.
        /// </summary>
        IReportBuilder IReportGenerator.GetBuilder(IFormula formula, IEnumerable<ITest> tests)
        {
            IReportBuilder builder = GetBuilder(formula, tests);
            return builder;
        }

        #endregion
    }
}
