/*
 * Gives the operator that holds once a relation's operands are swapped, so a < b becomes b > a;
 * Equal maps to itself, and an unknown value throws.
 */
using UnitRacer.Utils;

namespace UnitRacer.Grammar
{
  public static class RelationOperatorHelper
  {
    public static RelationOperator Reverse(this RelationOperator value)
    {
      switch(value)
      {
        case RelationOperator.Less: return RelationOperator.Greater;
        case RelationOperator.LessOrEqual: return RelationOperator.GreaterOrEqual;
        case RelationOperator.Equal: return RelationOperator.Equal;
        case RelationOperator.GreaterOrEqual: return RelationOperator.LessOrEqual;
        case RelationOperator.Greater: return RelationOperator.Less;
        default: throw new UnexpectedEnumValueException(value);
      }
    }
  }
}
