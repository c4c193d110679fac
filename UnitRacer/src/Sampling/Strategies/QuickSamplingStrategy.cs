/*
 * Configures ExplicitSamplingStrategy with SKIP 0 and TAKE 20; the 20 equals
 * SAMPLED_VALUES_MINIMAL_COUNT.
 */
using UnitRacer.Generators;

namespace UnitRacer.Sampling.Strategies
{
    public class QuickSamplingStrategy : ExplicitSamplingStrategy
    {
        private const int SKIP = 0;
        private const int TAKE = 20;
        public QuickSamplingStrategy() : base(SKIP, TAKE) { }
    }
}
