/*
 * Chart data for tone value increase. Each curve belongs to one process color index and carries
 * its data points, display name, HTML color and an optional error message. Each point holds the
 * measured and nominal TVI at a breakdown level, with tolerance limits.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Tuples
{
    public class ToneValueChartDataCurve
    {
        public ToneValueChartDataCurve(Constants.ProcessColorIndex processColorIndex, IReadOnlyCollection<TviChartDataPoint> dataPoints, string errorMessage)
        {
            // Only these two arguments are null-checked; errorMessage is not, so a curve may carry
            // null as its message.
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(processColorIndex, nameof(processColorIndex), ".ctor");
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(dataPoints, nameof(dataPoints), ".ctor");

            ProcessColorIndexEnum = processColorIndex.TypeEnum;
            Name = processColorIndex.DisplayName;
            DataPoints = dataPoints;
            // The enum, display name and HTML color are copied out of the index here, so the curve
            // keeps no reference to the index object.
            HtmlColor = Constants.SelratiaColor.ToHtml(processColorIndex.DisplayColor);
            ErrorMessage = errorMessage;
        }
        public string ErrorMessage { get; }
        public Constants.ProcessColorIndexEnum ProcessColorIndexEnum { get; }

        public string Name { get; }

        public string HtmlColor { get; }

        public IReadOnlyCollection<TviChartDataPoint> DataPoints { get; }
    }

    public class TviChartDataPoint
    {
        public TviChartDataPoint(double breakdownLevelPercent, Constants.ProcessColorIndexEnum processColorIndexEnum, double tvi, double nominalTvi, double deltaTviUpperLimit, double deltaTviLowerLimit, double deltaSpreadUpperLimit, double deltaSpreadLowerLimit)
        {
            BreakdownLevelPercent = breakdownLevelPercent;
            ProcessColorIndexEnum = processColorIndexEnum;
            Tvi = tvi;
            NominalTvi = nominalTvi;
            DeltaTviUpperLimit = deltaTviUpperLimit;
            DeltaTviLowerLimit = deltaTviLowerLimit;
            DeltaSpreadUpperLimit = deltaSpreadUpperLimit;
            DeltaSpreadLowerLimit = deltaSpreadLowerLimit;
        }

        public double BreakdownLevelPercent { get; }
        public Constants.ProcessColorIndexEnum ProcessColorIndexEnum { get; }
        public double Tvi { get; }

        public double NominalTvi { get; }
        public double DeltaTviUpperLimit { get; }
        public double DeltaTviLowerLimit { get; }
        public double DeltaSpreadUpperLimit { get; }
        public double DeltaSpreadLowerLimit { get; }

        public override string ToString()
        {
            // Builds pipe-separated text with lower limits before upper ones and zero-padded fixed
            // widths: a level of 5 prints '05', and a TVI of 12.34 prints '12.3'.
            return $"{BreakdownLevelPercent:00}|{ProcessColorIndexEnum}|{Tvi:00.0}|{NominalTvi:00.0}|{DeltaTviLowerLimit:00.0}|{DeltaTviUpperLimit:00.0}|{DeltaSpreadLowerLimit:00.0}|{DeltaSpreadUpperLimit:00.0}";
        }
    }
}
