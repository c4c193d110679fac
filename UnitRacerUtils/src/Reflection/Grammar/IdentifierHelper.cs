using System;
using System.Text.RegularExpressions;

namespace UnitRacer.Utils.Reflection.Grammar {
	public static class IdentifierHelper {
		/// <summary>
		/// Allows a leading letter or underscore, then letters, digits and underscores, so "_a1"
		/// and "a_b" match while "1a" and "" do not.
		/// </summary>
		private const string IDENTIFIER_PATTERN = "^[_a-zA-Z][_a-zA-Z0-9]*$";

		public static bool IsValid(string identifier) {
			if (identifier == null) {
				throw new ArgumentNullException("identifier");
			}

			bool result = Regex.IsMatch(identifier, IDENTIFIER_PATTERN);
			return result;
		}
	}
}
