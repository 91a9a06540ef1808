/*
 * Holds one application's session state: its culture, cross-domain policy, popup authority
 * rewriting, shared-object storage, a default window model plus additional window models keyed by
 * id, and the id of the last focused one. Transition and authentication requests go through
 * private events. Raising one with no handler attached queues a closure, and subscribing through
 * the public event's add accessor replays the queue. UI work is sent through the global dispatcher
 * or a per-instance one from InitializeThreading, chosen by comparing thread ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObriLin.Core.Configuration;
using ObriLin.Core.Files;
using ObriLin.Core.Localization;
using ObriLin.Core.Logging;
using ObriLin.Core.Notification;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using ObriLin.Core.SharedObject;
using ObriLin.Core.Threading;

namespace ObriLin.Core;

public class RamphastosApplicationModel : AdvancedNotifyingObject, ISessionSerializerInfo
{
    /// <summary>
    /// OnApplicationModelTransitionRequested invokes handlers of this type without awaiting the
    /// task they return.
    /// </summary>
    public delegate Task ApplicationModelTransitionRequestHandler(RamphastosApplicationModel applicationModel,
        RamphastosWindowModel windowModel);

    /// <summary>
    /// The synchronous raise passes applicationModelCreator through unchanged;
    /// OnAuthenticationRequestedAsync instead hands over a wrapper that blocks until an
    /// asynchronous creator has produced the model.
    /// </summary>
    public delegate Task AuthenticationRequestHandler(ClaimsIdentity claimsIdentity, object reason = null,
        Func<CancellationToken, RamphastosApplicationModel> applicationModelCreator = null,
        object[] constructorParameters = null, bool forceRecreate = false);

    /// <summary>
    /// Reserved id of the default window model. GetWindowModel and HasWindowModel answer it from
    /// DefaultWindowModel rather than the dictionary, and AddWindowModel throws for a non-default
    /// model already carrying it.
    /// </summary>
    public const string DefaultWindowModelId = "default";

    /// <summary>
    /// Deferred transition raises, enqueued only while no handler is attached and replayed by
    /// ExecuteCachedApplicationModelTransitionEvents when one subscribes.
    /// </summary>
    private readonly ConcurrentQueue<Action> cachedApplicationModelTransitionEvents =
        new ConcurrentQueue<Action>();
    /// <summary>
    /// Deferred authentication raises from both the sync and async paths. The async ones are async
    /// lambdas stored as Action, so a drain starts them and returns without waiting for them to
    /// finish.
    /// </summary>
    private ConcurrentQueue<Action> cachedAuthenticationRequestedEvents = new ConcurrentQueue<Action>();

    // is not thread safe! Legacy Session Mode
    private RamphastosDispatcher currentDispatcher;

    /// <summary>
    /// Guards the one-time Initialize call in AddCrossDomainWhitelistFromAppConfig; lock and flag
    /// are per instance, so they only stop a repeat run on the same object.
    /// </summary>
    private readonly object initializeLock = new object();

    /// <summary>
    /// Additional windows keyed by window id. The default window model lives in defaultWindowModel
    /// instead, and WindowModels, Exit and disposal combine the two.
    /// </summary>
    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    private Dictionary<string, RamphastosWindowModel> additionalWindowModels =
        new Dictionary<string, RamphastosWindowModel>();

    private RamphastosWindowModel defaultWindowModel;
    /// <summary>
    /// Both counters are changed only by the event accessors; the raise methods log an error
    /// whenever a count is not exactly one but still go on.
    /// </summary>
    private int numApplicationModelTransitionRequestedListeners;
    private int numAuthenticationRequestedPrivateListeners;
    /// <summary>
    /// Resources added by LoadJsonLiterals, which skips ones already present. ClearJsonLiterals
    /// assigns a new list instead of clearing, so a reference taken earlier keeps the old entries.
    /// </summary>
    internal IList<RamphastosResource> JsonLiteralResources = new List<RamphastosResource>();
    private CultureInfo culture;
    private bool isInitialized;

    /// <summary>
    /// Only the id is stored; LastFocusedWindowModel resolves it on every read, so a removed window
    /// simply stops resolving.
    /// </summary>
    [JsonProperty] [RamphastosSerializeSessionOnly]
    private string lastFocusedWindowModelId;

    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosApplicationModel>();

    // is not thread safe! Legacy Session Mode
    private int creationThreadId;

    private IRamphastosWindowProvider windowProvider;

    /// <summary>
    /// Order matters: the whitelist set must exist before AddCrossDomainWhitelistFromAppConfig
    /// fills it. That call already runs the virtual Initialize, so overrides run before derived
    /// constructor bodies and before SharedObjectStorage is assigned below.
    /// </summary>
    public RamphastosApplicationModel()
    {
        ManipulatablePopupAuthorities = new HashSet<string>();
        ApplicationUrl = new Uri("http://www.belvano.belvano/");
        CrossDomainRequestStrategy = CrossDomainRequestStrategy.Forbidden;
        // Goes through the setter, which raises the change notification for Locale.
        Culture = CultureInfo.CurrentUICulture;
        CrossDomainRequestWhitelist = new HashSet<string>();
        AddCrossDomainWhitelistFromAppConfig();
        SharedObjectStorage = new RamphastosSharedObjectStorage();
    }

    /// <summary>
    /// The global UI-thread dispatcher takes precedence. The per-instance one from
    /// InitializeThreading is used only when no global one exists, and null makes the
    /// TryRunOnUiThread methods run inline.
    /// </summary>
    internal IRamphastosDispatcher Dispatcher => RamphastosDispatcher.GlobalUiThreadDispatcher ?? currentDispatcher;
    /// <summary>
    /// Thread id the TryRunOnUiThread methods compare against: the global UI thread id if known,
    /// else the thread that last called InitializeThreading, or zero if that never ran.
    /// </summary>
    private int PotentialUiThreadId => RamphastosDispatcher.UiThreadId ?? creationThreadId;

    public static string RamphastosType => "BelvanoApplicationModel";

    private event ApplicationModelTransitionRequestHandler ApplicationModelTransitionRequestedPrivate;

    /// <summary>
    /// Subscribing also drains the queue at once, so requests raised before any handler existed
    /// reach the new one in their original order.
    /// </summary>
    public event ApplicationModelTransitionRequestHandler ApplicationModelTransitionRequested
    {
        add
        {
            ApplicationModelTransitionRequestedPrivate += value;
            numApplicationModelTransitionRequestedListeners++;
            ExecuteCachedApplicationModelTransitionEvents();
        }
        remove
        {
            ApplicationModelTransitionRequestedPrivate -= value;
            numApplicationModelTransitionRequestedListeners--;
        }
    }

    /// <summary>
    /// Copies this model's WindowProvider onto the target before any handler sees it. When no
    /// handler is attached, the whole call is queued, including the copy and the listener check,
    /// and repeated on replay.
    /// </summary>
    protected internal void OnApplicationModelTransitionRequested(RamphastosApplicationModel applicationModel,
        RamphastosWindowModel windowModel)
    {
        if (Logger.IsDebugEnabled())
            Logger.Debug(
                $"application-model transition request event fired with target being of type '{applicationModel.GetType()}'");

        applicationModel.WindowProvider = WindowProvider;

        // One handler is expected; zero or several only produce an error log, and several are all
        // invoked.
        if (numApplicationModelTransitionRequestedListeners != 1)
            Logger.Error(String.Format(
                "Number of event listeners was {0} while executing OnApplicationModelTransitionRequested",
                numApplicationModelTransitionRequestedListeners));

        if (ApplicationModelTransitionRequestedPrivate != null)
            ApplicationModelTransitionRequestedPrivate.Invoke(applicationModel, windowModel);
        else
            cachedApplicationModelTransitionEvents.Enqueue(() =>
        {
            OnApplicationModelTransitionRequested(applicationModel, windowModel);
        });
    }

    /// <summary>
    /// Replays the requests queued when the drain began; a replayed action that finds no listener
    /// queues itself again for the next drain.
    /// </summary>
    public void ExecuteCachedApplicationModelTransitionEvents()
    {
        // Capturing the count bounds the loop; re-reading Count would let requeued actions keep it
        // above zero forever. Example: three queued requests and no handler give exactly three
        // invocations and leave three requests queued.
        var count = cachedApplicationModelTransitionEvents.Count;
        while (count-- > 0 && cachedApplicationModelTransitionEvents.TryDequeue(out Action action)) action();
    }

    #region Authentication methods

    private event AuthenticationRequestHandler AuthenticationRequestedPrivate;

    public event AuthenticationRequestHandler AuthenticationRequested
    {
        add
        {
            AuthenticationRequestedPrivate += value;
            numAuthenticationRequestedPrivateListeners++;
            ExecuteCachedAuthenticationRegisteredEvents();
        }
        remove
        {
            AuthenticationRequestedPrivate -= value;
            numAuthenticationRequestedPrivateListeners--;
        }
    }

    /// <summary>
    /// Queued replays re-enter this method with the same arguments; the handler's returned task is
    /// not awaited.
    /// </summary>
    protected internal void OnAuthenticationRequested(ClaimsIdentity claimsIdentity, object reason = null,
        Func<CancellationToken, RamphastosApplicationModel> applicationModelCreator = null,
        object[] constructorParameters = null, bool forceSessionRecreate = false)
    {
        if (numAuthenticationRequestedPrivateListeners != 1)
            Logger.Error(String.Format(
                "Number of event listeners was {0} while executing OnAuthenticationRequested",
                numAuthenticationRequestedPrivateListeners));

        if (AuthenticationRequestedPrivate != null)
            AuthenticationRequestedPrivate.Invoke(claimsIdentity, reason, applicationModelCreator,
                constructorParameters, forceSessionRecreate);
        else
            cachedAuthenticationRequestedEvents.Enqueue(() =>
            {
                OnAuthenticationRequested(claimsIdentity, reason, applicationModelCreator,
                    constructorParameters, forceSessionRecreate);
            });
    }

    /// <summary>
    /// continueOnCapturedContext only affects the await on the handler's task here; a replay from
    /// the queue calls back in with its default of true.
    /// </summary>
    protected internal async Task OnAuthenticationRequestedAsync(ClaimsIdentity claimsIdentity,
        object reason = null,
        Func<CancellationToken, Task<RamphastosApplicationModel>> applicationModelCreator = null,
        object[] constructorParameters = null,
        bool forceSessionRecreate = false, bool continueOnCapturedContext = true)
    {
        if (numAuthenticationRequestedPrivateListeners != 1)
            Logger.Error(String.Format(
                "Number of event listeners was {0} while executing OnAuthenticationRequested",
                numAuthenticationRequestedPrivateListeners));

        if (AuthenticationRequestedPrivate != null)
            await AuthenticationRequestedPrivate.Invoke(claimsIdentity, reason, ct =>
            {
                // The handler receives a synchronous creator. It runs the async creator on the
                // dispatcher when there is one, otherwise on the thread pool, and blocks on Result
                // until the model exists.
                return Dispatcher != null
                    ? Dispatcher.InvokeAsync(async () => await applicationModelCreator(ct)).Result
                    : Task.Run(() => applicationModelCreator(ct)).Result;
            }, constructorParameters, forceSessionRecreate).ConfigureAwait(continueOnCapturedContext);
        else
            cachedAuthenticationRequestedEvents.Enqueue(async () =>
            {
                await OnAuthenticationRequestedAsync(claimsIdentity, reason, applicationModelCreator,
                    constructorParameters, forceSessionRecreate);
            });
    }

    /// <summary>
    /// Same bounded drain as ExecuteCachedApplicationModelTransitionEvents; async replays are only
    /// started, so they may still be running when this returns.
    /// </summary>
    public void ExecuteCachedAuthenticationRegisteredEvents()
    {
        var count = cachedAuthenticationRequestedEvents.Count;
        while (count-- > 0 && cachedAuthenticationRequestedEvents.TryDequeue(out Action action)) action();
    }

    [JsonIgnore] public ClaimsIdentity Identity { get; internal set; }

    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    public string CurrentToken { get; internal set; }

    #endregion

    #region Localization methods

    /// <summary>
    /// The setter ignores equal values and notifies Locale, not Culture. A null culture is accepted
    /// and makes Locale fall back to the invariant culture.
    /// </summary>
    [JsonIgnore]
    public CultureInfo Culture
    {
        get => culture;
        set
        {
            if (Equals(culture, value)) return;
            culture = value;
            OnPropertyChanged(nameof(Locale));
        }
    }

    [JsonProperty]
    [RamphastosSerializeClientOnly]
    public string Locale
    {
        get
        {
            if (Culture != null) return Culture.Name;

            Logger.Debug("Culture was null. We take invariant culture.");
            return CultureInfo.InvariantCulture.ToString();
        }
    }

    // Use this for legacy mode. Please do not use Culture class for legacy purposes.
    // This is solely for form-based operations CrossDomain etc.
    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    private string SessionLocale
    {
        get => Locale;
        // Restoring a session: names that CultureInfo rejects fall back to CustomCultureInfo, so
        // an unknown locale name still yields a culture instead of throwing.
        set
        {
            try
            {
                Culture = new CultureInfo(value);
            }
            catch (CultureNotFoundException)
            {
                Culture = new CustomCultureInfo(value);
            }
        }
    }

    /// <summary>
    ///     This methods is called when the UI of the application is loaded.
    ///     With it the user-agent suggests which culture/language is preferable in arriving order.
    ///     The user-agent sends the cultures preferably sorted by its weight (.e.g quality).
    ///     The first of these suggestions will typically end up as the Culture/CultureInfo property of this class.
    ///     But you can implement a custom logic in the overridden function where you are free to choose any
    ///     culture/CultureInfo to become valid as the CultureInfo property instance.
    /// </summary>
    /// <param name="cultureInfosGetter"></param>
    public virtual void OnCultureSuggested(Func<IList<CultureInfo>> cultureInfosGetter)
    {
    }

    #endregion

    #region CORS methods

    /// <summary>
    /// Set to Forbidden by the constructor and changeable only by subclasses; IsUrlAllowed reads
    /// it.
    /// </summary>
    [JsonProperty]
    public CrossDomainRequestStrategy CrossDomainRequestStrategy { get; protected set; }

    public HashSet<string> CrossDomainRequestWhitelist { get; }

    /// <summary>
    /// Allowed accepts any URL. Whitelist compares only the request's authority (scheme, host and
    /// any non-default port, with path and query dropped), so entries must be in that form with no
    /// trailing slash. Every other strategy refuses, and a relative or malformed URL makes the Uri
    /// constructor throw.
    /// </summary>
    public bool IsUrlAllowed(string requestUrl)
    {
        if (CrossDomainRequestStrategy == CrossDomainRequestStrategy.Allowed) return true;

        if (CrossDomainRequestStrategy == CrossDomainRequestStrategy.Whitelist)
        {
            string authority = new Uri(requestUrl).GetLeftPart(UriPartial.Authority);
            return CrossDomainRequestWhitelist.Contains(authority);
        }

        return false;
    }

    /// <summary>
    /// Runs Initialize once under the lock, then merges the configured whitelist into the set,
    /// skipping entries already present; a null configured list adds nothing.
    /// </summary>
    private void AddCrossDomainWhitelistFromAppConfig()
    {
        lock (initializeLock)
        {
            if (isInitialized) return;
            Initialize();
            isInitialized = true;
        }

        if (RamphastosConfig.CrossDomainWhitelist == null) return;
        foreach (string uri in RamphastosConfig.CrossDomainWhitelist)
            if (!CrossDomainRequestWhitelist.Contains(uri))
                CrossDomainRequestWhitelist.Add(uri);
    }

    #endregion

    #region popup authority manipulation methods

    public HashSet<string> ManipulatablePopupAuthorities { get; }

    /// <summary>
    /// When the request's authority is listed, ApplicationUrl replaces it. The authority and the
    /// character after it (normally the path's leading slash) are cut off, and the rest is appended
    /// to ApplicationUrl's string form. A URL that is just the authority, or the authority plus one
    /// character, maps to ApplicationUrl itself.
    /// </summary>
    public bool TryManipulateAuthority(string requestUrl, out string manipulatedRequestUrl)
    {
        string authority = new Uri(requestUrl).GetLeftPart(UriPartial.Authority);

        if (ManipulatablePopupAuthorities.Contains(authority))
        {
            if (requestUrl.Length > authority.Length) manipulatedRequestUrl = ApplicationUrl + requestUrl.Substring(authority.Length + 1);
            else manipulatedRequestUrl = ApplicationUrl.ToString();
            return true;
        }

        manipulatedRequestUrl = null;
        return false;
    }

    #endregion

    #region Thread methods

    /// <summary>
    /// Local hosting gets its own dispatcher created on any thread, otherwise none; either way the
    /// calling thread's id becomes the fallback UI thread id.
    /// </summary>
    internal void InitializeThreading(bool isLocal)
    {
        currentDispatcher = isLocal ? RamphastosDispatcher.CreateOnAnyThread() : null;
        creationThreadId = Environment.CurrentManagedThreadId;
    }

    /// <summary>
    /// Marshals only when the current thread differs from PotentialUiThreadId and a dispatcher
    /// exists; otherwise the action runs inline, including when no dispatcher is available at all.
    /// </summary>
    public void TryRunOnUiThread(Action action)
    {
        if (PotentialUiThreadId != Environment.CurrentManagedThreadId && Dispatcher != null)
            Dispatcher.Invoke(action);
        else
            action();
    }

    /// <summary>
    /// Same decision as TryRunOnUiThread; the token reaches only the dispatcher path, and the
    /// inline path ignores it.
    /// </summary>
    public async Task TryRunOnUiThreadAsync(Func<Task> func, CancellationToken cancellationToken)
    {
        if (PotentialUiThreadId != Environment.CurrentManagedThreadId && Dispatcher != null)
            await Dispatcher.InvokeAsync(func, cancellationToken);
        else
            await func();
    }

    public async Task TryRunOnUiThreadAsync(Func<Task> func)
    {
        await TryRunOnUiThreadAsync(func, CancellationToken.None);
    }

    /// <summary>
    /// Generic form of the same decision, returning the function's result from whichever path ran.
    /// </summary>
    public async Task<T> TryRunOnUiThreadAsync<T>(Func<Task<T>> func, CancellationToken cancellationToken)
    {
        return PotentialUiThreadId != Environment.CurrentManagedThreadId && Dispatcher != null
            ? await Dispatcher.InvokeAsync(func, cancellationToken)
            : await func();
    }

    public async Task<T> TryRunOnUiThreadAsync<T>(Func<Task<T>> func)
    {
        return await TryRunOnUiThreadAsync(func, CancellationToken.None);
    }

    #endregion

    #region Shared object methods

    /// <summary>
    /// Created in the constructor and disposed by Dispose.
    /// </summary>
    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    public RamphastosSharedObjectStorage SharedObjectStorage { get; private set; }

    #endregion

    #region Window-model related methods

    /// <summary>
    /// Resolves the stored id. An unknown id falls back to the additional window with the latest
    /// GotFocusTime, and the default window wins when its GotFocusTime is later still. With no
    /// candidate found the result is null even if a default window exists, because the comparison
    /// needs a candidate.
    /// </summary>
    [RamphastosNoSerialize]
    public RamphastosWindowModel LastFocusedWindowModel
    {
        get
        {
            if (lastFocusedWindowModelId == null) return null;

            RamphastosWindowModel windowModel = GetWindowModel(lastFocusedWindowModelId);
            if (windowModel == null)
            {
                if (Logger.IsDebugEnabled())
                    Logger.Debug("Window-model that got the focus");
                // this is the case when the (0...n) user-windows were closed
                // this is the default case when we only have a single window.
                windowModel = additionalWindowModels.Values
                    .OrderByDescending(i => i.GotFocusTime)
                    .Take(1).FirstOrDefault();
            }

            if (windowModel != null && DefaultWindowModel != null &&
                DefaultWindowModel.GotFocusTime > windowModel.GotFocusTime)
                return DefaultWindowModel;

            if (windowModel == null && Logger.IsInfoEnabled())
                Logger.Info(
                    "Could not find a window-model that got the focus at all. This can happen when the view was never shown.");

            return windowModel;
        }
        // Ignores null and stores only the window id; the debug line is written only when SetValue
        // returns true.
        internal set
        {
            if (value != null && SetValue(ref lastFocusedWindowModelId, value.WindowId,
                    nameof(LastFocusedWindowModel)) && Logger.IsDebugEnabled())
                Logger.Debug("Focus on window-model with id='" + lastFocusedWindowModelId + "'");
        }
    }

    /// <summary>
    /// Fills in a missing ApplicationModel back-reference on additional windows when they are
    /// looked up. An unknown id logs an error and returns null, and a null id makes the dictionary
    /// throw.
    /// </summary>
    public RamphastosWindowModel GetWindowModel(string windowId)
    {
        if (windowId == DefaultWindowModelId) return DefaultWindowModel;
        if (additionalWindowModels.TryGetValue(windowId, out RamphastosWindowModel windowModel))
        {
            if (windowModel.ApplicationModel == null)
                windowModel.ApplicationModel = this;
            return windowModel;
        }

        Logger.Error(String.Format("The application-model does not contain a window with windowId={0}", windowId));
        return null;
    }

    /// <summary>
    /// Reports true for the default id even while DefaultWindowModel is still null.
    /// </summary>
    public bool HasWindowModel(string id)
    {
        if (id == DefaultWindowModelId) return true;
        return additionalWindowModels.ContainsKey(id);
    }

    public RamphastosWindowModel DefaultWindowModel
    {
        get => defaultWindowModel;
        // Forces the reserved id and the back-reference, then initializes. An exception from
        // DoInitialize is only logged, so the model stays assigned; a null value is stored and
        // then throws on the next line.
        set
        {
            defaultWindowModel = value;
            defaultWindowModel.WindowId = DefaultWindowModelId;
            defaultWindowModel.ApplicationModel = this;

            try
            {
                defaultWindowModel.DoInitialize();
            }
            catch (Exception e)
            {
                Logger.Error(
                    "Error while executing Initialize() on the DefaultWindowModel. This is automatically executed when setting the DefaultWindowModel, please call the setter of DefaultWindowModel late enough!",
                    e);
            }
        }
    }

    /// <summary>
    /// Checks the type, builds it through RamphastosConfig.Factory and registers it, then sets the
    /// back-reference and runs DoInitialize before WindowId is assigned. A duplicate windowId makes
    /// Dictionary.Add throw before the model is attached, and no view is shown here.
    /// </summary>
    public RamphastosWindowModel CreateNewWindowModel(RamphastosWindowModel originWindowModel, Type windowModelType,
        string windowId)
    {
        if (!typeof(RamphastosWindowModel).IsAssignableFrom(windowModelType))
            throw new ArgumentException(string.Format("{0} does not derive from {1}", windowModelType,
                typeof(RamphastosWindowModel)));

        RamphastosWindowModel newWindowModel =
            RamphastosConfig.Factory.Create(windowModelType) as RamphastosWindowModel;
        if (newWindowModel == null)
            throw new Exception(string.Format(
                "Factory returned null when asked to create instance of type {0} or the create instance does not derive from {1}",
                windowModelType, typeof(RamphastosWindowModel)));

        additionalWindowModels.Add(windowId, newWindowModel);
        newWindowModel.ApplicationModel = this;
        newWindowModel.DoInitialize();
        newWindowModel.WindowId = windowId;

        return newWindowModel;
    }

    /// <summary>
    /// A model that already has an id is only shown, attached and routed, not registered. One
    /// without an id gets windowId or a new GUID, and is initialized and routed before it is
    /// registered and shown.
    /// </summary>
    internal void AddWindowModel(RamphastosWindowModel windowModel, RamphastosWindowModel originWindowModel,
        string route = null, string windowId = null
    )
    {
        if (windowModel.WindowId == DefaultWindowModelId)
            throw new Exception("The default-id should not be used on non default window-model.");

        if (windowModel.WindowId != null)
        {
            if (WindowProvider != null) WindowProvider.ShowView(windowModel, originWindowModel);
            windowModel.ApplicationModel = this;
            if (route != null) RoutingHandler.Route(windowModel, route);
            return;
        }

        if (windowId == null)
            windowId = Guid.NewGuid().ToString();

        windowModel.ApplicationModel = this;
        windowModel.WindowId = windowId;
        windowModel.DoInitialize();
        if (route != null) RoutingHandler.Route(windowModel, route);
        additionalWindowModels.Add(windowId, windowModel);
        if (WindowProvider != null) WindowProvider.ShowView(windowModel, originWindowModel);
    }

    [IgnoreDataMember] public Uri ApplicationUrl { get; set; }

    /// <summary>
    /// Builds a new list on each read with the default window last, appended even when it is null.
    /// </summary>
    [RamphastosNoSerialize]
    public IList<RamphastosWindowModel> WindowModels
    {
        get
        {
            List<RamphastosWindowModel> models = additionalWindowModels.Values.ToList();
            models.Add(defaultWindowModel);
            return models;
        }
    }

    /// <summary>
    /// Removes only from the additional windows; an id not in the dictionary returns false and logs
    /// an error, and DefaultWindowModel is untouched.
    /// </summary>
    public bool TryRemoveWindowModel(string windowId)
    {
        if (additionalWindowModels.Remove(windowId))
            return true;
        Logger.Error("Attempt to remove window with window-id='" + windowId + "' returned false which indicates a problem.");
        return false;
    }

    #endregion

    #region disposal

    [JsonIgnore]
    public bool Disposed { get; private set; }

    /// <summary>
    /// Setting Disposed before the work makes repeat and re-entrant calls return at once; then
    /// shared objects and every window's view models are disposed.
    /// </summary>
    public virtual void Dispose()
    {
        if (Disposed) return;
        Disposed = true;
        SharedObjectStorage.Dispose();
        TryTriggerDisposeOfViewModels();
    }

    #endregion

    #region Routing methods

    /// <summary>
    /// Copied onto the target model during a transition and used by AddWindowModel to show views
    /// when not null.
    /// </summary>
    [JsonProperty]
    public IRamphastosWindowProvider WindowProvider
    {
        get => windowProvider;
        internal set => windowProvider = value;
    }

    #endregion

    #region static methods

    /// <summary>
    /// Only the constructor runs here; the initialization comes from that constructor calling
    /// Initialize. Activator throws when no constructor matches constructorParameters.
    /// </summary>
    public static RamphastosApplicationModel CreateAndInitialize(Type applicationModelType, object[] constructorParameters)
    {
        if (!typeof(RamphastosApplicationModel).IsAssignableFrom(applicationModelType))
            throw new ArgumentException("Application model type does not derive from BelvanoWindowModel!");

        RamphastosApplicationModel app =
            (RamphastosApplicationModel)Activator.CreateInstance(applicationModelType, constructorParameters);
        return app;
    }

    /// <summary>
    ///     If you have attached a BelvanoSection to RamphastosConfig and used the Instances attribute to create
    ///     inline declared instances of RamphastosModule, the Module of your subclass of RamphastosApplicationModel
    ///     can be resolved using this method.
    /// </summary>
    /// <returns>
    ///     the instance of RamphastosModule or null, if you did not attach BelvanoSection to RamphastosConfig or you
    ///     forgot to set the Instances attribute.
    /// </returns>
    public RamphastosModule GetApplicationModule()
    {
        // Looks up by runtime type, so a subclass gets its own module.
        return RamphastosModuleStorage.GetModule(GetType());
    }

    #endregion

    #region public methods

    /// <summary>
    /// Called once per instance from the base constructor, before derived constructor bodies and
    /// before SharedObjectStorage is assigned.
    /// </summary>
    public virtual void Initialize()
    {
    }

    // called when deserialization of the session took place
    public virtual void OnSessionLoad()
    {
    }

    // called when the session is about to be deleted
    public virtual void OnSessionStop()
    {
    }

    [RamphastosNoSerialize]
    public bool DoingSessionSerialization { get; set; }

    /// <summary>
    /// Closes the additional windows first, then the default one.
    /// </summary>
    public void Exit()
    {
        foreach (RamphastosWindowModel windowModel in additionalWindowModels.Values) windowModel.Close();
        DefaultWindowModel.Close();
    }

    /// <summary>
    /// Walks the additional windows, then the default one; each root view model is told to dispose
    /// and its controller is disposed. The direct cast means a non-null controller that does not
    /// implement IDisposable throws InvalidCastException, while a null controller is skipped.
    /// </summary>
    public void TryTriggerDisposeOfViewModels()
    {
        foreach (RamphastosWindowModel wm in additionalWindowModels.Values.Append(DefaultWindowModel))
        {
            wm.RootViewModel.TryTriggerDispose(true);
            ((IDisposable)wm.RootViewModel.Controller)?.Dispose();
        }
    }

    public virtual void OnBackToApplicationRequest(string requestUrl)
    {
    }

    internal void InternalClearJsonLiteral()
    {
        ClearJsonLiterals();
    }

    protected void ClearJsonLiterals()
    {
        JsonLiteralResources = new List<RamphastosResource>();
    }

    internal void InternalLoadJsonLiterals(RamphastosResource resource)
    {
        LoadJsonLiterals(resource);
    }

    protected void LoadJsonLiterals(RamphastosResource resource)
    {
        if (!JsonLiteralResources.Contains(resource))
            JsonLiteralResources.Add(resource);
    }

    /// <summary>
    /// Delegates to the controller of the default window's root view model; any exception,
    /// including a missing window or controller, yields false with a null token.
    /// </summary>
    public bool TryCreateAccessToken(ClaimsIdentity claimsIdentity, out string accessToken)
    {
        try
        {
            return DefaultWindowModel.RootViewModel.Controller.TryCreateAccessToken(claimsIdentity, out accessToken);
        }
        catch (Exception)
        {
            accessToken = null;
            return false;
        }
    }

    /// <summary>
    /// Reads the principal from the current execution context data; any exception is swallowed and
    /// gives null.
    /// </summary>
    public IPrincipal Principal
    {
        get
        {
            try
            {
                return RamphastosExecutionContext.GetExecutionContextData().Principal;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    #endregion
}
