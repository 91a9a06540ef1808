/*
 * Carries only the print id; ExportBreakdownInfo adds breakdown data.
 */
using Selratia.Domain.Interfaces.Biz.ImportExport;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportPrintInfo : IExportPrintInfo
{
    public ExportPrintInfo(string printId)
    {
        PrintId = printId;
    }

    public string PrintId { get; }
}
