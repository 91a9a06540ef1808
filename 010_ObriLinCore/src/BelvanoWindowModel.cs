/*
 * Base model for one application window. It keeps the root view model, title, icon and focus
 * state. It links to an application model, creating a default one on first use if none was
 * assigned, and forwards window creation, routing and authentication requests to it. Subclass
 * setup runs once through DoInitialize, and LazyLoadJsFile may register script files only during
 * that call. Routes taken through Route are kept in a fixed-size ring for TryGetRecentRoute. HTML
 * DOM snapshots are requested from the root view model's controller and arrive piece by piece
 * through ReturnHtmlDomSnapShot, matched to the waiting call by a Guid.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObriLin.Core.ApplicationModel;
using ObriLin.Core.Files;
using ObriLin.Core.Logging;
using ObriLin.Core.Node;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using ObriLin.Core.Utils;

[assembly: CLSCompliant(true)]

namespace ObriLin.Core
{
    /// <summary>
    /// Properties are set through SetValue from the notifying base class; its bool result is what
    /// lets the RootViewModel setter tell whether the value actually changed.
    /// </summary>
    public abstract class RamphastosWindowModel : Notification.AdvancedNotifyingObject, IRamphastosType, IDisposable
    {
        public RamphastosWindowModel()
        {
            WindowId = null;
            AdditionalFiles = new List<FileBase>();
        }

        /// <summary>
        /// Static, so one logger is shared by every window model instance.
        /// </summary>
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosWindowModel>();


        private RamphastosViewModel rootViewModel;

        private string windowTitle;
        private RamphastosResource icon;

        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        private bool hasFocus;

        private bool isInitializing;
        private bool isInitialized;
        private RamphastosApplicationModel applicationModel;

        private string routingUrl;
        /// <summary>
        /// Holds only the most recent routes; its capacity comes from
        /// RamphastosConfig.RoutingHistorySize, and each add beyond that overwrites the oldest
        /// entry.
        /// </summary>
        private readonly RingMemory<string> recentRoutes = new RingMemory<string>(RamphastosConfig.RoutingHistorySize);
        /// <summary>
        /// True only while Route is inside RoutingHandler.Route, so any PushRouteToHistory call
        /// made during that call is ignored and Route records exactly one entry afterwards.
        /// </summary>
        private bool preventRouteHistoryPush;

        [JsonProperty]
        public string WindowId { get; internal set; }

        [JsonProperty]
        public RamphastosViewModel RootViewModel
        {
            get => rootViewModel;
            protected set
            {
                // HandleViewModelChange runs only when the value really changed and the new root
                // is not null; it is given null as the previous model, so clearing the root
                // triggers nothing.
                if (SetValue(ref rootViewModel, value) && rootViewModel != null)
                {
                    this.HandleViewModelChange(null, rootViewModel);
                }
            }
        }

       
        /// <summary>
        /// Write-only and internal, so code in this assembly can replace the root despite the
        /// protected setter, while JsonIgnore keeps the duplicate out of serialized output.
        /// </summary>
        [JsonIgnore]
        internal RamphastosViewModel RootViewModelInternal { set => RootViewModel = value; }

        public delegate void WindowModelCloseCalledEventHandler();

        public event WindowModelCloseCalledEventHandler WindowModelCloseCalled;

        public delegate void WindowModelClosingEventHandler(RamphastosCancelEventArgs args);

        public event WindowModelClosingEventHandler Closing;

        /// <summary>
        /// Handler exceptions are logged and swallowed so the closing flow goes on; as with any
        /// multicast delegate, a throwing handler stops the handlers after it from running.
        /// </summary>
        public void OnClosing(RamphastosCancelEventArgs args)
        {
            if (Closing != null) {
                try {
                    Closing(args);
                }
                catch (Exception e) {
                    Logger.Error("Error while trying to execute Closing event handler.", e);
                }
            }
        }

        /// <summary>
        /// Only raises WindowModelCloseCalled and does nothing without subscribers; it does not
        /// raise Closing itself.
        /// </summary>
        public void Close()
        {
            if (WindowModelCloseCalled != null) {
                WindowModelCloseCalled();
            }
        }
        
        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        internal RamphastosViewModel CurrentMessageBoxViewModel { get; set; }

        [JsonProperty]
        public string WindowTitle
        {
            get => windowTitle;
            protected set => SetValue(ref windowTitle, value);
        }

        [JsonProperty]
        public RamphastosResource Icon
        {
            get => icon;
            protected set => SetValue(ref icon, value);
        }

        public string RamphastosType
        {
            get => "BelvanoWindowModel";
        }

        /// <summary>
        /// Reading this goes through the ApplicationModel getter, so it can create the default
        /// application model as a side effect.
        /// </summary>
        public bool IsDefaultWindowModel { get => ApplicationModel.DefaultWindowModel == this; }

        [RamphastosNoSerialize]
        public bool HasFocus
        {
            get => hasFocus;
            internal set
            {
                // The SetValue result is ignored, so setting true again still updates
                // LastFocusedWindowModel and GotFocusTime; setting false leaves both unchanged.
                SetValue(ref hasFocus, value);
                if (hasFocus) {
                    ApplicationModel.LastFocusedWindowModel = this;
                    GotFocusTime = DateTime.UtcNow;
                }
            }
        }

        [RamphastosNoSerialize]
        internal DateTime GotFocusTime { get; set; }

        #region files and stuff
        public List<FileBase> AdditionalFiles { get; private set; }

        /// <summary>
        /// You should only use this in the initialization function
        /// It is your responsibility to ensure this script is inserted when switching to another view model or model controller
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="file"></param>
        protected void LazyLoadJsFile(String assembly, String file)
        {
            // isInitializing is true only between its two assignments in DoInitialize, that is,
            // while Initialize runs.
            if (!isInitializing) {
                throw new Exception("Registering files is only allowed in the initialization function!");
            }

            AdditionalFiles.Add(new JsFile(assembly, file));
        }

        protected void LazyLoadJsFile(String file)
        {
            // GetCallingAssembly is the assembly of the code that called this overload, normally
            // the derived window model, and its simple name is passed on.
            LazyLoadJsFile(Assembly.GetCallingAssembly().GetName().Name, file);
        }

        protected void LazyLoadJsFile(String assembly, String file, String onLoadJs)
        {
            if (!isInitializing) {
                throw new Exception("Registering files is only allowed in the initialization function!");
            }

            AdditionalFiles.Add(new JsFile(assembly, assembly, file, onLoadJs));
        }
        #endregion
        #region belvano module functions

        protected virtual void Initialize()
        {
            // This function will be overridden by code generated by Ramphastos
        }

        public void DoInitialize()
        {
            // Makes the call idempotent: Initialize runs at most once per instance, however often
            // DoInitialize is called.
            if (isInitialized) {
                return;
            }
            isInitializing = true;
            Initialize();
            isInitializing = false;
            isInitialized = true;
        }

        public virtual void OnWindowModelCreated()
        {
        }

        [JsonIgnore]
        public IRamphastosWindow WindowReference { get; internal set; }

        /// <summary>
        /// Despite the parameter name, the type must derive from RamphastosWindowModel; it is
        /// constructed with the given arguments and then initialized.
        /// </summary>
        public static RamphastosWindowModel CreateAndInitialize(Type applicationModelType, object[] constructorParameters)
        {
            if (!(typeof(RamphastosWindowModel).IsAssignableFrom(applicationModelType))) {
                throw new ArgumentException("Application model type does not derive from BelvanoWindowModel!");
            }

            // Activator.CreateInstance picks the constructor that matches constructorParameters;
            // DoInitialize runs before the instance is returned, so callers always get an
            // initialized model.
            RamphastosWindowModel applicationModel = (RamphastosWindowModel)Activator.CreateInstance(applicationModelType, constructorParameters);
            applicationModel.DoInitialize();
            return applicationModel;
        }

        public RamphastosModule GetApplicationModule()
        {
            return RamphastosModuleStorage.GetModule(GetType());
        }

        public RamphastosViewModel GetViewModel(string belvanoPath)
        {
            try {
                // The literal path "root" returns the root itself; any other path is looked up
                // below the root.
                if (belvanoPath == "root") {
                    return RootViewModel;
                }
                return RootViewModel.GetChildNode<RamphastosViewModel>(belvanoPath);
            }
            catch (Exception) {
                // Any lookup failure, including a null root, becomes this generic exception naming
                // the path, and the original exception is dropped.
                throw new Exception("Could not find view-model with BelvanoPath '" + belvanoPath + "'");
            }
        }
        #endregion

        #region backend
        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        public RamphastosApplicationModel ApplicationModel
        {
            get {
                // Lazy default: the first read with no assigned model creates a
                // DefaultApplicationModel for this window and keeps it.
                if (applicationModel == null) {
                    Logger.Info("Using default application-model.");
                    applicationModel = new DefaultApplicationModel(this);
                }

                return applicationModel;
            }
            internal set {
                applicationModel = value;
            }
        }

        protected T GetApplicationModelAs<T>() where T : RamphastosApplicationModel
        {
            // Reads the field rather than the property, so no default model is created; it returns
            // null when nothing is assigned or the type does not match.
            return applicationModel as T;
        }

        /* You should never need to use this */

        [JsonProperty]
        public string Locale { get => ApplicationModel.Locale; }

        [JsonProperty]
        public IList<RamphastosResource> JsonLiterals { get => ApplicationModel.JsonLiteralResources; }

        /* Actually, it is not recomender either to use this method */
        protected void ClearJsonLiterals()
        {
            ApplicationModel.InternalClearJsonLiteral();
        }

        /* Actually, it is not recomender either to use this method */
        protected void LoadJsonLiterals(RamphastosResource resource)
        {
            ApplicationModel.InternalLoadJsonLiterals(resource);
        }

        public void ShowNewWindow(RamphastosWindowModel windowModel, string route = null)
        {
            ApplicationModel.AddWindowModel(windowModel, this, route);
        }

        public RamphastosWindowModel CreateNewWindowModel(string windowId)
        {
            return ApplicationModel.CreateNewWindowModel(this, GetType(), windowId);
        }

        [JsonProperty]
        public string RoutingUrl
        {
            get {
                // With a routing node, the URL is computed from it each time; otherwise the value
                // last stored through the internal setter is returned.
                if (RoutingNode == null) {
                    return routingUrl;
                }
                return RoutingNode.GetRoutingUrl();
            }
            internal set => routingUrl = value;
        }

        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        public RamphastosRoutingNode RoutingNode { get; internal set; }

        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        public bool RoutingActive { get; internal set; }

        internal void TriggerRoutingUrlChangedEvent()
        {
            // RoutingUrl may change through the routing node without its setter running, so change
            // notification is raised here explicitly.
            OnPropertyChanged(nameof(RoutingUrl));
        }

        public virtual void OnRoute(string route, out bool handled, out string newRoute)
        {
            // Default: not handled, and the route is passed on unchanged.
            handled = false;
            newRoute = route;
        }

        public virtual RamphastosViewModel ResolveRoutingChild(string route, params string[] routeArguments)
        {
            return null;
        }

        public virtual RamphastosViewModel OnRouteNotFound()
        {
            return null;
        }

        [RamphastosNoSerialize]
        public virtual string DefaultRoute { get => null; }

        public void Route(string route)
        {
            // Example: Route("a/b") suppresses any history pushes made while routing and then adds
            // "a/b" once, so recentRoutes gains one entry per call.
            preventRouteHistoryPush = true;
            RoutingHandler.Route(this, route);
            preventRouteHistoryPush = false;
            PushRouteToHistory(route);
        }

        internal void PushRouteToHistory(string route)
        {
            if (!preventRouteHistoryPush) {
                recentRoutes.Add(route);
            }
        }

        public bool TryGetRecentRoute(out string route, int steps = 1)
        {
            // steps counts back from the newest entry: 0 is the last route, 1 the one before it.
            // The check needs more stored adds than steps, so after two routes steps 1 works but
            // steps 2 returns false with an empty string.
            if (steps < recentRoutes.Size && steps < recentRoutes.NumAdded) {
                try {
                    route = recentRoutes.GetRecent(steps);
                    return true;
                }
                catch (Exception e) {
                    Logger.Error("Could not read old route", e);
                }
            }
            route = string.Empty;
            return false;
        }


        [JsonIgnore]
        public bool Disposed { get; private set; }

        public virtual void Dispose()
        {
            // A second call returns at once; the base class only sets the flag and leaves any
            // cleanup to overrides.
            if (Disposed) {
                return;
            }

            Disposed = true;
        }

        /// <summary>
        /// Polling interval in milliseconds used while waiting for a snapshot to complete.
        /// </summary>
        readonly int delay = 100;
        /// <summary>
        /// Pending snapshot processors keyed by request Guid; the concurrent dictionary lets
        /// ReturnHtmlDomSnapShot reach the right processor while the requesting call waits.
        /// </summary>
        readonly ConcurrentDictionary<Guid, IChunkProcessor> htmlDomSnapshotResults = new ConcurrentDictionary<Guid, IChunkProcessor>();
        public Task<Stream> GetHtmlDomSnapshotAsync(string filePath)
        {
            return GetHtmlDomSnapshotAsync(filePath, CancellationToken.None);
        }

        public Task<Stream> GetHtmlDomSnapshotAsync()
        {
            return GetHtmlDomSnapshotAsync(CancellationToken.None);
        }

        public async Task<Stream> GetHtmlDomSnapshotAsync(CancellationToken cancellationToken) 
        {
            // The result is a separate MemoryStream, so disposing this processor when the method
            // ends leaves the returned stream readable.
            using var chunkProcessor = new ChunkReaderInMemory();
            return await GetHtmlDomSnapshotAsync(chunkProcessor, cancellationToken);
        } 

        public async Task<Stream> GetHtmlDomSnapshotAsync(string filePath, CancellationToken cancellationToken)
        {
            // The returned stream holds the file path as text, not the HTML itself.
            using var chunkProcessor = new ToFileWriterChunkProcessor(filePath);
            return await GetHtmlDomSnapshotAsync(chunkProcessor, cancellationToken);
        }

        private async Task<Stream> GetHtmlDomSnapshotAsync(IChunkProcessor chunkProcessor, CancellationToken token)
        {
            var chunkProcessorId = RegisterChunkProcessor(chunkProcessor);
            try {

                // The Guid is sent with the request so that returned chunks can be routed back to
                // this processor.
                await RootViewModel.Controller.RequestHtmlDomSnapshot(chunkProcessorId);

                while (!chunkProcessor.Finished) {
                    // Polls every delay milliseconds until all chunks have arrived; cancelling the
                    // token makes Task.Delay throw, which ends the wait.
                    await Task.Delay(delay, token).ConfigureAwait(false);
                }

                return chunkProcessor.GetResult();
            }
            finally {
                // Runs on success, cancellation or error, so chunks arriving later find no
                // processor and are ignored.
                UnregisterChunkProcessor(chunkProcessorId);
            }

        }

        private Guid RegisterChunkProcessor(IChunkProcessor chunkProcessor)
        {
            var key = Guid.NewGuid();
            // A collision of freshly generated Guids is practically impossible; if TryAdd still
            // fails, an exception is thrown instead of overwriting a pending request.
            if (!htmlDomSnapshotResults.TryAdd(key, chunkProcessor)) {
                throw new Exception($"Cannot add key '{key}' in dictionary {nameof(htmlDomSnapshotResults)} because the key already exists.");
            }
            return key;
        }

        private void UnregisterChunkProcessor(Guid key)
        {
            htmlDomSnapshotResults.TryRemove(key, out _);
        }

        public void ReturnHtmlDomSnapShot(Guid resultGuid, int itemNumber, int totalNumItems, string html)
        {
            // Chunks for an unknown Guid, such as a request that already finished or was
            // cancelled, are silently dropped.
            if (htmlDomSnapshotResults.TryGetValue(resultGuid, out var processor)) {
                processor.AddJunk(itemNumber, totalNumItems, html);
            }
        }

        protected void OnApplicationModelTransitionRequested(RamphastosApplicationModel newApplicationModel)
        {
            // Uses the field directly, so no default application model is created here.
            applicationModel.OnApplicationModelTransitionRequested(newApplicationModel, this);
        }

        protected void OnAuthenticationRequested(ClaimsIdentity claimsIdentity,
                                                object reason = null,
                                                Func<CancellationToken, RamphastosApplicationModel>
                                                    applicationModelCreator = null,
                                                object[] constructorParameters = null,
                                                bool forceSessionRecreate = false)
        {
            applicationModel.OnAuthenticationRequested(claimsIdentity, reason, applicationModelCreator, constructorParameters, forceSessionRecreate);
        }

        protected async Task OnAuthenticationRequestedAsync(ClaimsIdentity claimsIdentity,
                                                    object reason = null,
                                                    Func<CancellationToken, Task<RamphastosApplicationModel>>
                                                        applicationModelCreator = null,
                                                    object[] constructorParameters = null,
                                                    bool forceSessionRecreate = false)
        {
            await applicationModel.OnAuthenticationRequestedAsync(claimsIdentity, reason, applicationModelCreator, constructorParameters, forceSessionRecreate);
        }
        #endregion
    }
}
