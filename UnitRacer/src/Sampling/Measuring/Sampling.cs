namespace UnitRacer.Sampling.Measuring
{
    using System.Collections;
    using System.Collections.Generic;

    using UnitRacer.Generators;
    using UnitRacer.Sampling.Functors;
    using UnitRacer.Sampling.Strategies;
    using UnitRacer.Utils;

    /// <summary>
    ///   A sampling device that provides an asynchronous stream of measurements or derived values.
    /// </summary>
    public interface ISampleSource : IEnumerable<ulong>
    {
        #region Public Properties

        /// <summary>
        ///   An event that proxies SamplingFinished event of the sampler
        ///   during update of current value and fires prior to this instance's SamplingFinished.
        /// </summary>
        event EventHandler<ISampleSource, SampleSourceEventArgs> SamplingFinished;

        /// <summary>
        ///   Gets a pre-configured sampler that provides source samples.
        /// </summary>
        IPerformanceSampler Sampler { get; }

        /// <summary>
        ///   Gets the projection that this object performs upon the source values.
        /// </summary>
        Transformation Transformation { get; }
        #endregion
    }

    /// <summary>
    ///   A sampler that provides its user with measurements or derived values.
    /// </summary>
    public interface IPerformanceSampler : IEnumerable<ulong>
    {
        #region Public Properties

        /// <summary>
        ///   Gets a performance evaluation function.
        /// </summary>
        IFunctor Functor { get; }

        /// <summary>
        ///   Gets the generator of aguments for the wrapped functor.
        /// </summary>
        IArgumentGenerator Generator { get; }

        /// <summary>
        ///   Gets the sampling strategy that's being used with this sampler.
        /// </summary>
        ISamplingStrategy Strategy { get; }

        /// <summary>
        ///   An event that fires when a sampling procedure has finished.
        /// </summary>
        event EventHandler<IPerformanceSampler, PerformanceSamplerEventArgs> SamplingFinished;

        #endregion
    }
}
