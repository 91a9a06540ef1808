/*
 * Accepts multipart file uploads and hands them to a session's remote controller. The
 * access_token, windowId, ramphastosPath and fileLoaderFunction headers identify the session,
 * window and loader. Each multipart section is read in order, its file name is taken from
 * Content-Disposition, and its body is copied into a MemoryStream. After all sections are read,
 * the collected files go to UploadFileAsync in one call and 200 is returned. Non-multipart
 * requests get 400, and a missing or unknown access token gets 406.
 */
namespace ObriLin.Web.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("ramphastos/FileUpload/")]
    public class FileUploadController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        private static readonly ObriLin.Core.Logging.IRamphastosLogger Logger = ObriLin.Core.Logging.RamphastosLogging.GetLogger(typeof(ObriLin.Web.Controllers.FileUploadController));
        public FileUploadController(ObriLin.Web.RamphastosEventRegistrationHandler ramphastosEventRegistrationHandler)
        {
            // Every construction stores the injected handler in the shared
            // HubLessExecution.EventRegistrationHandler holder, replacing the previous value.
            ObriLin.Web.SessionExecution.HubLessExecution.EventRegistrationHandler.Value = ramphastosEventRegistrationHandler;
        }

        [Microsoft.AspNetCore.Mvc.HttpPost]
        public async System.Threading.Tasks.Task<Microsoft.AspNetCore.Mvc.IActionResult> Post()
        {
            Microsoft.AspNetCore.Mvc.IActionResult result;

            if (ObriLin.Web.Helpers.MultipartRequestHelper.IsMultipartContentType(Request.ContentType))
            {
                if (Request.Headers.ContainsKey("access_token"))
                {
                    // Only access_token is checked for presence. The other three headers must be
                    // present as well, because First on an empty header value throws.
                    string accessToken = Request.Headers["access_token"].First();
                    string windowId = Request.Headers["windowId"].First();
                    string ramphastosPath = Request.Headers["ramphastosPath"].First();
                    string fileLoaderFunction = Request.Headers["fileLoaderFunction"].First();
                    // The using block disposes the session access on every return and exception
                    // path inside it.
                    using (var access = ObriLin.Web.Session.StaticSessionAccess.GetStaticSessionAccess(accessToken))
                    {
                        if (access == null)
                        {
                            Logger.Error("Failed to access session controller with given access token");
                            return StatusCode(406);
                        }

                        // The value 70 is passed as the boundary length limit, matching the
                        // multipart maximum boundary length.
                        var boundary = ObriLin.Web.Helpers.MultipartRequestHelper.GetBoundary(Microsoft.Net.Http.Headers.MediaTypeHeaderValue.Parse(Request.ContentType), 70);
                        var reader = new Microsoft.AspNetCore.WebUtilities.MultipartReader(boundary, Request.Body);
                        var fileLoadResults = new List<ObriLin.Core.Files.FileLoadResult>();

                        while (true)
                        {
                            var section = await reader.ReadNextSectionAsync();

                            // A null section marks the end of the body.
                            if (section == null) break;

                            // A section without a parseable Content-Disposition aborts the whole
                            // upload with an exception, and files already read are not passed on.
                            if (!Microsoft.Net.Http.Headers.ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var contentDisposition))
                            {
                                throw new InvalidOperationException("No content disposition in multipart defined");
                            }

                            // The encoded filename* parameter is preferred. Otherwise the plain
                            // filename is used with its quotes removed, e.g. "report.pdf" becomes
                            // report.pdf.
                            string fileName = contentDisposition.FileNameStar.ToString();
                            if (string.IsNullOrEmpty(fileName))
                            {
                                fileName = Microsoft.Net.Http.Headers.HeaderUtilities.RemoveQuotes(contentDisposition.FileName).ToString();
                            }

                            if (string.IsNullOrEmpty(fileName))
                            {
                                throw new InvalidOperationException("No filename defined.");
                            }


                            var fileStream = section.Body;

                            try
                            {
                                // The whole section is buffered in memory and rewound to 0 so the
                                // consumer reads it from the start; the section body is disposed
                                // afterwards.
                                var memoryStream = new MemoryStream();
                                fileStream.Position = 0;
                                await fileStream.CopyToAsync(memoryStream);
                                memoryStream.Position = 0;

                                fileLoadResults.Add(new ObriLin.Core.Files.FileLoadResult(fileName, memoryStream));
                            }
                            finally
                            {
                                if (fileStream != null)
                                {
                                    await fileStream.DisposeAsync();
                                }
                            }
                        }

                        var remoteController = (ObriLin.Core.IRamphastosController)access.SessionContainer.GetRemoteController(windowId);
                        await remoteController.UploadFileAsync(ramphastosPath, fileLoaderFunction, fileLoadResults);
                        return Ok();
                    }
                }
                else
                {
                    Logger.Error("No access token");
                    return StatusCode(406);
                }
            }
            else
            {
                result = BadRequest();
            }

            return result;
        }
    }
}
