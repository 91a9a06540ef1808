/*
 * One breakdown level with outer Lower and Upper and inner LowerInner and UpperInner limits, all
 * defaulting to 0.
 */
namespace Selratia.Produce.Cq.Entities.Sample;

public class CQSpotColorToneValueIncreaseBreakdownLimit
{
    public double Breakdownlevel { get; set; }

    public double Lower { get; set; }

    public double Upper { get; set; }

    public double LowerInner { get; set; }

    public double UpperInner { get; set; }
}
