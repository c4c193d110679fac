/*
 * Turns a lambda over ulong into a compiled sample transformation that can only scale by a
 * constant or shift by a constant. The constructor first replaces Nanos method calls with
 * constants and then walks the result to reject anything outside that shape. It next builds the
 * display string from the substituted lambda and finally compiles it, and Transform just invokes
 * the compiled delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnitRacer.Utils.Collections;
using UnitRacer.Utils.Linq.Expressions;

namespace UnitRacer.Sampling.Measuring
{
    public class Transformation
    {
        private readonly Func<ulong, ulong> _expression;
        private readonly string _stringRepresentation;

        /// <summary>
        /// Shorthand for the constructor, so the same substitution and validation apply.
        /// </summary>
        public static Transformation Create(Expression<Func<ulong, ulong>> expression)
        {
            Transformation t = new Transformation(expression);
            return t;
        }

        public Transformation(Expression<Func<ulong, ulong>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            // Substitution must come before validation, because the validator has no case for
            // method calls and would reject them.
            Expression<Func<ulong, ulong>> prepared = SubstituteNanos(expression);
            ValidateTransformationExpression(prepared);

            LambdaPresenter presenter = new LambdaPresenter();
            // Built from the substituted lambda, so ToString shows the constant values rather than
            // the calls.
            _stringRepresentation = presenter.Present(prepared);

            // Compiled once here, so each Transform call only invokes the delegate.
            _expression = prepared.Compile();
        }

        public ulong Transform(ulong value)
        {
            ulong result = _expression.Invoke(value);
            return result;
        }

        /// <summary>
        /// Every method call the walker hands to the visitor is replaced by the constant
        /// Nanos.Substitute produces, and a call that Nanos.CanSubstitute rejects causes a
        /// FormatException.
        /// </summary>
        private Expression<Func<ulong, ulong>> SubstituteNanos(Expression<Func<ulong, ulong>> expression)
        {
            // Preprocess - substitute Nanos call expressions for their values
            var visitors = new ExpressionWalker()
                               {Visitors = {new NanosSubstitutionVisitor()}};
            Expression<Func<ulong, ulong>> prepared = visitors.Process(expression);

            return prepared;
        }

        /// <summary>
        /// Breadth-first walk of the body that allows one Add, Subtract or Multiply node in total,
        /// plus numeric constants, conversions and the parameter. For example, x =&gt; x * 1000
        /// passes, while x =&gt; 2 * x + 3 fails: the root Add sets its flag, and the Multiply
        /// dequeued next finds that flag set and throws. The input parameter must appear somewhere,
        /// so x =&gt; 5 is rejected.
        /// </summary>
        private void ValidateTransformationExpression(Expression<Func<ulong, ulong>> expression)
        {
            bool isParameterContained = false, isAdditionSubtractionContained = false, isMultiplicationContained = false;

            var queue = new Queue<Expression>();
            queue.Enqueue(expression.Body);

            while (!queue.IsEmpty())
            {
                Expression subexpr = queue.Dequeue();
                switch (subexpr.NodeType)
                {
                        // Allow addition and subtraction
                    case ExpressionType.Add:
                    case ExpressionType.Subtract:
                        {
                            // Either flag being set means this is a second arithmetic node, as in
                            // x + 1 + 2, where the inner Add is dequeued after the outer one.
                            if (isAdditionSubtractionContained || isMultiplicationContained)
                                throw new FormatException(
                                    "Invalid tranformation - " +
                                    "only expressions in format 'a*x' or 'x + b' are accepted.");
                            isAdditionSubtractionContained = true;

                            break;
                        }
                        // Allow constant numerics
                    case ExpressionType.Constant:
                        {
                            // Only the constant's type is inspected here, not its value.
                            if (! (
                                subexpr.Type == typeof (short) || subexpr.Type == typeof (int) ||
                                subexpr.Type == typeof (long) || subexpr.Type == typeof (ushort) ||
                                subexpr.Type == typeof (uint) || subexpr.Type == typeof (ulong) ||
                                subexpr.Type == typeof (float) || subexpr.Type == typeof (double)
                                )
                                )
                                throw new FormatException(
                                    "Only numeric constants are allowed in the transformation expression, but " +
                                    subexpr.Type + " is used.");
                            break;
                        }
                        // Allow multiplication (for scaling)
                    case ExpressionType.Multiply:
                        {
                            if (isAdditionSubtractionContained || isMultiplicationContained)
                                throw new FormatException(
                                    "Invalid tranformation - " +
                                    "only expressions in format 'a*x' or 'x + b' are accepted.");
                            isMultiplicationContained = true;

                            break;
                        }
                        // Allow expected conversions
                    case ExpressionType.Convert:
                    // Conversions carry no arithmetic, so they set no flag, and their operand is
                    // still checked through the queue below.
                    case ExpressionType.ConvertChecked:
                        {
                            break;
                        }
                        // Allow parameter
                    case ExpressionType.Parameter:
                        {
                            isParameterContained = true;

                            break;
                        }
                        // Throw exception for everything else
                    default:
                        {
                            throw new FormatException(
                                string.Format("Subexpression with unexpected node type '{0}' found in the transformation.",
                                              subexpr.NodeType));
                        }
                }

                // Decompose subexpression into smaller ones
                if (subexpr is BinaryExpression)
                {
                    // Both operands of the binary node are queued so every leaf is checked.
                    queue.Enqueue(((BinaryExpression) subexpr).Left);
                    queue.Enqueue(((BinaryExpression) subexpr).Right);
                }
                else if (subexpr is ConstantExpression || subexpr is ParameterExpression)
                {
                }
                else if (subexpr is UnaryExpression)
                {
                    // A conversion wraps its operand, which is queued so the value underneath is
                    // validated too.
                    queue.Enqueue(((UnaryExpression) subexpr).Operand);
                }
                else
                    throw new FormatException(
                        string.Format("Unexpected subexpression '{0}' found in the transformation.", subexpr.GetType()));
            }

            // Reached only if every node passed, so the one remaining failure is a transformation
            // that ignores its input.
            if (!isParameterContained)
                throw new FormatException("The transformationa does not use the input parameter.");
        }

        public override string ToString()
        {
            return _stringRepresentation;
        }

        /// <summary>
        /// Leaves every node that is not a method call untouched.
        /// </summary>
        private class NanosSubstitutionVisitor : IExpressionVisitor
        {
            #region IExpressionVisitor Members

            public Expression Visit(Expression expression)
            {
                if (expression == null)
                    throw new ArgumentNullException("expression");

                if (expression is MethodCallExpression)
                {
                    if (!Nanos.CanSubstitute((MethodCallExpression) expression))
                        throw new FormatException("Unsupported method call expression found in the transformation. ");

                    ConstantExpression result = Nanos.Substitute((MethodCallExpression) expression);
                    return result;
                }

                return expression;
            }

            #endregion
        }
    }
}
