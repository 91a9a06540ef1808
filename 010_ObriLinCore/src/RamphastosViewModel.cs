using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using ObriLin.Core.Commands;
using ObriLin.Core.Error;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Files;
using ObriLin.Core.JavaScriptDynamic;
using ObriLin.Core.Logging;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Node;
using ObriLin.Core.Notification;
using ObriLin.Core.Reflection;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using ObriLin.Core.Templating;
using Newtonsoft.Json;

namespace ObriLin.Core
{
    /// <summary>
    /// Heart of Ramphastos. This class must be implemented by a view-model.
    /// A typical view-model extends <see cref="RamphastosViewModel"/>.
    /// A view-model fetches data from other data sources like DAOs, adds them its
    /// properties and re-publishes these properties to the view.
    /// </summary>
    public abstract partial class RamphastosViewModel :
        RamphastosObject, IRamphastosType, IMessageBoxProvider
    {
        
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosViewModel>();

        
        /// <summary>
        /// Guards client serialization. It is held both by SerializeForClient and, while the flag
        /// below is set, by property change handling.
        /// </summary>
        [IgnoreDataMember] private object ClientSynchronizationLock = new object();

        [IgnoreDataMember] private bool LockForClientSynchronization;

        private IRamphastosControllerInternal controller;

        private readonly object javaScriptCaller;

        private readonly object tokenSourceLock = new object();

        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Holds the manual bindings keyed by binding path. The paths are single-segment because
        /// Bind rejects dots.
        /// </summary>
        private readonly ConcurrentDictionary<string, IManualBinding> newManualBindings =
            new ConcurrentDictionary<string, IManualBinding>();

        private RamphastosMessageBox ramphastosMessageBox;

        /// <summary>
        /// Set from outside this class; this class never reads it.
        /// </summary>
        internal bool SentToClient = false;

        /// <summary>
        /// The JavaScript executor and the node are initialized before change watching is enabled.
        /// The message box is created last and receives this instance.
        /// </summary>
        protected RamphastosViewModel()
        {
            javaScriptCaller = new JavaScriptVmFuncExecutor(this);
            NodeObject.Init(this);
            WatchPropertyChanges = true;
            ramphastosMessageBox = new RamphastosMessageBox(this);
        }

        internal IRamphastosControllerInternal Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        public string RamphastosType
        {
            get
            {
                //do a manual override here instead of using reflection
                return "RamphastosViewModel";
            }
        }

        protected object JavaScriptViewModel
        {
            get { return javaScriptCaller; }
        }

        [IgnoreDataMember]
        public string Type
        {
            get { return GetType().FullName; }
        }

        [IgnoreDataMember]
        public RamphastosMessageBox RamphastosMessageBox
        {
            get { return ramphastosMessageBox; }
        }

        /// <summary>
        /// Indicates whether changes of the model's public properties should be watched.
        /// Watching changes should be disabled when doing a lot of updates
        /// Mainly to avoid performance problems, when working with huge amounts of data.
        /// </summary>
        public bool WatchPropertyChanges { get; protected set; }

        protected internal RamphastosWindowModel WindowModel
        {
            get
            {
                if (controller != null)
                {
                    return Controller.WindowModel;
                }
                return null;
            }
        }

        /// <summary>
        /// The token source is created on first access and replaced after each CancelOperations. A
        /// token read before a cancel stays cancelled, and a token read afterwards belongs to a new
        /// source that has not been cancelled.
        /// </summary>
        protected CancellationToken RamphastosCancellationToken
        {
            get
            {
                lock (tokenSourceLock)
                {
                    //create the token source on demand
                    if (cancellationTokenSource == null)
                    {
                        cancellationTokenSource = new CancellationTokenSource();
                    }
                    return cancellationTokenSource.Token;
                }
            }
        }


        /// <summary>
        /// Cancels and drops the current token source under the same lock as the getter, so a
        /// concurrent read never receives a disposed source. When no token was ever requested, this
        /// does nothing.
        /// </summary>
        internal void CancelOperations()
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

        /// <summary>
        /// Handles change events that bubble up from children. Attribute flags are added here
        /// because the child's own property carries the attribute, which the child does not look at
        /// when it is a plain object.
        /// </summary>
        protected override void OnPropertyChangedOnChild(AdvancedPropertyChangedEventArgs args)
        {
            ActivateClientSerializationLockingIfRequired();

            //no need to handle any attributes here on a child
            //since the child view-model receives the event directly
            if (args.SubBubbler is RamphastosViewModel)
            {
                return;
            }

            PropertyInfo cachedPropertyInfo;
            bool isCollectionElement;
            // Resolves the property that changed on the child, and whether the change came from an
            // element of a collection. The result may be null, and every Handle method accepts a
            // null PropertyInfo.
            TryCreatePropertyInfo(args, out cachedPropertyInfo, out isCollectionElement);

            HandleAttribute(args, cachedPropertyInfo, isCollectionElement);

            base.OnPropertyChangedOnChild(args);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            ActivateClientSerializationLockingIfRequired();

            //no need to check for null against child here, because it will be done on each individual event listener;
            //null-checking here would lead to double handling of attributes

            var argsCast = args as AdvancedPropertyChangedEventArgs;
            // Only AdvancedPropertyChangedEventArgs carry flags. Plain PropertyChangedEventArgs
            // skip the attribute handling but are still passed on to the base class.
            if (argsCast != null)
            {
                PropertyInfo info = null;

                // A null property name, which conventionally means that all properties changed,
                // has no single property to inspect, so no attribute flags are set.
                if (args.PropertyName != null)
                {
                    info = PropertyInfoCache.GetPropertyInfo(GetType(), args.PropertyName, true);
                }

                HandleAttribute(argsCast, info, false);
            }

            base.OnPropertyChanged(args);
        }
        
        /// <summary>
        /// When a client serialization is running, taking the lock here makes a property change
        /// raised on another thread wait until SerializeForClient has released it, so the tree is
        /// not changed while it is being written out. The lock is reentrant, so changes raised on
        /// the serializing thread itself pass straight through.
        /// </summary>
        private void ActivateClientSerializationLockingIfRequired()
        {
            if (LockForClientSynchronization)
            {
                // The lock is held only for the log call; its purpose is the wait, not the work
                // inside.
                lock (ClientSynchronizationLock)
                {
                    if (Logger.IsDebugEnabled())
                    {
                        Logger.Debug("view-model event propagation was stopped due to active Serialization lock.");
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the whole view-model for the client while holding ClientSynchronizationLock.
        /// Property change handlers on other threads block in
        /// ActivateClientSerializationLockingIfRequired until this returns.
        /// </summary>
        public string SerializeForClient()
        {
            lock (ClientSynchronizationLock)
            {
                try
                {
                    // The flag is raised only while the lock is held and is always cleared in the
                    // finally block, even when the serializer throws. Otherwise every later
                    // property change would keep taking the lock.
                    LockForClientSynchronization = true;
                    return RamphastosSerializer.SerializeForClient(this);
                }
                finally
                {
                    LockForClientSynchronization = false;
                }
            }
        }

        /// <summary>
        /// Adds serialization and routing flags to the event according to the attributes on the
        /// changed property. Flags are only ever added, never removed, so running these handlers
        /// again on the same event is harmless.
        /// </summary>
        internal static void HandleAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo, bool isCollectionElement)
        {
            HandleSessionOnlyJsonPropertyAttribute(args, propertyInfo);
            // This is the only handler that is told whether the change came from a collection
            // element.
            HandleSyncOnlyAttribute(args, propertyInfo, isCollectionElement);
            HandleSyncReducedAttribute(args, propertyInfo);
            HandleJsonIgnoreAttribute(args, propertyInfo);
            HandleRoutingAttribute(args, propertyInfo);
            HandleNoSerializeAttribute(args, propertyInfo);
        }

        /// <summary>
        /// SessionOnly, NoSerialize and ForFilter are matched through HasAttributeOrAlias, so alias
        /// attributes count as well. JsonIgnore and RoutingChild are matched only by the exact
        /// attribute type.
        /// </summary>
        internal static void HandleSessionOnlyJsonPropertyAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo)
        {
            if ((propertyInfo != null)
                && propertyInfo.HasAttributeOrAlias<RamphastosSerializeSessionOnlyAttribute>())
            {
                // The HasFlag check is redundant with the OR assignment below; setting a flag that
                // is already set leaves it unchanged.
                if (!args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.SessionOnly))
                {
                    args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.SessionOnly;
                }
            }
        }

        internal static void HandleJsonIgnoreAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo)
        {
            if ((propertyInfo != null)
                && propertyInfo.HasAttribute<JsonIgnoreAttribute>())
            {
                if (!args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.JsonIgnore))
                {
                    args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.JsonIgnore;
                }
            }
        }

