namespace UnitRacer.Grammar
{
    /// <summary>
    /// A leaf of a formula tree.
    /// </summary>
    public interface IAtom : IFormula
    {
    }
}
