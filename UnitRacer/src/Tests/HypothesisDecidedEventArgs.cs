/*
 * Read-only event data reporting a decided hypothesis, whether it was not rejected, and its
 * p-value.
 */
using System;
using UnitRacer.Grammar;

namespace UnitRacer.Tests
{
    public class HypothesisDecidedEventArgs : EventArgs
    {
        public Hypothesis Hypothesis
        {
            get { return _hypothesis; }
        }

        public bool NotRejected
        {
            get { return _notRejected; }
        }

        public double PValue
        {
            get { return _pValue; }
        }

        public HypothesisDecidedEventArgs(Hypothesis hypothesis, bool notRejected, double pValue)
        {
            if (hypothesis == null)
                throw new ArgumentNullException("Hypothesis");

            // Both ends are allowed, so 0 and 1 pass, while -0.1 or 1.5 throw.
            if(pValue < 0 || pValue > 1)
                throw new ArgumentOutOfRangeException("pValue", "The p-value must be between 0 and 1 inclusively.");

            _hypothesis = hypothesis;
            _pValue = pValue;
            _notRejected = notRejected;
        }

        private readonly Hypothesis _hypothesis;
        private readonly double _pValue;
        private readonly bool _notRejected;
    }
}
