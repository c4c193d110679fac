using System;
using System.Linq;
using UnitRacer.Utils;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Characteristics.Shared
{
	/// <summary>
	///   Provides helper methods for encapsulation of the member outlets of the <see cref="ICharacteristic">characteristic.</see>
	/// </summary>
	public static class CharacteristicHelper
	{
		/// <summary>Gets the descriptive representation of the given <see langword="Type" /> instance.</summary>
		/// <param name="characteristic"> The <see langword="Type" /> instance to get the descriptive representation for. </param>
		/// <returns>The descriptive <see langword="String" /> of the given <see langword="Type" /> instance.</returns>
		/// <remarks>
		///   If the specified <see langword="Type" /> instance is decorated with <see cref="StringValueAttribute" />, the value of the
		///   attribute will be returned. If not, the method matches the declared name of the characteristic.
		/// </remarks>
		public static string GetStringValue(Type characteristic)
		{
			// A null type and a type not implementing ICharacteristic are rejected before any
			// attribute lookup.
			if (characteristic == null)
			{ throw new ArgumentNullException("characteristic"); }
			if (!IsCharacteristic(characteristic))
			{ throw new ArgumentException(string.Format("The specified type ({0}) is not a characteristic.", characteristic)); }

			// Inherited attributes are ignored, so a derived characteristic without its own
			// StringValueAttribute falls back to its type name.
			object[] result = characteristic.GetCustomAttributes(typeof(StringValueAttribute), false);
			var attributes = result.Cast<StringValueAttribute>();

			if (attributes.IsEmpty())
			{ return characteristic.Name; }

			StringValueAttribute attribute = attributes.First();
			return attribute.Value;
		}

		/// <summary>Returns value indicating whether or not the given <see langword="Type" /> instance implements the <see cref="ICharacteristic" /> interface.</summary>
		/// <param name="type">The <see langword="Type" /> instance to test against the <see cref="ICharacteristic" /> interface.</param>
		/// <returns>
		///   <see langword="true" /> if the specified <see langword="Type" /> instance implements the <see cref="ICharacteristic" /> interface; otherwise <see langword="false" />.
		/// </returns>
		public static bool IsCharacteristic(Type type)
		{
			if (type == null)
			{ throw new ArgumentNullException("type"); }
			return type.Implements(typeof(ICharacteristic));
		}
	}
}
