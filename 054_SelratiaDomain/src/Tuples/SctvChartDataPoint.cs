/*
 * One immutable point on an SCTV chart: a breakdown level in percent, a spot colour index, the
 * SCTV value and its delta and nominal values, and upper and lower limits for SCTV and for delta
 * SCTV.
 */
namespace Selratia.Domain.Tuples;

public class SctvChartDataPoint
{
		
			
	public SctvChartDataPoint(double breakdownLevelPercent, int spotColorIndex, double sctv, double deltaSctv, double nominalSctv, double sctvUpperLimit, double sctvLowerLimit, double deltaSctvUpperLimit, double deltaSctvLowerLimit)
	{
		BreakdownLevelPercent = breakdownLevelPercent;
		SpotColorIndex = spotColorIndex;
		Sctv = sctv;
		DeltaSctv = deltaSctv;
		NominalSctv = nominalSctv;
		SctvUpperLimit = sctvUpperLimit;
		SctvLowerLimit = sctvLowerLimit;
		DeltaSctvUpperLimit = deltaSctvUpperLimit;
		DeltaSctvLowerLimit = deltaSctvLowerLimit;
	}
	public double BreakdownLevelPercent { get; }

	public int SpotColorIndex { get; }

	public double Sctv { get; }

	public double DeltaSctv { get; }

	public double NominalSctv { get; }

	public double SctvUpperLimit { get; }

	public double SctvLowerLimit { get; }

	public double DeltaSctvUpperLimit { get; }

	public double DeltaSctvLowerLimit { get; }
    
    /// <summary>
    /// Only four values go into this text, and none of the limits. For example, 50, 2, 7.26 and
    /// nominal 10 give "50|2|07.3|10.0", since "00" pads to two integer digits and ".0" rounds to
    /// one decimal.
    /// </summary>
    public override string ToString()
        => $"{BreakdownLevelPercent:00}|{SpotColorIndex}|{Sctv:00.0}|{NominalSctv:00.0}";
	    
}
