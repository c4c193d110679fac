using System;

namespace UnitRacer.Generators
{
    /// <summary>
    /// Provides an implementation for the IArgumentGenerator interface as a wrapper around a user-specified delegate of type Func that actually does the argument generation. Can be used as an adapter for making existing generator functions usable as argument generators.
    /// </summary>
    public class FuncWrapper : IArgumentGenerator
    {
        /// <summary>
        /// Called once per Next, so each call can return a fresh argument set. The wrapper itself
        /// keeps no state between calls.
        /// </summary>
        private readonly Func<object[]> _func;

        /// <summary>
        /// Creates a new instance of FuncWrapper type from the specified function.
        /// </summary>
        /// <param name="func">The function that generates the sets of arguments.</param>
        /// <exception cref="ArgumentNullException">The specified function is a null reference.</exception>
        public FuncWrapper(Func<object[]> func)
        {
            if (func == null)
                throw new ArgumentNullException("func");

            _func = func;
        }

        /// <summary>
        /// Generates next set of arguments for a function.
        /// </summary>
        /// <returns>Next set of arguments for a function.</returns>
        public object[] Next()
        {
            // The returned array is passed on as is. Null or a mismatched length is not checked
            // here.
            object[] arguments = _func.Invoke();
            return arguments;
        }
    }
}
