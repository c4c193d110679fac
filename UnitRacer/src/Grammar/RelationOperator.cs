/*
 * Comparison operators, each carrying its textual symbol through StringValue, from less-than to
 * greater-than.
 */
using UnitRacer.Utils;

namespace UnitRacer.Grammar
{
    public enum RelationOperator
    {
        [StringValue("<")]
        Less,

        [StringValue("<=")]
        LessOrEqual,

        [StringValue("==")]
        Equal,

        [StringValue(">=")]
        GreaterOrEqual,

        [StringValue(">")]
        Greater
    } 
}
