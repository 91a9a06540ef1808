/*
 * Turns the rendered HTML of a color quality report into a PDF, which is either saved to a path
 * the user picks or printed from a temporary file. Both public paths go through CreatePdf, which
 * snapshots the window model's DOM, cleans it, deletes any file at the target path and passes the
 * HTML and template to a PDF creator service. That service is reached over REST after the runner
 * makes sure it is running. It returns base64 text, which is decoded and written to disk, and
 * success is judged by whether the file exists afterwards. Saving applies a caller-given timeout
 * and may open the result, while printing always deletes its temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.SingleReports.Services;
using Selratia.Ui.SingleReports.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Forms.SingleReports
{
    public class RichClientPdfColorQualitySingleReportService :
        IPdfColorQualitySingleReportService
    {
        private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;
        private readonly IPdfDialog pdfDialog;
        private readonly ISaveFileDialog saveFileDialog;
        private readonly IFileManager fileManager;
        private readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// The runner supplies the creator's base URI and secret, which the REST client needs in
        /// order to request the PDF.
        /// </summary>
        private readonly IPdfCreatorRestClientService pdfCreatorRestClientService;
        private readonly PdfCreationRunner pdfCreationRunner;

        /// <summary>
        ///     Controls, whether the created PDF file should be opened by the OS or not.
        /// </summary>
        public bool AutoOpen { get; set; } = true;

        /// <summary>
        ///     C'tor
        /// </summary>
        public RichClientPdfColorQualitySingleReportService(
            IColorQualityReportTemplateFactory colorQualityReportTemplateFactory,
            IPdfDialog pdfDialog,
            ISaveFileDialog saveFileDialog,
            IFileManager fileManager,
            IColibriLoggerSingleton logger,
            IPdfCreatorRestClientService pdfCreatorRestClientService,
            PdfCreationRunner pdfCreationRunner
        )
        {
            this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
            this.pdfDialog = pdfDialog;
            this.saveFileDialog = saveFileDialog;
            this.fileManager = fileManager;
            this.logger = logger;
            this.pdfCreatorRestClientService = pdfCreatorRestClientService;
            this.pdfCreationRunner = pdfCreationRunner;
        }

        /// <inheritdoc />
        public async Task<bool> CreatePdfAsync(
            ColorQualitySingleReportViewModel colorQualitySingleReportViewModel,
            RamphastosWindowModel windowModel,
            TimeSpan delay,
            CancellationToken cancellationToken
        )
        {
            // A blank report name becomes "Report"; otherwise characters that are invalid in file
            // names are replaced, so the dialog gets a usable default name.
            var reportName = GetDestinationFileNameWithoutExtension(
                colorQualitySingleReportViewModel.ReportName
            );
            // TryGetDestinationFilePath returns true when the chosen path is blank, meaning the
            // dialog was cancelled, so true here ends the call with false and no PDF.
            if (TryGetDestinationFilePath(reportName, out string destinationFilePath))
            {
                this.logger.Debug("Destination file path selection cancelled.");
                return false;
            }

            this.logger.DebugFormat(
                "Writing PDF report to path '{0}'.",
                destinationFilePath
            );
            // The delay acts as a deadline: the linked token is cancelled when either the caller's
            // token or the timer fires. For example, a delay of 30 seconds stops PDF creation
            // after 30 seconds even if the caller never cancels.
            using var cts = new CancellationTokenSource(delay);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(
                cancellationToken,
                cts.Token
            );
            // Cancellation while the DOM snapshot is being fetched escapes as an exception, while
            // failures in the PDF creator stage are logged and turn into false.
            bool createPdf = await this.CreatePdf(
                    destinationFilePath,
                    colorQualitySingleReportViewModel.ColorQualityReportTemplate,
                    windowModel,
                    linkedCts.Token
                )
                .ConfigureAwait(true);
            // The file is opened only when creation succeeded and AutoOpen is set; in every other
            // case the creation result is returned as is.
            if (!createPdf || !this.AutoOpen)
            {
                return createPdf;
            }

            this.logger.Debug("auto open PDF");
            this.fileManager.OpenWithDefaultProgram(destinationFilePath);
            return true;
        }

        /// <inheritdoc />
        public async Task PrintPdfAsync(
            ColorQualitySingleReportViewModel colorQualitySingleReportViewModel,
            RamphastosWindowModel windowModel,
            CancellationToken cancellationToken
        )
        {
            // Printing uses a uniquely named temporary file and has no timeout other than the
            // caller's token.
            string temporaryFilePath = GetTemporaryFilePath();
            try
            {
                bool createPdf = await this.CreatePdf(
                        temporaryFilePath,
                        colorQualitySingleReportViewModel.ColorQualityReportTemplate,
                        windowModel,
                        cancellationToken
                    )
                    .ConfigureAwait(true);
                if (!createPdf)
                {
                    this.logger.InfoFormat(
                        "Could not create PDF at path '{0}'.",
                        temporaryFilePath
                    );
                    return;
                }

                // PrintReport reports failure through its return value and an error message, which
                // is logged rather than thrown.
                if (!this.pdfDialog.PrintReport(temporaryFilePath, out string errorMessage))
                {
                    this.logger.Error(errorMessage);
                    return;
                }
            }
            finally
            {
                // cleanup temporary file
                if (File.Exists(temporaryFilePath))
                {
                    // This runs in finally, so the temporary file is removed after a successful
                    // print, after a failed print and when an exception escapes.
                    File.Delete(temporaryFilePath);
                }
            }
        }

        private async Task<bool> CreatePdf(
            string destinationFilePath,
            ColorQualityReportTemplate colorQualityReportTemplate,
            RamphastosWindowModel windowModel,
            CancellationToken cancellationToken
        )
        {
            // Both guards return false before any work is done; the caller sees only the boolean
            // and the log.
            if (windowModel == null)
            {
                this.logger.Warn("No window model.");
                return false;
            }

            if (string.IsNullOrWhiteSpace(destinationFilePath))
            {
                this.logger.WarnFormat("Empty path '{0}'.", destinationFilePath);
                return false;
            }

            // The snapshot is read into one string and passed through CleanUpHtmlDom, and an empty
            // result after clean-up counts as failure.
            var htmlStream = await windowModel.GetHtmlDomSnapshotAsync(cancellationToken).ConfigureAwait(false);
            var watch = new StreamReader(htmlStream);
            string htmlBody = await watch.ReadToEndAsync(cancellationToken);
            htmlBody = ColorQualitySingleReportHtml.CleanUpHtmlDom(htmlBody);
            if (string.IsNullOrEmpty(htmlBody))
            {
                this.logger.Warn("Empty DOM.");
                return false;
            }

            // File.Delete does not throw when the file is absent, but a file that cannot be
            // removed, such as one held open by a viewer, makes the whole creation fail here.
            try
            {
                File.Delete(destinationFilePath);
            }
            catch (Exception e)
            {
                this.logger.Error("Removing existing file failed:", e);
                return false;
            }

            // This call catches its own exceptions, including cancellation, so it never signals
            // failure directly.
            await this.CreatePdfFromPdfCreatorAppAsync(
                colorQualityReportTemplate,
                htmlBody,
                destinationFilePath,
                cancellationToken
            );
            // Any file already at this path was removed before the call, so existence means the
            // new PDF was written.
            bool isSuccess = File.Exists(destinationFilePath);
            this.logger.DebugFormat(
                "File '{0}' exists? '{1}'",
                destinationFilePath,
                isSuccess ? "yes" : "no"
            );
            return isSuccess;
        }

        /// <summary>
        /// Any exception from the service, the decoding or the write is logged and swallowed, and
        /// the caller detects failure only by the missing file.
        /// </summary>
        private async Task CreatePdfFromPdfCreatorAppAsync(
            ColorQualityReportTemplate colorQualityReportTemplate,
            string dom,
            string destinationPath,
            CancellationToken ct = default
        )
        {
            try
            {
                this.logger.DebugFormat("Creating PDF from DOM at path '{0}'.", destinationPath);
                // The layout is replaced with an empty one before sending, which changes the
                // template object the caller passed in.
                colorQualityReportTemplate.Data.Layout =
                    this.colorQualityReportTemplateFactory.CreateEmptyLayout();
                string base64 = await this.CreatePdfBase64Async(
                        colorQualityReportTemplate,
                        dom,
                        ct
                    )
                    .ConfigureAwait(true);
                this.logger.Debug("pdf base 64 created");

                // Convert.FromBase64String throws FormatException on invalid base64; the catch
                // below logs it, and no file is written.
                var success = Convert.FromBase64String(base64);
                this.logger.Debug("pdf bytes converted");
                this.logger.InfoFormat("Writing PDF to destination '{0}'.", destinationPath);
                await File.WriteAllBytesAsync(destinationPath, success, ct);
            }
            catch (Exception e)
            {
                this.logger.Error("Writing file failed:", e);
            }
        }

        private async Task<string> CreatePdfBase64Async(
            ColorQualityReportTemplate colorQualityReportTemplate,
            string dom,
            CancellationToken ct
        )
        {
            // On every call the runner is asked to ensure the PDF creator is running and to return
            // its base URI and secret for the REST request.
            var connectionData = await this.pdfCreationRunner.EnsureRunningAndGetBaseUrlAsync(ct);
            return await this.pdfCreatorRestClientService.GetPdfBase64FromDomAsync(
                dom,
                colorQualityReportTemplate,
                connectionData.BaseUri,
                connectionData.Secret,
                null,
                ct
            );
        }

        /// <summary>
        /// Returns true when no path was chosen, the reverse of the usual Try pattern: a blank path
        /// from AskForFilePath means cancellation, and the out value is then that blank path.
        /// </summary>
        private bool TryGetDestinationFilePath(string reportName, out string path)
        {
            this.saveFileDialog.Initialize(
                LiteralsResx.SaveReport,
                "PDF (*.pdf)|*.pdf",
                reportName,
                true
            );
            path = this.saveFileDialog.AskForFilePath();
            return string.IsNullOrWhiteSpace(path);
        }

        /// <summary>
        /// Temporary PDFs go to the user configuration folder with a sequential GUID in the name,
        /// so separate prints do not share a file.
        /// </summary>
        private static string GetTemporaryFilePath()
        {
            return Path.Combine(
                ColibriPaths.Instance.UserConfigurationPath,
                $"Report_{SequentialGuidCreator.NewGuid()}.pdf"
            );
        }

        /// <summary>
        /// For example, on Windows "Batch 3/4: A" becomes "Batch 3_4_ A", and a null or whitespace
        /// name gives "Report".
        /// </summary>
        private static string GetDestinationFileNameWithoutExtension(string jobName)
        {
            if (string.IsNullOrWhiteSpace(jobName))
            {
                return "Report";
            }

            char[] invalidChars = Path.GetInvalidFileNameChars();
            var hashSet = new HashSet<char>(invalidChars);
            return Replace(jobName, hashSet, '_');
        }

        /// <summary>
        /// Each character found in the set is replaced one for one, so the result keeps the input's
        /// length; the check reads the original string, which matches the builder at every index.
        /// </summary>
        private static string Replace(
            string str,
            ISet<char> oldChars,
            char newChar
        )
        {
            var sb = new StringBuilder(str);
            for (int i = 0; i < sb.Length; i++)
            {
                if (oldChars.Contains(str[i]))
                {
                    sb[i] = newChar;
                }
            }

            return sb.ToString();
        }
    }
}
