/*
 * Turns an instance method bound to one object into a call that takes an object array and returns
 * an object. The constructor checks that object and method belong together, compiles an
 * expression-tree delegate once and builds a display string. Execute only invokes that delegate,
 * and equality and hashing follow the delegate.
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
    public class InstanceMethodFunctor : IFunctor
    {
        public InstanceMethodFunctor(object instance, MethodInfo method)
        {
            if(instance == null)
                throw new ArgumentNullException("instance");

            if(method == null)
                throw new ArgumentNullException("method");

            // Static methods need no instance and are refused.
            if(method.IsStatic)
                throw new ArgumentException("Cannot use static method in constructor with object instance.", "method");

            // A value-type instance must be exactly the declaring type, while a reference-type
            // instance may also descend from it, as checked by DescendsFrom.
            if (instance.GetType().IsValueType && instance.GetType() != method.DeclaringType)
            {
                throw new ArgumentException(string.Format("The instance has type {0}, but the method has declaring type {1}.", instance.GetType(), method.DeclaringType));
            }
            if (!instance.GetType().IsValueType && !instance.GetType().DescendsFrom(method.DeclaringType))
            {
                throw new ArgumentException(string.Format("The instance has type {0}, but the method has declaring type {1}.", instance.GetType(), method.DeclaringType));
            }

            // An open generic method cannot be bound to a call, so its type arguments must already
            // be supplied.
            if (method.IsGenericMethodDefinition)
            {
                throw new ArgumentException(string.Format("Specified method ('{0}') cannot be used because it has still some genereic parameters unassigned.", method));
            }

            _delegate = Compile(instance, method);

            // The text has the shape DeclaringType.Name(ParamType1, ParamType2) : ReturnType and
            // uses the generic names of the types.
            _stringRepresentation = string.Format("{0}.{1}({2}) : {3}"
                                                  , method.DeclaringType.GetGenericName()
                                                  , method.Name
                                                  , method.GetParameters()
                                                        .Select(p => p.ParameterType.GetGenericName())
                                                        .ToStringExplicit("", ", ", "") // no starting nor trailing characters
                                                  , method.ReturnType.GetGenericName());

        }

        /// <summary>
        /// The array needs at least one element per parameter, each convertible to that parameter's
        /// type; otherwise the delegate throws when run.
        /// </summary>
        public object Execute(object[] arguments)
        {
            var result = _delegate(arguments);
            return result;
        }

        /// <summary>
        /// Builds and compiles args =&gt; (object)instance.Method((P0)args[0], (P1)args[1], ...).
        /// </summary>
        private Func<object[], object> Compile(object instance, MethodInfo method)
        {
            // parameter array for the input arguments
            var argumentsParameterExpression = Expression.Parameter(typeof(object[]), "args");

            // parameter for the instance
            var instanceConstantExpression = Expression.Constant(instance, instance.GetType());

            var expressions = new List<Expression>();
            for (int i = 0; i < method.GetParameters().Length; i++)
            {
                var parameterInfo = method.GetParameters()[i];
                var argumentIndex = Expression.Constant(i, typeof(int));
                var indexExpression = Expression.ArrayAccess(argumentsParameterExpression, argumentIndex);

                // Convert unboxes or casts each object element to the declared parameter type.
                var convertedIndexExpression = Expression.Convert(indexExpression, parameterInfo.ParameterType);

                expressions.Add(convertedIndexExpression);
            }

            Expression methodCall = Expression.Call(instanceConstantExpression, method, expressions);

            if (method.ReturnType != typeof(void))
            {
                // Boxing the result lets the body match the object return type of Func<object[],
                // object>.
                methodCall = Expression.Convert(methodCall, typeof(object));
            }

            // A block's value is its last expression, so void methods get a trailing null to
            // return.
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

            var other = (InstanceMethodFunctor)obj;

            // Functors are equal only when their types match exactly and their compiled delegates
            // compare equal; the hash code uses the same delegate.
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
