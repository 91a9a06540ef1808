/*
 * Serves API calls made from the browser. When the application model can rewrite the request URL's
 * authority, the path and query of the rewritten URL go to TryHandleApiCall, and its stream and
 * media type become the response. Exceptions are stored in Exception and logged. Every path
 * continues the callback, so each request gets a response.
 */
using System;
using Xilium.CefGlue;
using ObriLin.Core;
using ObriLin.Core.ApiBridge;
using ObriLin.Core.Logging;

namespace ObriLin.CefGlue.Core
{
    internal class RamphastosApiCallCefResourceHandler : RamphastosCefResourceHandler
    {
        public RamphastosApiCallCefResourceHandler(string applicationUrl, IRamphastosController ramphastosController) : base(applicationUrl, ramphastosController)
        {
        }

        [Obsolete]
        protected override bool ProcessRequest(CefRequest request, CefCallback callback)
        {
            string localPath = null;
            try
            {
                if (RamphastosController.WindowModel.ApplicationModel.TryManipulateAuthority(request.Url, out localPath))
                {
                    AllowCrossOrigin = true;
                    Uri localPathUri = new Uri(localPath);
                    localPath = localPathUri.PathAndQuery;
                    if (TryHandleApiCall(request, localPath, out ApiResponse apiResponse))
                    {
                        this.ResponseData = RamphastosRequestHandler.GetBytes(apiResponse.ResponseStream);
                        this.MediaType = apiResponse.MediaType;
                        callback.Continue();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Exception = ex;
                this.ResponseData = RamphastosRequestHandler.GetBytes(ex.Message);
                RamphastosLogging.GetLogger(typeof(RamphastosApiCallCefResourceHandler)).Error("Exception while trying to handle api call  '" + localPath + "'", ex);
            }
            // Reached when the authority is not rewritten, the call is not handled, or an
            // exception occurred; the response body is then empty.
            this.ResponseData = new byte[0];
            callback.Continue();
            return true;
        }
    }
}
