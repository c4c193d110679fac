/*
 * Supplies the next set of arguments as an object array, one call at a time.
 */
namespace UnitRacer.Generators
{
    public interface IArgumentGenerator
    {
        object[] Next();
    }
}
