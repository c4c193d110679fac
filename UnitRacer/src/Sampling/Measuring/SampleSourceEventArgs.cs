using System;
using System.Collections.Generic;

namespace UnitRacer.Sampling.Measuring
{
    /// <summary>
    /// Both sequences are stored as given and not copied. Consumers enumerate whatever the source
    /// passed in, possibly lazily.
    /// </summary>
    public class SampleSourceEventArgs : EventArgs
    {
        private readonly IEnumerable<ulong> _raw;
        private readonly IEnumerable<ulong> _transformed;

        public IEnumerable<ulong> Raw
        {
            get { return _raw; }
        }

        public IEnumerable<ulong> Transformed
        {
            get { return _transformed; }
        }

        /// <summary>
        ///   Creates a new instance of <see cref = "SampleSourceEventArgs" /> that will hold the specified tranformed and raw samples.
        /// </summary>
        /// <param name = "raw">Raw samples acquired from the source of samples.</param>
        /// <param name = "transformed">Transformed sample acquired from the source of samples.</param>
        public SampleSourceEventArgs(IEnumerable<ulong> raw, IEnumerable<ulong> transformed)
        {
            if (raw == null)
                throw new ArgumentNullException("raw");
            if (transformed == null)
                throw new ArgumentNullException("transformed");

            _raw = raw;
            _transformed = transformed;
        }
    }
}
