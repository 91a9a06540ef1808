/*
 * Bridges a server-side window model to a browser view by turning model and sync events into calls
 * on the page's `window.ramphastos` object. Every script goes through ExecuteJavaScript: it is
 * dropped after disposal, queued while the page is not loaded, and otherwise posted to the
 * dispatcher, where the load state is checked again. Setting PageLoaded to true drains the queue
 * in order. Assigning WindowModel detaches and disposes the old model and controller, wires the
 * new one and creates a new controller. Subclasses supply WebViewExecuteJavaScript and
 * OnApplicationModelChanged, set PageLoaded once the page is ready, and call Start to send the
 * startup scripts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Files;
using ObriLin.Core.HotReloading;
using ObriLin.Core.Logging;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;
using ObriLin.Core.Sync;
using ObriLin.Core.Sync.JsonDiffPatch;
using ObriLin.Core.Threading;
using Newtonsoft.Json;

namespace ObriLin.Core
{
    /// <summary>
    /// Abstracts the core webview logic.
    /// </summary>
    public abstract class RamphastosWebViewCore : NotifyingObject, IRamphastosLocalViewClient, IRamphastosViewClient, IDisposable
    {
        #region Fields
        #region Public Static
        #endregion
        #region Protected Static
        #endregion
        #region Internal Static
        #endregion
        #region Private Static

        /// <summary>
        /// Runs once per process before the type is first used, so hot reloading is started a
        /// single time and shared by every view instance, not once per view.
        /// </summary>
        static RamphastosWebViewCore()
        {
            if (RamphastosConfig.EnableResourceHotReloading)
                ResourceHotReloadingTool.StartHotReloading(RamphastosConfig.ResourceHotReloadingDirectories);
        }

        #endregion

        #region Public Instance
        #endregion

        #region Protected Instance

        private readonly IRamphastosLogger logger = RamphastosLogging.GetLogger<RamphastosWebViewCore>();
        /// <summary>
        /// Taken by Dispose around the disposal steps.
        /// </summary>
        protected readonly object LockObj = new object();
        /// <summary>
        /// Replaced on every WindowModel assignment, and disposed together with the window model it
        /// was created for.
        /// </summary>
        protected IRamphastosController RamphastosController;

        #endregion

        #region Internal Instance
        #endregion

        #region Private Instance

        /// <summary>
        /// Its ContractResolver is rebuilt for each assigned window model, so serialization follows
        /// the current application model.
        /// </summary>
        private readonly JsonSerializer serializer = RamphastosSerializer.ClientJsonSerializer();
        private readonly RamphastosDispatcher currentDispatcher;
        /// <summary>
        /// Holds scripts, in FIFO order, that arrive while the page is not loaded. It is drained by
        /// ExecuteQueue once PageLoaded becomes true.
        /// </summary>
        private readonly ConcurrentQueue<string> executionQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// Set only if the constructor ran with a synchronization context; otherwise it stays null
        /// and TaskScheduler falls back to TaskScheduler.Current.
        /// </summary>
        private readonly TaskScheduler cachedTaskScheduler = null;
        private bool pageLoaded;
        private bool disposed;
        private IRamphastosWindow window;

        #endregion
        #endregion

        #region Properties
        #region Public Static
        #endregion
        #region Protected Static
        #endregion
        #region Internal Static
        #endregion
        #region Private Static
        #endregion

        #region Public Instance
        #endregion

        #region Protected Instance

        /// <summary>
        /// Setting true drains the queue at once on the calling thread. Setting false only makes
        /// later scripts queue; anything already queued waits.
        /// </summary>
        protected bool PageLoaded
        {
            get { return pageLoaded; }
            set
            {
                pageLoaded = value;
                if (value)
                    ExecuteQueue(pageLoaded);
            }
        }

        protected bool Disposed
        {
            get { return disposed; }
        }

        #endregion

        #region Internal Instance

        internal IRamphastosDispatcher Dispatcher
        {
            // A global UI dispatcher, when set, overrides the dispatcher passed to the
            // constructor.
            get { return RamphastosDispatcher.GlobalUiThreadDispatcher ?? currentDispatcher; }
        }

        #endregion

        #region Private Instance

        /// <summary>
        /// The setter writes through WindowModel, so a window model must already be assigned before
        /// Window is set.
        /// </summary>
        public IRamphastosWindow Window
        {
            get { return window; }
            set
            {
                window = value;
                WindowModel.WindowReference = window;
            }
        }

        /// <summary>
        /// Change notifications for this value are relayed from the window model by
        /// WindowModelPropertyChanged.
        /// </summary>
        public string WindowTitle
        {
            get { return windowModel.WindowTitle; }
        }

        public event RamphastosWindowModel.WindowModelCloseCalledEventHandler WindowModelCloseCalled;
        private RamphastosWindowModel windowModel;

        public RamphastosWindowModel WindowModel
        {
            get { return windowModel; }
            set
            {
                // Marks the page as not loaded before anything is torn down, so scripts raised
                // during the swap are queued and not run against the old page.
                PageLoaded = false;

                // Detaches and disposes the previous model and its controller; this does nothing
                // on the first assignment, when windowModel is still null.
                DisposeWindowModel();

                windowModel = value;

                // Hands the current native window to the new model, the reverse of the Window
                // setter, so the window survives model swaps.
                windowModel.WindowReference = Window;
                windowModel.ApplicationModel.ApplicationModelTransitionRequested += WindowModelTransition;
                windowModel.ApplicationModel.AuthenticationRequested += AuthenticationRequestedHandler;
                windowModel.WindowModelCloseCalled += WindowModelCloseCalledHandler;
                windowModel.PropertyChanged += WindowModelPropertyChanged;

                // The previous controller passed here has already been disposed by
                // DisposeWindowModel.
                RamphastosController = CreateNewController(windowModel, RamphastosController);

                serializer.ContractResolver =
                    new RamphastosSerializationContractResolver(windowModel.ApplicationModel);

                // Set to false again after wiring, so scripts raised while the controller was
                // created also wait until the subclass reports that the new page has loaded.
                PageLoaded = false;

                OnPropertyChanged(nameof(WindowTitle));
                OnApplicationModelChanged();
            }
        }

        /// <summary>
        /// Chooses the sync client from configuration: the cached diff-patch client when
        /// UseDiffPatchCache is on, the plain one otherwise. The default ignores
        /// previousController; overrides may use it.
        /// </summary>
        protected virtual IRamphastosController CreateNewController(
            RamphastosWindowModel newWindowModel,
            IRamphastosController previousController)
        {
            if (RamphastosConfig.UseDiffPatchCache)
                return new RamphastosController<JsonDiffPatchCachedSyncClient>(newWindowModel, this);
            return new RamphastosController<JsonDiffPatchSyncClient>(newWindowModel, this);
        }

        /// <summary>
        /// Relays only the title; other property names are ignored.
        /// </summary>
        private void WindowModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WindowTitle))
                OnPropertyChanged(nameof(WindowTitle));
        }

        /// <summary>
        /// Forwards the model's close request to this view's subscribers, and does nothing if there
        /// are none.
        /// </summary>
        private void WindowModelCloseCalledHandler()
        {
            if (WindowModelCloseCalled != null)
                WindowModelCloseCalled();
        }

        /// <summary>
        /// Builds a new application model on the dispatcher, using the cancellation token of the
        /// current controller. It then initializes the model, carries the window provider across,
        /// and swaps in its default window model through the WindowModel setter.
        /// </summary>
        private Task AuthenticationRequestedHandler(System.Security.Claims.ClaimsIdentity claimsIdentity,
            object reason,
            Func<CancellationToken, RamphastosApplicationModel> applicationModelCreationFunction,
            object[] constructorParameters,
            bool forceRecreate)
        {
            Dispatcher.Invoke(() =>
                              {
                                  var newApplicationModel = applicationModelCreationFunction(RamphastosController
                                                                                                 .CancellationToken);
                                  newApplicationModel.Initialize();
                                  // Must run before the assignment below, because the setter
                                  // disposes the current model and afterwards WindowModel refers
                                  // to the new one.
                                  newApplicationModel.WindowProvider = WindowModel.ApplicationModel.WindowProvider;
                                  WindowModel = newApplicationModel.DefaultWindowModel;
                              });
            return Task.CompletedTask;
        }

        private Task WindowModelTransition(RamphastosApplicationModel applicationModel,
            RamphastosWindowModel ramphastosWindowModel)
        {
            // Goes through the WindowModel setter, so the old model and controller are disposed
            // and the page is marked as not loaded.
            Dispatcher.Invoke(() => { WindowModel = applicationModel.DefaultWindowModel; });
            return Task.CompletedTask;
        }
        #endregion

        #endregion
        #region Constructors
        #region Public Static
        #endregion
        #region Protected Static
        #endregion
        #region Internal Static
        #endregion
        #region Private Static
        #endregion

        #region Public Instance
        #endregion

        #region Protected Instance

        /// <summary>
        /// Initializes a new instance of the <see cref="RamphastosWebViewCore"/> class. 
        /// </summary>
        /// <param name="currentDispatcher">The dispatcher for the current application.</param>
        protected RamphastosWebViewCore(RamphastosDispatcher currentDispatcher)
        {
            this.currentDispatcher = currentDispatcher;

            // Both events are static, so this instance stays referenced by them until Dispose
            // unsubscribes.
            LiveEditTool.ResourceChanged += LiveEditResourceChangedHandler;
            ResourceHotReloadingTool.ResourceChanged += LiveEditResourceChangedHandler;

            try
            {
                // FromCurrentSynchronizationContext throws when the constructing thread has no
                // synchronization context; the exception is swallowed and the cache stays null.
                cachedTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Executes JavaScript against the Browser that is currently displayed to the user
        /// </summary>
        /// <param name="javaScript">Java script</param>
        protected void ExecuteJavaScript([DisallowNull] string javaScript)
        {
            // After disposal, scripts are dropped; before load, they are queued; otherwise they
            // are posted to the dispatcher and run later.
            if (disposed)
                return;

            if (!pageLoaded)
            {
                executionQueue.Enqueue(javaScript);
                return;
            }

            Dispatcher.BeginInvoke(() =>
                                   {
                                       // The page may unload between posting and running, for
                                       // example during a WindowModel swap, so the load state is
                                       // checked again on the dispatcher.
                                       ExecuteIfStillLoadedOrRequeue(javaScript);
                                   });
        }

        /// <summary>
        /// A requeued script goes to the tail. If A is posted, the page unloads and B is queued,
        /// then A runs and requeues, and the queue becomes B, A.
        /// </summary>
        protected void ExecuteIfStillLoadedOrRequeue([DisallowNull] string javaScript)
        {
            if (disposed)
                return;

            if (!pageLoaded)
            {
                executionQueue.Enqueue(javaScript);
                return;
            }

            WebViewExecuteJavaScript(javaScript);
        }

        protected void ExecuteCommand(string commandId, object parameters, IRamphastosParser parser)
        {
            // Passes only the command id, parameters and parser; the remaining arguments are left
            // at default or null.
            RamphastosController.ExecuteCommand(commandId, parameters, parser, default, null, null);
        }

        /// <summary>
        /// Starts the application.
        /// </summary>
        protected void Start()
        {
            RunApplication();
        }
        #endregion

        #region Internal Instance
        #endregion

        #region Private Instance

        /// <summary>
        /// Executed when model changed
        /// </summary>
        protected abstract void OnApplicationModelChanged();

        /// <summary>
        /// Executes JavaScript natively within webview
        /// </summary>
        /// <param name="javaScript">Java script</param>
        protected abstract void WebViewExecuteJavaScript(string javaScript);

        /// <summary>
        /// Executes queued JavaScript
        /// </summary>
        /// <param name="loaded">A value indicating whether the view has loaded.</param>
        private void ExecuteQueue(bool loaded)
        {
            // Called from the PageLoaded setter; the load state passed in decides whether the
            // queue is drained.
            if (!loaded)
                return;

            ExecuteQueue();
        }

        /// <summary>
        /// Runs scripts on the calling thread, not through the dispatcher. Each script is removed
        /// before it runs, so a throwing script is not retried.
        /// </summary>
        protected void ExecuteQueue()
        {
            if (!pageLoaded)
                return;

            while (executionQueue.TryDequeue(out var javaScript))
                WebViewExecuteJavaScript(javaScript);
        }
        #endregion

        #endregion
        #region Methods
        #region Public Static
        #endregion
        #region Protected Static
        #endregion
        #region Internal Static
        #endregion
        #region Private Static
        #endregion

        #region Public Instance

        /// <summary>
        /// Sends two scripts in order, initClient and then run. Both pass through the FIFO queue,
        /// so initialization reaches the page first even when sent before load. A window model must
        /// be assigned.
        /// </summary>
        public void RunApplication()
        {
            var ramphastosWindowModel = RamphastosSerializer.SerializeForClient(windowModel);
            // Boolean.ToString gives "True" or "False"; lowering them gives the JavaScript
            // literals true and false.
            ExecuteJavaScript(
                $"window.ramphastosInitClient({RamphastosSerializer.SerializeForClient(AngularJsModule.StaticModules)},{RamphastosConfig.AngularDigestTtl}," +
                $"{RamphastosConfig.EnableAngularDebugInfo.ToString().ToLower()},{RamphastosConfig.EnableHtml5Mode.ToString().ToLower()});");
            ExecuteJavaScript("window.ramphastos.run(" + ramphastosWindowModel + "," +
                              RamphastosSerializer.SerializeForClient(windowModel.GetApplicationModule().AngularJsModules) + ");");
        }

        public Task UpdateViewModel(RamphastosViewModel viewModel, IRamphastosController controller,
                                    object connectionInfo)
        {
            // The model is serialized before the validity check, but nothing is sent when it is
            // not valid for an update.
            var serializedViewModel = viewModel.SerializeForClient();
            if (!viewModel.ValidForViewModelUpdate())
                return Task.CompletedTask;
            ExecuteJavaScript("window.ramphastos.updateViewModel(" + serializedViewModel + ")");
            return Task.CompletedTask;
        }

        public Task UpdateSharedObject(string id, AdvancedNotifyingObject sharedObject,
                                       IRamphastosController controller, object connectionInfo)
        {
            // JsonConvert.ToString with a single-quote delimiter gives an escaped JavaScript
            // string literal, so an id of a'b is written as 'a\'b'.
            ExecuteJavaScript("window.ramphastos.updateSharedObject(" + JsonConvert.ToString(id, '\'') + "," +
                              RamphastosSerializer.SerializeForClient(sharedObject) + ")");
            return Task.CompletedTask;
        }

        public Task UpdateViewModelProperties(List<ChangeDeltaArgument> deltaList, IRamphastosController controller)
        {
            // Skips deltas whose synced value equals the original, then walks the grouped result
            // by view-model path and property path. One updateViewModelProperties call is sent per
            // property path.
            foreach (var instances in ChangeDeltaArgument.GroupChangeDeltaArguments(
                         deltaList.Where(d => !d.SyncEqualToOriginal)))
            {
                foreach (var viewModels in instances.Item2)
                {
                    var path = viewModels.Item1;
                    var delta = viewModels.Item2;
                    if (viewModels.Item2.Count() > 1)
                        logger.Warn("Multiple view models assigned to same path " + path + " in list of deltas");
                    foreach (var property in delta)
                    {
                        var propertyPath = property.Item1;
                        var changeDeltas = property.Item2;
                        // Joins the delta texts into array text; deltas X and Y give "[X, Y]". The
                        // same string is logged and also sent to the page as the serialized third
                        // argument.
                        var syncDebugInfo = "[" + string.Join(", ", changeDeltas.Select(e => e.SyncDelta.Delta)) + "]";

                        // Logged only when the config flag is on and debug logging is enabled.
                        if (RamphastosConfig.WriteSyncDebugInfo && logger.IsDebugEnabled())
                            logger.Debug($"Sync to client for '{path}'. Sync debug info: {syncDebugInfo}");

                        ExecuteJavaScript("window.ramphastos.updateViewModelProperties(" + JsonConvert.ToString(path, '\'') + "," +
                                          JsonConvert.ToString(propertyPath, '\'') +
                                          "," + RamphastosSerializer.SerializeForClient(syncDebugInfo) +
                                          ")");
                    }
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the changed file list, serialized as JSON, to the page, where it is queued like
        /// any other script while the page is not loaded.
        /// </summary>
        private void LiveEditResourceChangedHandler(IList<string> files)
        {
            var jsonfiles = RamphastosSerializer.SerializeForClient(files);
            ExecuteJavaScript("window.ramphastos.resourceChanged(" + jsonfiles + ")");
        }

        public Task ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters,
                                             IRamphastosController controller, object connectionInfo)
        {
            ExecuteJavaScript("window.ramphastos.call(" + JsonConvert.ToString(ramphastosPath, '\'') + "," +
                              JsonConvert.ToString(functionName, '\'') + "," +
                              RamphastosSerializer.SerializeForClient(parameters) + ")");
            return Task.CompletedTask;
        }


        public Task UpdateRoutingUrl(string routingUrl, IRamphastosController controller)
        {
            ExecuteJavaScript("window.ramphastos.updateRoutingUrl(" + JsonConvert.ToString(routingUrl, '\'') + ")");
            return Task.CompletedTask;
        }

        public Task UpdateLocale(string locale, IRamphastosController controller)
        {
            ExecuteJavaScript("window.ramphastos.updateLocale(" + JsonConvert.ToString(locale, '\'') + ")");
            return Task.CompletedTask;
        }

        public Task RequestHtmlDomSnapshot(Guid resultGuid, IRamphastosController controller)
        {
            // A Guid's default string form has only hex digits and hyphens, so it can be placed
            // inside quotes without escaping.
            ExecuteJavaScript("window.ramphastos.getDomSnapshot('" + resultGuid.ToString() + "')");
            return Task.CompletedTask;
        }
        /// <summary>
        /// Tries the caller's synchronization context on each read. If there is none, it falls back
        /// to the scheduler cached at construction, and then to TaskScheduler.Current.
        /// </summary>
        public virtual TaskScheduler TaskScheduler
        {
            get
            {
                try
                {
                    return TaskScheduler.FromCurrentSynchronizationContext();
                }
                catch (InvalidOperationException)
                {
                    logger.Warn("Failed to get TaskScheduler from FromCurrentSynchronizationContext");

                    if (cachedTaskScheduler != null)
                        return cachedTaskScheduler;

                    logger.Warn(
                        "Failed to return a cached instance of a TaskScheduler retrieved with FromCurrentSynchronizationContext. Will now return TaskScheduler.Current.");

                    return TaskScheduler.Current;
                }
            }
        }

        public virtual void Dispose()
        {
            if (logger.IsDebugEnabled())
                logger.Debug("Disposing RamphastosWebViewCore.");

            // ReSharper disable once InconsistentlySynchronizedField
            lock (LockObj)
            {
                // Set first, so later ExecuteJavaScript calls and callbacks already posted to the
                // dispatcher drop their scripts; the pending queue is not cleared.
                disposed = true;

                DisposeWindowModel();

                LiveEditTool.ResourceChanged -= LiveEditResourceChangedHandler;
                ResourceHotReloadingTool.ResourceChanged -= LiveEditResourceChangedHandler;
            }
        }
        #endregion

        #region Private Instance

        /// <summary>
        /// Handlers are detached before the model is disposed, so events raised during its disposal
        /// do not reach this view. The controller is disposed together with the model.
        /// </summary>
        private void DisposeWindowModel()
        {
            if (logger.IsDebugEnabled())
                logger.Debug("Disposing window-model.");

            // Returns before the controller is touched, so no controller is disposed while no
            // window model has been assigned.
            if (windowModel == null)
                return;

            windowModel.ApplicationModel.ApplicationModelTransitionRequested -= WindowModelTransition;
            windowModel.ApplicationModel.AuthenticationRequested -= AuthenticationRequestedHandler;
            windowModel.WindowReference = null;
            windowModel.WindowModelCloseCalled -= WindowModelCloseCalledHandler;
            windowModel.PropertyChanged -= WindowModelPropertyChanged;

            windowModel.Dispose();

            RamphastosController.Dispose();
        }
        #endregion

        #endregion
    }
}
