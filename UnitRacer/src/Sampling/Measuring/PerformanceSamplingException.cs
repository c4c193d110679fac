/*
 * Exception for failed timing runs, such as a sampling strategy keeping too few values; it offers
 * the usual parameterless, message and inner-exception constructors.
 */
using System;
using System.Security.Permissions;

namespace UnitRacer.Sampling.Measuring
{
    [Serializable]
    public class PerformanceSamplingException : Exception
    {
        public PerformanceSamplingException()
        {
        }

        public PerformanceSamplingException(string message)
            : base(message)
        {
        }

        public PerformanceSamplingException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
