/*
 * Draws random instants between a settable minimum and maximum, by default the full DateTime
 * range, by scaling the range's tick count with a uniform fraction.
 */
using System;

namespace UnitRacer.Generators
{
    public class DateTimeRandom
    {
        private DateTime _maxValue = DateTime.MaxValue;
        private DateTime _minValue = DateTime.MinValue;
        private readonly Random _rand;

        public DateTime MinValue
        {
            get { return _minValue; }
            set
            {
                // The bounds are checked against each other, so moving both above the current
                // maximum requires setting MaxValue first.
                if (value > MaxValue)
                    throw new ArgumentOutOfRangeException("value", "Min value cannot be greater than the max value.");

                _minValue = value;
            }
        }

        public DateTime MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (value < MinValue)
                    throw new ArgumentOutOfRangeException("value", "Max value cannot be smaller than the min value.");

                _maxValue = value;
            }
        }

        public DateTimeRandom()
        {
            _rand = new Random();
        }

        /// <summary>
        /// A fixed seed repeats the same sequence of instants for the same bounds.
        /// </summary>
        public DateTimeRandom(int seed)
        {
            _rand = new Random(seed);
        }

        public DateTimeRandom(Random random)
        {
            if (random == null)
                throw new ArgumentNullException("random");

            _rand = random;
        }

        public DateTime Next()
        {
            // NextDouble lies in [0, 1), so results fall in [MinValue, MaxValue); for a ten-day
            // range and a draw of 0.25, the result is MinValue plus 2.5 days.
            var difference = MaxValue - MinValue;
            var span = new TimeSpan((long)(difference.Ticks * _rand.NextDouble()));
            var result = MinValue + span;
            return result;
        }
    }
}
