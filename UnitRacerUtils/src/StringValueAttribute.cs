using System;

namespace UnitRacer.Utils
{
	/// <summary>
	/// Used to associate a string value with an enum. The value can be retrieved at runtime using the GetStringValue extension method.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public class StringValueAttribute : Attribute
	{
		public string Value
		{
			get;
			// Protected so that derived attributes can set Value after construction.
			protected set;
		}

		/// <summary>
		/// Creates a new StringValue attribute with a given string value. The given value can be obtained at runtime using the GetStringValue extension method.
		/// </summary>
		/// <param name="value"></param>
		public StringValueAttribute(string value)
		{
			Value = value;
		}
	}
}
