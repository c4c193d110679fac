/*
 * Maps a sequence of unsigned samples to a processed sequence.
 */
using System.Collections.Generic;

namespace UnitRacer.Sampling.Filters
{
    public interface ISampleFilter
    {
        IEnumerable<ulong> Process(IEnumerable<ulong> data);
    }
}
