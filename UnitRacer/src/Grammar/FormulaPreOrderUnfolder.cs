/*
 * Specializes the generic pre-order unfolder for formulas, telling it to take each child's own
 * PreOrder sequence while unfolding.
 */
using System.Collections.Generic;
using UnitRacer.Grammar;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Grammar
{
    internal class FormulaPreOrderUnfolder : PreOrderUnfolder<IFormula>
    {
        public FormulaPreOrderUnfolder(IFormula root, IEnumerable<IFormula> children)
            : base(root, children, f => f.PreOrder) { }
    }
}
