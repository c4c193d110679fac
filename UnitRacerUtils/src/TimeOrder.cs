namespace UnitRacer.Utils
{
	/// <summary>
	/// Gives means of conversion between time orders (magnitudes), such as Millisecond, Second and Minute.
	/// </summary>
	public enum TimeOrder
	{		
		/// <summary>
		/// The time order (magnitude) of one nanosecond, equal to 1/1,000,000,000 of a second.
		/// </summary>
		Nanoseconds,

		/// <summary>
		/// The time order (magnitude) of one microsecond, equal to 1/1,000,000 of a second.
		/// </summary>
		Microseconds,

		/// <summary>
		/// The time order (magnitude) of  one millisecond, equal to 1/1,000 of a second.
		/// </summary>
		Milliseconds,

		/// <summary>
		/// The time order (magnitude) of one second, equal to 1,000 milliseconds.
		/// </summary>
		Seconds,

		/// <summary>
		/// The time order (magnitude) of one minute, equal to 60 seconds.
		/// </summary>
		Minutes,
		/// <summary>
		/// GetConversionRatio depends on members staying in ascending order of magnitude, because
		/// it compares them with &lt; and &gt;.
		/// </summary>
		Hours,		
		Days
	}	
}
