/*
 * Tracks per-flow session information through an AsyncLocal. Constructing a context publishes its
 * info to the current async flow, applies any configured thread cultures and records a weak
 * reference in a 20-slot ring; Dispose clears the flow's info. RamphastosExecutionContextInfo
 * carries the session id, principal, cultures and a captured ExecutionContext, and raises
 * ThreadInformationChanged when the principal or cultures change through its setters or
 * UpdateThreadInformation.
 */
using ObriLin.Core.Checks;
using ObriLin.Core.Logging;
using System;
using System.Globalization;
using System.Security.Principal;
using System.Threading;

namespace ObriLin.Core.Threading;

public class RamphastosExecutionContext : IDisposable
{
    private static readonly IRamphastosLogger Logger =
        RamphastosLogging.GetLogger(typeof(RamphastosExecutionContext));

    /// <summary>
    /// The value flows into awaited continuations and tasks started from the setting flow, but a
    /// value set inside a child flow does not flow back to the parent.
    /// </summary>
    private static readonly AsyncLocal<RamphastosExecutionContextInfo?> AsyncLocal = new();

    internal const string DataName = "obriLinContextData";

    public const string LocaleSessionName = "ramphastos-locale";

    internal RamphastosExecutionContextInfo Info { get; }

    public RamphastosExecutionContext(RamphastosExecutionContextInfo info)
    {
        Info = info;
        // The info is published before cultures are applied and the context is registered.
        SetExecutionContextData(info);
        ApplyCultureFromCultureFactoryIfApplicable();
        RegisterExecutionContext(this);
    }

    public RamphastosExecutionContext(string sessionId, IPrincipal principal) : this(
        new RamphastosExecutionContextInfo(sessionId, principal))
    {
    }

    public RamphastosExecutionContext(string sessionId) : this(
        new RamphastosExecutionContextInfo(sessionId, Thread.CurrentPrincipal!))
    {
    }

    internal static void ApplyCultureFromCultureFactoryIfApplicable()
    {
        // Each culture is applied only when the factory supplies one; otherwise the thread keeps
        // its current culture.
        if (RamphastosConfig.ThreadCultureFactory != null)
        {
            if (RamphastosConfig.ThreadCultureFactory.CurrentCulture != null)
                Thread.CurrentThread.CurrentCulture =
                    RamphastosConfig.ThreadCultureFactory.CurrentCulture;
            if (RamphastosConfig.ThreadCultureFactory.CurrentUiCulture != null)
                Thread.CurrentThread.CurrentUICulture =
                    RamphastosConfig.ThreadCultureFactory.CurrentUiCulture;
        }
    }

    public virtual void Dispose()
    {
        // Sets null rather than restoring whatever info was in place before this context was
        // created.
        ClearExecutionContextData();
    }

    public static void SetExecutionContextData(RamphastosExecutionContextInfo? info)
    {
        AsyncLocal.Value = info;
    }

    private static void ClearExecutionContextData()
    {
        SetExecutionContextData(null);
    }

    public static RamphastosExecutionContextInfo? GetExecutionContextData()
    {
        return AsyncLocal.Value;
    }

    public static string? GetCurrentExecutingSessionId()
    {
        return GetExecutionContextData()?.SessionId;
    }

    /*
     * Whenever creating an execution context we also add it to a ring-memory.
     */
    private static readonly object RingIndexLock = new();

    /// <summary>
    /// Next ring slot to write; it wraps back to 0 on reaching RingSize.
    /// </summary>
    private static int currentRingIndex;
    private const int RingSize = 20;

    /// <summary>
    /// Weak references let contexts be collected despite the ring. After 20 registrations the
    /// oldest slot is overwritten.
    /// </summary>
    internal static WeakReference<RamphastosExecutionContext>[] ContextRing = new WeakReference<RamphastosExecutionContext>[RingSize];

    internal static void RegisterExecutionContext(RamphastosExecutionContext context)
    {
        try
        {
            int myIndex;

            lock (RingIndexLock)
            {
                // The slot is reserved under the lock and written outside it. For example, the
                // 20th registration takes index 19 and resets the counter to 0, so the 21st
                // overwrites slot 0.
                myIndex = currentRingIndex++;

                if (currentRingIndex >= RingSize)
                    currentRingIndex = 0;
            }

            ContextRing[myIndex] = new WeakReference<RamphastosExecutionContext>(context);
        }
        catch (Exception e)
        {
            Logger.Error("Fatal error while registering execution context in ring-memory.", e);
        }
    }
}

[Serializable]
public class RamphastosExecutionContextInfo : MarshalByRefObject
{
    internal ExecutionContext? ExecutionContext;

    /// <summary>
    /// Fields marked NonSerialized are left at their defaults after deserialization.
    /// </summary>
    [NonSerialized]
    private IPrincipal? principal;

    [NonSerialized]
    private CultureInfo? currentCulture;

    [NonSerialized]
    private CultureInfo? currentUiCulture;

    [NonSerialized]
    public WeakReference<RamphastosExecutionContextInfo> ReferenceTrick;

    private string sessionId;

    public event ThreadInformationChangedHandler? ThreadInformationChanged;

    public void SetExecutionContext(ExecutionContext executionContext)
    {
        ExecutionContext = executionContext;
    }

    public IPrincipal? Principal
    {
        get => principal;
        private set
        {
            // The principal is compared by reference but cultures by Equals, so a distinct
            // principal object that is equal still raises the event.
            if (!ReferenceEquals(principal, value))
            {
                principal = value;
                OnThreadInformationChanged();
            }
        }
    }

    public CultureInfo? CurrentCulture
    {
        get => currentCulture;
        internal set
        {
            if (!Equals(currentCulture, value))
            {
                currentCulture = value;
                OnThreadInformationChanged();
            }
        }
    }

    public CultureInfo? CurrentUiCulture
    {
        get => currentUiCulture;
        internal set
        {
            if (!Equals(currentUiCulture, value))
            {
                currentUiCulture = value;
                OnThreadInformationChanged();
            }
        }
    }

    public RamphastosExecutionContextInfo(string sessionId, IPrincipal? principal)
    {
        this.sessionId = sessionId;
        ReferenceTrick = new WeakReference<RamphastosExecutionContextInfo>(this);
        // The field is written directly, so construction raises no change event.
        this.principal = principal;
    }

    public string SessionId => sessionId;

    /// <summary>
    /// Gives the private field's name for code that accesses it by name.
    /// </summary>
    public static string SessionIdFiledName => nameof(sessionId);

    protected virtual void OnThreadInformationChanged()
    {
        if (ThreadInformationChanged != null)
            ThreadInformationChanged.Invoke(this);
    }

    /// <summary>
    ///     Exists to support updating (restoring) the session-id from the
    ///     serialize/store-in-session/deserialize cache process.
    /// </summary>
    internal void UpdateSessionId(string newSessionId)
    {
        // Changes the id without raising ThreadInformationChanged.
        sessionId = newSessionId;
    }

    public void UpdateThreadInformation(IPrincipal? principalToSet,
        CultureInfo? currentCultureToSet, CultureInfo? currentUiCultureToSet)
    {
        // Going through the Principal setter can raise the event once, and the explicit call below
        // raises it again, so listeners may see two notifications. Cultures are written to their
        // fields to avoid separate events.
        Principal = principalToSet;
        currentCulture = currentCultureToSet;
        currentUiCulture = currentUiCultureToSet;
        OnThreadInformationChanged();
    }
}
