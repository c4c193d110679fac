using System;

namespace UnitRacer.Utils
{
	/// <summary>
	/// Thrown when a value has a type other than the one that is required.
	/// </summary>
	public class InvalidTypeException : Exception
	{
		public InvalidTypeException(string message)
			: base(message)
		{
		}
	}
}
