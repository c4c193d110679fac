/*
 * Contract for evaluating experiments against a settable collection of tests, with optional
 * reporting through a configurable report generator.
 */
using System.Collections.Generic;
using UnitRacer.Experiments;
using UnitRacer.Reporting;
using UnitRacer.Tests;

namespace UnitRacer.Evaluation
{
    public interface IEngine
    {
        IReportGenerator ReportGenerator { get; set; }

        bool ReportingActive { get; set; }

        ICollection<ITest> Tests { get; set; }

        bool Evaluate(IExperiment experiment);

        bool Evaluate(IExperiment experiment, bool generateReport);
    }
}
