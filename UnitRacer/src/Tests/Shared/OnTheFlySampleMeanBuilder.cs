using System.Linq;

namespace UnitRacer.Tests.Shared
{
    /// <summary>
    /// Mean estimate of the sample, computed on the fly from a running sum and count (to save memory).
    /// </summary>
    public class OnTheFlySampleMeanBuilder : IMetricBuilder
    {
        private double _summedValues;
        private ulong _valueCount;

        /// <summary>
        /// The sum grows without bound, so very large or very many values can lose precision in the
        /// double.
        /// </summary>
        public void AddSampleValue(double value)
        {
            _summedValues += value;
            _valueCount++;
        }

        /// <summary>
        /// With no values added this is 0 divided by 0, which gives NaN rather than an exception.
        /// </summary>
        public double GetResult()
        {
            // Sample mean is arithmetic mean of its elements.
            double averagedValues = _summedValues / _valueCount;
            return averagedValues;
        }

        /// <summary>
        /// Clears both running totals so the builder can be reused for a new sample.
        /// </summary>
        public void Reset()
        {
            _summedValues = 0;
            _valueCount = 0;
        }
    }
}
