using System;

namespace UnitRacer.Sampling.Functors
{
    /// <summary>
    ///   A functor that is specified via a delegate instance.
    /// </summary>
    public class DelegateFunctor : IFunctor
    {
        /// <summary>
        /// Any delegate type is accepted. Arguments are matched to its signature only at call time.
        /// </summary>
        private readonly Delegate _delegate;
        /// <summary>
        /// Null when the single-argument constructor is used, in which case ToString falls back to
        /// the delegate's own text.
        /// </summary>
        private readonly string _name;

        /// <summary>
        ///   Creates a new <see cref = "DelegateFunctor" /> from the specified delegate. This constructor uses the default string representation of the
        ///   specified delegate instance for the string representation of the constructed object.
        /// </summary>
        /// <param name = "deleg">A delegate instance to encapsulate.</param>
        /// <exception cref = "ArgumentNullException">
        ///   <paramref name = "deleg" /> is a null reference.
        /// </exception>
        public DelegateFunctor(Delegate deleg)
        {
            if (deleg == null) throw new ArgumentNullException("deleg");
            _delegate = deleg;
        }

        /// <summary>
        ///   Creates a new <see cref = "DelegateFunctor" /> from the specified delegate. This constructor uses the custom name specified by the second
        ///   parameter for the string representation of the created object.
        /// </summary>
        /// <param name = "deleg">A delegate instance to encapsulate.</param>
        /// <param name = "name">A reference to a string that will represent the created instance.</param>
        /// <exception cref = "ArgumentNullException">
        ///   <para>
        ///     <paramref name = "deleg" />
        ///     is a null reference.
        ///   </para>
        ///   <para>-or-</para>
        ///   <para>
        ///     <paramref name = "name" />
        ///     is a null reference.
        ///   </para>
        /// </exception>
        public DelegateFunctor(Delegate deleg, string name)
        {
            if (deleg == null) throw new ArgumentNullException("deleg");
            if (name == null) throw new ArgumentNullException("name");

            _delegate = deleg;
            _name = name;
        }

        /// <summary>
        ///   Evaluates the functor encapsulating the specified instance of a <see cref = "Delegate" /> type
        ///   by invoking it with the specified arguments.
        /// </summary>
        /// <param name = "arguments">An array of arguments with which the encapsulated instance of the delegate will be evaluated.</param>
        /// <returns>Returns the result of the encapsulated delegate evaluation.</returns>
        public object Execute(object[] arguments)
        {
            // DynamicInvoke is late-bound: a wrong argument count or type throws at run time. An
            // exception thrown by the delegate arrives wrapped in TargetInvocationException.
            object returnValue = _delegate.DynamicInvoke(arguments);
            return returnValue;
        }

        /// <summary>
        ///   Compares this instance with the specified object and determines whether these two objects are equal. Two objects are considered equal if they are
        ///   instances of <see cref = "DelegateFunctor" /> type and they encapsulate instances of delegates that are equal (specifically, their
        ///   <see cref = "Object.Equals(object,object)" /> method returns <c>true</c>.
        /// </summary>
        /// <param name = "obj">An object to compare against.</param>
        /// <returns>
        ///   <para>Returns <c>true</c> if the execution of this method determines that the specified object is equal to this instance, i.e. its encapsulated delegate instance is equal the the encapsulated delegate instance of the current instance.</para>
        ///   <para>
        ///     Returns <c>false</c> if one of the following conditions are met:
        ///   </para>
        ///   <para>
        ///     <list type="bullet">
        ///       <item>
        ///         <description>the specified object is a null reference</description>
        ///       </item>
        ///       <item>
        ///         <description>the specified object is not of the same type as the current instance</description>
        ///       </item>
        ///       <item>
        ///         <description>the execution of this method determines that the specified object is not equal to this instance, i.e. its encapsulated delegate instance is not equal the the encapsulated delegate instance of the current instance.</description>
        ///       </item>
        ///     </list>
        ///   </para>
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Requires the exact same runtime type, so a subclass is never equal to a base
            // instance even with the same delegate. The custom name is ignored.
            if (obj.GetType() != GetType()) return false;

            DelegateFunctor other = (DelegateFunctor) obj;
            // Delegate equality compares target and method. Two lambdas with identical bodies are
            // still distinct delegates.
            bool areEqual = Equals(_delegate, other._delegate);

            return areEqual;
        }

        /// <summary>
        ///   Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        ///   A hash code for the current <see cref = "T:System.Object" /> that is the hash code of the encapsulated delegate instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses the delegate's hash so it stays consistent with Equals, which also ignores the
            // name.
            int hash = _delegate.GetHashCode();
            return hash;
        }

        /// <summary>
        ///   Returns a <see cref = "T:System.String" /> that represents this object.
        /// </summary>
        /// <returns>
        ///   A <see cref = "T:System.String" /> that represents this instance, that is the string representation of the encapsulated delegate instance
        ///   or its custom name.
        /// </returns>
        public override string ToString()
        {
            string s = _name ?? _delegate.ToString();
            return s;
        }
    }
}
