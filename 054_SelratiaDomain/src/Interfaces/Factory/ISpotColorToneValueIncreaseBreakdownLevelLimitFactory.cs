namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Creates spot color tone value increase breakdown limits (ICustomBreakdownLimit), empty or from a breakdown level
    /// and four bounds.
    /// </summary>
    public interface ISpotColorToneValueIncreaseBreakdownLevelLimitFactory : ICustomBreakdownLevelLimitFactory
    {
    }
}
