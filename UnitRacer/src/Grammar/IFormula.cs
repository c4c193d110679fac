/*
 * A formula node exposes its pre-order and post-order traversals and a three-valued truth value.
 */
using System.Collections.Generic;

namespace UnitRacer.Grammar
{
    public interface IFormula
    {
        IEnumerable<IFormula> PreOrder { get; }

        IEnumerable<IFormula> PostOrder { get; }

        TriBool Value { get; }
    }
}
