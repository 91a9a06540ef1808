/*
 * Binds a controller to one session container and one window so that model state can live in the
 * session while controllers attach to it. ExecutionContextInfo is read from and written to the
 * container, not held by the controller. UpdateSessionId carries a new id to the controller, its
 * execution context info and the container, in that order. Access tokens come from the claims
 * identity through JwtTokenManager.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Claims;
using ObriLin.Core;
using ObriLin.Core.Logging;
using ObriLin.Core.Localization;
using ObriLin.Core.Node;
using ObriLin.Core.Serialization;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Core.Threading;
using ObriLin.Web.Authorization;
using ObriLin.Web.Extensions;
using ObriLin.Web.Session;
using ObriLin.Web.Throttling;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObriLin.Web
{
   /// <summary>
   /// This controller is decoupled from the instance it is interacting with, i.e. the model/application. 
   /// This allows us to store a model-instance globally or retrieve it from the session and connect (attach)
   /// a controller to it for this purpose.
   /// </summary>
   public class RemoteController<T> : RamphastosController<T>, IRemoteControllerInternal where T : JsonDiffPatchSyncClient, new()
   {
      private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(SessionCache));

      /// <summary>
      /// Stored through an `as` cast. Both ExecutionContextInfo and UpdateSessionId use this
      /// reference, so execution state stays with the session.
      /// </summary>
      private readonly ISessionContainerInternal sessionContainer;

      public string SessionId { get; private set; }

      public string LastRoute { get; set; }

      public bool BlockFromCaching { get; set; }

      public bool ApplicationModelTransitionTriggered { get; set; }

      /// <summary>
      /// Explicit interface member that exposes the base class's window model to callers holding
      /// IHasWindowModel.
      /// </summary>
      RamphastosWindowModel IHasWindowModel.WindowModel => base.WindowModel;
      protected override string ControllerIdentifierInfo
      {
         get
         {
            // The base constructor runs before SessionId is assigned, so any use of this prefix
            // during base construction takes the else branch.
            if (SessionId is not null)
            {
               return $"remote controller (sessionId='{SessionId}'): ";
            }
            else
            {
               return $"remote controller(sessionId not defined yet, constructor call still executing): ";
            }
         }
      }

      public RemoteController(ISessionContainer sessionContainer, RamphastosWindowModel windowModel, IRamphastosViewClient belvanoViewClient,
         string sessionId, string windowId, bool loadingFromSession)
         : base(windowModel, belvanoViewClient, loadingFromSession)
      {
         this.sessionContainer = sessionContainer as ISessionContainerInternal;
         this.BlockFromCaching = false;
         this.SessionId = sessionId;
         this.WindowId = windowId;
      }

      void IRemoteControllerInternal.UpdateSessionId(string newId)
      {
         if (logger.IsDebugEnabled())
         {
            logger.Debug($"Updating sessionId='{this.SessionId}' to sessionId='{newId}'");
         }
         // The field is updated first, then the execution context info, then the container, so all
         // three end up with newId.
         this.SessionId = newId;

         this.UpdateExecutionContextInfoSessionId(newId);
         this.sessionContainer.UpdateSessionId(newId);
      }

      public override RamphastosExecutionContextInfo ExecutionContextInfo
      {
         get => sessionContainer.ExecutionContextInfo;
         protected set => sessionContainer.ExecutionContextInfo = value;
      }

      public string WindowId { get; private set; }

      /// <summary>
      /// Always returns true. The token is whatever JwtTokenManager serializes from the given
      /// claims identity.
      /// </summary>
      public override bool TryCreateAccessToken(ClaimsIdentity claimsIdentity, out string accessToken)
      {
         accessToken = JwtTokenManager.CreateSerializedToken(claimsIdentity);
         return true;
      }
   }
}
