using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Utils
{
	/// <summary>
	/// Enables getting string value directly from enum value.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// Gets the string value of a StringValueAttribute applied to a enum. If the string value has not been applied, null is returned.
		/// </summary>
		public static string GetStringValue(this Enum value)
		{
			if (value == null)
			{
				throw new NullReferenceException();
			}
			Type type = value.GetType();
			// Relies on ToString returning a single field name. A combined flags value or an
			// undefined value has no matching field, so null is returned for it.
			FieldInfo fieldInfo = type.GetField(value.ToString());
			if (fieldInfo == null)
			{
				return null;
			}
			IEnumerable<StringValueAttribute> attributes = fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false).Cast<StringValueAttribute>();
			// Only the first attribute is used, and null is returned when the field has none.
			string result = attributes.Count() > 0 ? attributes.First().Value : null;
			return result;
		}

		/// <summary>
		/// Indicates whether this instance has a FlagsAttribute attached to the enum type.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsFlags(this Enum value)
		{
			if (value == null)
			{
				throw new NullReferenceException();
			}
			var type = value.GetType();
			// The inherit argument is true, but enums cannot be derived from, so only the enum's
			// own attribute counts.
			var customAttributes = type.GetCustomAttributes(typeof(FlagsAttribute), true);
			var result = !customAttributes.IsEmpty();
			return result;
		}

		/// <summary>
		/// Gets a string representation of the names of each value of an enum containing a flag, as [a, b, c].
		/// </summary>
		public static string ToStringExplicit(this Enum value)
		{
			var result = value.ToStringExplicit("[", ", ", ", ", "]");
			return result;
		}

		/// <summary>
		/// Gets a string representation of the names of each value of an enum containing a flag.
		/// </summary>		
		/// <returns></returns>
		public static string ToStringExplicit(this Enum value, string openingString, string delimiter, string lastDelimiter, string closingString)
		{
			if (value == null)
			{
				throw new NullReferenceException();
			}
			if (!value.IsFlags())
			{
				throw new ArgumentException("This extension method is valid only for enum values that come from enums that are marked with the Flags attribute.");
			}
			// Lists the names of the non-zero flags that are set in value.
			var result = value.GetType()					
							.GetFields(BindingFlags.Public | BindingFlags.Static)
							.Where(fi => Convert.ToDecimal(fi.GetValue(null)) != 0 && value.HasFlag((Enum)fi.GetValue(null)))
							.Select(fi => fi.Name)
							.ToStringExplicit(openingString, delimiter, lastDelimiter, closingString);
			return result;
		}
	}
}
