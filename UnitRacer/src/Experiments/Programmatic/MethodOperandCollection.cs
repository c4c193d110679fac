using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Utils.Collections;
using UnitRacer.Utils.Reflection.Grammar;

namespace UnitRacer.Experiments.Programmatic
{
	/// <summary>
	///   Implements collection of method mapping for the <see cref="ExpressionParser" /> class.
	/// </summary>
	public class MethodOperandCollection
	{
		/// <summary>
		/// The fixed set of aliases taken from the expression; only these can ever be registered.
		/// </summary>
		private readonly IEnumerable<string> _aliases;
		private readonly IDictionary<string, MethodOperand> _methodOperandMapping;

		/// <summary>
		///   Gets or sets a <see cref="MethodOperand" /> instance for the specified alias in the underlying <see cref="MethodOperandCollection" />.
		/// </summary>
		/// <param name="alias">
		///   The alias, to get or set a subsititution for. In case of the <see cref="ExpressionParser" />, the alias is the method invocation
		///   of the given substitution. e. g. 'Method(argument)'.
		/// </param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">alias</exception>
		/// <exception cref="ArgumentException">Alias '{0}' is not a valid identifier.;alias</exception>
		/// <exception cref="InvalidOperationException">No characteristic registered for alias '{0}'.</exception>
		public MethodOperand this[string alias]
		{
			get
			{
				if (alias == null) { throw new ArgumentNullException("alias"); }
				if (!IdentifierHelper.IsValid(alias)) { throw new ArgumentException(string.Format("Alias '{0}' is not a valid identifier.", alias), "alias"); }
				// Reading an alias that is known but not yet registered throws rather than
				// returning null.
				if (!Contains(alias)) { throw new InvalidOperationException(string.Format("No characteristic registered for alias '{0}'.", alias)); }

				MethodOperand methodOperand = _methodOperandMapping[alias];
				return methodOperand;
			}
			// Setting goes through Register, so the same alias, membership and non-null checks
			// apply.
			set { Register(alias, value); }
		}

		/// <summary>
		///   Initializes an instance of <see cref="MethodOperandCollection" /> for the specified collection of <paramref name="aliases" />.
		/// </summary>
		/// <param name="aliases">
		///   The collection of method aliases, i.e. a collection of method invocation strings like 'Method(argument)'.
		/// </param>
		/// <exception cref="ArgumentNullException">aliases</exception>
		/// <exception cref="ArgumentException">
		///   Collection of aliases contains a null element.
		///   or
		///   Alias '{0}' is not a valid identifier.
		/// </exception>
		public MethodOperandCollection(IEnumerable<string> aliases)
		{
			if (aliases == null) { throw new ArgumentNullException("aliases"); }
			// Checked before the identifier test so a null never reaches IdentifierHelper.IsValid.
			if (aliases.Contains(null)) { throw new ArgumentException("Collection of aliases contains a null element."); }
			if (aliases.Any(a => !IdentifierHelper.IsValid(a))) { throw new ArgumentException(string.Format("Alias '{0}' is not a valid identifier.", aliases.First(a => !IdentifierHelper.IsValid(a)))); }

			// A copy is kept, so later changes to the caller's collection do not change which
			// aliases are accepted.
			_aliases = aliases.Duplicate();
			_methodOperandMapping = new Dictionary<string, MethodOperand>();
		}

		/// <summary>
		///   Determines whether the underlying <see cref="MethodOperandCollection" /> contains an element with the specified <paramref name="alias" />.
		///   In other words, whehter the collection of registered method substutions contains given key.
		/// </summary>
		/// <param name="alias">The alias of a method implemented within the expression tree.</param>
		/// <returns>
		///   <see langword="true" /> if the underlying collection contains an element with the specified <paramref name="alias" />, otherwise <see langword="false" />.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">alias</exception>
		/// <exception cref="System.ArgumentException">The specified alias ({0}) is not a valid identifier.;alias</exception>
		public bool Contains(string alias)
		{
			if (alias == null) { throw new ArgumentNullException("alias"); }
			if (!IdentifierHelper.IsValid(alias)) { throw new ArgumentException(string.Format("The specified alias ({0}) is not a valid identifier.", alias), "alias"); }

			// Reports registration only; a valid alias from the expression that has no operand yet
			// yields false.
			return _methodOperandMapping.ContainsKey(alias);
		}

		/// <summary>
		///   Registers a <see cref="MethodOperand" /> <paramref name="operand" /> for the specified <paramref name="alias" /> in the underlying collection.
		/// </summary>
		/// <param name="alias">
		///   The alias, to register a subsititution for. In case of the <see cref="ExpressionParser" />, the alias is the method invocation
		///   of the given substitution. e.g. 'Method(argument)'.
		/// </param>
		/// <param name="operand">The method operand of the registered method. Null parameter is not allowed, use <see cref="Unregister" /> to unregister the method instead.</param>
		/// <exception cref="System.ArgumentException">The specified alias ({0}) is not a valid identifier.;alias</exception>
		/// <exception cref="System.InvalidOperationException">Specified string ('{0}') does not match any method from the expression.</exception>
		/// <exception cref="System.ArgumentNullException">operand - If you want to unregister mapping for an alias, use the Unregister method.</exception>
		public void Register(string alias, MethodOperand operand)
		{
			if (alias == null) { throw new ArgumentNullException("alias"); }
			if (!IdentifierHelper.IsValid(alias)) { throw new ArgumentException(string.Format("The specified alias ({0}) is not a valid identifier.", alias), "alias"); }
			// Registration is limited to aliases given at construction, so the mapping never holds
			// keys absent from the expression.
			if (!_aliases.Contains(alias)) { throw new InvalidOperationException(string.Format("Specified string ('{0}') does not match any method from the expression.", alias)); }

			if (operand == null) { throw new ArgumentNullException("operand", "If you want to unregister mapping for an alias, use the Unregister method."); }

			// Registering an alias again replaces the earlier operand.
			_methodOperandMapping[alias] = operand;
		}

		/// <summary>Removes the mapped <see cref="MethodOperand" /> object for the given <paramref name="alias" />.</summary>
		/// <param name="alias">The alias, to remove the subsititution for.</param>
		/// <exception cref="System.ArgumentException">The specified alias ({0}) is not a valid identifier.;alias</exception>
		public void Unregister(string alias)
		{
			if (alias == null) { throw new ArgumentNullException("alias"); }
			if (!IdentifierHelper.IsValid(alias)) { throw new ArgumentException(string.Format("The specified alias ({0}) is not a valid identifier.", alias), "alias"); }

			// Removing an alias that is not registered is silently ignored.
			_methodOperandMapping.Remove(alias);
		}
	}
}
