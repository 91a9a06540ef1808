/*
 * Serves the module templates JSON for one window at GET belvano/ModuleTemplates. The
 * access_token, windowId and locale headers select the session, its window model and the locale.
 * The JSON is returned with a public Cache-Control header, and any exception is logged and turned
 * into an empty 500 response. Both outcomes are sent through HttpResponseMessageResult.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Mvc;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Modules;
using ObriLin.Web.ContentResults;
using ObriLin.Web.Session;

namespace ObriLin.Web.Controllers
{
    [Route("belvano/ModuleTemplates")]
    public class BelvanoModuleTemplatesController : ControllerBase
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<BelvanoModuleTemplatesController>();

        [HttpGet]
        public object Get()
        {
            HttpResponseMessage responseMessage = null;
            try
            {
                // A response message is built only when all three headers are present, and only
                // the first value of each header is used.
                if (Request.Headers.ContainsKey("access_token") && Request.Headers.ContainsKey("windowId") && Request.Headers.ContainsKey("locale"))
                {
                    string sessionId = Request.Headers["access_token"].First();
                    string windowId = Request.Headers["windowId"].First();
                    string locale = Request.Headers["locale"].First();

                    // The session access object is disposed as soon as the JSON is built, before
                    // the response is sent.
                    using (RamphastosSessionAccess access = StaticSessionAccess.GetStaticSessionAccess(sessionId))
                    {
                        RamphastosWindowModel windowModel = access.SessionContainer.GetRemoteController(windowId).WindowModel;
                        string json = RamphastosModuleTransportStorage.GetModuleTemplatesJson(windowModel, locale);
                        responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
                        responseMessage.Content = new StringContent(json);
                        responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        // Public, with max-age taken from RamphastosWebConfig.CacheControlMaxAge,
                        // so shared caches may keep the templates for that long.
                        responseMessage.Headers.CacheControl = new CacheControlHeaderValue
                        {
                            Public = true,
                            MaxAge = RamphastosWebConfig.CacheControlMaxAge
                        };
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception while attempting to handle request for module templates.", e);
                responseMessage = new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent(string.Empty) };
            }

            return new HttpResponseMessageResult(responseMessage);
        }
    }
}
