/*
 * Streams a file produced by a session's remote controller. The access token header is resolved to
 * a session access. The window's controller is then asked for the file identified by the
 * ramphastosPath and fileProviderFunction headers, and the result is returned with a mime type
 * taken from its extension. A missing token gives 401, an unknown token 403, an empty result 204
 * and any controller failure 500. The finally block disposes the looked-up access.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Logging;
using ObriLin.Core.MediaType;
using ObriLin.Web.Extensions;
using ObriLin.Web.Session;

namespace ObriLin.Web.Controllers
{
    [Route("ramphastos/FileDownload/")]
    public class FileDownloadController : ControllerBase
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(FileDownloadController));

        [HttpGet]
        public async Task<IActionResult> Get(
            [FromHeader(Name = "access_token")]string accessToken,
            [FromHeader(Name = "windowId")]string windowId,
            [FromHeader(Name = "ramphastosPath")]string ramphastosPath,
            [FromHeader(Name = "fileProviderFunction")]string fileProviderFunction)
        {
            if(string.IsNullOrEmpty(accessToken)) return Unauthorized();

            var access = StaticSessionAccess.GetStaticSessionAccess(accessToken);
            try
            {
                if (access == null)
                {
                    Logger.Error("Failed to access session controller with given access token");
                    return Forbid();
                }

                try
                {
                   var remoteController = (IRamphastosController)access.SessionContainer.GetRemoteController(windowId);
                   var fileLoadResult = await remoteController.DownloadFileAsync(ramphastosPath, fileProviderFunction);
                   // A result equal to default(FileLoadResult) means there is nothing to send, so
                   // the response is 204.
                   if (fileLoadResult == default(FileLoadResult))
                   {
                       return NoContent();
                   }
                   return File(fileLoadResult);
                }
                catch (Exception ex)
                {
                    Logger.Error("Controller threw an exception while handling request for file", ex);
                    return StatusCode((int) HttpStatusCode.InternalServerError);
                }
            }
            finally
            {
                ((IDisposable) access)?.Dispose();
            }
        }

        private FileStreamResult File(FileLoadResult fileLoadResult)
        {
            // The file extension picks the mime type via MimeTypeMap, and the file name becomes
            // the download name.
            return File(fileLoadResult.Filestream, MimeTypeMap.GetMimeType(fileLoadResult.FileExtension), fileLoadResult.Filename);
        }
    }
}
