/*
 * Binds one window model, with its application model and root view-model tree, to a sync client of
 * type T that talks to a view client. On construction it checks the models, registers itself in
 * the shared object storage and links every view model in the tree by subscribing to its change
 * events. When the view client is local, it also starts the application. View-model changes are
 * filtered by their flags and relinked when view models or collection items are swapped. They are
 * then queued on the SequentialOperationContainer, so the sync client propagates them one after
 * another. Client deltas and full view-model updates swap in caching handlers for the duration of
 * the sync-client call, then replay the cached events through the normal handlers; failures follow
 * the configured strategies.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Configuration;
using ObriLin.Core.Error;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Files;
using ObriLin.Core.Health;
using ObriLin.Core.Logging;
using ObriLin.Core.Node;
using ObriLin.Core.Notification;
using ObriLin.Core.Routing;
using ObriLin.Core.Sync;
using ObriLin.Core.Threading;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace ObriLin.Core
{
    /// <summary>
    /// T is created through its parameterless constructor once per controller and then initialised
    /// with this controller and the view client. The members of IRamphastosControllerInternal are
    /// implemented explicitly, so they are reachable only through that interface.
    /// </summary>
    public class RamphastosController<T> : IRamphastosControllerInternal, IRamphastosController, IDisposable, IHasWindowModel where T : RamphastosSyncClient, new()
    {
        /// <summary>
        /// True only when the view client passed to the constructor implements
        /// IRamphastosLocalViewClient. The same test decides which task scheduler is used and
        /// whether the application is started during construction.
        /// </summary>
        private readonly bool isLocal;
        public bool IsLocal => isLocal;
        /// <summary>
        /// Prefix put in front of log messages written by this class; subclasses can override it to
        /// tell their log lines apart.
        /// </summary>
        protected virtual string ControllerIdentifierInfo => "locale controller: ";
        private readonly RamphastosWindowModel windowModel;
        public RamphastosWindowModel WindowModel => windowModel;
        /// <summary>
        /// Setter only; the value is stored on the application model's Identity, not on this
        /// controller, so it is held wherever that application model is shared.
        /// </summary>
        public ClaimsIdentity CurrentPrincipal
        {
            set
            {
                this.WindowModel.ApplicationModel.Identity = value;
            }
        }
        /// <summary>
        /// Read from the window model on every access; nothing is cached here.
        /// </summary>
        public RamphastosModule ApplicationModule { get { return windowModel.GetApplicationModule(); } }

        /// <summary>
        /// While these two are non-null, view-model change events are handed to them instead of
        /// being processed. DoApplyClientChange and DoUpdateViewModel set them to caching delegates
        /// around a sync-client call and restore the previous pair afterwards.
        /// </summary>
        private PropertyChangedEventHandler intermediateViewModelPropertyChangedEventHandler = null;
        private ChildPropertyChangedEventHandler intermediateChildPropertyChangedEventHandler = null;
        private readonly object intermediateEventHandlerLock = new object();

        /// <summary>
        /// Guards linking and unlinking. C# lock is reentrant on the same thread, so the recursion
        /// in ApplyLinking and Unlink, and calls made from blocks that already hold it, do not
        /// deadlock.
        /// </summary>
        private readonly object updateLock = new object();
        private readonly IRamphastosLogger logger;

        /// <summary>
        /// Non-null only for a local view client; TriggerStart does nothing without it.
        /// </summary>
        private readonly IRamphastosLocalViewClient? localViewClient;
        /// <summary>
        /// Default scheduler for command execution when a caller passes none. It is the local view
        /// client's scheduler, or TaskScheduler.Current of the thread that built the controller.
        /// </summary>
        private readonly System.Threading.Tasks.TaskScheduler taskScheduler;

        private readonly T syncClient;
        public T SyncClient => syncClient;
        /// <summary>
        /// Uses an as-cast, so it returns null when the sync client is not a T1, instead of
        /// throwing.
        /// </summary>
        public T1? GetSyncClient<T1>() where T1 : RamphastosSyncClient
        {
            return syncClient as T1;
        }

        /// <summary>
        /// Forwarded from the sync client; this controller keeps no separate view-client reference
        /// apart from localViewClient.
        /// </summary>
        public IRamphastosViewClient? ViewClient => syncClient.ViewClient;

        /// <summary>
        /// Only assigned through the protected setter, so it stays null until a subclass sets it.
        /// ExecuteCommandV2 then passes null into the execution context and executor.
        /// </summary>
        private RamphastosExecutionContextInfo executionContextInfo;
        private object executionContextInfoLock = new object();

        public virtual RamphastosExecutionContextInfo ExecutionContextInfo {
            get
            {
                lock (executionContextInfoLock)
                {
                    return this.executionContextInfo;
                }
            }
            protected set
            {
                lock (executionContextInfoLock)
                {
                    this.executionContextInfo = value;
                }
            }
        }

        /// <summary>
        /// Created in the constructor with this controller. Propagation, view-model updates and
        /// client changes are all pushed here, so they run one after another instead of
        /// interleaving. It is disposed first in Dispose.
        /// </summary>
        public SequentialOperationContainer SequentialOperationContainer { get; private set; }

        /// <summary>
        /// The order below matters: checks, registration, sync-client creation, threading setup,
        /// linking, event subscription, scheduler choice and start, then the routing URL.
        /// </summary>
        public RamphastosController(RamphastosWindowModel windowModel, IRamphastosViewClient ramphastosViewClient,
            bool loadingFromSession = false
        )
        {
            // All model checks run before anything is registered or subscribed, so a failed
            // construction leaves no trace in the shared storage.
            if (windowModel == null)
            {
                throw new ArgumentNullException(nameof(windowModel));
            }

            if (windowModel.ApplicationModel == null)
            {
                throw new NullReferenceException("Instance of ApplicationModel is null on window model! " +
                    $"Window-model type: '{windowModel.GetType()}'");
            }

            if (windowModel.RootViewModel == null)
            {
                throw new NullReferenceException("Instance of RootViewModel is null on your window model! " +
                    $"Application-model type: '{windowModel.ApplicationModel.GetType()}'. " +
                    $"Window-model type: '{windowModel.GetType()}'");
            }

            if(windowModel.ApplicationModel.SharedObjectStorage == null)
            {
                throw new NullReferenceException($"Instance of SharedObjectStorage is null in your application model!");
            }

            // The logger is obtained only after the checks, so the check failures above are thrown
            // without being logged here.
            logger = RamphastosLogging.GetLogger(typeof(RamphastosController<T>));

            if (logger.IsDebugEnabled())
            {
                logger.Debug($"Creating a new controller for window-model '{windowModel.GetType()}' " +
                    $"and application-model '{windowModel.ApplicationModel.GetType()}' " +
                    $"and root-view-model '{windowModel.RootViewModel.GetType()}'.");
            }

            // Registration in the shared controller list is undone in Dispose.
            windowModel.ApplicationModel.SharedObjectStorage.Controllers.Add(this);

            this.windowModel = windowModel;
            this.SequentialOperationContainer = new SequentialOperationContainer(this);

            // Init runs after windowModel and SequentialOperationContainer are set, so the sync
            // client can reach both through this controller. It runs before localViewClient,
            // isLocal and taskScheduler are set.
            this.syncClient = new T();
            syncClient.Init(this, ramphastosViewClient);

            localViewClient = ramphastosViewClient as IRamphastosLocalViewClient;
            isLocal = ramphastosViewClient is IRamphastosLocalViewClient;

            isLocal = localViewClient != null;
            // Threading is initialised with the local flag before any view model is linked, so it
            // is in place before OnAttached callbacks run.
            windowModel.ApplicationModel.InitializeThreading(isLocal);

            // The whole window-model instance including the RootViewModel and all its child view-models are noted as linked with a controller.
            // If a child view-model is linked with another controller a logged error will remind warn about this.
            this.ApplyLinking(windowModel.RootViewModel, loadingFromSession);

            // A message box already open on the window model is given this controller directly. It
            // is not passed to ApplyLinking here, so it gets no change subscriptions from this
            // step.
            if (windowModel.CurrentMessageBoxViewModel != null)
            {
                windowModel.CurrentMessageBoxViewModel.Controller = this;
            }

            // Both subscriptions are removed again in Dispose.
            windowModel.PropertyChanged += this.WindowModelPropertyChanged;
            windowModel.ApplicationModel.PropertyChanged += this.ApplicationModelPropertyChanged;

            // Local: the view client's scheduler is used and the application is started right
            // away. Remote: the scheduler current on the constructing thread is captured, and
            // nothing is started.
            if (localViewClient != null)
            {
                this.taskScheduler = localViewClient.TaskScheduler;

                TriggerStart();
            }
            else
            {
                this.taskScheduler = TaskScheduler.Current;
            }

            // If the controller is created for the first time on a windowModel it will assign a routingUrl if there is none yet
            // (subsequent model will have a leftover routing information).
            if (this.WindowModel.RoutingUrl == null)
            {
                this.WindowModel.UpdateRoutingUrl();
            }
        }

        /// <summary>
        /// Adds all child objects to this controller. Make sure to lock update-lock before using.
        /// </summary>
        /// <param name="ramphastosObject"></param>
        private void ApplyLinking(RamphastosObject ramphastosObject, bool loadingFromSession = false)
        {
            // The whole subtree is linked while holding updateLock; recursive calls re-enter the
            // same lock.
            lock (updateLock)
            {
                // An object that is already linked is logged and skipped together with its whole
                // subtree. Its handlers are therefore never attached a second time, which would
                // make every change event arrive twice.
                if (ramphastosObject.LinkedWithController)
                {
                    string msg = $"Instance already linked with controller. RamphastosPath: '{ramphastosObject.RamphastosPath}'. " +
                        $"Type: '{ramphastosObject.GetType()}'. It seems this instance has wither two parent view-model or " +
                        $"is linked with two controller.";

                    if (ramphastosObject is RamphastosViewModel viewModel && viewModel.Controller == this)
                    {
                        msg += " It seems the given view-model has been linked to the same controller instance already.";
                    }

                    logger.Error(msg);
                    return;
                }

                // The flag is set before recursing into children, so a path that leads back to
                // this object stops at the check above.
                ramphastosObject.LinkedWithController = true;

                if (ramphastosObject is RamphastosViewModel viewModel2)
                {
                    viewModel2.Controller = this;
                    // Every property change and bubbled child change of this view model now
                    // reaches the two handlers below.
                    viewModel2.PropertyChanged += this.ViewModelPropertyChangedHandler;
                    viewModel2.ChildPropertyChanged += this.ViewModelChildPropertyChangedHandler;

                    // Propagation addresses view models by RamphastosPath, so a view model without
                    // one stops linking with an exception.
                    if (viewModel2.RamphastosPath == null)
                    {
                        throw new Exception("view-model RamphastosPath was null");
                    }

                    // OnAttached is skipped only when the constructor restores from a session.
                    // Calls from the change handlers use the default false, so view models added
                    // later always get CallOnAttached.
                    if (!loadingFromSession)
                    {
                        viewModel2.CallOnAttached();
                    }
                }

                // Only child nodes that are RamphastosObject are followed; other INodeObject
                // children are left alone.
                foreach (KeyValuePair<string, INodeObject> child in ramphastosObject.GetChildNodesKeyValuePairs())
                {
                    if (child.Value is RamphastosObject childViewModel)
                        ApplyLinking(childViewModel, loadingFromSession);
                }
            }
        }

        /// <summary>
        /// Removes all child objects from this controller. Make sure to lock update-lock before using. 
        /// </summary>
        /// <param name="ramphastosObject"></param>
        private void Unlink(RamphastosObject ramphastosObject)
        {
            // Reverses ApplyLinking for the whole subtree: removes both subscriptions and calls
            // CallOnDetached on each view model, parent before children.
            lock (updateLock)
            {
                if (ramphastosObject is RamphastosViewModel viewModel)
                {
                    viewModel.PropertyChanged -= this.ViewModelPropertyChangedHandler;
                    viewModel.ChildPropertyChanged -= this.ViewModelChildPropertyChangedHandler;
                    viewModel.CallOnDetached();
                }

                foreach (KeyValuePair<string, INodeObject> child in ramphastosObject.GetChildNodesKeyValuePairs())
                {
                    if (child.Value is RamphastosObject childViewModel)
                        Unlink(childViewModel);
                }
            }
            // We no longer assign a controller to view-models (because view-model can be shared between controller).
            // Instead we use controller-linking. The controller has to be assigned to view-model when called over the IRamphastosController interface.

            // If the controller link is removed the view-model -> controller reference would find no more reference.
            // Thus we need to set this last of all.
            ramphastosObject.LinkedWithController = false;
        }

        /// <summary>
        /// Add or remove linking if a message added to or removed from a collection. has to be locked with updateLock.
        /// </summary>
        /// <param name="args"></param>
        private void UpdateCollectionLinking(AdvancedPropertyChangedEventArgs args)
        {
            // Example: an Add with NewElements [a view model, a string] links only the view model.
            // A Replace unlinks every old element before linking the new ones, so an element
            // present in both lists ends up linked.
            lock (updateLock)
            {
                // Changes without collection arguments return at once, so callers can pass every
                // event through here.
                if (args.CollectionArguments == null)
                {
                    return;
                }

                // The bubbler must be a view model even when none of the elements is a
                // RamphastosObject; otherwise an exception is thrown.
                var viewModel = args.Bubbler as RamphastosViewModel;
                if (viewModel == null)
                {
                    throw new Exception("Fatal Error: Bubbler was not of type RamphastosViewModel!");
                }

                if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Add)
                {
                    for (int i = 0; i < args.CollectionArguments.NewElements.Count; ++i)
                    {
                        var viewModelChild = args.CollectionArguments.NewElements[i] as RamphastosObject;
                        if (viewModelChild != null)
                        {
                            this.ApplyLinking(viewModelChild);
                        }
                    }
                }

                if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Delete)
                {
                    foreach (var item in args.CollectionArguments.OldElements)
                    {
                        var viewModelChild = item as RamphastosObject;
                        if (viewModelChild != null)
                        {
                            this.Unlink(viewModelChild);
                        }
                    }
                }

                if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Replace)
                {
                    foreach (var item in args.CollectionArguments.OldElements)
                    {
                        var viewModelChild = item as RamphastosObject;
                        if (viewModelChild != null)
                        {
                            this.Unlink(viewModelChild);
                        }
                    }

                    for (int i = 0; i < args.CollectionArguments.NewElements.Count; ++i)
                    {
                        var viewModelChild = args.CollectionArguments.NewElements[i] as RamphastosObject;
                        if (viewModelChild != null)
                        {
                            this.ApplyLinking(viewModelChild);
                        }
                    }
                }

                // A reset (clear) carries no removal list of its own, so the old elements must be
                // supplied to unlink them; without them an exception is thrown.
                if (args.CollectionArguments.Action == AdvancedCollectionChangedAction.Reset)
                {
                    if (args.CollectionArguments.OldElements == null)
                    {
                        throw new ApplicationException("Clear in UpdateCollectionLinking requires a list of all old elements.");
                    }

                    foreach (var item in args.CollectionArguments.OldElements)
                    {
                        var viewModelChild = item as RamphastosObject;
                        if (viewModelChild != null)
                        {
                            this.Unlink(viewModelChild);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a notification to js client to update the view-model with the given changed property
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModelPropertyChangedHandler(object? sender, PropertyChangedEventArgs e)
        {
            // Entry point for live events from linked view models; no connection info or client
            // data is attached.
            this.ViewModelPropertyChangedHandler(sender, e, null, null);
        }

        /// <summary>
        /// Also used to replay cached events, where connectionInfo, syncData and newValue come from
        /// the cache, so propagation knows which client change caused them.
        /// </summary>
        private void ViewModelPropertyChangedHandler(
            object? sender, 
            PropertyChangedEventArgs e,
            IConnectionInfo? connectionInfo,
            ISyncDataFromClient? syncData,
            object? newValue = null)
        {
            // While a caching handler is installed, the event is only handed to it, with no
            // linking and no propagation. Unlike the child handler, the flag filter runs after
            // this check, so flagged events are cached and then dropped when replayed.
            if(intermediateViewModelPropertyChangedEventHandler != null)
            {
                intermediateViewModelPropertyChangedEventHandler(sender, e);
                return;
            }

            var advancedEventArgs = e as AdvancedPropertyChangedEventArgs;

            // The sender must be a view model even for plain PropertyChangedEventArgs; otherwise
            // an exception is thrown.
            var viewModel = sender as RamphastosViewModel;
            if (viewModel == null)
            {
                throw new Exception("Object of type ViewModel was expected. Something went terribly wrong!");
            }

            // Plain PropertyChangedEventArgs skip the flag filter and relinking and go straight to
            // propagation.
            if (advancedEventArgs != null)
            {
                // if flags indicate that the property should not be considered here, then
                // do not send it to the client
                if (advancedEventArgs.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.IgnoredWithSyncOnly)
                    || advancedEventArgs.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.IgnoredWithSyncReduced)
                    || advancedEventArgs.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.SessionOnly)
                    || advancedEventArgs.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.NoSerialize)
                    || advancedEventArgs.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.JsonIgnore))
                {
                    return;
                }

                // On replay the cache may hold the new value separately; it is folded into a new
                // args object so the linking below sees it.
                if (!advancedEventArgs.NewValueHasBeenSet && newValue != null)
                {
                    advancedEventArgs = new AdvancedPropertyChangedEventArgs(advancedEventArgs, newValue);
                }

                // Collection relinking runs first, then the swap of a view model held directly in
                // the property.
                UpdateCollectionLinking(advancedEventArgs);

                // The old view model is unlinked before the new one is linked, so assigning the
                // same instance again leaves it linked.
                var oldVm = advancedEventArgs.OldValue as RamphastosViewModel;
                if (oldVm != null)
                {
                    this.Unlink(oldVm);
                }

                // A new view model is linked and a full update of it is queued, then the method
                // returns. The property change itself is not propagated, because the queued update
                // sends the whole new view model instead.
                var newVm = advancedEventArgs.NewValue as RamphastosViewModel;
                if (newVm != null)
                {
                    lock (updateLock)
                    {
                        this.ApplyLinking(newVm);

                        this.UpdateViewModel(newVm);

                        // Example: if NewValueHasBeenSet is true, HandleViewModelChange gets null
                        // as the old view model; otherwise it gets the unlinked oldVm.
                        if (advancedEventArgs.Flags.HasFlag(
                            AdvancedPropertyChangedEventArgs.NotificationFlags.RoutingChild))
                            windowModel.HandleViewModelChange(
                                advancedEventArgs.NewValueHasBeenSet ? null : oldVm,
                                newVm);

                        // Only a debug hint; the new view model has already been linked and queued
                        // for update at this point.
                        if (advancedEventArgs.OldValue == null && this.logger.IsDebugEnabled())
                        {
                            this.logger.Debug("Can't reassign a Viewmodel whose old value was null. " +
                                "Please make sure empty ViewModels are initialized with the EmptyViewModel!");
                        }
                    }
                    return;
                }
                else
                {
                    // If new value is not a viewmodel, but contains viewmodel
                    // we need to update controller links for the viewmodels
                    if (advancedEventArgs.NewValue is IList list)
                    {
                        foreach (var vm in list)
                        {
                            if (vm is RamphastosObject newViewModel)
                            {
                                this.ApplyLinking(newViewModel);
                            }
                        }
                    }

                    windowModel.HandleChangedEventOnPotentialRoutingChild(viewModel, advancedEventArgs.PropertyName, advancedEventArgs.NewValue);
                }
            }

            // Propagation is queued, not run now. The lambda reads viewModel.RamphastosPath and
            // Hash when the operation runs, so it sees their values at that time, not at the time
            // of the event.
            this.SequentialOperationContainer.Push(
                    new SequentialOperation(
                        c => syncClient.PropagateChange(viewModel.RamphastosPath, sender, viewModel.Hash, e, connectionInfo, syncData),
                        exception => logger.Error("Error while trying to propagate changes in a sequential operation", exception)
                    )
                );
        }

        /// <summary>
        /// Entry point for live bubbled child events; no connection info or client data is
        /// attached.
        /// </summary>
        private void ViewModelChildPropertyChangedHandler(AdvancedPropertyChangedEventArgs args)
        {
            this.ViewModelChildPropertyChangedHandler(args, null, null);
        }

        /// <summary>
        /// The flag filter runs before the caching check, so flagged child events are never cached
        /// or replayed.
        /// </summary>
        private void ViewModelChildPropertyChangedHandler(AdvancedPropertyChangedEventArgs args, IConnectionInfo? connectionInfo, ISyncDataFromClient? syncData) // should be called in locked mode
        {
            // if flags indicate that the property should not be sent to the client, then
            // do not send it to the client
            if (args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.IgnoredWithSyncOnly)
                || args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.IgnoredWithSyncReduced)
                || args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.SessionOnly)
                || args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.NoSerialize)
                || args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.JsonIgnore))
            {
                return;
            }

            if (intermediateChildPropertyChangedEventHandler != null)
            {
                intermediateChildPropertyChangedEventHandler(args);
                return;
            }

            // A change whose sender is itself a view model and carries no collection arguments is
            // dropped here. Only collection changes and changes from non-view-model senders
            // continue.
            if(args.Sender is RamphastosViewModel && args.CollectionArguments == null)
            {
                return;
            }

            UpdateCollectionLinking(args);

            // A view model as the new value is sent in full through a queued update; the child
            // change is not propagated.
            var vmTarget = args.NewValue as RamphastosViewModel;
            if (vmTarget != null) // if changed property is a view-model
            {
                UpdateViewModel(vmTarget);
                return;
            }

            // Any other change is propagated under the path and hash of the view model that
            // bubbled it up.
            var viewModelBubbler = args.Bubbler as RamphastosViewModel;
            if (viewModelBubbler != null) // if not, it should be a child-property changed event bubbled up by view-model.
            {
                this.SequentialOperationContainer.Push(
                new SequentialOperation(
                    c => syncClient.PropagateChange(viewModelBubbler.RamphastosPath, viewModelBubbler.Hash, args, connectionInfo, syncData),
                    exception => logger.Error("Error while trying to propagate changes in a sequential operation", exception)
                    )
                );
                return;
            }
            throw new Exception("Fatal error: event bubbler was not of type RamphastosViewModel");
        }


        /// <summary>
        /// Commands are looked up by id and run inside an execution context scope. Errors are
        /// logged and handled here and never reach the caller, so the returned task completes
        /// normally even when the command fails.
        /// </summary>
        public virtual async Task ExecuteCommand(
            string commandId, 
            object? parameters, 
            IRamphastosParser? parser,
            CancellationToken cancellationToken = default(CancellationToken),
            TaskScheduler? scheduler = null,
            RamphastosExecutionContextInfo? executionContextInfoParam = null)
        {
            try
            {
                RamphastosCommand command;
                // Example: "MessageBoxRoot.Ok" is looked up under the open message box. When no
                // message box is open, the same id is looked up under the root view model. The
                // prefix test is ordinal and case-sensitive.
                if (this.WindowModel.CurrentMessageBoxViewModel != null && commandId.StartsWith("MessageBoxRoot", StringComparison.Ordinal))
                {
                    command = this.WindowModel.CurrentMessageBoxViewModel.GetChildNode<RamphastosCommand>(commandId, true);
                }
                else
                {
                    command = this.WindowModel.RootViewModel.GetChildNode<RamphastosCommand>(commandId, true);
                }

                scheduler = EnsureTaskSchedulerExists(scheduler);
                using (new RamphastosExecutionContext(executionContextInfoParam))
                {
                    // Execute yields a task whose result is another task. The first await gets the
                    // inner task and the second waits for the command body, so both complete
                    // inside the execution context scope.
                    Task task = await command.Execute(parameters, parser, cancellationToken, scheduler).ConfigureAwait(false);
                    await task.ConfigureAwait(false);
                }
            }
            catch (NodeNotFoundException exception)
            {
                // A missing command is only logged here when the strategy is Log.
                // HandleCommandExecutionException below logs and handles it in every case.
                if(RamphastosConfig.CommandNotFoundStrategy == CommandNotFoundStrategy.Log)
                {
                    logger.Error(ControllerIdentifierInfo + "Command could not be found: '"+commandId+"'", exception);
                }
                HandleCommandExecutionException(exception, commandId);
            }
            catch (Exception exception)
            {
                // Only exceptions other than NodeNotFoundException are reported to
                // HealthStatusReport.
                HealthStatusReport.ReportException(exception);
                HandleCommandExecutionException(exception, commandId);
            }
        }


        /// <summary>
        /// Every failure is logged. Then either a fatal-error root view model is queued for
        /// sending, or the client is told to resync "root" and take the current routing URL again,
        /// so it reloads the C# state.
        /// </summary>
        private void HandleCommandExecutionException(Exception exception, string commandId)
        {

            logger.Error(ControllerIdentifierInfo+"Fatal error while executing command: '" + commandId + "'", exception);
            if(RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowFatalErrorScreen)
            {
                string errorContext = "Execution of command '" + commandId + "'";
                FatalErrorRootViewModel fatalErrorRootViewModel = new FatalErrorRootViewModel(exception, errorContext);
                UpdateViewModel(fatalErrorRootViewModel);
            }
            else
            {
                syncClient.ResyncViewModel("root");
                syncClient.UpdateRoutingUrl(WindowModel.RoutingUrl);
            }
        }

        /// <summary>
        /// Uses this controller's ExecutionContextInfo for both the scope and the executor. On
        /// failure the error is handled and null is returned, so a null result can mean failure as
        /// well as a null return value.
        /// </summary>
        public async Task<object> ExecuteCommandV2(RamphastosCommandV2ExecuteModel commandModel, CancellationToken cancellationToken = default(CancellationToken), TaskScheduler scheduler = null)
        {
            try
            {
                scheduler = EnsureTaskSchedulerExists(scheduler);
                using (new RamphastosExecutionContext(ExecutionContextInfo))
                {
                    return await await RamphastosCommandV2Executor.Execute(this, commandModel, this.ExecutionContextInfo, cancellationToken, scheduler).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                HandleCommandExecutionException(exception, commandModel.MethodName);
                return null;
            }
        }

        /// <summary>
        /// Returns the caller's scheduler when given, else the one chosen in the constructor.
        /// </summary>
        private TaskScheduler EnsureTaskSchedulerExists(TaskScheduler scheduler)
        {
            if (scheduler == null)
                scheduler = this.taskScheduler;
            return scheduler;
        }

        /// <summary>
        /// Has to be called when the controller should be started on a local machine.
        /// </summary>
        public void TriggerStart()
        {
            if (this.localViewClient != null)
            {
                this.localViewClient.RunApplication();
            }
        }

        /// <summary>
        /// Queues the client delta and returns before it is applied. An error escaping the
        /// operation is only logged.
        /// </summary>
        public void ApplyClientChange(string ramphastosPath, ISyncDataFromClient data, IConnectionInfo? connectionInfo = null)
        {
            SequentialOperationContainer.Push(new SequentialOperation(
                (c) =>
                {
                    DoApplyClientChange(ramphastosPath, data, connectionInfo);
                },
                (e) => {
                    logger.Error("Error while trying to apply client change in sequential operation", e);
                }));
        }

        private void DoApplyClientChange(string ramphastosPath, ISyncDataFromClient data, IConnectionInfo? connectionInfo = null)
        {
            // The delta's debug info is written only when WriteSyncDebugInfo is on and debug
            // logging is enabled.
            if (RamphastosConfig.WriteSyncDebugInfo)
            {
                if (logger.IsDebugEnabled())
                {
                    logger.Debug($"Applying client change for '{ramphastosPath}'. Sync debug info: {data.DebugInfo}");
                }
            }
            else
            {
                if (logger.IsDebugEnabled())
                {
                    logger.Debug($"Applying client change for '{ramphastosPath}'.");
                }
            }

            try
            {
                // we cache all PropertyChanged events that may be caused by PropagateChange
                var viewModel = GetViewModel(ramphastosPath);
                var propertyChangedCache = new ConcurrentStack<EventCache>();
                // Each caching handler records the path, client data and connection info with the
                // event, so the replay can propagate it together with the change that caused it.
                var newPropertyChangedEventHandler = new PropertyChangedEventHandler((sender, e) =>
                {
                    EventCache eventCache = EventCache.CreateEventCacheObject(ramphastosPath, sender, e, data, connectionInfo);
                    propertyChangedCache.Push(eventCache);
                    return;
                });

                var childPropertyChanged = new ChildPropertyChangedEventHandler((args) =>
                {
                    EventCache eventCache = EventCache.CreateEventCacheObject(ramphastosPath, args, data, connectionInfo);                    
                    eventCache.IsChildProperty = true;
                    propertyChangedCache.Push(eventCache);
                    return;
                });

                // The previous handler pair is saved and restored in the finally block, so nested
                // caching (such as the resync below) returns to the outer handlers.
                var savedHandlers = PushAndSetEventHandlers(newPropertyChangedEventHandler, childPropertyChanged);

                // Also caches PropertyChangedEvents in ConcurrentStack
                // Can raise exception when delta can not be applied because view-models out of sync.
                try
                {
                    try
                    {
                        this.syncClient.DoApplyClientChange(viewModel, data);
                    }
                    catch (Exception e)
                    {
                        // With ViewModelResync the view model is sent again in full and every event
                        // raised by the failed delta is discarded, so none of them is echoed back
                        // to the client. With any other strategy except ThrowException the
                        // exception is swallowed and the cached events are still replayed.
                        if(RamphastosConfig.DeltaApplyExceptionStrategy == DeltaApplyExceptionStrategy.ViewModelResync)
                        {
                            logger.Warn("Exception while applying a delta. This can happen in case of a conflict. " +
                                "ObriLin will do a re-sync and reload the current C# view-model state.", e);
                            // Already running inside a sequential operation, so the update is done
                            // directly instead of being queued. Its events are replayed into the
                            // caching handlers restored by DoUpdateViewModel and are then
                            // discarded by the Clear below.
                            DoUpdateViewModel(viewModel);

                            // Discard all caches events which are probably causing sync-loop or other unwanted actions.
                            propertyChangedCache.Clear();
                        }
                        else if (RamphastosConfig.DeltaApplyExceptionStrategy == DeltaApplyExceptionStrategy.ThrowException)
                        {
                            // The wrapped exception leaves through the finally block, which
                            // restores the handlers, and is then caught by the outer catch, so
                            // nothing cached is replayed.
                            throw new Exception("Exception while applying a change delta coming from the JavaScript client.", e);
                        }
                    }
                }
                finally
                {
                    PopAndUnsetEventHandlers(savedHandlers);
                }

                // ConcurrentStack.ToArray lists the newest event first. Example: events A, B and C
                // pushed in that order give [C, B, A], and reversing replays them as A, B, C.
                var eventCaches = propertyChangedCache.ToArray();
                Array.Reverse(eventCaches);
                ExecuteCachedEvents(eventCaches);
            }
            catch(Exception exception)
            {
                logger.Error(ControllerIdentifierInfo + "An error occured while trying to apply a delta. Probably there was an error after applying the delta successfully.", exception);

                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowFatalErrorScreen)
                {
                    FatalErrorRootViewModel fatalErrorRootViewModel = new FatalErrorRootViewModel(exception, "Applying a change coming from the client.");
                    DoUpdateViewModel(fatalErrorRootViewModel);
                }
            }
        }

        /// <summary>
        /// Replays each cached event through the matching overload together with its original
        /// client data and connection info.
        /// </summary>
        private void ExecuteCachedEvents(EventCache[] cachedEvents)
        {
            foreach (EventCache cachedEvent in cachedEvents)
            {
                if (cachedEvent.IsChildProperty)
                {
                    this.ViewModelChildPropertyChangedHandler(
                        cachedEvent.PropertyChangedEventArgs as AdvancedPropertyChangedEventArgs,
                        cachedEvent.ConnectionInfo,
                        cachedEvent.OriginalData);
                }
                else
                {
                    ViewModelPropertyChangedHandler(
                        cachedEvent.Sender,
                        cachedEvent.PropertyChangedEventArgs,
                        cachedEvent.ConnectionInfo,
                        cachedEvent.OriginalData,
                        cachedEvent.NewValue);
                }
            }
        }

        /// <summary>
        /// Queues a full update so it runs in order with propagations and client changes.
        /// </summary>
        private void UpdateViewModel(RamphastosViewModel newViewModel)
        {
            SequentialOperationContainer.Push(new SequentialOperation(
                (c) =>
                {
                    DoUpdateViewModel(newViewModel);
                },
                (e) => {
                    logger.Error("Error while trying to update view-model in sequential operation", e);
                }));
        }

        /// <summary>
        /// Sends a whole view model through the sync client. Events raised meanwhile are cached and
        /// then replayed through the current handlers.
        /// </summary>
        private void DoUpdateViewModel(RamphastosViewModel newViewModel)
        {
            // A view model that reports itself invalid for updates is left untouched, with no
            // logging and no sending.
            if (!newViewModel.ValidForViewModelUpdate())
            {
                // If this view model does not want to be updated (its not user supplied),
                // we just ignore the update
                return;
            }

            if (logger.IsDebugEnabled())
            {
                logger.Debug(ControllerIdentifierInfo + "Updating view-model '" + newViewModel.RamphastosPath + "'");
            }

            // A plain list keeps the events in the order they were raised. The replay passes no
            // connection info or client data.
            IList<Tuple<bool, object, PropertyChangedEventArgs>> propertyChangedCache = new List<Tuple<bool, object, PropertyChangedEventArgs>>();
            PropertyChangedEventHandler newPropertyChangedEventHandler = new PropertyChangedEventHandler((sender, e) =>
            {
                propertyChangedCache.Add(new Tuple<bool, object, PropertyChangedEventArgs>(false, sender, e));
            });

            ChildPropertyChangedEventHandler onChildPropertyChangedWindow = new ChildPropertyChangedEventHandler((args) =>
            {
                propertyChangedCache.Add(new Tuple<bool, object, PropertyChangedEventArgs>(true, args.Sender, args));
            });

            // Nests like DoApplyClientChange. When called from there during a resync, the restored
            // handlers are the outer caching ones, so the replayed events land in that outer
            // cache.
            var savedHandlers = PushAndSetEventHandlers(newPropertyChangedEventHandler, onChildPropertyChangedWindow);
            try
            {
                // Changing vm-properties of root-vm
                this.syncClient.UpdateViewModel(newViewModel);
            }
            finally
            {
                PopAndUnsetEventHandlers(savedHandlers);
            }

            // The loop iterates over a snapshot copy of the cache rather than the live list.
            foreach (Tuple<bool, object, PropertyChangedEventArgs> cachedChange in propertyChangedCache.ToArray())
            {
                if (cachedChange.Item1)
                {
                    this.ViewModelChildPropertyChangedHandler(cachedChange.Item3 as AdvancedPropertyChangedEventArgs);
                }
                else
                {
                    this.ViewModelPropertyChangedHandler(cachedChange.Item2, cachedChange.Item3);
                }
            }
        }

        /// <summary>
        /// Installs the given pair and returns the pair that was active, so callers can restore it
        /// later. Only the swap itself is guarded by intermediateEventHandlerLock.
        /// </summary>
        private (PropertyChangedEventHandler? intermediateViewModelPropertyChangedEventHandler,
                ChildPropertyChangedEventHandler? intermediateChildPropertyChangedEventHandler)
            PushAndSetEventHandlers(
                PropertyChangedEventHandler propertyChangedEventHandler,
                ChildPropertyChangedEventHandler childPropertyChangedEventHandler)
        {
            if (logger.IsDebugEnabled())
            {
                logger.Debug(ControllerIdentifierInfo + "Pushing property-changed event handlers");
            }

            lock (intermediateEventHandlerLock)
            {
                var savedHandlers = (this.intermediateViewModelPropertyChangedEventHandler, this.intermediateChildPropertyChangedEventHandler);
                this.intermediateViewModelPropertyChangedEventHandler = propertyChangedEventHandler;
                this.intermediateChildPropertyChangedEventHandler = childPropertyChangedEventHandler;
                return savedHandlers;
            }
        }

        /// <summary>
        /// Restores exactly the pair returned by the matching push, which may be null or an outer
        /// caching pair.
        /// </summary>
        private void PopAndUnsetEventHandlers((PropertyChangedEventHandler? pceh, ChildPropertyChangedEventHandler? cpceh) savedHandlers)
        {
            if (logger.IsDebugEnabled())
            {
                logger.Debug(ControllerIdentifierInfo + "Popping property-changed event handlers");
            }

            lock (intermediateEventHandlerLock)
            {
                this.intermediateViewModelPropertyChangedEventHandler = savedHandlers.pceh;
                this.intermediateChildPropertyChangedEventHandler = savedHandlers.cpceh;
            }
        }

        /// <summary>
        /// Blocking wrapper: runs the upload on the thread pool and waits, throwing
        /// OperationCanceledException if CancellationToken is cancelled before the upload ends.
        /// </summary>
        public void UploadFile(string ramphastosPath, string fileLoaderFunction, IList<FileLoadResult> fileLoadResults)
        {
            Task.Run(() => UploadFileAsync(ramphastosPath, fileLoaderFunction, fileLoadResults), CancellationToken).Wait(CancellationToken);
        }
        /// <summary>
        /// Upload errors are logged and may show the fatal-error screen, but are not rethrown.
        /// </summary>
        public async Task UploadFileAsync(string ramphastosPath, string fileLoaderFunction, IList<FileLoadResult> fileLoadResults)
        {
            var viewModel = GetViewModel(ramphastosPath);
            try
            {
                await viewModel.CallLoadFileFunctionAsync(fileLoaderFunction, fileLoadResults).ConfigureAwait(false);
            }
            catch(Exception exception)
            {
                // Example: files "a.txt" and "b.png" give "a.txt, b.png, " in the log message.
                string filenamesString = "";
                foreach(var fileLoadresult in fileLoadResults)
                {
                    filenamesString += fileLoadresult.Filename + ", ";
                }
                logger.Error(ControllerIdentifierInfo+"Error while trying to upload the files with names:" + filenamesString, exception);
                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowFatalErrorScreen)
                {
                    FatalErrorRootViewModel fatalErrorRootViewModel = new FatalErrorRootViewModel(exception, "Loading a file.");
                    UpdateViewModel(fatalErrorRootViewModel);
                }
            }
        }

        /// <summary>
        /// Blocking wrapper; a failure surfaces from Result wrapped in an AggregateException.
        /// </summary>
        public FileLoadResult DownloadFile(string ramphastosPath, string fileProviderFunction)
        {
            return Task.Run(() => DownloadFileAsync(ramphastosPath, fileProviderFunction)).Result;
        }

        /// <summary>
        /// On failure the error is logged and a new exception carrying only the message is thrown;
        /// the original exception appears only in the log.
        /// </summary>
        public async Task<FileLoadResult> DownloadFileAsync(string ramphastosPath, string fileProviderFunction)
        {
            var viewModel = GetViewModel(ramphastosPath);
            try
            {
                return await viewModel.CallFileProviderFunctionAsync(fileProviderFunction).ConfigureAwait(false);
            }
            catch(Exception exception)
            {
                string errorString = "Error while trying to upload the file with fileProvider function:" + fileProviderFunction;
                logger.Error(ControllerIdentifierInfo +errorString, exception);
                if (RamphastosConfig.FatalErrorStrategy == FatalErrorStrategy.ShowFatalErrorScreen)
                {
                    FatalErrorRootViewModel fatalErrorRootViewModel = new FatalErrorRootViewModel(exception, "Downloading a file.");
                    UpdateViewModel(fatalErrorRootViewModel);
                }
                throw new Exception(errorString);
            }
        }

        /// <summary>
        /// Returns true if the requested url is the url of the current application's.
        /// It assumes that only single web-apps are used.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool IsApplicationRequest(string url)
        {
            // Plain prefix test with ordinal, case-sensitive string equality. Example: application
            // URL "abc/" and request "abc/def" give true; a request shorter than the application
            // URL gives false.
            string applicationUrl = this.WindowModel.ApplicationModel.ApplicationUrl.ToString();
            if (url.Length >= applicationUrl.Length && url.Substring(0, applicationUrl.Length) == applicationUrl)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolution by path is delegated entirely to the window model.
        /// </summary>
        public RamphastosViewModel GetViewModel(string ramphastosPath)
        {
            return this.windowModel.GetViewModel(ramphastosPath);
        }

        public void ExecuteJavaScriptCommand(string ramphastosPath, string functionName, object[] parameters)
        {
            syncClient.ExecuteJavaScriptCommand(ramphastosPath, functionName, parameters);
        }

        /// <summary>
        /// Queues a full update, the same as an internal view-model swap.
        /// </summary>
        void IRamphastosControllerInternal.SyncViewModel(RamphastosViewModel viewModel)
        {
            if (logger.IsDebugEnabled())
            {
                logger.Debug(ControllerIdentifierInfo + "Manual update of view-model: " + viewModel.RamphastosPath);
            }

            this.UpdateViewModel(viewModel);
        }

        /// <summary>
        /// Handles two properties: a RootViewModel swap relinks the tree, and a RoutingUrl change
        /// is sent to the client.
        /// </summary>
        private void WindowModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            var advancedArgs = e as AdvancedPropertyChangedEventArgs;

            if (advancedArgs != null)
            {
                // Only AdvancedPropertyChangedEventArgs carry the old and new values, so a plain
                // RootViewModel notification is not relinked here.
                if (advancedArgs.PropertyName == "RootViewModel")
                {
                    var oldVm = advancedArgs.OldValue as RamphastosViewModel;
                    var newVm = advancedArgs.NewValue as RamphastosViewModel;

                    // Both old and new roots must be view models; assigning or clearing with null
                    // throws. Unlinking, linking and queuing the update happen under one lock.
                    if (oldVm != null && newVm != null)
                    {
                        lock (updateLock)
                        {
                            this.Unlink(oldVm);
                            this.ApplyLinking(newVm);

                            this.UpdateViewModel(newVm);
                        }
                    }
                    else
                    {
                        throw new Exception("Property 'RootViewModel' changed on windowModel but OldValue and/or NewValue" +
                            $"where not of type RamphastosViewModel.");
                    }

                    // Same rule as for routing children: the old view model is passed only when
                    // NewValueHasBeenSet is false.
                    windowModel.HandleViewModelChange(
                        advancedArgs.NewValueHasBeenSet ? null : oldVm,
                        newVm);

                }
            }

            if (e.PropertyName == "RoutingUrl")
            {
                if (logger.IsDebugEnabled())
                {
                    logger.Debug(ControllerIdentifierInfo + "New Route: " + windowModel.RoutingUrl);
                }
                syncClient.UpdateRoutingUrl(windowModel.RoutingUrl);
            }
        }

        private void ApplicationModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The locale is read back from the application model rather than from the event
            // arguments.
            if (e.PropertyName == "Locale")
            {
                string newLocale = this.WindowModel.ApplicationModel.Locale;
                if (logger.IsDebugEnabled())
                {
                    logger.Debug(ControllerIdentifierInfo + "New locale: " + newLocale);
                }
                this.syncClient.UpdateLocale(this.WindowModel.ApplicationModel.Locale);
            }
        }

        /// <summary>
        /// The message box is sent straight through the sync client, not queued. It is not passed
        /// to ApplyLinking, so it gets no change subscriptions here.
        /// </summary>
        void IRamphastosControllerInternal.SetMessageBoxViewModel(RamphastosViewModel? messageBoxViewModel)
        {
            this.WindowModel.CurrentMessageBoxViewModel = messageBoxViewModel;
            messageBoxViewModel.Controller = this;
            this.syncClient.UpdateViewModel(messageBoxViewModel);
        }

        /// <summary>
        /// Changes the existing context info object in place; nothing is assigned, so the value
        /// must have been set before.
        /// </summary>
        protected void UpdateExecutionContextInfoSessionId(string newSessionId)
        {
            this.ExecutionContextInfo.UpdateSessionId(newSessionId);
        }

        /// <summary>
        /// The sync client requests the snapshot; the result arrives later through
        /// ReturnHtmlDomSnapShot with the same guid.
        /// </summary>
        public Task RequestHtmlDomSnapshot(Guid resultGuid)
        {
            return syncClient.RequestHtmlDomSnapshotAsync(resultGuid);
        }

        /// <summary>
        /// Each part is passed on with its index, the part count and the guid, so the window model
        /// can join the parts of one snapshot.
        /// </summary>
        public void ReturnHtmlDomSnapShot(Guid resultGuid, int junkNumber, int totalNumJunks, string html)
        {
            WindowModel.ReturnHtmlDomSnapShot(resultGuid, junkNumber, totalNumJunks, html);
        }

        public void SetHasFocus(bool focus)
        {
            WindowModel.HasFocus = focus;
        }

        /// <summary>
        /// The client's URL goes to the sync client rather than straight into the window model.
        /// </summary>
        public void SetRoutingUrlFromClient(string routingUrl)
        {
            syncClient.UpdateRoutingUrlFromClient(routingUrl);
        }

        /// <summary>
        /// Any path may be resynced; HandleCommandExecutionException uses "root".
        /// </summary>
        public void RequestResync(string ramphastosPath)
        {
            this.syncClient.ResyncViewModel(ramphastosPath);
        }

        /// <summary>
        /// Tear-down order: the operation container is disposed, both model subscriptions are
        /// removed and the controller is deregistered. Then the whole root tree is unlinked,
        /// calling CallOnDetached on each view model, and the sync client is disposed last.
        /// </summary>
        public void Dispose()
        {
            this.SequentialOperationContainer.Dispose();
            windowModel.PropertyChanged -= this.WindowModelPropertyChanged;

            windowModel.ApplicationModel.PropertyChanged -= this.ApplicationModelPropertyChanged;

            windowModel.ApplicationModel.SharedObjectStorage.Controllers.Remove(this);

            this.Unlink(WindowModel.RootViewModel);

            syncClient.Dispose();
        }

        #region command-cancelling

        /// <summary>
        /// Created lazily under tokenSourceLock. Example: a token taken before
        /// CancelCommandExecutions stays cancelled; the next read creates a fresh source whose
        /// token is not cancelled.
        /// </summary>
        private CancellationTokenSource? cancellationTokenSource = null;
        private readonly object tokenSourceLock = new object();
        public CancellationToken CancellationToken
        {
            get
            {
                lock (tokenSourceLock)
                {
                    if (cancellationTokenSource == null)
                    {
                        cancellationTokenSource = new CancellationTokenSource();
                    }
                    return cancellationTokenSource.Token;
                }
            }
        }

        /// <summary>
        /// Cancels and disposes the current source and clears it; does nothing when no token was
        /// ever requested.
        /// </summary>
        public void CancelCommandExecutions()
        {
            lock (tokenSourceLock)
            {
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                    cancellationTokenSource.Dispose();
                    cancellationTokenSource = null;
                }
            }
        }
        #endregion command-cancelling

        /// <summary>
        /// Issues no token in this class and always returns false with null; subclasses can
        /// override it.
        /// </summary>
        public virtual bool TryCreateAccessToken(System.Security.Claims.ClaimsIdentity? claimsIdentity, out string? accessToken)
        {
            accessToken = null;
            return false; 
        }
    }
}
