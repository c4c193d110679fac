using System;
using UnitRacer.Characteristics.Shared;
using UnitRacer.Sampling.Measuring;

namespace UnitRacer.Grammar
{
    /// <summary>
    /// Terms identify particular characteristics of either one (one-sample test, e.g. mean of a variable) or two (two-sample test; e.g. difference of two variables' means) variables.
    /// Those variables are sampled in parallel.
    /// </summary>
    public class FunctorTerm : ITerm
    {
        /// <summary>
        /// Must be a type that CharacteristicHelper accepts as a characteristic; the constructor
        /// enforces this.
        /// </summary>
        private readonly Type _characteristic;
        private readonly ISampleSource _sampleSource;

        public Type Characteristic
        {
            get { return _characteristic; }
        }

        public ISampleSource SampleSource
        {
            get { return _sampleSource; }
        }

        /// <summary>
        /// Both arguments are checked before assignment, so an instance never holds a null or
        /// non-characteristic type.
        /// </summary>
        public FunctorTerm(Type characteristic, ISampleSource sampleSource)
        {
            if (characteristic == null) { throw new ArgumentNullException("characteristic"); }
            if (!CharacteristicHelper.IsCharacteristic(characteristic))
            {
                throw new ArgumentException(String.Format("The specified type ({0}) is not a characteristic.", characteristic));
            }
            if (sampleSource == null) { throw new ArgumentNullException("sampleSource"); }

            _characteristic = characteristic;
            _sampleSource = sampleSource;
        }

        /// <summary>
        /// Renders as characteristic(functor), for example the mean over one method's samples.
        /// </summary>
        public override string ToString()
        {
            string characteristicString = CharacteristicHelper.GetStringValue(this.Characteristic);
            string methodFunctorString = this.SampleSource.Sampler.Functor.ToString();
            string result = String.Format("{0}({1})", characteristicString, methodFunctorString);
            return result;
        }
    }
}
