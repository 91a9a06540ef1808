using System.Collections.Generic;

namespace Selratia.Domain.Tuples;

/// <summary>
/// Data for a tvc chart of a colorant set for several spot colors
/// </summary>
public class SpotColorToneValueChartData(string info, IReadOnlyCollection<SpotColorToneValueChartDataCurve> dataCurves)
{
    /// <summary>
    /// Info about the amounttype of the shown spot colors or other errors
    /// </summary>
    public string Info { get; } = info;
    public IReadOnlyCollection<SpotColorToneValueChartDataCurve> DataCurves { get; } = dataCurves;
}
