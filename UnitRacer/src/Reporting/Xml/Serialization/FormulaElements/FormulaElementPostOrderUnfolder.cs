/*
 * Specializes the generic post-order unfolder for report formula elements, telling it to take each
 * child's own PostOrder sequence while unfolding.
 */
using System.Collections.Generic;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
    internal class FormulaElementPostOrderUnfolder : PostOrderUnfolder<FormulaElement>
    {
        public FormulaElementPostOrderUnfolder(FormulaElement root, IEnumerable<FormulaElement> children)
            : base(root, children, f => f.PostOrder) { }
    }
}
