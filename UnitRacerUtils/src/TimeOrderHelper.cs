namespace UnitRacer.Utils
{
	public static class TimeOrderHelper
	{
		/// <summary>
		/// The result is truncated toward zero after the double multiply. For example, 1,500 ms
		/// converted to seconds gives 1.
		/// </summary>
		public static ulong Convert(ulong value, TimeOrder valueOrder, TimeOrder targetOrder)
		{
			var conversionRatio = GetConversionRatio(valueOrder, targetOrder);
			var result = (ulong) (value * conversionRatio);
			return result;
		}
		/// <summary>
		/// Recurses one order down at a time until the orders meet. For example, Hours to Seconds
		/// is 60 * 60 * 1 = 3600.
		/// </summary>
		public static double GetConversionRatio(TimeOrder fromOrder, TimeOrder toOrder)
		{
			// used for conversions from an order to a lower order ( 1 minute = 60 seconds, 1 hour = 60 minutes, ... )
			if (fromOrder > toOrder)
			{
				switch (fromOrder)
				{
					case TimeOrder.Microseconds:
						return 1000d * GetConversionRatio(TimeOrder.Nanoseconds, toOrder);
					case TimeOrder.Milliseconds:
						return 1000d * GetConversionRatio(TimeOrder.Microseconds, toOrder);
					case TimeOrder.Seconds:
						return 1000d * GetConversionRatio(TimeOrder.Milliseconds, toOrder);
					case TimeOrder.Minutes:
						return 60d * GetConversionRatio(TimeOrder.Seconds, toOrder);
					case TimeOrder.Hours:
						return 60d * GetConversionRatio(TimeOrder.Minutes, toOrder);
					case TimeOrder.Days:
						return 24d * GetConversionRatio(TimeOrder.Hours, toOrder);
					default:
						throw new UnexpectedEnumValueException(fromOrder);
				}
			}
			// if second value is of higher magnitude then calculate the conversion ratio using the previous algorithm
			if (fromOrder == toOrder)
			{
				return 1d;
			}
			// Upward conversions reuse the downward ratio inverted, so Seconds to Minutes is 1/60.
			var result = 1d / GetConversionRatio(toOrder, fromOrder);
			return result;
		}
	}
}
