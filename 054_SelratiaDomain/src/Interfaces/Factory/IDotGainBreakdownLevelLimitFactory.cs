namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Creates dot gain breakdown limits (ICustomBreakdownLimit), empty or from a breakdown level
    /// and four bounds.
    /// </summary>
    public interface IDotGainBreakdownLevelLimitFactory : ICustomBreakdownLevelLimitFactory
    {
    }
}
