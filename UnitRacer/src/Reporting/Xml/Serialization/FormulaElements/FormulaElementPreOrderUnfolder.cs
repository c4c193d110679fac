/*
 * Specializes the pre-order unfolder for formula elements by giving the base class a lambda that
 * reads each element's PreOrder member.
 */
using System.Collections.Generic;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
    class FormulaElementPreOrderUnfolder : PreOrderUnfolder<FormulaElement>
    {
        public FormulaElementPreOrderUnfolder(FormulaElement root, IEnumerable<FormulaElement> children)
            : base(root, children, f => f.PreOrder)
        {
            /* Intentionally left empty. */
        }
    }
}
