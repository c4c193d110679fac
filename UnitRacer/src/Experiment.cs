/*
 * Turns a strongly typed boolean lambda into a formula: a typed constructor casts the lambda to
 * LambdaExpression, and the private constructor checks its return type and parameter order. It
 * then builds the characteristic and method operand alias collections from the parameter names and
 * creates one FormulaParser over them. BuildFormula hands the stored lambda body to that parser.
 * The experiment and its parser share one sampling strategy reference, and the SamplingStrategy
 * setter keeps the two in step, so a new strategy can be set at any time before BuildFormula is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnitRacer.Experiments;
using UnitRacer.Experiments.Programmatic;
using UnitRacer.Experiments.Programmatic.Parsing;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Strategies;
using UnitRacer.Utils;

namespace UnitRacer
{
    /// <summary>
    /// Wraps a boolean lambda of the form (ulong..., Func&lt;double, ulong&gt;...) =&gt; bool and
    /// turns its body into an IFormula.
    /// </summary>
    public class Experiment : IExperiment
    {
        /// <summary>
        /// Created once in the constructor from the Func&lt;double, ulong&gt; parameter names and
        /// handed to the parser; the Characteristics property returns this same instance.
        /// </summary>
        private readonly CharacteristicCollection _characteristics;
        /// <summary>
        /// Kept whole, but the parameters are used only during construction; BuildFormula reads
        /// just the Body.
        /// </summary>
        private readonly LambdaExpression _expression;
        /// <summary>
        /// Created from the ulong parameter names; the Methods property returns this same instance.
        /// </summary>
        private readonly MethodOperandCollection _methodOperands;
        /// <summary>
        /// Created last in the constructor because it needs both alias collections and the current
        /// strategy.
        /// </summary>
        private readonly FormulaParser _parser;
        /// <summary>
        /// QuickSamplingStrategy is used until SamplingStrategy is assigned.
        /// </summary>
        private ISamplingStrategy _samplingStrategy = new QuickSamplingStrategy();

        public CharacteristicCollection Characteristics
        {
            get { return _characteristics; }
        }

        public MethodOperandCollection Methods
        {
            get { return _methodOperands; }
        }

        public ISamplingStrategy SamplingStrategy
        {
            get { return _samplingStrategy; }
            set
            {
                // The throw comes before either assignment, so a null value leaves the experiment
                // and the parser on their old strategy.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _samplingStrategy = value;
                // The parser keeps its own reference, so it must be updated too or later
                // BuildFormula calls would keep the old strategy.
                _parser.SamplingStrategy = _samplingStrategy;
            }
        }

        /// <summary>
        /// The typed overloads restrict callers to 1-6 ulong parameters followed by 1-3
        /// Func&lt;double, ulong&gt; parameters; all forward to the private constructor.
        /// </summary>
        public Experiment
            (Expression<Func<ulong, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        /// <summary>
        /// Each overload differs only in how many ulong and Func parameters it takes. The cast to
        /// LambdaExpression lets the single private constructor check all of them.
        /// </summary>
        public Experiment
            (Expression<Func<ulong, ulong, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, ulong, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, ulong, ulong, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        /// <summary>
        /// The two-Func and three-Func groups repeat the same one to six ulong prefixes as the
        /// one-Func group above.
        /// </summary>
        public Experiment
            (Expression<Func<ulong, Func<double, ulong>, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong,
                Func<double, ulong>, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, Func<double, ulong>, Func<double, ulong>,
                Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, Func<double, ulong>, Func<double, ulong>,
                Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>,
                    Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>,
                    Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>,
                    Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        public Experiment
            (Expression<Func<ulong, ulong, ulong, ulong, ulong, ulong,
                Func<double, ulong>, Func<double, ulong>,
                    Func<double, ulong>, bool>> expression)
            : this((LambdaExpression) expression)
        {
        }

        /// <summary>
        /// Validates the lambda shape and builds the alias collections the parser resolves names
        /// against.
        /// </summary>
        private Experiment
            (LambdaExpression expression)
        {
            // A null passed to any typed overload stays null through the cast, so it is caught
            // here.
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            // The check is an exact type match, so a lambda returning bool? would be rejected.
            if (expression.ReturnType != typeof (bool))
            {
                throw new ArgumentException(
                    String.Format("Invalid experiment expression. Return type is expected to be 'bool', got expression with return type '{0}'.",
                                  expression.ReturnType));
            }
            // Once a non-ulong parameter is seen the flag stays set, so every later parameter must
            // also be a Func<double, ulong>; a ulong after a Func is rejected.
            bool characteristicSeen = false;
            // For example, (ulong a, ulong b, Func f) passes. For (ulong a, Func f, ulong b), the
            // flag is set at f, and b then fails the Func check and throws. A lambda with only
            // ulong parameters never sets the flag and passes the loop.
            foreach (var parameter in expression.Parameters)
            {
                if (parameter.Type != typeof (ulong))
                {
                    characteristicSeen = true;
                }
                if (characteristicSeen && !parameter.Type.DescendsFrom(typeof (Func<double, ulong>)))
                {
                    throw new ArgumentException(
                        String.Format("Invalid parameter types in the experiment expression. Expected a series of 'ulong' followed by a series of 'Func<double, ulong>', got '{0}'.",
                                      parameter.Type));
                }
            }

            // Assigned only after every parameter has passed the shape check.
            _expression = expression;

            // Func<double, ulong> parameter names become characteristic aliases, ulong parameter
            // names become method operand aliases.
            IEnumerable<string> characteristicAliases = FormulaParser.GetAliases<Func<double, ulong>>(expression);
            _characteristics = new CharacteristicCollection(characteristicAliases);

            // For example, (a, b, f) => ... gives method operands a and b, with f as the
            // characteristic alias from the line above.
            IEnumerable<string> methodOperandAliases = FormulaParser.GetAliases<ulong>(expression);
            _methodOperands = new MethodOperandCollection(methodOperandAliases);

            // The parser gets the default QuickSamplingStrategy here, because the setter cannot
            // run until construction has finished.
            _parser = new FormulaParser(_characteristics, _methodOperands, _samplingStrategy);
        }

        /// <summary>
        /// Parses the body anew on every call, using the sampling strategy current at call time.
        /// </summary>
        public IFormula BuildFormula()
        {
            // Nothing is cached, so calling BuildFormula again after changing SamplingStrategy
            // parses the body under the new strategy.
            IFormula parsedFormula = _parser.Parse(_expression.Body);
            return parsedFormula;
        }
    }
}
