/*
 * Contract for turning a color quality single report view model and its window into a PDF, either
 * to print it or to create it after a given delay, with cancellation support.
 */
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.TabMenu.ViewModels;
using HtmlAgilityPack;
using ObriLin.Core;
using Task = System.Threading.Tasks.Task;

namespace Selratia.Ui.SingleReports.Services
{
    public interface IPdfColorQualitySingleReportService
    {
        Task PrintPdfAsync(ColorQualitySingleReportViewModel colorQualitySingleReportViewModel, RamphastosWindowModel windowModel, CancellationToken cancellationToken = default);
        Task<bool> CreatePdfAsync(ColorQualitySingleReportViewModel colorQualitySingleReportViewModel, RamphastosWindowModel windowModel, TimeSpan delay, CancellationToken cancellationToken = default);
    }
}
