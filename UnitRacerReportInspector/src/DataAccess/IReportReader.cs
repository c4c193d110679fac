/*
 * Reads one report: exposes its formula and, for a term ID, that term's raw or transformed samples
 * as unsigned integers.
 */
using System;
using System.Collections.Generic;
using UnitRacer.Reporting;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;

namespace UnitRacer.ReportInspector.DataAccess {
    public interface IReportReader : IDisposable {
        FormulaElement Formula { get; }

        IEnumerable<ulong> GetRawSamples(int termID);

        IEnumerable<ulong> GetTransformedSamples(int termID);
    }
}
