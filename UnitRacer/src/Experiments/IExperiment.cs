/*
 * An experiment supplies the formula that is to be evaluated.
 */
using UnitRacer.Grammar;

namespace UnitRacer.Experiments
{
    public interface IExperiment
    {
        IFormula BuildFormula();
    }
}
