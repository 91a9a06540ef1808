/*
 * Bounds for one breakdown level: an outer Lower and Upper pair plus an inner pair.
 */
namespace Selratia.Produce.Cq.Entities.Sample;

public class CQBreakdownLimit
{
    public double Breakdownlevel { get; set; }

    public double Lower { get; set; }

    public double Upper { get; set; }
    
    public double LowerInner { get; set; }

    public double UpperInner { get; set; }
}
