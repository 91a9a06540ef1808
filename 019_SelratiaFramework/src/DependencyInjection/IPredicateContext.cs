namespace Selratia.Framework.DependencyInjection
{
    /// <summary>
    /// What a conditional registration's predicate is told: whether an earlier one already applied.
    /// </summary>
    public interface IPredicateContext
    {
        bool Handled { get; }
    }
}
