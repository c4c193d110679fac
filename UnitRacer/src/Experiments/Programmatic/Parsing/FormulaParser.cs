using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnitRacer.Characteristics;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Functors;
using UnitRacer.Sampling.Strategies;
using UnitRacer.Utils;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
	/// <summary>
	/// Parses a formula expression to a <see cref="IFormula">UnitRacer formula</see>.
	/// </summary>
	internal class FormulaParser : IFormulaParser
	{
		public static IEnumerable<string> GetAliases<T>(LambdaExpression expression)
		{
			if (expression == null)
			{
				throw new ArgumentNullException("expression");
			}
			// Only parameters of exactly type T match; derived types are not included.
			var result = expression.Parameters.Where(p => p.Type == typeof (T)).Select(p => p.Name);
			return result;
		}

		private CharacteristicCollection _characteristics;
		private MethodOperandCollection _methods;
		private ISamplingStrategy _samplingStrategy;

		/// <summary>
		/// Parsers that can parse any expression.
		/// </summary>
		private IEnumerable<IFormulaParser> Parsers
		{
			// A new set of subparsers is built on each access, so they always use the current
			// Characteristics, Methods and SamplingStrategy.
			get
			{
				IEnumerable<IFormulaParser> parsers = new List<IFormulaParser>
					{
						new CompositeFormulaParser(Characteristics, Methods, SamplingStrategy),
						new ConstantAtomParser(Characteristics, Methods, SamplingStrategy),
						new NegatedFormulaParser(Characteristics, Methods, SamplingStrategy),
						new HypothesisFormulaParser(Characteristics, Methods, SamplingStrategy)
					};
				return parsers;
			}
		}

		/// <summary>
		/// Initializes a new formula parser.
		/// </summary>
		/// <param name="characteristics">
		/// The collection of symbols representing supported characteristics in formulas that are being parsed.
		/// </param>
		/// <param name="methods">
		/// The collection of symbols representing supported methods that can be invoked on instances of types in formulas that are being parsed.
		/// </param>
		/// <param name="samplingStrategy">
		/// The sampling strategy to use for this formula.
		/// </param>
		public FormulaParser(CharacteristicCollection characteristics, MethodOperandCollection methods,
		                     ISamplingStrategy samplingStrategy)
		{
			if (characteristics == null)
			{
				throw new ArgumentNullException("characteristics");
			}
			if (methods == null)
			{
				throw new ArgumentNullException("methods");
			}
			if (samplingStrategy == null)
			{
				throw new ArgumentNullException("samplingStrategy");
			}
			_characteristics = characteristics;
			_methods = methods;
			_samplingStrategy = samplingStrategy;
		}

		#region IFormulaParser Members

		public CharacteristicCollection Characteristics
		{
			get { return _characteristics; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_characteristics = value;
			}
		}

		public MethodOperandCollection Methods
		{
			get { return _methods; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_methods = value;
			}
		}

		public ISamplingStrategy SamplingStrategy
		{
			get { return _samplingStrategy; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_samplingStrategy = value;
			}
		}

		/// <summary>
		/// This formula parser can parse any expression. So this method gets always <code>true</code>.
		/// </summary>
		public bool CanParse(Expression expression)
		{
			return true;
		}

		public IFormula Parse(Expression expression)
		{
			// Exactly one subparser must accept the expression; none or several is reported as a
			// parsing error instead of picking one.
			if (Parsers.Count(p => p.CanParse(expression)) == 0)
			{
				throw new FormulaParsingException("No subparser is able to parse the specified expression.", expression);
			}
			if (Parsers.Count(p => p.CanParse(expression)) > 1)
			{
				throw new FormulaParsingException(
					"Parser ambiguity - multiple parsers are able to parse the specified expression. Cannot decide which one to use.",
					expression);
			}
			// CanParse is evaluated on fresh subparser instances for each of these three queries.
			IFormulaParser parser = Parsers.Single(p => p.CanParse(expression));
			IFormula result = parser.Parse(expression);
			return result;
		}

		#endregion
	}
}
