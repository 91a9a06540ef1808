/*
 * Serves embedded resource files under ramphastos/File/{assembly}/{file}. The main Get may
 * redirect assemblies other than the two framework ones to a configured content delivery URL.
 * Otherwise it converts the path into a dotted resource name, reports the mapping to the
 * hot-reloading tool, loads the resource for the assembly and locale, and returns it as a download
 * or inline file. Any loading failure becomes a 500 response with ProblemDetails.
 */
namespace ObriLin.Web.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("ramphastos/File")]
    public class FileController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        private static readonly ObriLin.Core.Logging.IRamphastosLogger logger = ObriLin.Core.Logging.RamphastosLogging.GetLogger(typeof(ObriLin.Web.Controllers.FileController));

        [Microsoft.AspNetCore.Mvc.HttpGet("{assembly}")]
        public string Get(string assembly)
        {
            return assembly;
        }

        [Microsoft.AspNetCore.Mvc.ApiExplorerSettings(IgnoreApi = true)]
        public Microsoft.AspNetCore.Mvc.IActionResult Get(string assembly, string file)
        {
            // This overload is hidden from API description; it serves the file with no locale and
            // the default attachment disposition.
            return Get(assembly, file, null, null);
        }

        /// <summary>
        /// WebApi-Get-Controller including inline parameter <paramref name="dispositionType"/>
        /// </summary>
        /// <param name="dispositionType">If <paramref name="dispositionType"/> is null or value is "attachment" the function will return a downloadable file.</param>
        [Microsoft.AspNetCore.Mvc.HttpGet("{assembly}/{*file}")]
        public Microsoft.AspNetCore.Mvc.IActionResult Get(string assembly, string file, [Microsoft.AspNetCore.Mvc.FromQuery]string locale, [Microsoft.AspNetCore.Mvc.FromQuery]string dispositionType = null)
        {
            IsRamphastosAssembly(assembly);

            // Example: /ramphastos/File/MyApp/img/a.png splits into an empty part and
            // MyApp/img/a.png, which redirects to the delivery URL plus
            // /ramphastos/File/MyApp/img/a.png. Any other part count skips the redirect, and the
            // file is served locally.
            if (RamphastosWebConfig.ContentDeliveryUrl != null && RamphastosWebConfig.RedirectToContentDeliveryUrl && !IsRamphastosAssembly(assembly))
            {
                var path = HttpContext.Request.Path.ToString();
                var parts = path.Split(new string[] { "/ramphastos/File/" }, StringSplitOptions.None);
                if (parts.Length == 2)
                    return Redirect(RamphastosWebConfig.ContentDeliveryUrl + "/ramphastos/File/" + parts[1]);
            }

            var fixedFile = ObriLin.Core.RamphastosResourceGetter.FixPath(file);
            // Slashes become dots to form the resource name, so a FixPath result of img/a.png
            // becomes img.a.png.
            fixedFile = fixedFile.Replace('/', '.');

            // Inform Hot Reloading Module:
            try
            {
                ObriLin.Core.HotReloading.ResourceHotReloadingTool.CollectFileMapping(fixedFile, "ramphastos/File/" + assembly + "/" + file);
            }
            catch (Exception ex)
            {
                // A hot-reloading failure is logged and does not stop the file from being served.
                logger.Error(@"Exception while informing HotReloading module.", ex);
            }

            try
            {
                if (locale == "undefined")
                {
                    locale = null;
                }

                ObriLin.Web.Throttling.Operator.EnsureInitialStateSet();
                Stream fileStream;

                // In state G the maintenance page from ObriLin.Web replaces the requested
                // resource, while the mime type and download name below still come from the
                // requested file.
                if (ObriLin.Web.Throttling.Operator.CurrentStateStatic == ObriLin.Web.Throttling.OperationState.G)
                {
                    var maintenanceBytes = ObriLin.Core.RamphastosResourceGetter.GetResource("ObriLin.Web", "ObriLin.Web.Maintenance.index.html", locale);

                    fileStream = maintenanceBytes;
                }
                else
                {
                    fileStream = ObriLin.Core.RamphastosResourceGetter.GetResource(assembly, fixedFile, locale);
                }
                

                // The extension is the text after the last dot, e.g. app.min.js gives js; a name
                // without dots yields the whole name.
                var fileExtension = file.Split('.').Last();

                ObriLin.Core.RamphastosRequestHandler.SetMediaType(fileExtension, out var mimeType);

                // Null, blank or attachment sends a named download, and inline omits the name. Any
                // other value throws into the catch below, giving 500.
                if (string.IsNullOrWhiteSpace(dispositionType) || dispositionType == "attachment")
                    return File(fileStream, mimeType, file);
                else if (dispositionType == "inline")
                    return InlineFile(fileStream, mimeType);
                else
                    throw new ArgumentException($"Unknown disposition type name '{dispositionType}'.", nameof(dispositionType));
            }
            catch (Exception ex)
            {
                logger.Error(@"Exception while trying to load file from WebApi controller:  '" + file + @"'");
                return StatusCode(500, new Microsoft.AspNetCore.Mvc.ProblemDetails { Status = 500, Detail = ex.Message });
            }
        }

        private static IList<string> ramphastosAssemblies = new List<string>() {
            "ObriLin.Core",
            "ObriLin.Web"
        };

        private bool IsRamphastosAssembly(string assembly)
        {
            if (ramphastosAssemblies.Contains(assembly))
                return true;
            return false;
        }

        private Microsoft.AspNetCore.Mvc.FileStreamResult InlineFile(Stream fileStream, string contentType)
        {
            return File(fileStream, contentType, null);
        }
    }
}
