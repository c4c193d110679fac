/*
 * Turns a short-circuit logical expression tree into a CompositeFormula. Parse splits an AndAlso
 * or OrElse node into its two operands and hands each to ParseOperand. ParseOperand picks exactly
 * one parser from a freshly built list that includes this parser itself. Nested conjunctions and
 * disjunctions therefore recurse back here, while constants, negations and the remaining forms go
 * to the sub-parser that accepts them. The characteristics, method operands and sampling strategy
 * held here are the context passed into every sub-parser.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnitRacer.Characteristics.Shared;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Strategies;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
    class CompositeFormulaParser : IFormulaParser
    {
        #region Context elements

        private CharacteristicCollection _characteristics;
        private MethodOperandCollection _methods;
        private ISamplingStrategy _samplingStrategy;
        #endregion

        /// <summary>
        /// Built anew on every read, so sub-parsers always get the context values current at that
        /// moment, and a setter change affects only operands parsed afterwards. Including this
        /// instance in the list is what lets nested composites be parsed.
        /// </summary>
        private IEnumerable<IFormulaParser> Parsers
        {
            get
            {
                IEnumerable<IFormulaParser> result = new List<IFormulaParser>()
                {
                    this,

                    new ConstantAtomParser(
                        Characteristics,
                        this.Methods,
                        this.SamplingStrategy
                    ),
                    new NegatedFormulaParser(
                        Characteristics,
                        this.Methods,
                        this.SamplingStrategy
                    ),
                    new HypothesisFormulaParser(
                        /* Terms need context information too. */
                        this.Characteristics,
                        this.Methods,
                        this.SamplingStrategy
                    ),
                };
                return result;
            }
        }

        public CompositeFormulaParser(
            CharacteristicCollection characteristics,
            MethodOperandCollection methods,
            ISamplingStrategy samplingStrategy)
        {
            if (characteristics == null) { throw new ArgumentNullException("characteristics"); }
            if (methods == null) { throw new ArgumentNullException("methods"); }
            if (samplingStrategy == null) { throw new ArgumentNullException("samplingStrategy"); }

            _characteristics = characteristics;
            _methods = methods;
            _samplingStrategy = samplingStrategy;
        }

        /// <summary>
        /// Exactly one candidate must accept the expression. If none does, a
        /// FormulaParsingException naming the expression is thrown; if two or more do, an ambiguity
        /// exception is thrown rather than one being picked. Each read of Parsers builds new parser
        /// instances, so the two checks and the final Single each work on their own list.
        /// </summary>
        private IFormula ParseOperand(Expression expression)
        {
            if (expression == null) { throw new ArgumentNullException("expression"); }

            /* Parser requirements. */
            if (this.Parsers.Count(p => p.CanParse(expression)) == 0)
            {
                throw new FormulaParsingException("No subparser is able to parse the specified expression.", expression);
            }
            else if (this.Parsers.Count(p => p.CanParse(expression)) > 1)
            {
                throw new FormulaParsingException("Parser ambiguity - multiple parsers are able to parse the specified expression. Cannot decide which one to use.", expression);
            }

            IFormulaParser parser = this.Parsers.Single(p => p.CanParse(expression));
            IFormula result = parser.Parse(expression);
            return result;
        }

        public CharacteristicCollection Characteristics
        {
            get
            {
                return _characteristics;
            }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }
                _characteristics = value;
            }
        }

        public MethodOperandCollection Methods
        {
            get
            {
                return _methods;
            }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }
                _methods = value;
            }
        }

        public ISamplingStrategy SamplingStrategy
        {
            get
            {
                return _samplingStrategy;
            }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }
                _samplingStrategy = value;
            }
        }

        public bool CanParse(Expression expression)
        {
            if (expression == null) { throw new ArgumentNullException("expression"); }
            if (!(expression is BinaryExpression)) { return false; }
            // Only the short-circuit operators qualify. A bitwise And or Or node, as produced by &
            // and |, is also a BinaryExpression but is rejected here.
            if ((expression.NodeType != ExpressionType.AndAlso) && (expression.NodeType != ExpressionType.OrElse))
            {
                return false;
            }

            return true;
        }

        public IFormula Parse(Expression expression)
        {
            if (!this.CanParse(expression)) { throw new FormulaParsingException("This parser cannot parse the specified expression.", expression); }

            IFormula left = ParseOperand(((BinaryExpression)expression).Left);
            IFormula right = ParseOperand(((BinaryExpression)expression).Right);
            IEnumerable<IFormula> children = new IFormula[] { left, right };
            // Example: for a && (b || c), the right operand recurses here and yields Or over b and
            // c. The outer node then becomes And over a's formula and that Or formula.
            FormulaCompositionOperator operator_ = expression.NodeType == ExpressionType.AndAlso ? FormulaCompositionOperator.And : FormulaCompositionOperator.Or;
            IFormula result = new CompositeFormula(operator_, children);
            return result;
        }
    }
}
