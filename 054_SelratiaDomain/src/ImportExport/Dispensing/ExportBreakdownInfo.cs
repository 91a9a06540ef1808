using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;

namespace Selratia.Domain.ImportExport.Dispensing;

/// <summary>
/// Print info for a breakdown. For a job measurement the fulltone id given here is the same as the
/// print id; for a breakdown sample it is the id of its full-tone sample.
/// </summary>
public class ExportBreakdownInfo : ExportPrintInfo, IExportBreakdownInfo
{
    /// <summary>
    /// A breakdown level that is not set counts as 100, the full-tone level.
    /// </summary>
    public ExportBreakdownInfo(string printId, JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
        : this(printId, jobMeasurementMetaDataCmykPrint.GetRealBreakdownLevel().GetValueOrDefault(100d),
            printId)
    {
    }

    /// <summary>
    /// A breakdown sample: its Oid is the print id and its full-tone sample's Oid the full-tone
    /// print id (empty when it has none), as the exported samples are keyed by their Oid. A
    /// breakdown level that is not set counts as 100.
    /// </summary>
    public ExportBreakdownInfo(Breakdown breakdown)
        : this(breakdown.Oid.ToString(), breakdown.BreakdownLevel.GetValueOrDefault(100d),
            (breakdown.FulltoneSampleOid ?? breakdown.FulltoneSample?.Oid)?.ToString() ?? string.Empty)
    {
    }

    public ExportBreakdownInfo(string printId, double breakdownLevel, string fulltonePrintId) : base(printId)
    {
        BreakdownLevel = breakdownLevel;
        FulltonePrintId = fulltonePrintId;
    }

    public double BreakdownLevel { get; }
    public string FulltonePrintId { get; }
}