        internal static void HandleRoutingAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo)
        {
            if ((propertyInfo != null)
                && propertyInfo.HasAttribute<RamphastosRoutingChildAttribute>())
            {
                if (!args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.RoutingChild))
                {
                    args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.RoutingChild;
                }
            }
        }

        internal static void HandleNoSerializeAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo)
        {
            if ((propertyInfo != null)
                && propertyInfo.HasAttributeOrAlias<RamphastosNoSerializeAttribute>())
            {
                if (!args.Flags.HasFlag(AdvancedPropertyChangedEventArgs.NotificationFlags.NoSerialize))
                {
                    args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.NoSerialize;
                }
            }
        }

        /// <summary>
        /// The executor is called through dynamic, so a missing ExecuteQueue member is only
        /// detected at runtime, when the binder throws.
        /// </summary>
        internal void TriggerExecutionOfJavaScriptFunctionCache()
        {
            ((dynamic) JavaScriptViewModel).ExecuteQueue();
        }

        #region Commands

        /// <summary>
        /// Creates a non-generic reference type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation. When the client-side command is available it is used</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateCommand<T>(ref RamphastosCommand commandField,
            Action<T> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : class
        {
            // canExecute is passed on for reference-type commands; the value-type and nullable
            // variants below do not pass it to the command.
            commandField = new RamphastosRelayCommand<T>(action,canExecute);
            // Registers the new command as the value of propertyName with no previous value.
            // propertyName defaults to the calling member through CallerMemberName, so it names
            // the command property when called from its getter.
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic async reference type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation. When the client-side command is available it is used</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateCommand<T>(ref RamphastosCommand commandField,
            Func<T, Task> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : class
        {
            commandField = new RamphastosRelayCommand<T>(action,canExecute);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a generic reference-type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosParameterCommand<T> CreateCommand<T>(ref RamphastosParameterCommand<T> commandField,
            Action<T> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : class
        {
            // The typed overloads route through the base overload and cast the result back. The
            // typed field receives null if the created command is not of the requested type.
            RamphastosCommand command = commandField;
            var result =
                this.CreateCommand<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosParameterCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a generic reference-type async command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosParameterCommand<T> CreateCommand<T>(ref RamphastosParameterCommand<T> commandField,
            Func<T, Task> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : class
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateCommand<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosParameterCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic value-type command with given action. 
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation. When the client-side command is available it is used</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateValueCommand<T>(ref RamphastosCommand commandField,
            Action<T> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : struct
        {

            // canExecute is accepted for signature symmetry only; it is not passed on to the
            // command.
            commandField = new RamphastosValueCommand<T>(action);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic async value-type command with given action. 
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation. When the client-side command is available it is used</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateValueCommand<T>(ref RamphastosCommand commandField,
            Func<T, Task> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : struct
        {
            commandField = new RamphastosValueCommand<T>(action);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic nullable value-type command with given action. 
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation. When the client-side command is available it is used</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateNullableValueCommandInternal<T>(ref RamphastosCommand commandField,
            Action<T?> action, [CallerMemberName]string propertyName = null, Predicate<T?> canExecute = null) where T : struct
        {
            commandField = new RamphastosNullableValueCommand<T>(action);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic async nullable value-type command with given action. 
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation. When the client-side command is available it is used</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateNullableValueCommandInternal<T>(ref RamphastosCommand commandField,
            Func<T?, Task> action, [CallerMemberName]string propertyName = null, Predicate<T?> canExecute = null) where T : struct
        {
            commandField = new RamphastosNullableValueCommand<T>(action);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a generic value-type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosParameterCommand<T> CreateValueCommand<T>(ref RamphastosParameterCommand<T> commandField,
            Action<T> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : struct
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateValueCommand<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosParameterCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a generic async value-type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosParameterCommand<T> CreateValueCommand<T>(ref RamphastosParameterCommand<T> commandField,
            Func<T, Task> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : struct
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateValueCommand<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosParameterCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a generic value-type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosValueCommand<T> CreateValueCommand<T>(ref RamphastosValueCommand<T> commandField,
            Action<T> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : struct
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateValueCommand<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosValueCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a generic value-type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosValueCommand<T> CreateValueCommand<T>(ref RamphastosValueCommand<T> commandField,
            Func<T, Task> action, [CallerMemberName]string propertyName = null, Predicate<T> canExecute = null) where T : struct
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateValueCommand<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosValueCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a generic nullable value-type command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosNullableValueCommand<T> CreateNullableValueCommand<T>(ref RamphastosNullableValueCommand<T> commandField,
            Action<T?> action, [CallerMemberName]string propertyName = null, Predicate<T?> canExecute = null) where T : struct
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateNullableValueCommandInternal<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosNullableValueCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a generic nullable value-type async command with given action.
        /// </summary>
        /// <typeparam name="T">Type of command argument</typeparam>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <param name="canExecute">Callback method that implements an indicator whether the command can be executed or not.
        /// Note that the it is overwritten by the javascript implementation.
        /// When the client-side command is available it is used.</param>
        /// <returns>Command</returns>
        protected RamphastosNullableValueCommand<T> CreateNullableValueCommand<T>(ref RamphastosNullableValueCommand<T> commandField,
            Func<T?, Task> action, [CallerMemberName]string propertyName = null, Predicate<T?> canExecute = null) where T : struct
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateNullableValueCommandInternal<T>(ref command, action, propertyName, canExecute);
            commandField = result as RamphastosNullableValueCommand<T>;
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic void command with given action.
        /// </summary>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateCommand(ref RamphastosCommand commandField,
            Action action, [CallerMemberName]string propertyName = null)
        {
            commandField = new RamphastosVoidCommand(action);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic async void command with given action.
        /// </summary>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <returns>Command</returns>
        protected RamphastosCommand CreateCommand(ref RamphastosCommand commandField,
            Func<Task> action, [CallerMemberName]string propertyName = null)
        {
            commandField = new RamphastosVoidCommand(action);
            UpdatePropertyRegistration(null, commandField, propertyName);
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic void command with given action.
        /// </summary>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <returns>Command</returns>
        protected RamphastosVoidCommand CreateCommand(ref RamphastosVoidCommand commandField,
            Action action, [CallerMemberName]string propertyName = null)
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateCommand(ref command, action, propertyName);
            commandField = result as RamphastosVoidCommand;
            return commandField;
        }

        /// <summary>
        /// Creates a non-generic async void command with given action.
        /// </summary>
        /// <param name="commandField">Command to initialize</param>
        /// <param name="action">Async action to be executed, when command is fired</param>
        /// <param name="propertyName">Property name of command variable (can be left null)</param>
        /// <returns>Command</returns>
        protected RamphastosVoidCommand CreateCommand(ref RamphastosVoidCommand commandField,
            Func<Task> action, [CallerMemberName]string propertyName = null)
        {
            RamphastosCommand command = commandField;
            var result =
                this.CreateCommand(ref command, action, propertyName);
            commandField = result as RamphastosVoidCommand;
            return commandField;
        }

        #endregion

        /// <summary>
        /// Retrieves the view for this view-model.
        /// </summary>
        /// <remarks>Note that the view type is not ensured on the type level.
        /// In your application you must ensure that a view exists for each view-model type first (e.g. on startup)</remarks>
        private IRamphastosView viewField;

        [JsonProperty] [RamphastosSerializeClientOnly]
        public IRamphastosView View
        {
            get
            {
                // The view is resolved lazily on first read. Because GetView never returns null,
                // later reads use the cached value even when it is an error template.
                if (viewField == null)
                {
                    View = GetView();
                }
                return viewField;
            }
            protected set { viewField = value; }
        }

        /// <summary>
        /// Resolves the view through the controller's data template manager. A detached view-model
        /// borrows the controller of the root node and caches it on itself.
        /// </summary>
        private IRamphastosView GetView()
        {
            IRamphastosView view;
            if (Controller == null)
            {
                // ReSharper disable once SuspiciousTypeConversion.Global
                var rootNodeVm = Root as RamphastosViewModel;
                if (rootNodeVm == null)
                {
                    // ReSharper disable once RedundantToStringCallForValueType
                    var error = "root node was not of type RamphastosViewModel for view-model type: " + GetType().ToString();
                    Logger.Error(error);
                    throw new InvalidRootNodeException(error);
                }

                // After this assignment IsAttached returns true for this view-model, even though
                // it was never attached directly.
                Controller = rootNodeVm.Controller;
                
                if (Controller == null)
                {
                    Logger.Error(
                        "Controller instance was null on root view-model. This most probably means that your tree of ramphastos objects is interrupted. Make sure that all entities in the hierarchy derive from 'RamphastosViewModel' or at least from 'RamphastosObject'.");
                    throw new ControllerNotInitializedException(
                        "Controller instance was null on root view-model. This most probably means that your tree of ramphastos objects is interrupted. Make sure that all entities in the hierarchy derive from 'RamphastosViewModel' or at least from 'RamphastosObject'.");
                }
            }
            try
            {
                // ReSharper disable once PossibleNullReferenceException
                view = Controller.WindowModel.GetApplicationModule().DataTemplateManager.GetView(GetType());
            }
            catch (KeyNotFoundException e)
            {
                // ReSharper disable  once RedundantToStringCallForValueType
                var errorMsg = "ViewModel type '" + GetType().ToString() + "' has no entry in the windowModel's DataTemplate! Please make sure you add a View for each ViewModel.";
                Logger.Error(errorMsg, e);
                view = new ManualTemplate { Template = ErrorTemplateGenerator.GenericTemplate(errorMsg) };
            }
            catch (Exception e)
            {
                // ReSharper disable  once RedundantToStringCallForValueType
                var errorMsg = "Error while retrieving view for view-model with type: " + GetType().ToString();
                Logger.Error(errorMsg, e);
                view = new ManualTemplate { Template = ErrorTemplateGenerator.GenericTemplate(errorMsg) };
            }
            return view;
        }

        /// <summary>
        /// Throws a NullReferenceException when read while the view-model is not attached to a
        /// window.
        /// </summary>
        [IgnoreDataMember] protected bool DoingSessionSerialization
        {
            get { return WindowModel.ApplicationModel.DoingSessionSerialization; }
        }

        /// <summary>
        /// Unlike WindowModel, this fails loudly when the controller is not yet set.
        /// </summary>
        [IgnoreDataMember] protected bool IsLocal
        {
            get
            {
                if (Controller == null)
                {
                    throw new Exception("The ramphastos controller has not been initialized yet!");
                }
                return Controller.IsLocal;
            }
        }

        /// <summary>
        /// Moves a manual binding from the old value to the new one, keyed by the property name.
        /// The old value is unbound before it is overwritten, and the new value is bound only when
        /// it is not null.
        /// </summary>
        protected void SetBindValue<T>(ref T property, T newValue,
            [CallerMemberName] string propertyName = null)
        {
            // Casting to object lets this null check also work for unconstrained T. For a value
            // type the boxed value is never null, so value types are always unbound and bound
            // again.
            if (property as object != null)
            {
                Unbind(propertyName);
            }

            property = newValue;

            if (property as object != null)
            {
                Bind(propertyName, property);
            }
        }

        /// <summary>
        /// Registers obj under bindingPath and forwards its change events as child events of this
        /// view-model. The path becomes a single segment of the property path, which is why dots
        /// are rejected.
        /// </summary>
        protected IManualBinding Bind<T>(string bindingPath, T obj)
        {
            if (bindingPath.Contains('.'))
            {
                throw new ArgumentException("The binding path must not contain a '.' character!");
            }

            var manualBinding = new ManualBinding<T>(bindingPath);
            manualBinding.PropertyChanged += PropagateBindingPropertyChangeEvent;
            manualBinding.ChildPropertyChanged += PropagateBindingChildPropertyChangeEvent;

            // A second Bind on the same path replaces the dictionary entry without disposing the
            // earlier binding, and that earlier binding keeps its event handlers attached to this
            // view-model.
            newManualBindings[bindingPath] = manualBinding;
            // The value is assigned only after the handlers are attached and the binding is
            // registered, so changes raised by this assignment are already forwarded.
            manualBinding.BindingValue = obj;

            return manualBinding;
        }

        /// <summary>
        /// Removes and disposes the binding for the path. When no binding exists for that path,
        /// only a warning is logged and nothing is thrown.
        /// </summary>
        protected void Unbind(string bindingPath)
        {
            IManualBinding vm;
            if (newManualBindings.TryRemove(bindingPath, out vm))
            {
                vm.Dispose();
            }
            else
            {
                Logger.Warn("Could not remove binding with bindingPath: " + bindingPath);
            }
        }

        /// <summary>
        /// Looks up the binding by value and disposes it, but the entry stays in the dictionary;
        /// only Unbind(string) removes entries.
        /// </summary>
        protected void Unbind<T>(T obj)
        {
            var vm = GetManualBindingObject(obj);
            if (vm != null)
            {
                vm.Dispose();
            }
            else
            {
                Logger.Warn(string.Format("Could not find manual binding for given object of type {0}", obj.GetType()));
            }
        }

        /// <summary>
        /// Searches linearly for the first binding of exactly type ManualBinding&lt;T&gt; whose
        /// value equals obj. A binding created with a different T is not found, and the Value of
        /// the default pair is null.
        /// </summary>
        private IManualBinding GetManualBindingObject<T>(T obj)
        {
            return newManualBindings.FirstOrDefault(x =>
            {
                var binding = x.Value as ManualBinding<T>;
                // This calls Equals on the stored value, so a binding whose value is null throws
                // here.
                return (binding != null && binding.BindingValue.Equals(obj));
            }).Value;
        }

        /// <summary>
        /// Manual bindings are expected to raise only AdvancedPropertyChangedEventArgs. Any other
        /// argument type is treated as fatal because it cannot carry flags or a path.
        /// </summary>
        private void PropagateBindingPropertyChangeEvent(object sender, PropertyChangedEventArgs e)
        {
            var args = e as AdvancedPropertyChangedEventArgs;
            if (args == null)
            {
                throw new ApplicationException("Fatal error: Manual binding fired event with wrong argument type. Expected was AdvancedPropertyChangedEventArgs.");
            }
            PropagateBindingChildPropertyChangeEvent(args);
        }

        private void PropagateBindingChildPropertyChangeEvent(AdvancedPropertyChangedEventArgs args)
        {
            // The event is re-stamped as bubbling through this view-model before it enters the
            // normal child handling path, so a binding behaves like a child property.
            args.Bubbler = this;
            OnPropertyChangedOnChild(args);
        }

        internal IManualBinding GetBindingObject(string bindingPath)
        {
            if (newManualBindings.ContainsKey(bindingPath))
            {
                return newManualBindings[bindingPath];
            }
            return null;
        }

        /// <summary>
        /// Replays the initialization arguments of every manual binding as child change events, so
        /// that the client receives their current values.
        /// </summary>
        internal void TriggerInitializationOnJavaScriptSide()
        {
            foreach (IManualBinding newManualBinding in newManualBindings.Values)
            {
                //we check for the internal interface IManualBindingInternal here, to avoid
                //that anyone accidentally implements IManualBinding and causes weird behaviour
                //ReSharper disable once SuspiciousTypeConversion.Global
                var manualBindingInternal = newManualBinding as IManualBindingInternal;
                // Only framework bindings implement IManualBindingInternal. An external
                // IManualBinding implementation makes the whole replay throw at this point.
                if (manualBindingInternal == null)
                {
                    throw new Exception("Could not cast binding to IManualBinding");
                }
                PropagateBindingChildPropertyChangeEvent(manualBindingInternal.CreateInitializationArguments());
            }
        }

        /// <summary>
        /// Disposes every binding and then clears the dictionary. A Bind that runs between the loop
        /// and Clear would be removed without being disposed.
        /// </summary>
        public void DisposeNewManualBindings()
        {
            foreach (IManualBinding manualBinding in newManualBindings.Values)
            {
                manualBinding.Dispose();
            }
            newManualBindings.Clear();
        }

        /// <summary>
        /// Invokes the named file-loader method through reflection, with the list of results as its
        /// single argument. Only methods returning Task or void are invoked; any other return type
        /// is silently ignored.
        /// </summary>
        internal async Task CallLoadFileFunctionAsync(string fileLoaderFunction, IList<FileLoadResult> fileLoadResults)
        {
            var methodInfo = MethodInfoCache.GetMethodInfo(GetType(), fileLoaderFunction, true);
            if (methodInfo == null)
            {
                // ReSharper disable once RedundantToStringCallForValueType
                throw new Exception("Method with name '" + fileLoaderFunction
                                    + "' could not be found on the view-model '" + RamphastosPath
                                    + "'");
            }

            try
            {
                if (methodInfo.ReturnType == typeof(Task))
                {
                    // A Task method that returns null is reported as an error, not treated as
                    // completed.
                    var result = (Task) methodInfo.Invoke(this, new object[] {fileLoadResults});
                    if (result == null)
                    {
                        throw new Exception($"Method '{fileLoaderFunction}' could not be casted to Task "
                                            + $"on view-model '{RamphastosPath}'.");
                    }
                    // ConfigureAwait(false) means any code after this point may run on a
                    // thread-pool thread.
                    await result.ConfigureAwait(false);
                }
                else if (methodInfo.ReturnType == typeof(void))
                {
                    methodInfo.Invoke(this, new object[] {fileLoadResults});
                }
            }
            catch (Exception e)
            {
                throw new Exception($"Could not invoke method '{fileLoaderFunction}'. "
                                    + $"Ensure that the signature is 'void (IList<FileLoadResult> fileLoadResults)' or "
                                    + $"'async Task (IList<FileLoadResult> fileLoadResults)' "
                                    + $"on view-model '{RamphastosPath}'.", e);
            }
        }

        /// <summary>
        /// Invokes the named parameterless provider method and returns its FileLoadResult. Both
        /// Task&lt;FileLoadResult&gt; and FileLoadResult return types are supported, and a null
        /// result is an error in both cases.
        /// </summary>
        internal async Task<FileLoadResult> CallFileProviderFunctionAsync(string fileProviderFunction)
        {
            var methodInfo = MethodInfoCache.GetMethodInfo(GetType(), fileProviderFunction, true);
            if (methodInfo == null)
            {
                throw new Exception($"Method with name '{fileProviderFunction}' could not be found "
                                    + $"on the view-model '{RamphastosPath}'");
            }

            try
            {
                if (methodInfo.ReturnType == typeof(Task<FileLoadResult>))
                {
                    var result = (Task<FileLoadResult>)methodInfo.Invoke(this, new object[] { });
                    if (result == null)
                    {
                        throw new Exception($"Could not cast return type of method '{fileProviderFunction}' on the view-model '{RamphastosPath}'");
                    }
                    var resultFinal = await result;
                    return resultFinal;
                }
                else if (methodInfo.ReturnType == typeof(FileLoadResult))
                {
                    var result = methodInfo.Invoke(this, new object[] { });
                    if (result == null)
                    {
                        throw new Exception($"Return value was null for method '{fileProviderFunction}' on the view-model '{RamphastosPath}'");
                    }
                    return (FileLoadResult)result;
                }
                // Any other return type ends up here, and the catch below wraps this exception as
                // well.
                throw new InvalidOperationException("Could not execute file provider method '" + fileProviderFunction + "'.");
            }
            catch (Exception e)
            {
                throw new Exception($"Could not invoke method '{fileProviderFunction}'. "
                                    + $"Ensure that the signature is 'FileLoadResult ()' or "
                                    + $"'async Task<FileLoadResult> ()'.", e);
            }
        }

        #region Sync

        /// <summary>
        /// Requires an attached controller; on a detached view-model, Controller is null and this
        /// call throws.
        /// </summary>
        protected void Sync()
        {
            Controller.SyncViewModel(this);
        }

        #endregion

        #region Routing

        /// <summary>
        /// Override this if the view model implements <see cref="RamphastosRoutingChildAttribute"/>.
        /// This method must return an instance of the view-model that it is routed to
        /// based on the RouteArguments given.
        /// </summary>
        /// <param name="baseRoute">Route of the parent element</param>
        /// <param name="routeArguments">Route of the children element</param>
        /// <returns>Resolved route child</returns>
        public virtual RamphastosViewModel ResolveRoutingChild(
            string baseRoute, params string[] routeArguments)
        {
            return null;
        }

        public virtual void OnRoute(string route, out bool handled, out string newRoute)
        {
            handled = false;
            newRoute = route;
        }

        #endregion

        /// <summary>
        /// Exceptions from the overridable hook are logged and swallowed, so a faulty override
        /// cannot break attaching.
        /// </summary>
        internal void CallOnAttached()
        {
            try
            {
                OnAttached();
            }
            catch (Exception e)
            {
                Logger.Error("Exception while executing OnAttached", e);
            }
        }

        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// True once a controller is set, either directly or when GetView borrows the controller of
        /// the root node.
        /// </summary>
        public bool IsAttached()
        {
            return (controller != null);
        }

        /// <summary>
        /// Same policy as CallOnAttached: failures in OnDetached are only logged.
        /// </summary>
        internal void CallOnDetached()
        {
            try
            {
                OnDetached();
            }
            catch (Exception e)
            {
                Logger.Error("Exception while executing OnDetached", e);
            }
        }

        protected virtual void OnDetached()
        {
        }

        /// <summary>
        /// The fatal-error root view-model is always accepted. Otherwise the view-model must belong
        /// to a window, and a root node must be that window's root view-model. The only exception
        /// is the message box root, matched by its path.
        /// </summary>
        public bool ValidForViewModelUpdate()
        {
            if (this is FatalErrorRootViewModel)
            {
                return true;
            }
            if (WindowModel == null
                || (IsRootNode && WindowModel.RootViewModel != this))
            {
                if (RamphastosPath == "MessageBoxRoot")
                {
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Computed once per instance and cached without locking. Concurrent first reads may each
        /// build the list, but they produce the same names.
        /// </summary>
        private List<string> ramphastosForFilterProperties;

        /// <summary>
        /// Collects all properties and fields of this view-model type that are marked with RamphastosForFilterAttribute.
        /// Those properties are sent to the UI in order to generate the html options for filtering a column in RamphastosTables.
        /// </summary>
        /// <remarks>
        /// We cache the list of properties per-vm because:
        ///  * reflection is slow and we must extract all attributes
        ///  * we must evaluate attribute-aliases which increases computation cost even more
        ///
        /// Note that the list itself is generated client-side in JS since it is
        /// very fast and reduces data via IPC.
        /// </remarks>
        public IList<string> RamphastosForFilterProperties
        {
            get
            {
                if (ramphastosForFilterProperties == null)
                {
                    var propNamesList = new List<string>();

                    // Property names come first, then field names. Duplicates are not removed.
                    foreach (var pi
                        in PropertyInfoCache.GetPropertyInfos(GetType()))
                    {
                        if (pi.HasAttributeOrAlias<RamphastosForFilterAttribute>())
                        {
                            propNamesList.Add(pi.Name);
                        }
                    }

                    foreach (var fi
                        in FieldInfoCache.GetFieldInfos(GetType()))
                    {
                        if (fi.HasAttributeOrAlias<RamphastosForFilterAttribute>())
                        {
                            propNamesList.Add(fi.Name);
                        }
                    }

                    ramphastosForFilterProperties = propNamesList;
                }

                return ramphastosForFilterProperties;
            }
        }

        /// <summary>
        /// Without a window-model the action runs synchronously on the calling thread, which may
        /// not be the UI thread.
        /// </summary>
        public void TryRunOnUiThread(Action action)
        {
            if (WindowModel != null)
            {
                WindowModel.ApplicationModel.TryRunOnUiThread(action);
            }
            else
            {
                Logger.Warn(
                    "TryRunOnUiThread() was called but the application-model was null. As we don't know the UI thread the action will be triggered on current tread.");
                action();
            }
        }

        /// <summary>
        /// Runs func on the UI thread through the application-model when a window is known.
        /// Otherwise it is started on the current scheduler and a warning is logged, because the UI
        /// thread cannot be identified.
        /// </summary>
        public Task TryRunOnUiThreadAsync(Func<Task> func, CancellationToken cancellationToken)
        {
            if (WindowModel != null)
            {
                return WindowModel.ApplicationModel.TryRunOnUiThreadAsync(func, cancellationToken);
            }

            Logger.Warn(
                "TryRunOnUiThread() was called but the application-model was null. "
                + "As we don't know the UI thread the action will be triggered on current tread.");

            // ReSharper disable once MethodSupportsCancellation
            return Task.Factory.StartNew(func, cancellationToken,
                TaskCreationOptions.None, TaskScheduler.Current).Unwrap();
        }



        /// <summary>
        /// Uses the view-model's own cancellation token, so CancelOperations cancels work queued
        /// through this overload.
        /// </summary>
        public Task TryRunOnUiThreadAsync(Func<Task> func)
        {
            return TryRunOnUiThreadAsync(func, RamphastosCancellationToken);
        }

        /// <summary>
        /// Same rules as the non-generic overload. On the fallback path the outer task from
        /// StartNew is unwrapped through Result, so the returned Task&lt;T&gt; is the one that func
        /// produced.
        /// </summary>
        public Task<T> TryRunOnUiThreadAsync<T>(Func<Task<T>> func, CancellationToken cancellationToken)
        {
            if (WindowModel != null)
            {
                return WindowModel.ApplicationModel.TryRunOnUiThreadAsync(func, cancellationToken);
            }

            Logger.Warn(
                "TryRunOnUiThread() was called but the application-model was null. "
                + "As we don't know the UI thread the action will be triggered on current tread.");

            // ReSharper disable once MethodSupportsCancellation
            return Task.Factory.StartNew(func, cancellationToken,
                TaskCreationOptions.None, TaskScheduler.Current).Result;
        }

        public Task<T> TryRunOnUiThreadAsync<T>(Func<Task<T>> func)
        {
            return TryRunOnUiThreadAsync(func, RamphastosCancellationToken);
        }

        /// <summary>
        /// Recomputed on every read from the public property cache; nothing is stored on the
        /// instance.
        /// </summary>
        [JsonProperty]
        [RamphastosSerializeClientOnly]
        public IList<string> RamphastosWatchProperties
        {
            get { return RamphastosPublicPropertyCache.GetPropertyWithAttribute<
                RamphastosWatchOnClientAttribute>(this); }
        }
    }
}
