/*
 * Exception for an enum value that a switch did not expect; its message names the value and its
 * enum type.
 */
using System;

namespace UnitRacer.Utils
{
	public class UnexpectedEnumValueException : Exception
	{
		private readonly string _message;
		
		public override string Message
		{
			get
			{
				return _message;
			}
		}
		
		public UnexpectedEnumValueException(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			// Non-enum arguments are rejected so that the message always refers to an enum type.
			if (!value.GetType().IsEnum)
			{
				throw new ArgumentException(string.Format("Supplied value '{0}' has wrong type. Expected '{1}', got '{2}'.", value, typeof(Enum).FullName, value.GetType().FullName));
			}
			_message = string.Format("Unexpected value '{0}' for enum '{1}'.", value, value.GetType().Name);
		}
	}
}
