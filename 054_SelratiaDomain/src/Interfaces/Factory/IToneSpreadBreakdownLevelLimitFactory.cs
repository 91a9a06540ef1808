namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Creates tone spread breakdown limits (ICustomBreakdownLimit), empty or from a breakdown level
    /// and four bounds.
    /// </summary>
    public interface IToneSpreadBreakdownLevelLimitFactory : ICustomBreakdownLevelLimitFactory
    {
    }
}
