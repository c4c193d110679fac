/*
 * Operators that join formulas, each tagged with its textual symbol through StringValue.
 */
using UnitRacer.Utils;

namespace UnitRacer.Grammar
{
    public enum FormulaCompositionOperator
    {
        [StringValue("&&")]
        And,

        [StringValue("||")]
        Or
    }
}
