using System;
using System.Collections.Generic;

namespace UnitRacer.Sampling.Measuring
{
    /// <summary>
    ///   Holds the data that are sent with the event raised when a performance sampler finishes sampling.
    /// </summary>
    public class PerformanceSamplerEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as given and not copied. A lazy sequence is enumerated when consumers read it.
        /// </summary>
        private readonly IEnumerable<ulong> _samples;

        /// <summary>
        ///   Samples acquired from the source of samples.
        /// </summary>
        public IEnumerable<ulong> Samples
        {
            get { return _samples; }
        }

        /// <summary>
        ///   Creates a new instance of <see cref = "PerformanceSamplerEventArgs" /> that will hold the specified samples.
        /// </summary>
        /// <param name = "values">Samples acquired from the source of samples.</param>
        public PerformanceSamplerEventArgs(IEnumerable<ulong> values)
        {
            if (values == null)
                throw new ArgumentNullException("values");

            _samples = values;
        }
    }
}
