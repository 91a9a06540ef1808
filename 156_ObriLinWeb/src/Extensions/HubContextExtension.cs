/*
 * Pushes messages from server code to chosen SignalR connections of RamphastosHub through an
 * IHubContext, so callers outside the hub can drive browsers. Each method loops over a list of
 * connection ids and awaits one SendAsync per id in list order. If a send throws, the remaining
 * ids are not reached. CallRun serializes the window model once and sends the same JSON to every
 * id, turning a serialization failure into a SessionInvalidException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Serialization;
using ObriLin.Web.Exceptions;

namespace ObriLin.Web.Extensions
{
    public static class HubContextExtension
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(HubContextExtension));

        /// <summary>
        /// Sends StopConnection with the reason and the user message to each id; the reason is also
        /// written to the debug log. A null list throws when the loop starts.
        /// </summary>
        public static async Task StopConnections(this IHubContext<RamphastosHub> hubContext, IList<string> connectionIds, string reason, string userMessage)
        {
            foreach (string connectionId in connectionIds)
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug("Stopping connection '" + connectionId + "', reason: " + reason);
                }
                await hubContext.Clients.Client(connectionId).SendAsync("StopConnection", reason, userMessage);
            }

        }
        public static async Task CallRun(this IHubContext<RamphastosHub> hubContext, RamphastosWindowModel windowModel, ClientConnectionConfig clientConnectionConfig, IList<string> connectionIdsToNotify)
        {

            // Checked before any serialization, so a model without a root view model fails
            // straight away.
            if (windowModel.RootViewModel == null)
                throw new NullReferenceException("RootViewModel was null on given window-model.");

            string windowModelJson;
            try
            {
                windowModelJson = RamphastosSerializer.SerializeForClient(windowModel);
            }
            catch (Exception ex)
            {
                Logger.Error(
                    "Error while serializing window-model. Will throw SessionInvalidException to stop session.");
                // The original serialization error is kept as the inner exception.
                throw new SessionInvalidException("could not serialize window-model", ex);
            }


            // Serialized separately from the window model and sent as its own argument; an error
            // here is not converted to SessionInvalidException.
            var angularJsModules = RamphastosSerializer.SerializeForClient(windowModel.GetApplicationModule().AngularJsModules);

            if (Logger.IsDebugEnabled())
            {
                Logger.Debug("Calling run on caller.");
            }

            // Unlike StopConnections and OpenView, a null list is only logged here, and only after
            // both serializations have already run.
            if (connectionIdsToNotify == null)
            {
                Logger.Error("connectionIdsToNotify was null");
            }
            else
            {
                foreach (string connectionId in connectionIdsToNotify)
                {
                    // The client receives the window id, the model JSON, the module JSON and the
                    // connection config, in that argument order.
                    await hubContext.Clients.Client(connectionId).SendAsync("Run", windowModel.WindowId, windowModelJson, angularJsModules, clientConnectionConfig);
                }
                
            }
        }

        /// <summary>
        /// Sends the access token and routing URL to each connection; a null list logs an error and
        /// sends nothing.
        /// </summary>
        public static async Task SetQueryStringAccessToken(this IHubContext<RamphastosHub> hubContext, string accessToken,
            string routingUrl, IList<string> connectionsForNotification)
        {
            if (connectionsForNotification != null)
            {
                foreach (string c in connectionsForNotification)
                {
                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug("Setting query string access token token for connection '" + c + "'");
                    }

                    await hubContext.Clients.Client(c)
                        .SendAsync("SetQueryStringAccessToken", accessToken, routingUrl);
                }
            }
            else
            {
                Logger.Error("Cannot set query string access token^. Missing connectionsForNotification");
            }
        }


        /// <summary>
        /// Sends OpenView with the window id to each connection; a null list throws.
        /// </summary>
        public static async Task OpenView(this IHubContext<RamphastosHub> hubContext, IList<string> connectionIds, string windowId)
        {
            foreach (string connectionId in connectionIds)
            {
                if (Logger.IsDebugEnabled())
                {
                    Logger.Debug("opening view for '" + connectionId + "', windowId: " + windowId);
                }
                await hubContext.Clients.Client(connectionId).SendAsync("OpenView", windowId);
            }
        }

        public static async Task UpdateErrorViewModelOnCaller(this IHubContext<RamphastosHub> hubContext, RamphastosViewModel errorViewModel,
            IList<string> connectionIds)
        {
            foreach (var connectionId in connectionIds)
            {
                // Serialization sits inside the loop, so the error view model is serialized once
                // per connection; an empty list serializes nothing.
                var serializedErrorViewModel = errorViewModel.SerializeForClient();
                await hubContext.Clients.Client(connectionId).SendAsync("UpdateViewModel", serializedErrorViewModel);
            }
        }

    }
}
