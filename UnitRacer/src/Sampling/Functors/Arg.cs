namespace UnitRacer.Sampling.Functors
{
	/// <summary>
	/// A class that provides easy access to argument generation.
	/// </summary>
	public static class Arg
	{
		/// <summary>
		/// Generates a value of the requested type - it is here just for convenience.
		/// </summary>
		/// <typeparam name="T">
		/// The type of value to generate.
		/// </typeparam>
		/// <returns>
		/// The default value of the type.
		/// </returns>
		public static T Of<T>()
		{
			// Only the type parameter matters; the returned default value is not a generated
			// argument.
			return default(T);
		}
	}
}
