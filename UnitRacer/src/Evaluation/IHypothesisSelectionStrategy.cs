/*
 * Picks from a formula the hypotheses to decide, in the order they are yielded.
 */
using System.Collections.Generic;
using UnitRacer.Grammar;

namespace UnitRacer.Evaluation
{
    public interface IHypothesisSelectionStrategy
    {
        IEnumerable<Hypothesis> ApplyOn(IFormula formula);
    }
}
