/*
 * Exposes one process-wide engine through static members. Every property and both Evaluate
 * overloads forward straight to a single StandardEngine created when the type initializes.
 * Reporting flags and the test collection set here are therefore shared by all callers and seen by
 * every later Evaluate call.
 */
using System.Collections.Generic;
using UnitRacer.Evaluation;
using UnitRacer.Experiments;
using UnitRacer.Reporting.Xml;
using UnitRacer.Tests;
using UnitRacer.Utils.Collections;

namespace UnitRacer
{
    /// <summary>Acts as an evaluation center for URT.</summary>
    public static class Engine
    {
        /// <summary>The actual "engine instance" to use.</summary>
        private static readonly IEngine _engine = new StandardEngine();

        public static XmlReportGenerator ReportGenerator
        {
            get
            {
                // The cast assumes the engine's report generator is an XmlReportGenerator; any
                // other implementation makes this getter throw InvalidCastException.
                XmlReportGenerator result = (XmlReportGenerator)_engine.ReportGenerator;
                return result;
            }
        }

        public static bool ReportingActive
        {
            get
            {
                return _engine.ReportingActive;
            }
            set
            {
                _engine.ReportingActive = value;
            }
        }
        public static ICollection<ITest> Tests
        {
            get
            {
                return _engine.Tests;
            }
            set
            {
                _engine.Tests = value;
            }
        }

        public static bool Evaluate(IExperiment experiment)
        {
            bool result = _engine.Evaluate(experiment);
            return result;
        }

        public static bool Evaluate(IExperiment experiment, bool generateReport)
        {
            bool result = _engine.Evaluate(experiment, generateReport);
            return result;
        }
    }
}
