/*
 * Holds either an error message or a set of tone value curves.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Tuples;

public class ToneValueChartData
{
    /// <summary>
    /// The error form leaves DataCurves null, so callers can tell which constructor built the
    /// instance by checking it.
    /// </summary>
    public ToneValueChartData(string errorMessage)
    {
        ErrorMessage = errorMessage;
        DataCurves = null;
    }

    public ToneValueChartData(IReadOnlyCollection<ToneValueChartDataCurve> dataCurves)
    {
        ErrorMessage = string.Empty;
        DataCurves = dataCurves;
    }

    public string ErrorMessage { get; }
    public IReadOnlyCollection<ToneValueChartDataCurve>? DataCurves { get; }
}
