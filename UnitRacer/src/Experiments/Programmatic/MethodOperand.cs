using System;
using UnitRacer.Generators;
using UnitRacer.Sampling.Functors;

namespace UnitRacer.Experiments.Programmatic
{
	/// <summary>
	///   Serves as a wrapper for methods in the measured expression in <see cref="ExpressionParser" />.
	/// </summary>
	public class MethodOperand
	{
		private readonly IFunctor _functor;
		private readonly IArgumentGenerator _generator;

		/// <summary>
		///   Gets the argument generator for the underlying method.
		/// </summary>
		/// <value>
		///  An argument generator bound to the underlying method.
		/// </value>
		public IArgumentGenerator Generator
		{ get { return _generator; } }

		/// <summary>
		///   Gets the functor representing the underlying method.
		/// </summary>
		/// <value>A functor representation of the underlying method.</value>
		public IFunctor Functor
		{ get { return _functor; } }

		/// <summary>
		///   Initializes an instance of <see cref="MethodOperand" /> for the specified <see cref="IFunctor" /> object.
		/// </summary>
		/// <param name="functor">The functor to inherit from.</param>
		/// <exception cref="ArgumentNullException">functor</exception>
		public MethodOperand(IFunctor functor)
		{
			if (functor == null) { throw new ArgumentNullException("functor"); }
			_functor = functor;
			// Without an explicit generator the method is measured with
			// NoArgumentGenerator.Instance, so Generator is never null.
			_generator = NoArgumentGenerator.Instance;
		}

		/// <summary>
		///   Initializes an instance of <see cref="MethodOperand" /> for the specified <see cref="IFunctor" /> and <see cref="IArgumentGenerator" /> objects.
		/// </summary>
		/// <param name="functor">The functor to inherit from.</param>
		/// <param name="generator">The argument generator to bind apply to.</param>
		/// <exception cref="ArgumentNullException">
		///   functor
		///   or
		///   generator
		/// </exception>
		public MethodOperand(IFunctor functor, IArgumentGenerator generator)
		{
			if (functor == null) { throw new ArgumentNullException("functor"); }
			if (generator == null) { throw new ArgumentNullException("generator"); }
			_functor = functor;
			_generator = generator;
		}
	}
}
