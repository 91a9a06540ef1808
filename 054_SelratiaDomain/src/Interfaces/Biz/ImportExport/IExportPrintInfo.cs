/*
 * Minimal print info holding only a print id; IExportBreakdownInfo extends it.
 */
namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportPrintInfo
{
    string PrintId { get; }
}
