/*
 * Rewrites an expression tree by passing each node through a chain of visitors and rebuilding the
 * node from the visited result. Process visits a node first and then recurses into the children of
 * whatever node the visitors returned. Parents are therefore visited before their children, and
 * the children of a replacement node are visited too. Binary, constant, lambda, member, parameter
 * and unary nodes are handled; any other kind throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace UnitRacer.Utils.Linq.Expressions {
	public class ExpressionWalker {
		/// <summary>
		/// Applied in list order to every node; callers fill it through Visitors.
		/// </summary>
		private readonly IList<IExpressionVisitor> _visitors = new List<IExpressionVisitor>();

		/// <summary>
		/// 	Returns all visitors associated with the current expression processor.
		/// </summary>
		public IList<IExpressionVisitor> Visitors {
			get { return _visitors; }
		}

		/// <summary>
		/// 	Processes the specified expression .
		/// </summary>
		/// <remarks>
		///		This method is not semantically correct, if a visitor
		///		tries to substitute an expression with one of different type.
		/// </remarks>
		public T Process<T>(T expression) where T : Expression {
			if (expression == null) {
				throw new ArgumentNullException("expression");
			}

			T result = (T) Process((Expression) expression);
			return result;
		}

		private Expression Process(Expression expression) {
			// Visit an expression itself
			Expression visitedExpression = Visit(expression);

			if (visitedExpression is BinaryExpression) {
				BinaryExpression binary = (BinaryExpression) visitedExpression;
				Expression left = Process(binary.Left);
				Expression right = Process(binary.Right);
				// Rebuilds the node from the processed operands, keeping its node type, lifting,
				// operator method and conversion.
				Expression result = Expression.MakeBinary(binary.NodeType, left, right, binary.IsLiftedToNull, binary.Method, binary.Conversion);
				return result;
			}

			if (visitedExpression is ConstantExpression) {
				return visitedExpression;
			}

			if (visitedExpression is LambdaExpression) {
				LambdaExpression lambda = (LambdaExpression) visitedExpression;
				ICollection<ParameterExpression> parameters = new List<ParameterExpression>();

				// Each parameter goes through the visitors on its own and must stay a
				// ParameterExpression, because Expression.Lambda accepts only parameters.
				foreach (var p in lambda.Parameters) {
					Expression rp = Process(p);
					if (!(rp is ParameterExpression)) {
						throw new InvalidTypeException($"Expression visitors cannot substitute {typeof(ParameterExpression)} with {rp.GetType()}, the type must be preserved in this case.");
					}

					parameters.Add((ParameterExpression) rp);
				}

				Expression body = Process(lambda.Body);
				Expression result = Expression.Lambda(lambda.Type, body, lambda.Name, lambda.TailCall, parameters);
				return result;
			}

			if (visitedExpression is MemberExpression) {
				MemberExpression member = (MemberExpression) visitedExpression;
				// A static member has no instance expression, so null is passed through unchanged.
				Expression instance = member.Expression != null ? Process(member.Expression) : null;
				Expression result = Expression.MakeMemberAccess(instance, member.Member);
				return result;
			}

			if (visitedExpression is ParameterExpression) {
				return visitedExpression;
			}

			if (visitedExpression is UnaryExpression) {
				UnaryExpression unary = (UnaryExpression) visitedExpression;
				Expression operand = Process(unary.Operand);
				// Keeps the unary node's result type and method, so conversions still target the
				// same type.
				Expression result = Expression.MakeUnary(unary.NodeType, operand, unary.Type, unary.Method);
				return result;
			}

			// Specified expression has not been recognized.
			string message = $"Unrecognized expression type {expression.GetType()}.";
			throw new NotSupportedException(message);
		}

		private Expression Visit(Expression expression) {
			Expression current = expression;

			// Each visitor receives the previous visitor's output; with no visitors the node comes
			// back unchanged.
			foreach (var visitor in Visitors) {
				current = visitor.Visit(current);
				if (current == null) {
					throw new InvalidOperationException("Expression visitors cannot substitute null for an expression instance");
				}
			}

			return current;
		}
	}
}
