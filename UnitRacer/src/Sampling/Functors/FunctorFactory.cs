using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using UnitRacer.Utils;
using UnitRacer.Utils.Collections;
using UnitRacer.Utils.Reflection;

namespace UnitRacer.Sampling.Functors
{
  /// <summary>
  /// Builds functors from a delegate, a static method call, or an instance method call given as an
  /// expression tree whose arguments are Arg.Of&lt;T&gt;() placeholders.
  /// </summary>
  public static class FunctorFactory
  {
    private const BindingFlags BINDING_FLAGS_PUBLIC_INSTANCE = BindingFlags.Public | BindingFlags.Instance;

    /// <summary>
    /// Creates functor from the specified delegate.
    /// </summary>
    /// <param name="deleg">Delegate used to create new functor.</param>
    public static IFunctor Create(Delegate deleg, string name = null)
    {
      // With no name, the single-argument DelegateFunctor constructor picks the name itself.
      IFunctor functor = name != null ? new DelegateFunctor(deleg, name) : new DelegateFunctor(deleg);
      return functor;
    }

    /// <summary>
    /// Creates functor which represents call to static method.
    /// </summary>
    /// <exception cref="System.ArgumentNullException"><paramref name="selector"/> is null reference.</exception>
    public static IFunctor Create(Expression<Action> selector)
    {
      if(selector == null) { throw new ArgumentNullException("selector"); }

      // Only the called MethodInfo is kept; the placeholder arguments are never evaluated.
      var method = ParseMethodSelector(selector);

      IFunctor functor = new StaticMethodFunctor(method);
      return functor;
    }

    /// <exception cref="System.ArgumentNullException">Either <paramref name="selector"/>
    /// or <paramref name="instance"/> (or both) is null reference.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="selector"/> does not actually
    /// reference a method on the specified <paramref name="instance"/>.</exception>
    public static IFunctor Create<T>(T instance, Expression<Action<T>> selector)
    {
      if(instance == null) { throw new ArgumentNullException("instance"); }
      if(selector == null) { throw new ArgumentNullException("selector"); }

      MethodInfo method = ParseMethodSelector(selector);
      // The method must be public and declared on the instance's type, one of its base classes or
      // one of its interfaces; a selector calling a non-public member is rejected here even if the
      // instance declares it.
      if(method.IsPublic == false || method.DeclaringType.IsInstanceOfType(instance) == false)
      {
        throw new ArgumentException(string.Format("The selector is expected to call a method on its instance argument ({0}), instead {1} on {2} has been encountered.", instance.GetType().GetGenericName(), method, method.DeclaringType.GetGenericName()));
      }

      // The closed method (generic arguments bound) is stored, not the definition used for the
      // check.
      IFunctor functor = new InstanceMethodFunctor(instance, method);
      return functor;
    }

    /// <summary>
    /// Assigns concrete types to generic parameters of given generic method definition.
    /// </summary>
    private static MethodInfo AssignGenericParameters(MethodInfo methodDefinition, params Type[] types)
    {
      if(methodDefinition == null) { throw new ArgumentNullException("methodDefinition"); }
      if(types == null || types.IsEmpty())
      {
        throw new ArgumentException(string.Format("Cannot assign generic parameters to method '{0}' because no types were specified.", methodDefinition));
      }
      if(!methodDefinition.IsGenericMethodDefinition)
      {
        throw new ArgumentException(string.Format("Cannot assign generic parameters {0} to method '{1}', because the specfied method is not a generic method definition.", types.ToStringExplicit(), methodDefinition));
      }

      // The count must equal the number of types exactly. For example, Foo<T,U> needs two types,
      // and passing one throws before MakeGenericMethod is reached.
      var openGenericParameters = methodDefinition.GetGenericArguments().Where(ga => ga.IsGenericParameter);
      if(openGenericParameters.Count() != types.Length)
      {
        throw new InvalidOperationException(string.Format("The specified generic method definition ('{0}') has {1} generic parameters unassigned, but {2} type parameters were specified for such assignment.", methodDefinition, openGenericParameters.Count(), types.Length));
      }

      var concreteMethod = methodDefinition.MakeGenericMethod(types);
      return concreteMethod;
    }

    /// <summary>
    /// Finds method with specified name on given type.
    /// </summary>
    private static MethodInfo FindMethod(Type type, string name, BindingFlags flags)
    {
      // The filter is re-enumerated by each Count() and by Single(), so GetMethods runs up to
      // three times. Overloads with the same name are rejected rather than resolved.
      var methods = type.GetMethods(flags).Where(m => m.Name == name);
      if(methods.Count() == 0)
      {
        throw new ArgumentException(string.Format("No method named '{0}' with flags {1} found on type '{2}'.", name, flags.ToStringExplicit(), type));
      }
      if(methods.Count() > 1)
      {
        throw new ArgumentException(string.Format("Multiple methods named '{0}' with flags {1} found on type '{2}'.", name, flags.ToStringExplicit(), type));
      }

      MethodInfo method = methods.Single();
      return method;
    }

    /// <exception cref="System.ArgumentException"><paramref name="selector"/> is not
    /// properly composed.</exception>
    private static MethodInfo ParseMethodSelector(LambdaExpression selector)
    {
      // The body must be a single method call. Property access, conversions and blocks are all
      // refused.
      if(selector.Body.NodeType != ExpressionType.Call)
      {
        throw new ArgumentException(string.Format("The selector is expected to have body with node type {0}, but {1} has been encountered instead.", ExpressionType.Call, selector.Body.NodeType));
      }

      var body = (MethodCallExpression)selector.Body;
      // A null Object means a static call. Otherwise the target must be the lambda parameter, so a
      // captured instance cannot slip in.
      if(body.Object != null && body.Object.NodeType != ExpressionType.Parameter)
      {
        throw new ArgumentException(string.Format("The selector is expected to call a method on its parameter, but insteadsome method on a completely different object is being called."));
      }

      // Every argument must be an Arg.Of<T>() call. Literals, variables and nested calls fail,
      // even zero-argument ones, so a method with no parameters passes trivially.
      for(int i=0;i<body.Arguments.Count;i++)
      {
        Expression argument = body.Arguments[i];
        if(argument.NodeType != ExpressionType.Call)
        {
          throw new ArgumentException(string.Format("The selector is expected to call a method with argument placeholders Arg.Of<T>(), but some other argument has been encountered at position {0}.", i));
        }
        MethodCallExpression methodCall = (MethodCallExpression)argument;
        if(!methodCall.Method.IsGenericMethod)
        {
          throw new ArgumentException(string.Format("The selector is expected to call a method with argument placeholders Arg.Of<T>(), but some other argument has been encountered at position {0}.", i));
        }
        // GetMethod("Of") returns the open generic definition, which is why the argument's method
        // is reduced to its definition before comparing.
        MethodInfo genericCallDefinition = typeof(Arg).GetMethod("Of");
        if(methodCall.Method.GetGenericMethodDefinition() != genericCallDefinition)
        {
          throw new ArgumentException(string.Format("The selector is expected to call a method with argument placeholders Arg.Of<T>(), but some other argument has been encountered at position {0}.", i));
        }
      }

      MethodInfo method = body.Method;
      return method;
    }
  }
}
