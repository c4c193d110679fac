/*
 * Converts a stopwatch's elapsed ticks to whole microseconds or nanoseconds, truncating any
 * fraction.
 */
using System;
using System.Diagnostics;

namespace UnitRacer.Utils.Diagnostics
{
	public static class StopwatchExtensions
	{
		public static ulong GetElapsedMicroseconds(this Stopwatch instance)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			ulong frequency = (ulong) Stopwatch.Frequency;
			ulong ticks = (ulong) instance.ElapsedTicks;
			// Splitting the value into whole seconds and a remainder keeps ticks * 1000000 from
			// overflowing. With frequency 10,000,000 and 25,000,000 ticks, the result is 2 *
			// 1000000 + 5,000,000 * 1000000 / 10,000,000 = 2,500,000.
			return ticks / frequency * 1000000 + ticks % frequency * 1000000 / frequency;
		}

		public static ulong GetElapsedNanoseconds(this Stopwatch instance)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			ulong frequency = (ulong) Stopwatch.Frequency;
			ulong ticks = (ulong) instance.ElapsedTicks;
			return ticks / frequency * 1000000000 + ticks % frequency * 1000000000 / frequency;
		}
	}
}
