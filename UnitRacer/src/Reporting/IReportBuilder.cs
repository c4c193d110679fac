using System;
using UnitRacer.Grammar;
using UnitRacer.Tests;

namespace UnitRacer.Reporting
{
    /// <summary>
    /// Defines an interface to be implemented by an instance collecting and storing information for a report.
    /// </summary>
    public interface IReportBuilder : IDisposable
    {
        /// <summary>
        /// Tells whether Finish has been called.
        /// </summary>
        bool Finished { get; }

        void Finish();
    }
}
