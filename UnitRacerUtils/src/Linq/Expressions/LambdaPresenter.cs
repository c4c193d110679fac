/*
 * Renders a lambda expression tree as C#-like text, e.g. (a, b) => (a + b). Present formats the
 * parameter list, then walks the body through PresentExpression. That method dispatches on the
 * node's class to the binary, constant, parameter or unary formatter, and the binary and unary
 * formatters recurse back into it for their operands. Any other node class or operator throws.
 * Settings is read during rendering to decide whether conversions appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Utils.Linq.Expressions
{
	/// <summary>
	/// Provides lambda expression presentation as a string, much like what C# does internally.
	/// </summary>
	public class LambdaPresenter
	{
		#region fields

		private LambdaPresenterSettings _settings;

		#endregion


		#region properties

		/// <summary>
		/// The setter rejects null, so both constructors leave Settings non-null and
		/// PresentUnaryExpression can read it without a guard.
		/// </summary>
		public LambdaPresenterSettings Settings 
		{ 
			get { return _settings; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Settings cannot be null.");
				}
				_settings = value; 
			}
		}

		#endregion


		#region constructors

		public LambdaPresenter()
		{
			// The default presenter hides casts, so a widening conversion of x renders as just x.
			var settings = new LambdaPresenterSettings()
			{
				OmitConversions = true
			};			
			Settings = settings;
		}

		public LambdaPresenter(LambdaPresenterSettings settings)
		{
			Settings = settings;
		}

		#endregion


		#region presentation

		public string Present(LambdaExpression expression)
		{
			var parametersString = PresentParameters(expression.Parameters);
			var bodyString = PresentExpression(expression.Body);
			var result = string.Format("{0} => {1}", parametersString, bodyString);
			return result;
		}

		#endregion


		#region private methods

		private string PresentBinaryExpression(BinaryExpression expression)
		{	
			var left = PresentExpression(expression.Left);
			var right = PresentExpression(expression.Right);
			string op;
			switch (expression.NodeType)
			{
				// Checked and unchecked arithmetic print the same operator, since the text carries
				// no overflow context.
				case ExpressionType.Add:
				case ExpressionType.AddChecked:
					op = "+";
					break;
				case ExpressionType.And:
					op = "&";
					break;
				case ExpressionType.AndAlso:
					op = "&&";
					break;
				case ExpressionType.Coalesce:
					op = "??";
					break;
				case ExpressionType.Divide:
					op = "/";
					break;
				case ExpressionType.Equal:
					op = "==";
					break;
				case ExpressionType.ExclusiveOr:
					op = "^";
					break;
				case ExpressionType.GreaterThan:
					op = ">";
					break;
				case ExpressionType.GreaterThanOrEqual:
					op = ">=";
					break;
				case ExpressionType.LeftShift:
					op = "<<";
					break;
				case ExpressionType.LessThan:
					op = "<";
					break;
				case ExpressionType.LessThanOrEqual:
					op = "<=";
					break;
				case ExpressionType.Modulo:
					op = "%";
					break;
				case ExpressionType.Multiply:
				case ExpressionType.MultiplyChecked:
					op = "*";
					break;
				case ExpressionType.NotEqual:
					op = "!=";
					break;
				case ExpressionType.Or:
					op = "|";
					break;
				case ExpressionType.OrElse:
					op = "||";
					break;
				case ExpressionType.RightShift:
					op = ">>";
					break;
				case ExpressionType.Subtract:
				case ExpressionType.SubtractChecked:
					op = "-";
					break;
				default:
					throw new InvalidOperationException(string.Format("Unexpected binary expression type {0}.", expression.NodeType));
			}
			// Every binary node is wrapped in parentheses, so nesting is explicit without
			// precedence rules: a + b * c renders as (a + (b * c)).
			var result = string.Format("({0} {1} {2})", left, op, right);
			return result;
		}

		private string PresentConstantExpression(ConstantExpression expression)
		{
			// Constants use their own ToString, so strings appear without quotes.
			var result = expression.Value == null ? "null" : expression.Value.ToString();
			return result;
		}

		/// <summary>
		/// Dispatch is by node class, not NodeType; member access, method calls and other unlisted
		/// classes throw NotSupportedException.
		/// </summary>
		private string PresentExpression(Expression expression)
		{
			string result;
			if (expression is BinaryExpression)
			{
				result = PresentBinaryExpression((BinaryExpression) expression);
			}
			else if (expression is ConstantExpression)
			{
				result = PresentConstantExpression((ConstantExpression) expression);
			}
			else if (expression is ParameterExpression)
			{
				result = PresentParameterExpression((ParameterExpression) expression);
			}
			else if (expression is UnaryExpression)
			{
				result = PresentUnaryExpression((UnaryExpression) expression);
			}
			else
			{
				throw new NotSupportedException(string.Format("Expression of type {0} is not supported.", expression.GetType()));
			}
			return result;
		}

		private string PresentParameterExpression(ParameterExpression expression)
		{
			return expression.Name;
		}

		private string PresentParameters(IEnumerable<ParameterExpression> parameters)
		{
			var parameterNamesString = parameters.ToStringExplicit(openingString: "", delimiter: ", ", closingString: "");
			// A single parameter is written bare, as x => ...; zero or several are parenthesised,
			// as () => ... or (a, b) => ....
			var result = (parameters.IsEmpty() || parameters.Count() > 1) ? string.Format("({0})", parameterNamesString) : parameterNamesString;
			return result;
		}

		private string PresentUnaryExpression(UnaryExpression expression)
		{
			var operandString = PresentExpression(expression.Operand);
			string result;
			switch (expression.NodeType)
			{
				case ExpressionType.Convert:
				case ExpressionType.ConvertChecked:
					if (Settings.OmitConversions)
					{
						result = operandString;
					}
					else
					{
						// Type.Name is the short name, so a conversion to int? shows as
						// (Nullable`1)x.
						var conversionTargetTypeName = expression.Type.Name;
						result = string.Format("({0}){1}", conversionTargetTypeName, operandString);
					}
					break;
				case ExpressionType.Negate:
				case ExpressionType.NegateChecked:
					result = string.Format("-{0}", operandString);
					break;
				case ExpressionType.Not:
					// Not on a bool renders as logical negation, and on other types as bitwise
					// complement, matching the two C# operators it can represent.
					if (expression.Type == typeof(bool))
					{
						result = string.Format("!{0}", operandString);
					}
					else
					{
						result = string.Format("~{0}", operandString);
					}
					break;					
				case ExpressionType.OnesComplement:
					result = string.Format("~{0}", operandString);
					break;
				case ExpressionType.UnaryPlus:
					result = string.Format("+{0}", operandString);
					break;
				default:
					throw new InvalidOperationException(string.Format("Unexpected unary expression type {0}.", expression.NodeType));
			}
			return result;
		}

		#endregion
	}
}
