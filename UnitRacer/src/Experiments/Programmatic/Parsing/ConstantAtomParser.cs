/*
 * Recognizes a boolean constant in an expression tree and turns it into a ConstantAtom holding
 * that value; it is one of the candidates the composite parser tries for each operand.
 */
using System;
using System.Linq.Expressions;
using UnitRacer.Characteristics.Shared;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Strategies;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
    class ConstantAtomParser : IFormulaParser
    {
        #region Context elements

        private CharacteristicCollection _characteristics;
        private MethodOperandCollection _methods;
        private ISamplingStrategy _samplingStrategy;
        #endregion

        /// <summary>
        /// All three context arguments are required, and the property setters below keep them
        /// non-null afterwards.
        /// </summary>
        public ConstantAtomParser(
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

        /// <summary>
        /// A null expression throws, while any other non-matching input returns false so the caller
        /// can try another parser. The type test is exact: Expression.Constant(true) passes,
        /// whereas a constant 1 or a constant typed as bool? is rejected.
        /// </summary>
        public bool CanParse(Expression expression)
        {
            if (expression == null) { throw new ArgumentNullException("expression"); }
            if (!(expression is ConstantExpression)) { return false; }
            if (expression.NodeType != ExpressionType.Constant) { return false; }
            if (expression.Type != typeof(bool)) { return false; }
            return true;
        }

        public IFormula Parse(Expression expression)
        {
            if (!this.CanParse(expression)) { throw new FormulaParsingException("This parser cannot parse the specified expression.", expression); }

            // The cast to bool holds because CanParse has confirmed a constant of static type
            // bool; an expression this parser rejects throws FormulaParsingException instead of
            // reaching here.
            bool value = (bool)((ConstantExpression)expression).Value;
            IFormula result = new ConstantAtom(value);
            return result;
        }
    }
}
