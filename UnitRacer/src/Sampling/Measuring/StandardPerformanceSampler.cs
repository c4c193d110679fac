/*
 * Times repeated runs of a functor and exposes the kept durations as a sequence. Each enumeration
 * resets the strategy, feeds it one nanosecond measurement per run until it asks to stop, and
 * collects its values. It then requires a minimum count, raises SamplingFinished and enumerates
 * the values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnitRacer.Generators;
using UnitRacer.Sampling.Functors;
using UnitRacer.Sampling.Strategies;
using UnitRacer.Utils;
using UnitRacer.Utils.Diagnostics;

namespace UnitRacer.Sampling.Measuring
{
    public class StandardPerformanceSampler : IPerformanceSampler
    {
        public IFunctor Functor
        {
            get { return _functor; }
        }

        public IArgumentGenerator Generator
        {
            get { return _generator; }
        }

        public ISamplingStrategy Strategy
        {
            get { return _strategy; }
        }

        public StandardPerformanceSampler(IFunctor functor, IArgumentGenerator generator, ISamplingStrategy strategy)
        {
            if (functor == null)
                throw new ArgumentNullException("functor");

            if (generator == null)
                throw new ArgumentNullException("generator");

            if (strategy == null)
                throw new ArgumentNullException("strategy");

            _functor = functor;
            _generator = generator;
            _strategy = strategy;
        }

        public event EventHandler<IPerformanceSampler, PerformanceSamplerEventArgs> SamplingFinished;

        /// <summary>
        /// Listeners receive the same collected values the caller is about to enumerate.
        /// </summary>
        protected void FireSamplingFinished(IEnumerable<ulong> values)
        {
            if (SamplingFinished != null)
            {
                var e = new PerformanceSamplerEventArgs(values);
                SamplingFinished(this, e);                
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var enumerator = GetEnumerator();
            return enumerator;
        }

        /// <summary>
        /// Every call runs a full sampling pass, so enumerating the sampler twice measures twice;
        /// the event fires before the enumerator is returned.
        /// </summary>
        public IEnumerator<ulong> GetEnumerator()
        {
            var samples = CollectSamples();
            FireSamplingFinished(samples);
            
            return samples.GetEnumerator();
        }

        private IEnumerable<ulong> CollectSamples()
        {
            // Resetting first keeps state from an earlier pass out of this one.
            Strategy.Reset();

            ulong sample;

            // The body runs at least once; Put receives each sample and returns false once the
            // strategy wants no more.
            do
            {
                // Arguments are produced before the stopwatch starts, so their cost is not timed.
                var arguments = Generator.Next();
                
                _stopwatch.Restart();
                Functor.Execute(arguments);
                _stopwatch.Stop();

                sample = _stopwatch.GetElapsedNanoseconds();
            } while (Strategy.Put(sample));

            var values = Strategy.Collect();

            // With the minimum of 20, a strategy that keeps only 15 values makes the pass throw,
            // and no event is raised.
            if(values.Count() < SamplingConstants.SAMPLED_VALUES_MINIMAL_COUNT)
                throw new PerformanceSamplingException(string.Format("Sampling strategy let the sampler collect only {0} values, but {1} is minimum.", values.Count(), SamplingConstants.SAMPLED_VALUES_MINIMAL_COUNT));

            return values;
        }

        private readonly IFunctor _functor;
        private readonly IArgumentGenerator _generator;
        private readonly ISamplingStrategy _strategy;
        private readonly Stopwatch _stopwatch = new Stopwatch();    // Used to measure the duration of a method executions.    
    }
}
