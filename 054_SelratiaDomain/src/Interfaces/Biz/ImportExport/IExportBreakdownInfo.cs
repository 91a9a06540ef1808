/*
 * Print info extended with a breakdown level and the id of the full-tone print.
 */
namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportBreakdownInfo : IExportPrintInfo
{
    double BreakdownLevel { get; }
    string FulltonePrintId { get; }
}
