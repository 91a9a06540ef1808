using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;

namespace Selratia.Domain.ImportExport.Dispensing;

/// <summary>
/// Print info for a breakdown. The fulltone id given here is the same as the print id.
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

    public ExportBreakdownInfo(string printId, double breakdownLevel, string fulltonePrintId) : base(printId)
    {
        BreakdownLevel = breakdownLevel;
        FulltonePrintId = fulltonePrintId;
    }

    public double BreakdownLevel { get; }
    public string FulltonePrintId { get; }
}
