/*
 * Immutable pair of a breakdown level and a CMY spread value.
 */
namespace Selratia.Domain.Attributes.Clusters;

public class SpreadResult
{
    public SpreadResult(double breakdownLevel, double cmySpread)
    {
        BreakdownLevel = breakdownLevel;
        CmySpread = cmySpread;
    }

    #region Properties

    public double BreakdownLevel { get; }
    public double CmySpread { get; }

    #endregion
}
