namespace UnitRacer.Tests.Shared
{
    /// <summary>
    /// A statistical test metric.
    /// </summary>
    /// <remarks>
    ///   Could be considered as an analogue of ISampleReducer that works over abstract arrays.
    /// </remarks>
    internal interface IMetricBuilder
    {
        /// <summary>
        /// Adds one value to the running metric; call GetResult only after all values are added.
        /// </summary>
        void AddSampleValue(double value);

        double GetResult();

        /// <summary>
        /// Clears accumulated values so the builder can be reused.
        /// </summary>
        void Reset();
    }
}
