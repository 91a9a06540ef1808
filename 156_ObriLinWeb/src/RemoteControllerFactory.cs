using ObriLin.Core;
using ObriLin.Core.Notification;
using ObriLin.Web.Session;
using ObriLin.Web.Extensions;
using ObriLin.Core.Sync.JsonDiffPatch;
using Microsoft.Extensions.DependencyInjection;

namespace ObriLin.Web
{
   public class RemoteControllerFactory
   {
      /// <summary>
      /// The viewClient argument is always replaced with the registered IBelvanoViewClientRemote
      /// service, so any value passed in is ignored.
      /// </summary>
      public static IRemoteController CreateRemoteController(ISessionContainer sessionContainer, RamphastosWindowModel windowModel, bool loadingFromSession, string sessionId,
         string windowId = RamphastosApplicationModel.DefaultWindowModelId, IRamphastosViewClient viewClient = null)
      {
         // Use this instance of the client in dependency injection!
         viewClient = ServiceCollectionExtensions.ServiceProvider.GetService<IBelvanoViewClientRemote>();

         IRemoteControllerInternal controller;
         // The sync client type is picked by RamphastosConfig.UseDiffPatchCache each time a
         // controller is created.
         if (RamphastosConfig.UseDiffPatchCache)
         {
            controller = new RemoteController<JsonDiffPatchCachedSyncClient>(sessionContainer, windowModel, viewClient,  sessionId, windowId, loadingFromSession);
         } else
         {
            controller = new RemoteController<JsonDiffPatchSyncClient>(sessionContainer, windowModel, viewClient, sessionId, windowId, loadingFromSession);
         }

         return controller;
      }
   }
}
