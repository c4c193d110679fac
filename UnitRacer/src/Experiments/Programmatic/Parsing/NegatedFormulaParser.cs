using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Strategies;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
    /// <summary>
    /// Parses a C# logical negation (!x) into a NegatedFormula and delegates the operand to exactly
    /// one sub-parser.
    /// </summary>
    internal class NegatedFormulaParser : IFormulaParser
    {
        #region Private Properties

        /// <summary>
        /// Rebuilt on every access with the current property values. Including this parser lets
        /// nested negations such as !!x be parsed recursively.
        /// </summary>
        private IEnumerable<IFormulaParser> Parsers
        {
            get
            {
                IEnumerable<IFormulaParser> parsers = new List<IFormulaParser>()
                                                          {
                                                              this,
                                                              new CompositeFormulaParser(Characteristics, Methods,
                                                                                         SamplingStrategy),
                                                              new ConstantAtomParser(Characteristics, Methods,
                                                                                     SamplingStrategy),
                                                              new HypothesisFormulaParser(Characteristics, Methods,
                                                                                          SamplingStrategy)
                                                          };
                return parsers;
            }
        }

        #endregion

        #region Constructors

        public NegatedFormulaParser(CharacteristicCollection characteristics, MethodOperandCollection methods,
                                    ISamplingStrategy samplingStrategy)
        {
            if (characteristics == null)
                throw new ArgumentNullException("characteristics");
            if (methods == null)
                throw new ArgumentNullException("methods");
            if (samplingStrategy == null)
                throw new ArgumentNullException("samplingStrategy");

            _characteristics = characteristics;
            _methods = methods;
            _samplingStrategy = samplingStrategy;
        }

        #endregion

        #region IFormulaParser Members

        #region Characteristics

        private CharacteristicCollection _characteristics;

        /// <summary>
        /// The characteristics for this parser
        /// </summary>
        public CharacteristicCollection Characteristics
        {
            get { return _characteristics; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                _characteristics = value;
            }
        }

        #endregion

        #region Methods

        private MethodOperandCollection _methods;

        /// <summary>
        /// The methods for this parser
        /// </summary>
        public MethodOperandCollection Methods
        {
            get { return _methods; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                _methods = value;
            }
        }

        #endregion

        #region SamplingStrategy

        private ISamplingStrategy _samplingStrategy;

        /// <summary>
        /// The parser's sampling strategy
        /// </summary>
        public ISamplingStrategy SamplingStrategy
        {
            get { return _samplingStrategy; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                _samplingStrategy = value;
            }
        }

        #endregion

        #region CanParse(Expression)

        /// <summary>
        /// Checks whether this parser is able to parse a formula from the specified expression,
        /// i.e. <c>Parse(Expression)</c> would not fail because of incompatibility.
        /// </summary>
        /// <param name="expression">The expression to check.</param>
        /// <returns>True if the expression is a logical negation of a boolean expression, otherwise false.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="expression" /> is a null reference.</exception>
        public bool CanParse(Expression expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // Check whether the expression is a logical/conditional negation
            // I'll check for just one unary node type, because .NET compiler
            // will use Not for both unary and binary LCN, but will use
            // OnesComplement for both unary and binary bitwise negation.
            if (!(expression is UnaryExpression)) return false;

            // Also rejects lifted bool? negation, because the Type check below requires exactly
            // bool.
            if (expression.NodeType != ExpressionType.Not) return false;

            if (expression.Type != typeof (bool)) return false;

            return true;
        }

        #endregion

        #region Parse(Expression)

        /// <summary>
        /// Parses a formula from the specified LINQ expression.
        /// </summary>
        /// <param name="expression">An instance of an expression representing an options analysis formula.</param>
        /// <returns>The negated formula parsed from the expression.</returns>
        /// <exception cref="FormulaParsingException"><paramref name="expression"/> is not one that NegatedFormulaParser can parse or an error occured during the parsing process.</exception>
        public IFormula Parse(Expression expression)
        {
            if(! CanParse(expression))
                throw new FormulaParsingException("This parser cannot parse the specified expression.", expression);

            // CanParse has already checked that this cast holds.
            Expression childExpression = ((UnaryExpression) expression).Operand;

            // Exactly one sub-parser must accept the operand. Zero and several candidates are
            // reported as separate errors, because Single below would otherwise throw a generic
            // exception.
            if (Parsers.Count(p => p.CanParse(childExpression)) == 0)
            {
                throw new FormulaParsingException("No subparser is able to parse the specified expression.",
                                                  childExpression);
            }

            if (Parsers.Count(p => p.CanParse(childExpression)) > 1)
            {
                throw new FormulaParsingException(
                    "Parser ambiguity - multiple parsers are able to parse the specified expression. " +
                    "Cannot decide which one to use.", childExpression);
            }

            // Each Parsers access builds new sub-parser instances, so this call consults fresh
            // ones again.
            IFormulaParser parser = Parsers.Single(p => p.CanParse(childExpression));
            IFormula childFormula = parser.Parse(childExpression);

            IFormula formula = new NegatedFormula(childFormula);

            return formula;
        }

        #endregion

        #endregion
    }
}
