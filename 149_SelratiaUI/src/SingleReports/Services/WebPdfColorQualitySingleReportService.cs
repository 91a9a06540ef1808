/*
 * Turns the rendered report page into a PDF: it snapshots the window's HTML DOM, cleans it with
 * ColorQualitySingleReportHtml, and sends it with the report template to a PDF creation REST
 * service. The base64 result and a download flag are written back onto the view model that was
 * passed in. PrintPdfAsync throws NotSupportedException. CreatePdfAsync returns false when the
 * window model is null or the cleaned DOM is blank.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.SingleReports.ViewModels;
using ObriLin.Core;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.SingleReports.Services
{
    public class WebPdfColorQualitySingleReportService : IPdfColorQualitySingleReportService
    {
        private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;
        private readonly IPdfCreatorRestClientService pdfCreatorRestClientService;
        public WebPdfColorQualitySingleReportService(IColorQualityReportTemplateFactory colorQualityReportTemplateFactory, IPdfCreatorRestClientService pdfCreatorRestClientService)
        {
            this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
            this.pdfCreatorRestClientService = pdfCreatorRestClientService;
        }
        public Task PrintPdfAsync(ColorQualitySingleReportViewModel colorQualitySingleReportViewModel, RamphastosWindowModel windowModel, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException();
        }

        public async Task<bool> CreatePdfAsync(ColorQualitySingleReportViewModel colorQualitySingleReportViewModel, RamphastosWindowModel? windowModel, TimeSpan delay, CancellationToken cancellationToken = default)
        {
            if (windowModel == null)
            {
                return false;
            }
            // The delay works as one timeout for the whole operation. The linked token cancels
            // when either the caller cancels or the delay runs out, so a 120-second delay bounds
            // the snapshot, the stream read and the server call together.
            using var cts = new CancellationTokenSource(delay);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, cts.Token);
            //get HTML DOM
            var stream = await windowModel.GetHtmlDomSnapshotAsync(linkedCts.Token).ConfigureAwait(false);
            string dom = await new StreamReader(stream).ReadToEndAsync(linkedCts.Token);
            // Cleaning happens before the blank check in CreatePdfFromPdfServerAsync, so a DOM
            // that cleans down to whitespace also makes the call return false.
            dom = ColorQualitySingleReportHtml.CleanUpHtmlDom(dom);
            return await CreatePdfFromPdfServerAsync(colorQualitySingleReportViewModel, dom, linkedCts.Token);
        }

        private async Task<bool> CreatePdfFromPdfServerAsync(ColorQualitySingleReportViewModel colorQualitySingleReportViewModel, string dom, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(dom))
            {
                return false;
            }
            // This overwrites the layout of the view model's own template object before the
            // request, so anything that reads ColorQualityReportTemplate afterwards sees the empty
            // layout.
            colorQualitySingleReportViewModel.ColorQualityReportTemplate.Data.Layout = colorQualityReportTemplateFactory.CreateEmptyLayout();
            colorQualitySingleReportViewModel.PdfBase64 = await pdfCreatorRestClientService.GetPdfBase64FromDomAsync(dom, colorQualitySingleReportViewModel.ColorQualityReportTemplate, PdfCreationServiceConstants.DefaultBaseUrl, null, null, cancellationToken).ConfigureAwait(false);
            // Reached only after the awaited call has assigned PdfBase64; if that call throws,
            // neither property changes.
            colorQualitySingleReportViewModel.DownloadAvailable = true;
            return true;
        }
    }
}
