/*
 * Minimum number of values a sampling pass must collect before its result is accepted.
 */
namespace UnitRacer.Sampling
{
    public static class SamplingConstants
    {
        public const int SAMPLED_VALUES_MINIMAL_COUNT = 20;
    }
}
