/*
 * Connects COM connection-point events from a host object to .NET delegates. To subscribe a
 * handler, an event provider creates a sink helper, registers it with the host's connection point
 * through Advise, stores the returned cookie on the helper and keeps the helper in a list. The
 * sink's interface methods then forward each callback to the one delegate stored on that sink.
 * Removing a handler searches the list for a helper whose matching delegate equals the handler and
 * unregisters it with Unadvise. When that helper was the last one, the provider releases the
 * connection point, so the next subscription looks it up again. Providers lock on themselves
 * around subscribe and unsubscribe, and hold the host only through a weak reference.
 */
namespace DRADETEC
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Sink object handed to the host's connection point. It implements the security event
    /// interface and forwards OnAuthenticate to the delegate its provider assigned. FHidden marks
    /// the type as hidden from type-library browsers, and ClassInterfaceType.None stops a class
    /// interface from being generated, so COM sees only the event interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ISecurityEvents_SinkHelper : ISecurityEvents
    {
        /// <summary>
        /// The provider sets this right after Advise, and only add_OnAuthenticate assigns it, so
        /// each helper serves exactly one subscription.
        /// </summary>
        public ISecurityEvents_OnAuthenticateEventHandler m_OnAuthenticateDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise. The provider needs it later to Unadvise this
        /// exact sink; it stays zero until registration succeeds.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The host calls this method. userName and password are passed by reference so the handler
        /// can fill them in and the new values flow back to the caller. With no delegate assigned,
        /// the call returns and both ref arguments keep their incoming values.
        /// </summary>
        public void OnAuthenticate(string message, ref string userName, ref string password)
        {
            if (m_OnAuthenticateDelegate != null)
            {
                m_OnAuthenticateDelegate(message, ref userName, ref password);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Fields start empty and the
        /// provider fills them in after Advise.
        /// </summary>
        internal ISecurityEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnAuthenticateDelegate = null;
        }
    }

    internal sealed partial class ISecurityEvents_EventProvider : ISecurityEvents_Event, IDisposable
    {
        /// <summary>
        /// Held weakly so the provider does not keep the host alive. Target returns null once the
        /// host has been collected.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per subscribed handler. It is null before the first add and again
        /// after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Found lazily by Init. A null value is how the add methods know that Init must run again.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the host's connection-point container for the point whose interface ID is the GUID
        /// built from the byte array, and starts a new empty helper list. The add methods call this
        /// under the lock whenever m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            var g = new Guid(new byte[]
                                 {
                                     0x67, 0x3f, 0x6b, 0x34, 0x59, 0x27, 0x91, 0x40, 0x9b, 0x6a, 0xa3, 0xe8, 0xa6, 0x5f,
                                     0x72, 0x38
                                 });
            ((IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref g, out ppCP);
            m_ConnectionPoint = (IConnectionPoint) ppCP;
            // A new list replaces any earlier one. Remove clears the list and the connection point
            // together, so the two fields stay in step.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Event add accessor that registers a new sink with the host and binds the handler to it.
        /// Adding the same handler twice creates two sinks with two cookies, and each registration
        /// is undone by its own remove call.
        /// </summary>
        public void add_OnAuthenticate(ISecurityEvents_OnAuthenticateEventHandler handler)
        {
            ISecurityEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                // Passing lockTaken lets the finally block release the monitor only if it was
                // actually acquired, even when an exception interrupts the enter.
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ISecurityEvents_SinkHelper();
                num = 0;
                // If Advise throws, the helper is never added to the list, and the finally block
                // still releases the lock.
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                // The delegate is attached after Advise, so a callback that arrives between Advise
                // and this line finds a null delegate and is dropped by the sink.
                signkHelper.m_OnAuthenticateDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Event remove accessor. It walks the helper list in order and removes only the first
        /// helper whose delegate equals the handler, so one remove undoes one add. A handler that
        /// was never added, or a call made before any add, changes nothing.
        /// </summary>
        public void remove_OnAuthenticate(ISecurityEvents_OnAuthenticateEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    // num1 is the count before removal, and it later decides whether the removed
                    // helper was the last one.
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ISecurityEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            // Delegate equality compares target and method, so a new delegate
                            // built from the same method on the same object still matches.
                            if (signkHelper.m_OnAuthenticateDelegate != null &&
                                (signkHelper.m_OnAuthenticateDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                // The loop stops right after this removal, so the shift of later
                                // indices never affects the walk.
                                m_aEventSinkHelpers.RemoveAt(num2);
                                // The helper's own cookie tells the connection point which
                                // registration to drop.
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                // Example: with two helpers, num1 is 2 and one helper remains, so
                                // the connection point is kept. With one helper, num1 is 1 and the
                                // list is now empty, so the provider releases the connection point
                                // and clears both fields.
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // With both fields cleared, the next add runs Init again, which
                                // finds the connection point anew and creates a new list.
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Reaching the end without a match leaves the list and all
                            // registrations unchanged.
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException at construction if host does not implement
        /// IConnectionPointContainer, rather than on the first add.
        /// </summary>
        public ISecurityEvents_EventProvider(object host)
        {
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer) host);
        }

        /// <summary>
        /// Calls Finalize through reflection. Invoke dispatches virtually, so a finalizer declared
        /// on this type runs now. GC.SuppressFinalize then keeps the collector from running it a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the calibrator event interface, with one delegate field per callback. The provider
    /// creates each instance for a single subscription and sets only one of the six fields, so the
    /// other five callbacks on that sink do nothing.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ICalibratorEvents_SinkHelper : ICalibratorEvents
    {
        public ICalibratorEvents_OnMeasuringDensityProgressEventHandler m_OnMeasuringDensityProgressDelegate;
        public ICalibratorEvents_OnMeasuringDensityDoneEventHandler m_OnMeasuringDensityDoneDelegate;
        public ICalibratorEvents_OnSamplingProgressEventHandler m_OnSamplingProgressDelegate;
        public ICalibratorEvents_OnSamplingDoneEventHandler m_OnSamplingDoneDelegate;
        public ICalibratorEvents_OnVerificationProgressEventHandler m_OnVerificationProgressDelegate;
        public ICalibratorEvents_OnVerificationDoneEventHandler m_OnVerificationDoneDelegate;
        /// <summary>
        /// Advise cookie for this sink. It is matched against the connection point when the one
        /// handler on this sink is removed.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards density progress. If this sink was created for another event, the delegate is
        /// null and the call is silently dropped.
        /// </summary>
        public void OnMeasuringDensityProgress(string message, double density, int progress)
        {
            if (m_OnMeasuringDensityProgressDelegate != null)
            {
                m_OnMeasuringDensityProgressDelegate(message, density, progress);
                return;
            }
        }

        /// <summary>
        /// The completion callbacks share the errorCode and errorMessage shape, and the values are
        /// passed on unchanged.
        /// </summary>
        public void OnMeasuringDensityDone(int errorCode, string errorMessage)
        {
            if (m_OnMeasuringDensityDoneDelegate != null)
            {
                m_OnMeasuringDensityDoneDelegate(errorCode, errorMessage);
                return;
            }
        }

        /// <summary>
        /// All nine arguments are forwarded in the order the delegate declares them, with the
        /// enum-typed unit and feedback values passed as received.
        /// </summary>
        public void OnSamplingProgress(string message, int sampleIndex, TAmountUnit unit, double amount, int count,
                                       double value, TFeedbackType feedback, int progress, bool flag)
        {
            if (m_OnSamplingProgressDelegate != null)
            {
                m_OnSamplingProgressDelegate(message, sampleIndex, unit, amount, count, value, feedback, progress, flag);
                return;
            }
        }

        /// <summary>
        /// Forwards only when this sink was registered for sampling completion; otherwise it
        /// returns without effect.
        /// </summary>
        public void OnSamplingDone(int errorCode, string errorMessage)
        {
            if (m_OnSamplingDoneDelegate != null)
            {
                m_OnSamplingDoneDelegate(errorCode, errorMessage);
                return;
            }
        }

        /// <summary>
        /// The target, actual, minimum and maximum values and the sample state reach the handler
        /// exactly as the host supplied them.
        /// </summary>
        public void OnVerificationProgress(string message, TAmountUnit unit, double target, double actual,
                                           double minimum, double maximum, int sampleIndex, int progress,
                                           TSampleState state)
        {
            if (m_OnVerificationProgressDelegate != null)
            {
                m_OnVerificationProgressDelegate(message, unit, target, actual, minimum, maximum, sampleIndex, progress,
                                                 state);
                return;
            }
        }

        /// <summary>
        /// Same forwarding rule as the other completion callbacks, applied to the verification-done
        /// delegate.
        /// </summary>
        public void OnVerificationDone(int errorCode, string errorMessage)
        {
            if (m_OnVerificationDoneDelegate != null)
            {
                m_OnVerificationDoneDelegate(errorCode, errorMessage);
                return;
            }
        }

        /// <summary>
        /// All six delegates start null, so only the one the provider assigns later is active.
        /// </summary>
        internal ICalibratorEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnMeasuringDensityProgressDelegate = null;
            m_OnMeasuringDensityDoneDelegate = null;
            m_OnSamplingProgressDelegate = null;
            m_OnSamplingDoneDelegate = null;
            m_OnVerificationProgressDelegate = null;
            m_OnVerificationDoneDelegate = null;
        }
    }

    internal sealed partial class ICalibratorEvents_EventProvider : ICalibratorEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak reference to the host container. Init dereferences it each time it has to find the
        /// connection point again.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// A single list shared by all six events, so its count covers every registration of this
        /// provider.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A single connection point serves every calibrator event, because all six add methods
        /// advise their sinks on it.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy lookup as the security provider, but with a different interface GUID, so this
        /// provider's sinks attach to the calibrator event connection point.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            var g = new Guid(new byte[]
                                 {
                                     0x31, 0x3c, 0x0d, 0x90, 0xde, 0xc0, 0x82, 0x47, 0x8e, 0xe9, 0xd7, 0xa9, 0x79, 0x25,
                                     0xa5, 0xb9
                                 });
            ((IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref g, out ppCP);
            m_ConnectionPoint = (IConnectionPoint) ppCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each of the six add methods follows the same steps and differs only in which delegate
        /// field it fills, so a handler registered for one event never receives another event's
        /// callbacks.
        /// </summary>
        public void add_OnMeasuringDensityProgress(ICalibratorEvents_OnMeasuringDensityProgressEventHandler handler)
        {
            ICalibratorEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ICalibratorEvents_SinkHelper();
                num = 0;
                // The new sink is advised before any delegate is attached, so it exists on the
                // host side before it can forward anything.
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                // Only this field is set, which marks the helper as a density-progress
                // subscription for the matching remove method.
                signkHelper.m_OnMeasuringDensityProgressDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only helpers whose density-progress delegate equals the handler can match; helpers
        /// created for the other events have null here and are skipped.
        /// </summary>
        public void remove_OnMeasuringDensityProgress(ICalibratorEvents_OnMeasuringDensityProgressEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ICalibratorEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            if (signkHelper.m_OnMeasuringDensityProgressDelegate != null &&
                                (signkHelper.m_OnMeasuringDensityProgressDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                m_aEventSinkHelpers.RemoveAt(num2);
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                // Because all six events share one helper list, the connection
                                // point is released only when the removed helper was the last
                                // registration for any event. Example: one sampling-done handler
                                // and one verification-done handler give num1 = 2, so removing
                                // either one keeps the connection point.
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a density-done handler on its own sink, using the same lazy Init and cookie
        /// steps as the other add methods.
        /// </summary>
        public void add_OnMeasuringDensityDone(ICalibratorEvents_OnMeasuringDensityDoneEventHandler handler)
        {
            ICalibratorEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ICalibratorEvents_SinkHelper();
                num = 0;
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                signkHelper.m_OnMeasuringDensityDoneDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose density-done delegate equals the handler; a helper for
        /// any other event is passed over.
        /// </summary>
        public void remove_OnMeasuringDensityDone(ICalibratorEvents_OnMeasuringDensityDoneEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ICalibratorEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            if (signkHelper.m_OnMeasuringDensityDoneDelegate != null &&
                                (signkHelper.m_OnMeasuringDensityDoneDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                m_aEventSinkHelpers.RemoveAt(num2);
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a sampling-progress handler. Each call advises a new sink, even for a handler
        /// that is already subscribed.
        /// </summary>
        public void add_OnSamplingProgress(ICalibratorEvents_OnSamplingProgressEventHandler handler)
        {
            ICalibratorEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ICalibratorEvents_SinkHelper();
                num = 0;
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                signkHelper.m_OnSamplingProgressDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches only on the sampling-progress field, so the same list can hold helpers for all
        /// events without mixing them up.
        /// </summary>
        public void remove_OnSamplingProgress(ICalibratorEvents_OnSamplingProgressEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ICalibratorEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            if (signkHelper.m_OnSamplingProgressDelegate != null &&
                                (signkHelper.m_OnSamplingProgressDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                m_aEventSinkHelpers.RemoveAt(num2);
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a sampling-done handler. The finally block releases the lock even if Init or
        /// Advise throws.
        /// </summary>
        public void add_OnSamplingDone(ICalibratorEvents_OnSamplingDoneEventHandler handler)
        {
            ICalibratorEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ICalibratorEvents_SinkHelper();
                num = 0;
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                signkHelper.m_OnSamplingDoneDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one sampling-done subscription and unadvises it by its cookie; the last removal
        /// overall also releases the connection point.
        /// </summary>
        public void remove_OnSamplingDone(ICalibratorEvents_OnSamplingDoneEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ICalibratorEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            if (signkHelper.m_OnSamplingDoneDelegate != null &&
                                (signkHelper.m_OnSamplingDoneDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                m_aEventSinkHelpers.RemoveAt(num2);
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a verification-progress handler through a new sink advised on the shared
        /// connection point.
        /// </summary>
        public void add_OnVerificationProgress(ICalibratorEvents_OnVerificationProgressEventHandler handler)
        {
            ICalibratorEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ICalibratorEvents_SinkHelper();
                num = 0;
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                signkHelper.m_OnVerificationProgressDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches on the verification-progress delegate and stops at the first hit, so duplicate
        /// subscriptions need one remove each.
        /// </summary>
        public void remove_OnVerificationProgress(ICalibratorEvents_OnVerificationProgressEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ICalibratorEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            if (signkHelper.m_OnVerificationProgressDelegate != null &&
                                (signkHelper.m_OnVerificationProgressDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                m_aEventSinkHelpers.RemoveAt(num2);
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a verification-done handler, recreating the connection point and list first if
        /// an earlier remove cleared them.
        /// </summary>
        public void add_OnVerificationDone(ICalibratorEvents_OnVerificationDoneEventHandler handler)
        {
            ICalibratorEvents_SinkHelper signkHelper;
            int num;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_ConnectionPoint == null)
                    Init();
                signkHelper = new ICalibratorEvents_SinkHelper();
                num = 0;
                m_ConnectionPoint.Advise(signkHelper, out num);
                signkHelper.m_dwCookie = num;
                signkHelper.m_OnVerificationDoneDelegate = handler;
                m_aEventSinkHelpers.Add(signkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one verification-done subscription. A handler that is not found leaves both
        /// fields and all cookies untouched.
        /// </summary>
        public void remove_OnVerificationDone(ICalibratorEvents_OnVerificationDoneEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (m_aEventSinkHelpers != null)
                {
                    int num1 = m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 < num1)
                    {
                        while (true)
                        {
                            var signkHelper = (ICalibratorEvents_SinkHelper) m_aEventSinkHelpers[num2];
                            if (signkHelper.m_OnVerificationDoneDelegate != null &&
                                (signkHelper.m_OnVerificationDoneDelegate.Equals(handler) ? 1 : 0) != 0)
                            {
                                m_aEventSinkHelpers.RemoveAt(num2);
                                m_ConnectionPoint.Unadvise(signkHelper.m_dwCookie);
                                if (num1 > 1)
                                    break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            if (++num2 >= num1)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast happens here, so a host without IConnectionPointContainer fails at
        /// construction, before any event is wired.
        /// </summary>
        public ICalibratorEvents_EventProvider(object host)
        {
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer) host);
        }

        /// <summary>
        /// Same reflective Finalize call followed by SuppressFinalize as in the security provider.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the third calibrator event interface. It forwards four callbacks to four delegate
    /// fields, following the same pattern of one assigned delegate plus a cookie as the other
    /// sinks.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ICalibrator3Events_SinkHelper : ICalibrator3Events
    {
        public ICalibrator3Events_OnMeasurementDoneEventHandler m_OnMeasurementDoneDelegate;
        public ICalibrator3Events_OnValveCycleTestProgressEventHandler m_OnValveCycleTestProgressDelegate;
        public ICalibrator3Events_OnValveCycleTestDoneEventHandler m_OnValveCycleTestDoneDelegate;
        public ICalibrator3Events_OnMeasurementByStepsDoneEventHandler m_OnMeasurementByStepsDoneDelegate;
        /// <summary>
        /// Cookie slot for the Advise registration of this sink, zero until it is set.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Passes the measurement result, deviation, duration, count and error details straight
        /// through; with no delegate set, nothing happens.
        /// </summary>
        public void OnMeasurementDone(double result, double deviation, double duration, int count, int errorCode,
                                      string errorMessage)
        {
            if (m_OnMeasurementDoneDelegate != null)
            {
                m_OnMeasurementDoneDelegate(result, deviation, duration, count, errorCode, errorMessage);
                return;
            }
        }

        /// <summary>
        /// Forwards the cycle number and the fractional progress value unchanged.
        /// </summary>
        public void OnValveCycleTestProgress(int cycle, double progress)
        {
            if (m_OnValveCycleTestProgressDelegate != null)
            {
                m_OnValveCycleTestProgressDelegate(cycle, progress);
                return;
            }
        }

        /// <summary>
        /// Completion of the valve cycle test, reported with the same error-code shape as the other
        /// done callbacks.
        /// </summary>
        public void OnValveCycleTestDone(int errorCode, string errorMessage)
        {
            if (m_OnValveCycleTestDoneDelegate != null)
            {
                m_OnValveCycleTestDoneDelegate(errorCode, errorMessage);
                return;
            }
        }

        /// <summary>
        /// Like OnMeasurementDone, but it reports a step count in place of duration and count.
        /// </summary>
        public void OnMeasurementByStepsDone(double result, double deviation, int steps, int errorCode,
                                             string errorMessage)
        {
            if (m_OnMeasurementByStepsDoneDelegate != null)
            {
                m_OnMeasurementByStepsDoneDelegate(result, deviation, steps, errorCode, errorMessage);
                return;
            }
        }

        /// <summary>
        /// All four delegates and the cookie start empty; whoever creates the sink assigns them
        /// after registration.
        /// </summary>
        internal ICalibrator3Events_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnMeasurementDoneDelegate = null;
            m_OnValveCycleTestProgressDelegate = null;
            m_OnValveCycleTestDoneDelegate = null;
            m_OnMeasurementByStepsDoneDelegate = null;
        }
    }
}
