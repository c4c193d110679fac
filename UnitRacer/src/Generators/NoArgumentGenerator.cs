namespace UnitRacer.Generators
{
    public class NoArgumentGenerator : IArgumentGenerator
    {
        /// <summary>
        ///   Gets a reference to a NoArgumentGenerator instance.
        /// </summary>
        /// <value>Read-only. Gets NoArgumentGenerator.</value>
        /// <returns>An instance of NoArgumentGenerator.</returns>
        public static NoArgumentGenerator Instance
        {
            // Returns a new instance on each access. Equality is by type, so the instances are
            // interchangeable.
            get { return new NoArgumentGenerator(); }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Exact type match, so any two instances are equal and a subclass instance is not.
            bool areEqual = (GetType() == obj.GetType());
            return areEqual;
        }

        /// <summary>
        ///   Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            int hash = GetType().FullName.GetHashCode();
            return hash;
        }

        #region IArgumentGenerator Members

        public object[] Next()
        {
            // A new empty array each time, so a caller that modifies it affects no one else.
            return new object[0];
        }

        #endregion
    }
}
