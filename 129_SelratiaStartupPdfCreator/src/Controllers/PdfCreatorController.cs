/*
 * Exposes the PDF rendering endpoints and a health probe over HTTP. Both create actions check the
 * posted model and hand it to the PDF creation service. They return the resulting bytes
 * Base64-encoded inside a 200 response and re-throw any failure after logging it. The health
 * action looks up metric delegates in a per-instance name-to-function map and fills each status
 * with the current request's URL. A second controller in this file reuses the shared-secret token
 * exchange under a different route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Pdf;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Services.PdfCreationService;
using log4net;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Startup.PdfCreator.Controllers
{
    /// <summary>
    /// API for PDF creation.
    /// </summary>
    [PdfColibriAuthorize]
    [Route("api/pdfcreator")]
    public class PdfCreatorController : ControllerBase
    {
        /// <summary>
        /// Application name stamped into every MonitoringStatus this controller builds.
        /// </summary>
        private const string Application = "Selratia.Startup.PdfCreator";
        /// <summary>
        /// Metric name that is both the dictionary key in metrics and the Metric value of the
        /// status it produces.
        /// </summary>
        private const string PdfCreatorServerAvailableMetric = "PdfCreatorServerAvailable";

        [HttpGet]
        [AllowAnonymous]
        [Route("")]
        public ActionResult Get(CancellationToken cancellationToken)
        {
            // Anonymous liveness endpoint; it logs and echoes a fixed greeting without touching
            // the PDF service.
            Log.Info("Welcome to the PDF Creator api!");
            return Ok("Welcome to the PDF Creator api!");
        }

        /// <summary>
        /// Create PDF report from URL with additional options.
        /// </summary>
        /// <param name="pdfCreationModel">The PDF creation model containing URL, report template, and delay.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Base64 encoded PDF report.</returns>
        [HttpPost]
        [Route("CreatePdfReportFromUrl")]
        public ActionResult CreatePdfReportFromUrl([FromBody] PdfCreationModel pdfCreationModel, CancellationToken cancellationToken)
        {
            // The catch only logs and rethrows, so a failure still reaches the application's
            // exception handler and becomes its generic 500 response.
            try
            {
                // A body that fails to bind, or is missing, gives a null model here.
                if (pdfCreationModel == null)
                {
                    Log.Error("Invalid PdfCreationModel.");
                    return BadRequest("Invalid PdfCreationModel.");
                }

                // A whitespace-only URL passes the emptiness test but fails IsWebUrl, so both
                // checks together accept only absolute http or https addresses.
                if (string.IsNullOrEmpty(pdfCreationModel.Url) || !IsWebUrl(pdfCreationModel.Url))
                {
                    Log.Error("Invalid url.");
                    return BadRequest("Invalid url.");
                }

                Log.Info($"CreatePdfReportFromUrl: {pdfCreationModel.Url}");
                // Called synchronously on the request thread; the cancellation token is not passed
                // on, so the render runs to completion even if the client disconnects.
                byte[] report = PdfCreationService.GetPdfReportFromUrl(
                    pdfCreationModel.Url,
                    pdfCreationModel.ColorQualityReportTemplateSerializedString,
                    pdfCreationModel.Delay);

                // The bytes are returned as a Base64 string; with the JSON formatter the body is
                // that string in quotes.
                return Ok(Convert.ToBase64String(report));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // A bare throw keeps the original stack trace for the exception handler further up
                // the pipeline.
                throw;
            }
        }

        /// <summary>
        /// Create PDF report from full DOM.
        /// </summary>
        /// <param name="pdfCreationModel">The PDF creation model containing compressed DOM, report template, and delay.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Base64 encoded PDF report.</returns>
        [HttpPost]
        [Route("CreatePdfReportFromDom")]
        public ActionResult CreatePdfReportFromDom([FromBody] PdfCreationModel pdfCreationModel, CancellationToken cancellationToken)
        {
            try
            {
                if (pdfCreationModel == null)
                {
                    Log.Error("Invalid PdfCreationModel.");
                    return BadRequest("Invalid PdfCreationModel.");
                }

                // Only emptiness is checked; the content of the compressed DOM is left to the
                // service to interpret.
                if (string.IsNullOrEmpty(pdfCreationModel.CompressedDom))
                {
                    Log.Error("Invalid dom.");
                    return BadRequest("Invalid dom.");
                }

                Log.Info("CreatePdfReportFromDom");
                // Same flow as the URL action, with the compressed DOM in place of the URL.
                byte[] report = PdfCreationService.GetPdfReportFromDom(
                    pdfCreationModel.CompressedDom,
                    pdfCreationModel.ColorQualityReportTemplateSerializedString,
                    pdfCreationModel.Delay);

                return Ok(Convert.ToBase64String(report));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Anonymous health probe returning one status, or all statuses, depending on whether
        /// metric names a known entry.
        /// </summary>
        [HttpGet]
        [Route("Health/{metric}")]
        [AllowAnonymous]
        public ActionResult<List<MonitoringStatus>> Health(CancellationToken cancellationToken, string metric = "")
        {
            List<MonitoringStatus> statuses = new List<MonitoringStatus>();

            bool getAllMetrics = string.IsNullOrEmpty(metric);
            // Lookup uses the dictionary's default case-sensitive comparer, so
            // "pdfcreatorserveravailable" or any unknown name falls into the else branch and
            // returns every metric, just like an empty name.
            if (getAllMetrics == false && metrics.ContainsKey(metric))
            {
                statuses.Add(metrics[metric](this));
            }
            else
            {
                foreach (Func<PdfCreatorController, MonitoringStatus> getMetric in metrics.Values)
                {
                    statuses.Add(getMetric(this));
                }
            }

            // All() is true for an empty list, but the metrics map always has at least one entry,
            // so statuses is never empty here.
            bool allOkay = statuses.All(s => s.MetricStatus == MetricStatus.Ok);
            if (allOkay == false)
            {
                // The status list is still returned as the body, with the status code forced to
                // 500 so monitors treat any non-Ok metric as failure.
                ActionResult<List<MonitoringStatus>> result = new ActionResult<List<MonitoringStatus>>(statuses);
                Response.StatusCode = 500;
                return result;
            }

            return Ok(statuses);
        }

        /// <summary>
        /// Reports availability as true whenever it can run at all, so a response from this metric
        /// means the process is serving requests.
        /// </summary>
        private MonitoringStatus PdcCreatorServerAvailable
        {
            get
            {
                MonitoringStatus status = CreateMonitoringStatus(PdfCreatorServerAvailableMetric, true);

                return status;
            }
        }

        private static bool IsWebUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private MonitoringStatus CreateMonitoringStatus(string metric, object value)
        {
            // Every status starts as Ok with an empty error; RequestUrl needs a live Request, so
            // this may only run inside a request.
            return new MonitoringStatus
            {
                Application = Application,
                Metric = metric,
                MetricStatus = MetricStatus.Ok,
                Error = string.Empty,
                RequestUrl = new Uri(this.Request.GetDisplayUrl()).AbsoluteUri,
                Value = value
            };
        }

        /// <summary>
        /// Instance field, rebuilt for each controller instance; delegates take the controller so a
        /// metric can read per-request state such as Request.
        /// </summary>
        private readonly Dictionary<string, Func<PdfCreatorController, MonitoringStatus>> metrics = new()
        {
            {
                PdfCreatorServerAvailableMetric, pdfCreatorController =>
                {
                    return pdfCreatorController.PdcCreatorServerAvailable;
                }
            }
        };

        /// <summary>
        /// One static logger shared by all instances, named after this controller type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(PdfCreatorController));
    }

    /// <summary>
    /// Token API for PDF creation.
    /// </summary>
    [Route("token")]
    public class TokenController : AuthController
    {
        /// <summary>
        /// Inherits the whole secret-to-token exchange; it only adds its own route attribute and
        /// constructor pass-through.
        /// </summary>
        public TokenController(Domain.Interfaces.Services.IConfigurationManager config)
            : base(config)
        {

        }

        /// <summary>
        /// Overrides only to attach the "token" route and HTTP POST to this class; the behaviour is
        /// exactly the base implementation.
        /// </summary>
        [HttpPost("")]
        public override Task<ActionResult> AuthAsync(CancellationToken cancellationToken)
        {
            return base.AuthAsync(cancellationToken);
        }
    }
}
