/*
 * Parsers check with CanParse whether they handle an expression before Parse turns it into a term;
 * the characteristic and method collections and the sampling strategy are settable context for
 * that work.
 */
using System.Linq.Expressions;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Strategies;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
    internal interface ITermParser
    {
        CharacteristicCollection Characteristics { get; set; }

        MethodOperandCollection Methods { get; set; }

        ISamplingStrategy SamplingStrategy { get; set; }

        bool CanParse(Expression expression);

        ITerm Parse(Expression expression);
    }
}
