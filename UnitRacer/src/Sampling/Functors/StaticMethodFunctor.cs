/*
 * Turns a static method into a call that takes an object array and returns an object, compiled
 * once in the constructor from an expression tree; Execute only runs that delegate. A display
 * string of the signature is kept for ToString, and equality and hashing follow the delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Linq.Expressions;
using UnitRacer.Utils.Collections;
using UnitRacer.Utils;

namespace UnitRacer.Sampling.Functors
{
    public class StaticMethodFunctor : IFunctor
    {
        public StaticMethodFunctor(MethodInfo method)
        {
            if(method == null)
                throw new ArgumentNullException("method");

            // Instance methods would need a target object, so they are refused.
            if(!method.IsStatic)
                throw new ArgumentException("Cannot use instance method in constructor of static functor.", "method");

            // Type arguments of a generic method must already be supplied before it can be
            // compiled.
            if (method.IsGenericMethodDefinition)
            {
                throw new ArgumentException(string.Format("Specified method ('{0}') cannot be used because it has still some genereic parameters unassigned.", method));
            }

            _delegate = Compile(method);

            // The text has the shape DeclaringType.Name(ParamTypes) : ReturnType.
            _stringRepresentation = string.Format("{0}.{1}({2}) : {3}"
                                                  , method.DeclaringType.GetGenericName()
                                                  , method.Name
                                                  , method.GetParameters()
                                                        .Select(p => p.ParameterType.GetGenericName())
                                                        .ToStringExplicit("", ", ", "") // no starting nor trailing characters
                                                  , method.ReturnType.GetGenericName());
        }

        /// <summary>
        /// Arguments are matched to parameters by position; too few elements or unconvertible types
        /// make the call throw.
        /// </summary>
        public object Execute(object[] arguments)
        {
            var result = _delegate(arguments);
            return result;
        }

        private Func<object[], object> Compile(MethodInfo method)
        {
            // parameter array for the input arguments
            var argumentsParameterExpression = Expression.Parameter(typeof(object[]), "args");

            var expressions = new List<Expression>();
            // Each parameter i reads args[i] and converts it to the declared type, unboxing value
            // types.
            for (int i = 0; i < method.GetParameters().Length; i++)
            {
                var parameterInfo = method.GetParameters()[i];
                var argumentIndex = Expression.Constant(i, typeof(int));
                var indexExpression = Expression.ArrayAccess(argumentsParameterExpression, argumentIndex);

                var convertedIndexExpression = Expression.Convert(indexExpression, parameterInfo.ParameterType);

                expressions.Add(convertedIndexExpression);
            }

            // No instance expression is passed, which Expression.Call takes as a static call.
            Expression methodCall = Expression.Call(method, expressions);

            // Non-void results are boxed to object; void methods get a trailing null in the block,
            // whose last expression is its value.
            if (method.ReturnType != typeof(void))
            {
                methodCall = Expression.Convert(methodCall, typeof(object));
            }

            var block = method.ReturnType != typeof(void)
                            ? Expression.Block(methodCall)
                            : Expression.Block(methodCall, Expression.Constant(null, typeof(object)));

            var lambda = Expression.Lambda<Func<object[], object>>(block, argumentsParameterExpression);
            var result = lambda.Compile();

            return result;

        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj.GetType() != this.GetType())
                return false;

            var other = (StaticMethodFunctor)obj;

            // Equality needs the exact same type and equal delegates, which matches the
            // delegate-based hash code.
            var result = this._delegate.Equals(other._delegate);

            return result;
        }

        public override int GetHashCode()
        {
            int result = _delegate.GetHashCode();
            return result;
        }

        public override string ToString()
        {
            return _stringRepresentation;
        }

        private readonly Func<object[], object> _delegate;
        private readonly string _stringRepresentation;
    }
}
