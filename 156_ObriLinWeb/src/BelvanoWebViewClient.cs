/*
 * Pushes server-side changes for a remote session to its SignalR connections: whole view-models,
 * shared objects, grouped property deltas, JavaScript calls, routing URLs, locale changes and DOM
 * snapshot requests. Most public methods follow the same path. They resolve the remote controller,
 * open session access and a per-session single-execution guard, and ask the container whether
 * execution must be cached. If it must, the work is queued on the container's
 * ServerToClientExecutionCache; otherwise the matching internal Send method runs. Each Send method
 * asks SessionConnectionManager for the connection ids to notify and calls a named hub method on
 * each one. UpdateLocale is the exception: it always sends directly.
 */
using Microsoft.AspNetCore.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using ObriLin.Core;
using ObriLin.Web.Session;
using ObriLin.Core.Serialization;
using ObriLin.Web.Throttling;
using ObriLin.Core.Logging;
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using Newtonsoft.Json.Linq;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Core.Sync;

namespace ObriLin.Web
{
   public class RamphastosWebViewClient : IBelvanoViewClientRemote
   {
      /// <summary>
      /// Static, so every client instance in the process writes through the same logger.
      /// </summary>
      private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosWebViewClient));


      /// <summary>
      /// Every send goes through this hub context. Only the property-delta path checks it for null
      /// before use.
      /// </summary>
      private IHubContext<RamphastosHub> hubContext;

      /// <summary>
      /// Passed into each HubEventRegistrationHandler, which is created per update and disposed
      /// with the session access.
      /// </summary>
      private RamphastosEventRegistrationHandler belvanoEventRegistrationHandler;

      public RamphastosWebViewClient(IHubContext<RamphastosHub> hubContext, RamphastosEventRegistrationHandler belvanoEventRegistrationHandler)
      {
         this.hubContext = hubContext;
         this.belvanoEventRegistrationHandler = belvanoEventRegistrationHandler;
      }

      /// <summary>
      /// connectionInfo is typed as object and converted with `as`, so any value that is not a
      /// ConnectionInfo reaches the send path as null.
      /// </summary>
      public async Task UpdateViewModel(RamphastosViewModel viewModel, IRamphastosController controller, object connectionInfo = null)
      {
         var sessionController = controller.EnsureIsRemoteController();
         await DoUpdateViewModel(viewModel, sessionController, connectionInfo as ConnectionInfo);
      }

      /// <summary>
      /// Exceptions are logged and swallowed, so callers never see a failed update. The syncing
      /// provider is told about the change after the using block has disposed its guard and
      /// handlers, and this happens whether the update was queued or sent.
      /// </summary>
      private async Task DoUpdateViewModel(RamphastosViewModel viewModel, IRemoteControllerInternal sessionController, ConnectionInfo connectionInfo)
      {
         var sessionId = sessionController.SessionId;
         try
         {
            // An invalid view-model returns before any lock is taken, and nothing is published to
            // the syncing provider.
            if (!viewModel.ValidForViewModelUpdate())
            {
               return;
            }

            // The three disposables are released in reverse order: the single-execution guard
            // first, then the registration handler, then the session access.
            using (var sessionAccess = new RamphastosSessionAccess(sessionController.SessionId))
            using (var registrationHandler = new HubEventRegistrationHandler(sessionAccess.SessionContainer, belvanoEventRegistrationHandler))
            using (var singleExecution = new SingleExecutionPerSession(sessionController.SessionId))
            {
               // If the container does not implement ISessionContainerInternal, the pattern match
               // fails and the update is sent immediately without the caching check.
               if (sessionAccess.SessionContainer is ISessionContainerInternal container
                  && await container.NeedToCacheExecution(singleExecution: singleExecution, webEventClient: this, hubContext: hubContext))
               {
                  // The queue call receives the same view-model, controller and connection that
                  // the direct send would have used.
                  container.ServerToClientExecutionCache.QueueUpdateViewModel(viewModel, sessionController, connectionInfo);
               }
               else
               {
                  await SendUpdateViewModel(viewModel, sessionController, connectionInfo);
               }
            }

            // Runs for both branches above, so the syncing provider hears about the change even
            // when delivery was only queued.
            if (SessionCache.Instance.SyncingSessionProvider is not null)
            {
               SessionCache.Instance.SyncingSessionProvider.PublishViewModelChanged(sessionId, viewModel.RamphastosPath);
            }
         }
         catch (Exception e)
         {
            Logger.Error("Exception while trying to propagate update of view-model", e);
         }
      }

      /// <summary>
      /// The view-model is serialized once, and that single string goes to every connection. Sends
      /// are awaited one after another, so an exception from one SendAsync skips the remaining
      /// connections. With no connections, only a debug line is written.
      /// </summary>
      internal async Task SendUpdateViewModel(RamphastosViewModel viewModel, IRemoteControllerInternal sessionController, ConnectionInfo connectionInfo)
      {
         var sessionsIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionController, connectionInfo);
         if (!sessionsIdsForNotification.Any() && Logger.IsDebugEnabled())
         {
            Logger.Debug("No connections to update view-model on.");
         }

         var serializedViewModel = viewModel.SerializeForClient();
         foreach (var sessionId in sessionsIdsForNotification)
         {
            await hubContext.Clients.Client(sessionId).SendAsync("UpdateViewModel", serializedViewModel);
         }
      }

      /// <summary>
      /// Same queue-or-send decision as UpdateViewModel, with no validity check and no
      /// syncing-provider publish. Exceptions are logged, not rethrown.
      /// </summary>
      public async Task UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject, IRamphastosController controller, object connectionInfo)
      {
         try
         {
            var sessionController = controller.EnsureIsRemoteController();

            using var sessionAccess = new RamphastosSessionAccess(sessionController.SessionId);
            using var singleExecution = new SingleExecutionPerSession(sessionController.SessionId);
            if (sessionAccess.SessionContainer is ISessionContainerInternal container
               && await container.NeedToCacheExecution(singleExecution: singleExecution, webEventClient: this, hubContext: hubContext))
            {
               container.ServerToClientExecutionCache.QueueUpdateSharedObject(id, sharedObject, sessionController, connectionInfo as ConnectionInfo);
            }
            else
            {
               await SendUpdateSharedObject(id, sharedObject, sessionController, connectionInfo as ConnectionInfo);
            }
         }
         catch (Exception e)
         {
            Logger.Error("Error while trying to update shared object.", e);
         }
      }

      internal async Task SendUpdateSharedObject(string id, AdvancedNotifyingObject sharedObject, IRemoteControllerInternal sessionController, ConnectionInfo connectionInfo)
      {
         // Serialized before the connection lookup, so each connection receives identical JSON
         // together with the id.
         var sharedObejctJson = RamphastosSerializer.SerializeForClient(sharedObject);
         var sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionController, connectionInfo);
         foreach (var sessionId in sessionIdsForNotification)
         {
            await hubContext.Clients.Client(sessionId).SendAsync("UpdateSharedObject", id, sharedObejctJson);
         }
      }

      /// <summary>
      /// Splits deltas by their ConnectionInfo, using that key's equality. For example, A(conn1),
      /// B(null), C(conn1), D(conn2) gives the ownerless list [B] and the groups conn1:[A,C] and
      /// conn2:[D]. Each list is then processed through its own queue-or-send step.
      /// </summary>
      public async Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller)
      {
         var sessionController = controller.EnsureIsRemoteController();
         var deltaDict = new Dictionary<IConnectionInfo, List<ChangeDeltaArgument>>();
         var phantomDeltaList = new List<ChangeDeltaArgument>();

         foreach (var changed in deltaList)
         {
            if (changed.ConnectionInfo is null)
            {
               phantomDeltaList.Add(changed);
               continue;
            }

            if (deltaDict.ContainsKey(changed.ConnectionInfo))
            {
               deltaDict[changed.ConnectionInfo].Add(changed);
            }
            else
            {
               deltaDict.Add(changed.ConnectionInfo, new List<ChangeDeltaArgument> { changed });
            }
         }

         // This needs to be the first invocation of DoUpdateViewModelProperties(), as the following calls will write onto the ChangeDelta object.
         await DoUpdateViewModelProperties(phantomDeltaList, sessionController, null);

         // Groups are handled one at a time, and each call awaits its own session guard.
         foreach (var deltaListPerConnection in deltaDict)
         {
            // The key is narrowed with `as`, so an IConnectionInfo that is not a ConnectionInfo is
            // treated as having no origin connection.
            await DoUpdateViewModelProperties(deltaListPerConnection.Value, sessionController, deltaListPerConnection.Key as ConnectionInfo);
         }
      }

      /// <summary>
      /// A missing hub context returns before any guard or session access is created. Here the
      /// single-execution guard is acquired before the session access, the reverse of the order in
      /// DoUpdateViewModel.
      /// </summary>
      private async Task DoUpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
      {
         try
         {
            if (hubContext is null)
            {
               Logger.Debug("No Hub context during property update.");
               return;
            }

            using var singleExecution = new SingleExecutionPerSession(controller.SessionId);
            using var sessionAccess = new RamphastosSessionAccess(controller.SessionId);
            using var registrationHandler = new HubEventRegistrationHandler(sessionAccess.SessionContainer, belvanoEventRegistrationHandler);

            if (sessionAccess.SessionContainer is ISessionContainerInternal container 
               && await container.NeedToCacheExecution(singleExecution: singleExecution, webEventClient: this, hubContext: hubContext))
            {
               container.ServerToClientExecutionCache.QueueUpdateViewModelProperties(deltaList, controller, connectionInfo);
            }
            else
            {
               await SendUpdateViewModelProperties(deltaList, controller, connectionInfo);
            }
         }
         catch (Exception e)
         {
            Logger.Error("Exception while trying to propagate property change of view-model.", e);
         }
      }

      /// <summary>
      /// Groups deltas by the pair (RamphastosPath, Hash), so each synced object gets one message
      /// per connection instead of one per delta. For example, deltas {"a":1} and {"b":2} on the
      /// same path and hash become the single array [{"a":1},{"b":2}].
      /// </summary>
      internal async Task SendUpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRemoteControllerInternal controller, ConnectionInfo connectionInfo)
      {
         var sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(controller, connectionInfo);
         var deltaPerSyncedBelvanoObject = deltaList.ToLookup(d => Tuple.Create(d.SyncDelta.RamphastosPath, d.SyncDelta.Hash), d => d);

         foreach (var entry in deltaPerSyncedBelvanoObject)
         {
            foreach (var sessionId in sessionIdsForNotification)
            {
               // Rebuilt for each connection, but the text is the same every time because it
               // depends only on the group.
               var deltaArray = string.Join(",", entry.Select(e => e.SyncDelta.Delta));
               // Skips a group whose joined text is empty, such as a group holding one empty
               // delta. Two empty deltas still join to "," and are sent.
               if (deltaArray == string.Empty)
                  continue;

               // Built by string concatenation, so each Delta must already be valid JSON for the
               // array to parse on the client.
               var deltaJsonArray = "[" + deltaArray +"]";
               if (RamphastosConfig.WriteSyncDebugInfo && Logger.IsDebugEnabled())
               {
                  Logger.Debug($"Sync to client with connectionId='{sessionId}' for '{entry.Key.Item1}'. Sync debug info: {deltaJsonArray}");
               }

               var clientProxy = hubContext.Clients.Client(sessionId);
               // The client receives the object path, its hash and the JSON array of deltas.
               await clientProxy.SendAsync("UpdateViewModelProperties", entry.Key.Item1, entry.Key.Item2, deltaJsonArray);
            }

            // The origin connection also receives the deltas, but only those whose
            // SyncEqualToOriginal is false; when none is left, it is sent nothing.
            if (connectionInfo != null && entry.Any(e => !e.SyncEqualToOriginal))
            {
               // Only deltas with SyncEqualToOriginal false are sent to the origin connection. For
               // example, a group with d1 (true) and d2 (false) sends "[d2]".
               var deltaArray = string.Join(",", entry.Where(e => !e.SyncEqualToOriginal).Select(e => e.SyncDelta.Delta));

               var deltaJsonArray = "[" + deltaArray + "]";
               if (RamphastosConfig.WriteSyncDebugInfo && Logger.IsDebugEnabled())
               {
                  Logger.Debug($"Sync to client with connectionId='{connectionInfo.ConnectionId}' for '{entry.Key.Item1}'. Sync debug info: {deltaJsonArray}");
               }

               // Goes through the virtual hook, so a subclass can change how the origin connection
               // receives its deltas.
               UpdateViewModelPropertyOnConnection(connectionInfo.ConnectionId, entry.Key.Item1, entry.Key.Item2, deltaJsonArray);
            }

            // Publish the view-model change for sessions that are using the syncing session provider.
            try
            {
               // Published once per object group. Its own try block means a publishing failure is
               // logged and the remaining groups are still delivered.
               if (SessionCache.Instance.SyncingSessionProvider is not null)
               {
                  SessionCache.Instance.SyncingSessionProvider.PublishViewModelChanged(controller.SessionId, entry.Key.Item1);
               }
            }
            catch (Exception e)
            {
               Logger.Error("Exception while trying to publish view-model property change to syncing session provider", e);
            }
         }
      }

      /// <summary>
      /// Default delivery for the origin connection. It uses the same hub method name as the
      /// per-connection loop, so the client handles both messages the same way.
      /// </summary>
      protected virtual void UpdateViewModelPropertyOnConnection(string connectionId, string belvanoPath, string viewModelObjectHash, string deltaJsonArray)
      {
         hubContext.Clients.Client(connectionId).SendAsync("UpdateViewModelProperties", belvanoPath, viewModelObjectHash, deltaJsonArray);
      }

      /// <summary>
      /// Requests that clients call functionName on the object at belvanoPath with the given
      /// parameters. Exceptions are logged, not rethrown.
      /// </summary>
      public async Task ExecuteJavaScriptCommand(string belvanoPath, string functionName, object[] parameters, IRamphastosController controller, object connectionInfo)
      {
         try
         {
            var sessionController = controller.EnsureIsRemoteController();

            using var sessionAccess = new RamphastosSessionAccess(sessionController.SessionId);
            using var singleExecution = new SingleExecutionPerSession(sessionController.SessionId);
            if (sessionAccess.SessionContainer is ISessionContainerInternal container
               && await container.NeedToCacheExecution(singleExecution: singleExecution, webEventClient: this, hubContext: hubContext))
            {
               container.ServerToClientExecutionCache.QueueExecuteJavaScriptCommand(belvanoPath, functionName, parameters, sessionController, connectionInfo as ConnectionInfo);
            }
            else
            {
               await SendExecuteJavaScriptCommand(belvanoPath, functionName, parameters, sessionController, connectionInfo as ConnectionInfo);
            }
         }
         catch (Exception e)
         {
            Logger.Error("Error while trying to trigger the execution of a JavaScript command.", e);
         }
      }

      internal async Task SendExecuteJavaScriptCommand(string belvanoPath, string functionName, object[] parameters, IRemoteControllerInternal sessionController, ConnectionInfo connectionInfo)
      {
         var sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionController, connectionInfo);
         foreach (var sessionId in sessionIdsForNotification)
         {
            // The client-side hub method is "Call". The parameters array is passed as a single
            // argument.
            await hubContext.Clients.Client(sessionId).SendAsync("Call", belvanoPath, functionName, parameters);
         }
      }

      /// <summary>
      /// A controller without a session id returns without doing anything. There is no try/catch
      /// here, so exceptions from locking or sending reach the caller.
      /// </summary>
      public async Task UpdateRoutingUrl(string routingUrl, IRamphastosController controller)
      {
         var sessionController = controller.EnsureIsRemoteController();

         var remoteSession = sessionController.SessionId;
         if (remoteSession is null)
            return;

         using var sessionAccess = new RamphastosSessionAccess(sessionController.SessionId);
         using var singleExecution = new SingleExecutionPerSession(sessionController.SessionId);
         if (sessionAccess.SessionContainer is ISessionContainerInternal container
            && await container.NeedToCacheExecution(singleExecution: singleExecution, webEventClient: this, hubContext: hubContext))
         {
            container.ServerToClientExecutionCache.QueueUpdateRoutingUrl(routingUrl, sessionController);
         }
         else
         {
            await SendUpdateRoutingUrl(routingUrl, sessionController);
         }
      }

      internal async Task SendUpdateRoutingUrl(string routingUrl, IRemoteControllerInternal sessionController)
      {
         // This lookup overload takes no connection info, so routing updates go to whatever the
         // manager returns for the whole session.
         var sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionController);
         foreach (var sessionId in sessionIdsForNotification)
         {
            await hubContext.Clients.Client(sessionId).SendAsync("UpdateRoutingUrl", routingUrl);
         }
      }

      /// <summary>
      /// Never queued: the locale is sent straight to the connections while the session guard is
      /// held. The connection list is fetched before the guard is taken.
      /// </summary>
      public async Task UpdateLocale(string locale, IRamphastosController controller)
      {
         var sessionController = controller.EnsureIsRemoteController();

         var remoteSession = sessionController.SessionId;
         if (remoteSession is null)
         {
            if (Logger.IsDebugEnabled())
            {
               Logger.Debug($"There is not session available on the controller to set the new locale '{locale}'.");
            }
            return;
         }

         var sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionController);
         if (Logger.IsDebugEnabled())
         {
            Logger.Debug($"Updating locale on '{sessionIdsForNotification.Count}' sessions.");
         }

         // With the following using clause, we will lock all other operations until we have updated the current session.
         //    This ensures, that the locale is valid before operations are made when they rely on the locale, 
         //    e.g. as model property calculations can make us of the culture info from the thread before we return to the code that changed the locale first!
         using var singleExecution = new SingleExecutionPerSession(sessionController.SessionId);
         // Holds the result of CanExecute. When it is false, only a warning is logged and the
         // locale is still sent without the guard.
         var isSingleExecutionLocked  = await singleExecution.CanExecute();
         if (!isSingleExecutionLocked)
         {
            Logger.Warn("Could not obtain semaphore. Will update locale non-synchronously!");
         }
         foreach (var sessionId in sessionIdsForNotification)
         {
            await hubContext.Clients.Client(sessionId).SendAsync("UpdateLocale", locale);
         }
      }

      /// <summary>
      /// The Guid is converted to its string form before it is queued or sent, so both paths carry
      /// the same result id.
      /// </summary>
      public async Task RequestHtmlDomSnapshot(Guid resultGuid, IRamphastosController controller)
      {
         var sessionController = controller.EnsureIsRemoteController();
         var remoteSession = sessionController.SessionId;
         if (remoteSession is null)
            return;

         using var sessionAccess = new RamphastosSessionAccess(sessionController.SessionId);
         using var singleExecution = new SingleExecutionPerSession(sessionController.SessionId);

         var resultId = resultGuid.ToString();
         if (sessionAccess.SessionContainer is ISessionContainerInternal container
            && await container.NeedToCacheExecution(singleExecution: singleExecution, webEventClient: this, hubContext: hubContext))
         {
            container.ServerToClientExecutionCache.QueueRequestHtmlDomSnapshot(resultId, sessionController);
         }
         else
         {
            await SendRequestHtmlDomSnapshot(resultId, sessionController);
         }
      }

      internal async Task SendRequestHtmlDomSnapshot(string resultId, IRemoteControllerInternal sessionController)
      {
         var sessionIdsForNotification = SessionCache.SessionConnectionManager.GetConnectionsToNotify(sessionController);
         // Only the first connection returned receives the snapshot request, so a single client
         // answers for each result id.
         var sessionId = sessionIdsForNotification.First();
         await hubContext.Clients.Client(sessionId).SendAsync("GetDomSnapshot", resultId);
      }
   }
}
