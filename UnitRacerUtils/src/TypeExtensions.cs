using System;
using System.Linq;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Utils
{
	/// <summary>
	/// Inheritance checks on System.Type that reject arguments the check cannot answer for, instead
	/// of quietly returning false.
	/// </summary>
	public static class TypeExtensions
	{
		/// <summary>
		/// Dispatches to Extends when the ancestor is a class and to Implements when it is an
		/// interface. A type counts as descending from itself.
		/// </summary>
		public static bool DescendsFrom(this Type thisType, Type ancestorType)
		{
			if (thisType == null)
			{
				// Thrown by hand so that a call on a null receiver behaves like an instance method
				// call.
				throw new NullReferenceException();
			}
			if (!(thisType.IsClass || thisType.IsInterface || thisType.IsValueType))
			{
				throw new InvalidOperationException("Extension method 'Descends' for 'System.Type' must be invoked only on classes, interfaces or value types. It was invoked on type '" + thisType.Name + "'.");
			}
			if (ancestorType == null)
			{
				throw new ArgumentNullException("ancestorType");
			}
			if (!(ancestorType.IsClass || ancestorType.IsInterface))
			{
				throw new ArgumentException("Parameter 'ancestorType' has to be a class or an interface. Its value is type '" + ancestorType.Name + "', which is non of those.");
			}
			// A value type can only extend a class such as System.ValueType or System.Object, so
			// it is checked the same way as a class.
			if (thisType.IsClass || thisType.IsValueType)			// a class or a value type
			{
				if (ancestorType.IsClass) // we're only checiking for class extension
				{
					return thisType.Extends(ancestorType);
				}
				return thisType.Implements(ancestorType);
			}
			// here thisType.IsInterface			
			if (ancestorType.IsClass)
			{
				// An interface never has a class as a base, so this combination is rejected rather
				// than answered with false.
				throw new InvalidOperationException("Extension method 'Descends' for 'System.Type' has been invoked on an interface but the 'ancesterType' ('" + ancestorType.Name + "') is a class.");		
			}
			return thisType.Implements(ancestorType);	
		}

		/// <summary>
		/// Walks the BaseType chain from thisType itself up to System.Object. Passing the same
		/// class for both arguments therefore returns true.
		/// </summary>
		public static bool Extends(this Type thisType, Type baseClassType)
		{
			if (!(thisType.IsClass || thisType.IsValueType))
			{
				throw new InvalidOperationException("Extension method 'Extends' for 'System.Type' must be invoked only on classes or value types. It was invoked on type '" + thisType.Name + "'.");
			}
			if (!baseClassType.IsClass)
			{
				throw new ArgumentException("Supplied argument 'baseClassType' (" + baseClassType.Name + ") does not represent a class.");
			}
			bool result = false;
			for (Type type = thisType; type != null; type = type.BaseType)
			{
				if (type == baseClassType)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		///	Gets the name of the generic type. If this instance of type is not generic, 'Type.Name' is returned.
		/// Absent of means of using C# syntax, implicit parameter types are used for composing the name of the returned type.
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public static string GetGenericName(this Type instance)
		{
			if (instance == null)
			{
				throw new NullReferenceException();
			}
			if (!instance.IsGenericType)
			{
				return instance.Name;
			}
			// Removes the arity suffix, so "Dictionary`2" becomes "Dictionary"; a type nested in a
			// generic class has none. The result is then rebuilt with C#-style angle brackets.
			string name = instance.Name.Split('`')[0];
			// Recursion handles nested generics, for example Dictionary<String, List<Int32>>.
			var gaTypeNames = instance.GetGenericArguments().Select(ga => GetGenericName(ga));
			return string.Format("{0}<{1}>", name, gaTypeNames.ToStringExplicit(openingString: "", delimiter: ", ", closingString: ""));
		}

		/// <summary>
		/// Checks if the instance of System.Type is among specified interface type's implementers.
		/// </summary>
		/// <param name="thisType"></param>
		/// <param name="interfaceType"></param>
		/// <returns></returns>
		public static bool Implements(this Type thisType, Type interfaceType)
		{
			if (thisType == null)
			{
				throw new NullReferenceException();
			}
			if (!(thisType.IsClass || thisType.IsInterface || thisType.IsValueType))
			{
				throw new InvalidOperationException("Extension method 'Implements' for 'System.Type' must be invoked only on classes, interfaces or value types. It was invoked on type '" + thisType + "'.");
			}
			if (!interfaceType.IsInterface)
			{
				throw new ArgumentException("Supplied argument 'interfaceType' (" + interfaceType + ") does not represent an interface.");
			}
			// GetInterfaces does not list the type itself, so an interface compared with itself is
			// handled by the next check.
			var interfaceIsOnThisTypesList = thisType.GetInterfaces().Contains(interfaceType);
			var isTheSameType = thisType == interfaceType;
			return isTheSameType || interfaceIsOnThisTypesList;
		}
	}
}
