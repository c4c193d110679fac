/*
 * Contract for deciding whether a formula holds, giving true or false.
 */
using UnitRacer.Grammar;

namespace UnitRacer.Evaluation
{
    public interface ICsplAlgorithm
    {
        bool Evaluate(IFormula formula);
    }
}
