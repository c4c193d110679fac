using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Utils.Collections;
using UnitRacer.Utils.Reflection.Grammar;
using UnitRacer.Characteristics;
using UnitRacer.Characteristics.Shared;

namespace UnitRacer.Experiments.Programmatic
{
    /// <summary>
    /// Maps the aliases used in a formula to characteristic types. Only aliases given at
    /// construction can ever be registered.
    /// </summary>
    public class CharacteristicCollection
    {
        #region Private Fields

        /// <summary>
        /// Aliases with a built-in meaning. An alias named "mean" is mapped to Mean automatically
        /// unless it is unregistered.
        /// </summary>
        private static readonly IDictionary<string, Type> DEFAULT_MAPPING =
            new Dictionary<string, Type>
                {
                    {"mean", typeof (Mean)},
                };

        private readonly IEnumerable<string> _aliases;
        private readonly IDictionary<string, Type> _characteristicMapping;

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets the characteristic's type that this alias is mapped to. Always contains
        ///   an entry for each of the aliases that appear in the formula.
        /// </summary>
        /// <exception cref="ArgumentNullException">Attempted to set a null string as a mapping or a null string as a key.</exception>
        /// <exception cref="ArgumentException">Key or value do not refer to a valid type or identifier.</exception>
        /// <exception cref="InvalidOperationException">
        ///   Attempted to set a mapping for a string that does not appear as a key in
        ///   this object or attempted to get a mapping for a string that does not register any characteristic.
        /// </exception>
        /// <param name="alias">An alias that is registered/unregistered in the collection.</param>
        /// <returns>The Type object of the characteristic to which the specified alias is currently registered.</returns>
        public Type this[string alias]
        {
            get
            {
                if (alias == null)
                    throw new ArgumentNullException("alias");

                if (!IdentifierHelper.IsValid(alias))
                    throw new ArgumentException(
                        string.Format("Alias '{0}' is not a valid identifier.", alias), "alias");

                // Valid aliases with no current mapping throw here instead of raising
                // KeyNotFoundException from the dictionary.
                if (!Contains(alias))
                    throw new InvalidOperationException(
                        string.Format("No characteristic registered for alias '{0}'.", alias));

                Type characteristic = _characteristicMapping[alias];
                return characteristic;
            }
            // Assigning null throws through Register. Use Unregister to remove a mapping.
            set { Register(alias, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new <see cref = "CharacteristicCollection" /> from the specified collection of aliases.
        /// </summary>
        /// <param name = "aliases">The aliases that appear in the expression.</param>
        /// <exception cref = "ArgumentNullException">
        ///   <paramref name = "aliases" /> is a null reference.
        /// </exception>
        /// <exception cref = "ArgumentException">
        ///   <paramref name = "aliases" /> contains a null reference or an alias that is not a valid
        ///   identifier string.
        /// </exception>
        public CharacteristicCollection(IEnumerable<string> aliases)
        {
            if (aliases == null)
                throw new ArgumentNullException("aliases");
            // Null is checked first, because IdentifierHelper.IsValid is applied to every element
            // below.
            if (aliases.Contains(null))
                throw new ArgumentException("Collection of aliases contains a null element.");
            if (aliases.Any(a => !IdentifierHelper.IsValid(a)))
                throw new ArgumentException(
                    string.Format("Alias '{0}' is not a valid identifier.",
                                  aliases.First(a => !IdentifierHelper.IsValid(a))));

            // Copied so that later changes to the caller's collection do not change which aliases
            // are accepted.
            _aliases = aliases.Duplicate();
            _characteristicMapping = new Dictionary<string, Type>();

            // A repeated alias that has a default mapping, e.g. {"mean","mean"}, is mapped once.
            SetDefaultMapping(_aliases);
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///   Checks whether the specified string appears in the formula and has a mapping to a characteristic's type.
        /// </summary>
        /// <param name = "alias">The alias that appears in the formula.</param>
        /// <returns>True if the specified alias appears in the formula and has a mapping to a characteristic's type, otherwise false.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="alias"/> is a null reference.</exception>
        /// <exception cref="ArgumentException">Alias is not a valid identifier.</exception>
        public bool Contains(string alias)
        {
            if (alias == null)
                throw new ArgumentNullException("alias");
            if (!IdentifierHelper.IsValid(alias))
                throw new ArgumentException("The specified alias (" + alias + ") is not a valid identifier.", "alias");

            bool hasMapping = _characteristicMapping.ContainsKey(alias);

            return hasMapping;
        }

        /// <summary>
        ///   Registers given alias for the given characteristic.
        /// </summary>
        /// <exception cref = "ArgumentNullException"> <paramref name = "alias" /> is a null reference.</exception>
        /// <exception cref = "ArgumentException">
        ///   <list type="bullet">
        ///     <item>
        ///       <paramref name = "alias" /> is not a valid identifier.
        ///     </item>
        ///   </list>
        ///   <list type="bullet">
        ///     <item>
        ///       <paramref name = "characteristic" /> is not a characteristic type.
        ///     </item>
        ///   </list>
        /// </exception>
        /// <exception cref = "InvalidOperationException">
        ///   Specified alias does not match any
        ///   characteristic from the collection.
        /// </exception>
        /// <param name = "alias">Alias to be registered for the characteristic given in <see cref = "CharacteristicCollection" />.</param>
        /// <param name = "characteristic">Type representing a characteristic to be registered with given alias.</param>
        public void Register(string alias, Type characteristic)
        {
            if (alias == null)
                throw new ArgumentNullException("alias");
            if (!IdentifierHelper.IsValid(alias))
                throw new ArgumentException("The specified alias (" + alias + ") is not a valid identifier.", "alias");

            // The alias must come from the constructor's list. Registering is not a way to add new
            // aliases.
            if (!_aliases.Contains(alias))
                throw new InvalidOperationException(
                    string.Format("Specified string ('{0}') does not match any characteristic from the expression.",
                                  alias));
            if (characteristic == null)
                throw new ArgumentNullException("characteristic",
                                                "If you want to unregister mapping for an alias, use the Unregister method.");
            if (!CharacteristicHelper.IsCharacteristic(characteristic))
            {
                throw new ArgumentException(
                    string.Format("The specified type ({0}) is not a characteristic.", characteristic));
            }

            // The indexer overwrites, so re-registering replaces the earlier mapping, including a
            // default one.
            _characteristicMapping[alias] = characteristic;
        }

        /// <summary>
        ///   Unregisters mapping for the specified alias.
        /// </summary>
        /// <param name = "alias">Alias to be unregistered.</param>
        public void Unregister(string alias)
        {
            if (alias == null)
                throw new ArgumentNullException("alias");
            if (!IdentifierHelper.IsValid(alias))
                throw new ArgumentException(
                    string.Format("Alias '{0}' is not a valid identifier.", alias), "alias");

            // Removing an alias that has no mapping does nothing. An alias that was never listed
            // is also accepted silently.
            _characteristicMapping.Remove(alias);
        }

        #endregion

        #region Private Methods

        private void SetDefaultMapping(IEnumerable<string> aliases)
        {
            foreach (string s in aliases)
            {
                if (DEFAULT_MAPPING.ContainsKey(s))
                {
                    Type element = DEFAULT_MAPPING[s];
                    _characteristicMapping[s] = element;
                }
            }
        }

        #endregion
    }
}
