/*
 * Specializes the generic post-order unfolder for formulas, telling it to take each child's own
 * PostOrder sequence while unfolding.
 */
using System.Collections.Generic;
using UnitRacer.Grammar;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Grammar
{
    internal class FormulaPostOrderUnfolder : PostOrderUnfolder<IFormula>
    {
        public FormulaPostOrderUnfolder(IFormula root, IEnumerable<IFormula> children)
            : base(root, children, f => f.PostOrder) { }
    }
}
