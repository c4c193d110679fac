/*
 * A formula leaf with a fixed truth value: both traversals yield only the atom itself, and
 * equality and hashing follow its value.
 */
using System.Collections.Generic;

namespace UnitRacer.Grammar
{
    public class ConstantAtom : IAtom
    {
        /// <summary>
        /// Each read creates a new instance, so compare atoms with Equals rather than by reference.
        /// </summary>
        public static ConstantAtom False
        {
            get { return new ConstantAtom(false); }
        }

        public static ConstantAtom True
        {
            get { return new ConstantAtom(true); }
        }

        public ConstantAtom(bool value)
        {
            _value = value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Only the exact type matches, so an instance of a subclass never equals a
            // ConstantAtom.
            if (obj.GetType() != typeof(ConstantAtom))
                return false;

            var other = (ConstantAtom)obj;
            var result = Equals(Value, other.Value);
            return result;
        }

        public override int GetHashCode()
        {
            int result = Value.GetHashCode();
            return result;
        }

        public override string ToString()
        {
            string result = _value.ToString();
            return result;
        }

        public IEnumerable<IFormula> PreOrder
        {
            // A new one-element array is returned on every read.
            get { IEnumerable<IFormula> result = new IFormula[] { this }; return result; }
        }

        public IEnumerable<IFormula> PostOrder
        {
            get { IEnumerable<IFormula> result = new IFormula[] { this }; return result; }
        }

        public TriBool Value
        {
            // The stored bool is converted to TriBool on every read.
            get { return _value; }
        }

        private readonly bool _value;
    }
}
