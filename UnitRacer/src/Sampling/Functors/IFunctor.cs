/*
 * Runs an operation on an argument array and returns its result as an object.
 */
namespace UnitRacer.Sampling.Functors
{
    public interface IFunctor
    {
        object Execute(object[] arguments);
    }
}
