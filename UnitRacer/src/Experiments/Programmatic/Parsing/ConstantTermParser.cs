using System;
using System.Linq.Expressions;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Strategies;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
	/// <summary>
	///   Represents an intance of the <see cref="ITermParser" /> interface capable of parsing
	///   the constant terms in the exepression tree of measured code.
	/// </summary>
	class ConstantTermParser : ITermParser
	{
		private CharacteristicCollection _characteristics;
		private MethodOperandCollection _methods;
		private ISamplingStrategy _samplingStrategy;

		/// <summary>
		///   Initializes an instance of <see cref="ConstantTermParser" /> for the specified <see cref="CharacteristicCollection" />,
		///   <see cref="MethodOperandCollection" /> and <see cref="ISamplingStrategy" />.
		/// </summary>
		/// <param name="characteristics">Contains the mapping of constants in the expressions to their <see cref="ICharacteristic" /> instances.</param>
		/// <param name="methods">Contains the mapping of method invocations in the expression to their <see cref="MethodOperand" /> wrappers.</param>
		/// <param name="samplingStrategy">The sampling strategy to be applied to each <see cref="MethodOperand" /> instance.</param>
		/// <exception cref="ArgumentNullException">
		///   characteristics
		///   or
		///   methods
		///   or
		///   samplingStrategy
		/// </exception>
		public ConstantTermParser(CharacteristicCollection characteristics, MethodOperandCollection methods, ISamplingStrategy samplingStrategy)
		{
			if (characteristics == null) { throw new ArgumentNullException("characteristics"); }
			if (methods == null) { throw new ArgumentNullException("methods"); }
			if (samplingStrategy == null) { throw new ArgumentNullException("samplingStrategy"); }
			_characteristics = characteristics;
			_methods = methods;
			_samplingStrategy = samplingStrategy;
		}


		/// <summary>Gets or sets a <see cref="CharacteristicCollection" /> containing the mapping of constants in the expressions to their <see cref="ICharacteristic" /> instances.</summary>
		/// <value>A <see cref="CharacteristicCollection" /> containing the mapping of constants in the expressions to their <see cref="ICharacteristic" /> instances.</value>
		/// <exception cref="ArgumentNullException">value</exception>
		public CharacteristicCollection Characteristics
		{
			get { return _characteristics; }
			set
			{
				if (value == null) { throw new ArgumentNullException("value"); }
				_characteristics = value;
			}
		}

		/// <summary>Gets or sets a <see cref="MethodOperandCollection" /> containing the mapping of method invocations in the expression to their <see cref="MethodOperand" /> wrappers.</summary>
		/// <value>A <see cref="MethodOperandCollection" /> containing the mapping of method invocations in the expression to their <see cref="MethodOperand" /> wrappers.</value>
		/// <exception cref="ArgumentNullException">value</exception>
		public MethodOperandCollection Methods
		{
			get { return _methods; }
			set
			{
				if (value == null) { throw new ArgumentNullException("value"); }
				_methods = value;
			}
		}

		/// <summary>Gets or sets a <see cref="ISamplingStrategy" /> instance to be applied to each <see cref="MethodOperand" /> instance.</summary>
		/// <value>A <see cref="ISamplingStrategy" /> instance to be applied to each <see cref="MethodOperand" /> instance.</value>
		/// <exception cref="ArgumentNullException">value</exception>
		public ISamplingStrategy SamplingStrategy
		{
			get { return _samplingStrategy; }
			set
			{
				if (value == null) { throw new ArgumentNullException("value"); }
				_samplingStrategy = value;
			}
		}

		#region ITermParser Members
		/// <summary>Returns value indicating whether or not this specific implementation of <see cref="ITermParser" /> can parse the specified <see cref="Expression" />.</summary>
		/// <param name="expression">The <see cref="Expression" /> to determine whether or not this parser can parse it.</param>
		/// <returns>
		///   <see langword="true" /> if this specific <see cref="ITermParser" /> can parse the specified <see cref="Expression" />;
		///   otherwise <see langword="false" />.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">expression</exception>
		public bool CanParse(Expression expression)
		{
			if (expression == null) { throw new ArgumentNullException("expression"); }
			if (expression is ConstantExpression)
			{
				// Guards constant nodes whose NodeType is not Constant, such as Quote.
				if (expression.NodeType != ExpressionType.Constant)
				{ return false; }
				// Only unsigned integer constants become terms; signed or floating constants are
				// rejected so the UInt64 conversion never sees a negative value.
				if (expression.Type != typeof(ushort) && expression.Type != typeof(uint) && expression.Type != typeof(ulong))
				{ return false; }
				return true;
			}
			if (expression is MethodCallExpression)
			{
				// Method calls are accepted only in the form Nanos.CanSubstitute allows.
				bool result = Nanos.CanSubstitute((MethodCallExpression)expression);
				return result;
			}
			return false;
		}

		/// <summary>Parses the specified <see cref="Expression" /> as a <see cref="ITerm" /> instance of the CSPL logical system.</summary>
		/// <param name="expression">The <see cref="Expression" /> to parse.</param>
		/// <returns>A <see cref="ITerm" /> instance of the CSPL logical system parsed from the specified <see cref="Expression" />.</returns>
		/// <exception cref="FormulaParsingException"></exception>
		public ITerm Parse(Expression expression)
		{
			// Parse repeats the CanParse check and throws FormulaParsingException instead of
			// failing on a cast later.
			if (!CanParse(expression))
			{ throw new FormulaParsingException("This parser cannot parse the specified expression.", expression); }

			ulong value;
			if (expression is ConstantExpression)
			{ value = Convert.ToUInt64(((ConstantExpression)expression).Value); }
			else
			{
				var methodExpression = (MethodCallExpression)expression;
				// Assumes the call's first argument is a constant that converts to ulong; CanParse
				// is what admits such calls.
				ulong argument = Convert.ToUInt64(((ConstantExpression)methodExpression.Arguments[0]).Value);
				// Invoked as a static method with null target, and the boxed result must be a
				// ulong for the cast to succeed.
				value = (ulong)methodExpression.Method.Invoke(null, new object[] { argument });
			}
			var result = new ConstantTerm(value);
			return result;
		}
		#endregion
	}
}
