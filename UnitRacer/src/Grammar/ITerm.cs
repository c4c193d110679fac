namespace UnitRacer.Grammar
{
    /// <summary>
    /// A term of a formula, compared by a hypothesis with another term.
    /// </summary>
    public interface ITerm
    {
    }
}
