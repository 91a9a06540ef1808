namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Creates delta spot color tone value breakdown limits (ICustomBreakdownLimit), empty or from a breakdown level
    /// and four bounds.
    /// </summary>
    public interface IDeltaSpotColorToneValueBreakdownLevelLimitFactory : ICustomBreakdownLevelLimitFactory
    {
    }
}
