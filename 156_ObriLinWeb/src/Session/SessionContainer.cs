/*
 * Holds one user session's application model, principal and session id, plus the remote
 * controllers for its windows. Controllers are created lazily. The default one is made on the
 * first GetDefaultWindowController call. Others are made per window id in GetRemoteController
 * under a per-session lock. UpdateSessionId pushes a new id to every controller already created.
 * CreateNewSessionContainer builds a fresh application model inside an execution context for the
 * session and wraps it through SessionContainerFactory. NeedToCacheExecution decides whether
 * server-to-client work goes through a per-session cache, created the first time the execution
 * semaphore cannot be obtained.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObriLin.Core;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Health;
using ObriLin.Core.Logging;
using ObriLin.Core.Serialization;
using ObriLin.Core.Threading;
using ObriLin.Web.Events;
using ObriLin.Web.Exceptions;
using ObriLin.Web.Helpers;
using ObriLin.Web.SessionExecution;
using ObriLin.Web.Throttling;

namespace ObriLin.Web.Session
{
	public class SessionContainer : BelvanoWindowProvider<Nothing>, ISessionContainerInternal
	{
		/// <summary>
		/// Assigned by SessionContainerFactory right after construction, otherwise created on first
		/// use by GetDefaultWindowController; null until then.
		/// </summary>
		internal IRemoteControllerInternal DefaultWindowController;
		/// <summary>
		/// Controllers for non-default windows keyed by window id; stays null until the first
		/// non-default lookup in GetRemoteController, so every reader checks for null.
		/// </summary>
		private ConcurrentDictionary<string, IRemoteControllerInternal> additionalWindowControllers;
		/// <summary>
		/// Cached context info, rebuilt by the getter whenever its session id or principal no
		/// longer matches this container's.
		/// </summary>
		private RamphastosExecutionContextInfo executionContextInfo;
		private readonly object executionContextInfoLock = new object();
		/// <summary>
		/// Stays null until NeedToCacheExecution fails to get the execution semaphore; from then on
		/// it lives as long as the container.
		/// </summary>
		private ServerToClientExecutionCache serverToClientExecutionCache;
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SessionContainer));

		[RamphastosSerializeSessionOnly]
		public RamphastosApplicationModel ApplicationModel { get; set; }

		[RamphastosNoSerialize]
		public bool ApplicationModelTransitionTriggered { get; set; }

		public ISessionContainer ContainerAfterAppModelTransition { get; set; }

		public string SessionId { get; private set; }

		[RamphastosNoSerialize]
		public IPrincipal SessionPrincipal { get; private set; }

		[RamphastosNoSerialize]
		public bool BlockFromCaching { get; set; }

		public SessionContainer(string sessionId, IPrincipal principal)
		{
			SessionId = sessionId;
			SessionPrincipal = principal;
			serverToClientExecutionCache = null;
		}

		/// <summary>
		/// Stores the model and initializes it; always returns 0 and yields null through the out
		/// parameter.
		/// </summary>
		public override int Run(RamphastosApplicationModel applicationModel, string[]? args, out Nothing nothing)
		{
			ApplicationModel = applicationModel;

			InitializeApplicationModel(applicationModel);

			nothing = null;

			return 0;
		}
		
		/// <summary>
		/// Opens nothing itself: it raises OpenViewRequested with the new window's id and the id of
		/// the window it was opened from.
		/// </summary>
		public override void ShowView(RamphastosWindowModel windowModel, RamphastosWindowModel originWindowModel, out Nothing nothing)
		{
			OnOpenViewRequested(new OpenViewRequestedEventArgs(windowModel.WindowId, originWindowModel.WindowId));

			nothing = null;
		}

		public event OpenViewRequestedEventHandler OpenViewRequested;

		[RamphastosNoSerialize]
		public object ExecutionContextInfoLock => executionContextInfoLock;

		/// <summary>
		/// This allows to retrieve a session info protected during multithreaded access like calling RamphastosHub.
		/// </summary>
		internal RamphastosExecutionContextInfo ExecutionContextInfo
		{
			get
			{
				lock (executionContextInfoLock)
				{
					// Rebuilt when missing or when the session id or principal changed, for
					// instance after UpdateSessionId; principals compare by reference here, since
					// IPrincipal defines no equality operator.
					if (executionContextInfo == null || executionContextInfo.SessionId != SessionId || executionContextInfo.Principal != SessionPrincipal)
					{
						executionContextInfo = new RamphastosExecutionContextInfo(this.SessionId, this.SessionPrincipal);
					}

					return executionContextInfo;
				}
			}

			set => executionContextInfo = value;
		}

		[RamphastosNoSerialize]
		RamphastosExecutionContextInfo ISessionContainerInternal.ExecutionContextInfo
		{
			get => ExecutionContextInfo;
			set => ExecutionContextInfo = value;
		}

		public override void Dispose()
		{
		}

		/// <summary>
		/// No-op when the id is unchanged; otherwise the default controller and every additional
		/// controller are given the new id so they stay in step with the container.
		/// </summary>
		public void UpdateSessionId(string newId)
		{
			if (SessionId == newId)
			{
				return;
			}

			if (Logger.IsDebugEnabled())
			{
				Logger.Debug($"Updating sessionId='{SessionId}' to sessionId='{newId}'");
			}

			SessionId = newId;

			if (DefaultWindowController != null)
			{
				DefaultWindowController.UpdateSessionId(SessionId);
			}

			if (additionalWindowControllers != null)
			{
				foreach (var windowController in additionalWindowControllers.Values)
				{
					windowController.UpdateSessionId(SessionId);
				}
			}
		}

		/// <summary>
		/// Returns true only when the window's controller was removed from the dictionary and
		/// disposed and the application model also dropped the window model; if no additional
		/// controller was ever created, the result is false even when the model removal succeeds.
		/// </summary>
		public bool TryRemoveWindow(string windowId)
		{
			var result = false;

			if (additionalWindowControllers != null)
			{
				result = additionalWindowControllers.TryRemove(windowId, out var windowController);

				if (result)
				{
					windowController.Dispose();
				}
				else
				{
					Logger.Error("Could remove the window-model from the additional window-model array.");
				}
			}

			// The application model removal runs regardless of the dictionary outcome and can only
			// turn a success into false.
			if (!ApplicationModel.TryRemoveWindowModel(windowId))
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// The view client is used only when the controller is first created; later calls return
		/// the existing controller and ignore it.
		/// </summary>
		public IRemoteController GetDefaultWindowController(IRamphastosViewClient viewClient = null)
		{
			if (DefaultWindowController == null)
			{
				DefaultWindowController = RemoteControllerFactory.CreateRemoteController(this, ApplicationModel.DefaultWindowModel, true, SessionId, viewClient: viewClient).EnsureIsRemoteController();
			}

			return DefaultWindowController;
		}

		/// <summary>
		/// A null id or the literal "default" maps to the default window controller. Any other id
		/// is looked up, and on a miss a controller is built under the session's connection lock so
		/// two concurrent first requests for one window do not both create one.
		/// </summary>
		public IRemoteController GetRemoteController(string windowId = null)
		{
			if (windowId == null || windowId == "default")
			{
				return GetDefaultWindowController();
			}

			if (additionalWindowControllers == null)
			{
				additionalWindowControllers = new ConcurrentDictionary<string, IRemoteControllerInternal>();
			}

			IRemoteControllerInternal result;

			var lockObject = SessionCache.SessionConnectionManager.GetLockObject(SessionId, true);
			lock (lockObject)
			{
				if (!additionalWindowControllers.TryGetValue(windowId, out result))
				{
					// An unknown window id falls back to the default window model, so the new
					// controller is keyed by the requested id but drives the default window.
					var windowModel = ApplicationModel.GetWindowModel(windowId);
					if (windowModel == null)
					{
						Logger.Error($"As window-model with windowId='{windowId}' could not be retrieved fallback to default window-model is triggered");
						windowModel = ApplicationModel.DefaultWindowModel;
					}

					try
					{
						result = RemoteControllerFactory.CreateRemoteController(this, windowModel, true, SessionId, windowId).EnsureIsRemoteController();
					}
					catch (Exception ex)
					{
						// Any factory failure surfaces as SessionInvalidException with the
						// original error as inner exception.
						throw new SessionInvalidException("Exception while attempting to create remote-controller", ex);
					}

					// Returns what the dictionary holds after the add; if the add fails, the
					// freshly built result is returned after the lock instead.
					if (additionalWindowControllers.TryAdd(windowId, result) && additionalWindowControllers.TryGetValue(windowId, out var remoteController))
					{
						return remoteController;
					}
				}
			}

			return result;
		}

		private void OnOpenViewRequested(OpenViewRequestedEventArgs args)
		{
			OpenViewRequested?.Invoke(this, args);
		}

		/// <summary>
		/// Cancels command executions for all windows.
		/// </summary>
		public void CancelCommandExecution()
		{
			// Called without a null check, so the default controller must already exist, for
			// example through GetDefaultWindowController.
			DefaultWindowController.CancelCommandExecutions();

			if (additionalWindowControllers != null)
			{
				foreach (var controller in additionalWindowControllers.Values)
				{
					controller.CancelCommandExecutions();
				}
			}
		}

		/// <summary>
		/// Parameter values are flattened in the JObject's property order and converted to strings,
		/// keys dropped: {"a":"1","b":"x"} becomes ["1","x"]; null parameters give an empty array.
		/// </summary>
		internal static ISessionContainerInternal CreateNewSessionContainer(string? route, JObject? parameters, string sessionId, ISessionExecutionContext? hub, IPrincipal principal)
		{
			object[] parameterArray;

			if (parameters != null)
			{
				parameterArray = new Object[parameters.Count];
				var i = 0;
				foreach (var keyValuePair in parameters)
				{
					parameterArray[i++] = keyValuePair.Value.Value<string>();
				}
			}
			else
			{
				parameterArray = new object[0];
			}

			ISessionContainerInternal sessionContainer;
			RamphastosWindowModel windowModel;

			//create application-model within session-context!
			try
			{
				// The execution context makes this session id and principal current while the
				// application model factory and initialization run.
				using (new RamphastosExecutionContext(new RamphastosExecutionContextInfo(sessionId, principal)))
				{
					var applicationModel = ApplicationDefinition.AppModelFactory.Create(parameterArray);
					applicationModel.Initialize();

					// A location that is not a valid URI is logged and skipped; the session is
					// still created, without an application URL.
					if (LocationHelper.TryGetLocation(out var location))
					{
						try
						{
							applicationModel.ApplicationUrl = new Uri(location);
						}
						catch (Exception e)
						{
							Logger.Error("Error setting application url", e);
						}
					}

					windowModel = applicationModel.DefaultWindowModel;
					// The factory gets no default controller here, so one is created later on
					// first request.
					sessionContainer = SessionContainerFactory.Create(applicationModel, sessionId, principal).EnsureIsSessionContainerInternal();
					// Without a hub the default window model is not initialized here; with one,
					// its initialization runs while hub event registration is in scope for this
					// container.
					if (hub != null)
					{
						using (new HubEventRegistrationHandler(sessionContainer, hub.EventRegistrationHandler))
						{
							windowModel.DoInitialize();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure during creation is reported to health status and rethrown as
				// ApplicationModelInitializationException carrying the original message.
				HealthStatusReport.ReportException(ex);
				throw new ApplicationModelInitializationException(ex.Message, ex);
			}

			if (windowModel == null)
			{
				throw new ApplicationModelInitializationException("WindowModel as null");
			}

			if (hub != null)
			{
				// Routing runs only after the container and window are set up, and only when a hub
				// is given.
				hub.TriggerRouteIfApplicable(windowModel, ref route);
			}

			return sessionContainer;
		}

		/// <summary>
		/// Returns true when the semaphore could not be obtained, after making sure the cache
		/// exists. When it was obtained, returns true only if a cache exists and still has items,
		/// so callers keep routing through the cache while it holds pending work.
		/// </summary>
		public async Task<bool> NeedToCacheExecution(SingleExecutionPerSession singleExecution, RamphastosWebViewClient webViewClient, IHubContext<RamphastosHub> hubContext)
		{
			var canGetExecution = await singleExecution.CanExecute();
			if (!canGetExecution)
			{
				Logger.Debug("Could not obtain semaphore. Will use server-to-client execution cache.");

				if (serverToClientExecutionCache == null)
				{
					// Double-checked creation under a lock on the container, so concurrent misses
					// build only one cache; the first caller's view client and hub context are the
					// ones kept.
					lock (this)
					{
						if (serverToClientExecutionCache == null)
						{
							if (Logger.IsDebugEnabled())
							{
								Logger.Debug("Adding session execution cache to session sessionId='" + SessionId + "' ");
							}
							serverToClientExecutionCache = new ServerToClientExecutionCache(webViewClient, hubContext);
						}
					}
				}
				return true;
			}

			return serverToClientExecutionCache is {HasItems: true};
		}

		ServerToClientExecutionCache ISessionContainerInternal.ServerToClientExecutionCache => serverToClientExecutionCache;

	}
}
