namespace UnitRacer.Sampling.Strategies
{
    using System.Collections.Generic;

    using UnitRacer.Sampling.Filters;

    /// <summary>
    ///   A brief composition of sample filters that should be applied by a sampler.
    /// </summary>
    public interface ISamplingStrategy
    {
        #region Public Properties

        /// <summary>
        ///   Gets the sample filters that are supposed to be applied by the sampling strategy.
        /// </summary>
        IList<ISampleFilter> Filters { get; }
        #endregion

        #region Public Methods

        /// <summary>
        ///   Lists, transforms, filters the collection of current values.
        /// </summary>
        /// <returns>
        ///   An enumerated collection of values.
        /// </returns>
        IEnumerable<ulong> Collect();

        /// <summary>
        ///   Inserts a value into the buffer, overwriting the last available position.
        /// </summary>
        /// <param name="value">
        ///   The value to insert.
        /// </param>
        /// <returns>
        ///   <c>true</c> if insert succeeded; <c>false</c> if there's no space for new values.
        /// </returns>
        bool Put(ulong value);

        /// <summary>
        ///   Resets the buffer to its default state (all samples unset).
        /// </summary>
        void Reset();

        #endregion
    }
}
