/*
 * An immutable grammar term holding one unsigned 64-bit constant, whose text form is just that
 * number in decimal.
 */
namespace UnitRacer.Grammar
{
    public class ConstantTerm : ITerm
    {
        private readonly ulong _value;

        public ulong Value
        {
            get { return _value; }
        }

        public ConstantTerm(ulong value)
        {
            _value = value;
        }

        public override string ToString()
        {
            string s = Value.ToString();
            return s;
        }
    }
}
