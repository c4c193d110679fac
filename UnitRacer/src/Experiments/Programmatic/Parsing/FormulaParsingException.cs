/*
 * Signals that an expression tree could not be turned into a formula, optionally carrying the
 * offending expression; it stays null when the message-only constructor is used.
 */
using System;
using System.Linq.Expressions;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
    [Serializable]
    public class FormulaParsingException : Exception
    {
        private readonly Expression _expression;
        public Expression Expression
        {
            get { return _expression; }
        }

        public FormulaParsingException(string message)
            : base(message)
        {
            /* Intentionally left empty. */
        }

        public FormulaParsingException(string message, Expression expression)
            : base(message)
        {
            _expression = expression;
        }
    }
}
