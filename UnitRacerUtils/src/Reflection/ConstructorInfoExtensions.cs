/*
 * Renders a constructor as a readable signature: the declaring type's name with its generic
 * arguments in angle brackets, followed by the parameter types in parentheses, each rendered by
 * GetGenericName.
 */
using System;
using System.Linq;
using System.Reflection;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Utils.Reflection {
	public static class ConstructorInfoExtensions {
		public static string GetGenericName(this ConstructorInfo instance) {
			if (instance == null) {
				throw new NullReferenceException();
			}

			// A constructor is named ".ctor", so the name comes from its declaring type.
			Type type = instance.DeclaringType;
			string name;
			if (!type.IsGenericType) {
				name = type.Name;
			}
			else {
				// Generic type names carry an arity suffix, e.g. "List`1", so splitting at the
				// backtick leaves "List".
				string rawName = type.Name.Split('`')[0];
				var rawParameters = type.GetGenericArguments().Select(ga => ga.GetGenericName());
				name = string.Format("{0}<{1}>", rawName, rawParameters.ToStringExplicit("", ", ", ""));
			}

			var parameters = instance.GetParameters().Select(p => p.ParameterType.GetGenericName());
			string result = string.Format("{0}({1})", name, string.Join(", ", parameters));
			return result;
		}
	}
}
