/*
 * Creates a report builder for a formula and the tests used to evaluate it.
 */
using System.Collections.Generic;
using UnitRacer.Grammar;
using UnitRacer.Tests;

namespace UnitRacer.Reporting
{
    public interface IReportGenerator
    {
        IReportBuilder GetBuilder(IFormula formula, IEnumerable<ITest> tests);
    }
}
