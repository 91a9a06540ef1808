/*
 * Bridges a COM connection point to .NET events. Adding a handler to any of the 29 events creates
 * a sink helper, registers it on the container's connection point through Advise, and stores it
 * with its cookie. All events share one lock (the provider itself), one helper list and one
 * connection point, which is looked up lazily on the first subscription. Removing a handler finds
 * the first helper holding an equal delegate for that event and unadvises it. If that helper was
 * the last one in the whole list, the connection point is released, so the next subscription looks
 * it up again. The container is held only weakly.
 */
namespace DRADETEC
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;

    [ClassInterface(ClassInterfaceType.None)]
    internal sealed partial class IDispenser2Events_EventProvider : IDispenser2Events_Event, IDisposable
    {
        /// <summary>
        /// Weak reference to the container given to the constructor, so this provider does not keep
        /// the COM object alive. Init reads its Target every time it runs, and that happens again
        /// after a full teardown, so the container must still be reachable then.
        /// </summary>
        WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Sink helpers for every event, kept in one list, each with its Advise cookie and the one
        /// delegate field set by the add accessor that created it. Null before the first
        /// subscription and again after the last helper is removed. Remove accessors return early
        /// on null, and add accessors rely on Init to recreate it.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point for the event interface. It is null until Init runs, and set back to
        /// null after the last helper is removed and the COM reference is released. Add accessors
        /// test this field, not the list, to decide whether Init is needed.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point and starts an empty helper list. It is called only from
        /// add accessors, inside lock(this), whenever m_ConnectionPoint is null, so it can run
        /// several times over the provider's life.
        /// </summary>
        void Init()
        {
            // Get the connection point object for this event
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point = null;
            // Interface ID of the event interface whose connection point is requested. The bytes
            // go straight to the Guid(byte[]) constructor, which requires exactly 16 of them.
            Guid guid = new System.Guid(new byte[] { 0xdb, 0xf8, 0xb9, 0xd7, 0x4d, 0xa0, 0x21, 0x42, 0x97, 0x8, 0x39, 0xa2, 0x71, 0x3c, 0x16, 0x56 });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref guid, out point);
            // Once stored, later add accessors skip Init until a removal of the last helper nulls
            // this field again.
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)(point);
            // A fresh, empty list. The remove accessors read its Count to decide when the last
            // helper of any event is gone, so it must start at zero.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Handlers for this event are stored in the helper's m_OnLogEntryDelegate field; every
        /// other event below repeats this scheme with its own field.
        /// </summary>
        public event IDispenser2Events_OnLogEntryEventHandler OnLogEntry
        {
            add
            {
                // Locks on the provider itself, the same object every accessor of every event
                // locks on. An add and a remove on different events therefore cannot interleave on
                // the shared list or connection point.
                lock (this)
                {
                    // True on the very first subscription and again after the last helper of any
                    // event was removed.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // A new helper per subscription, even for a delegate already subscribed.
                    // Adding the same handler twice gives two helpers and two Advise
                    // registrations, and it takes two removals to undo both.
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // Advise runs before the helper is stored. If it throws, nothing is added to
                    // the list, though a connection point that Init just obtained stays in place.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    // The cookie stays on the helper because Unadvise in the remove accessor needs
                    // it to end exactly this registration and no other.
                    helper.m_dwCookie = cookie;
                    // A null handler is stored as given. The remove accessor skips helpers whose
                    // field is null, so such a helper cannot be matched by a later removal.
                    helper.m_OnLogEntryDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // Removing before any subscription, or after a teardown, does nothing and
                    // makes no COM call.
                    if (m_aEventSinkHelpers == null) return;
                    // Count is taken before RemoveAt. The loop breaks right after its one removal,
                    // so the list shrinking never lets the index run past the end.
                    int count = m_aEventSinkHelpers.Count;
                    // Scans the helpers of all events in insertion order. Only the first match is
                    // removed per call, so a handler added twice is removed one registration at a
                    // time.
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        // Delegate.Equals compares target and method (and the whole invocation
                        // list for multicast delegates), so a new delegate built from the same
                        // method and instance still matches. The null check skips helpers where
                        // this event's field was not set.
                        if ((helper.m_OnLogEntryDelegate != null) && helper.m_OnLogEntryDelegate.Equals(value))
                        {
                            // The helper leaves the list before Unadvise is called. If Unadvise
                            // throws, the helper is already gone from the list and the loop is
                            // abandoned.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is the size before removal, so a value above 1 means helpers
                            // of some event remain and still need the shared point. Example: one
                            // OnLogEntry and one OnInitDone helper give count 2, and removing the
                            // OnLogEntry handler breaks here and keeps the point.
                            if (count > 1) break;
                            // Reached only when the list held exactly one helper. Releasing the
                            // runtime callable wrapper here frees the connection point now rather
                            // than at garbage collection.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Nulling both fields returns the provider to its starting state, so
                            // the next add on any event runs Init and gets a fresh point and list.
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as OnLogEntry, with m_OnInitDoneDelegate. Its helpers share the one list, so
        /// they also count when another event's removal decides whether to tear down.
        /// </summary>
        public event IDispenser2Events_OnInitDoneEventHandler OnInitDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Only this field is set on the new helper. That is how this event's remove
                    // accessor tells its own helpers apart from those of the other events in the
                    // list.
                    helper.m_OnInitDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnInitDoneDelegate != null) && helper.m_OnInitDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: with three helpers in total, count is 3, so removing an
                            // OnInitDone handler leaves two registrations and keeps the connection
                            // point.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnResetDoneDelegate. Subscribing here runs Init even if other events were
        /// subscribed earlier, provided all of those were removed since.
        /// </summary>
        public event IDispenser2Events_OnResetDoneEventHandler OnResetDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // The cookie returned by Advise identifies this one connection on the point
                    // and is stored next to its helper.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnResetDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A null list also means m_ConnectionPoint is null, because both start null,
                    // Init sets the point before the list, and teardown clears them together.
                    // There is no registration to undo.
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnResetDoneDelegate != null) && helper.m_OnResetDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnDispenseProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnDispenseProgressEventHandler OnDispenseProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Init runs inside the lock, so two threads subscribing at once cannot
                        // both see a null point and look it up twice.
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnDispenseProgressDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        // Removing a handler that was never added matches nothing. The loop ends
                        // without changing the list and without any COM call.
                        if ((helper.m_OnDispenseProgressDelegate != null) && helper.m_OnDispenseProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnDispenseDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnDispenseDoneEventHandler OnDispenseDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // After Advise the connection point references the helper, and through it the
                    // delegate, so the subscriber stays reachable until Unadvise.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnDispenseDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnDispenseDoneDelegate != null) && helper.m_OnDispenseDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example with a single helper: count is 1. After RemoveAt the list is
                            // empty, Unadvise ends the registration, this check fails, and the
                            // point is released.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeDoneEventHandler OnPurgeDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // The event's own field, which the remove accessor below compares against.
                    helper.m_OnPurgeDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        // If the same handler was added twice, this matches the earlier helper
                        // first, because the scan starts at index 0.
                        if ((helper.m_OnPurgeDoneDelegate != null) && helper.m_OnPurgeDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeAllDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeAllDoneEventHandler OnPurgeAllDone
        {
            add
            {
                lock (this)
                {
                    // A null point here can also follow an Init whose lookup threw. That left the
                    // field null, so this add tries the lookup again.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeAllDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeAllDoneDelegate != null) && helper.m_OnPurgeAllDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // When this break is taken, the remaining helpers keep their cookies
                            // and their registrations unchanged.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeSmartDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeSmartDoneEventHandler OnPurgeSmartDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeSmartDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeSmartDoneDelegate != null) && helper.m_OnPurgeSmartDoneDelegate.Equals(value))
                        {
                            // RemoveAt shifts later helpers down one index. The loop breaks right
                            // after, so the shift never makes it skip a helper.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnCleanNozzlesDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnCleanNozzlesDoneEventHandler OnCleanNozzlesDone
        {
            add
            {
                // The lock is held across Advise too, so a slow COM call here delays subscriptions
                // and removals for every event on this provider.
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnCleanNozzlesDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnCleanNozzlesDoneDelegate != null) && helper.m_OnCleanNozzlesDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            // ReleaseComObject decrements the wrapper's reference count. The field
                            // is nulled right after, so no later accessor calls into the released
                            // wrapper.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnMoveToFillPositionDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnMoveToFillPositionDoneEventHandler OnMoveToFillPositionDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMoveToFillPositionDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // The list is read under the lock because a removal on another thread may have
                    // set it to null during teardown.
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnMoveToFillPositionDoneDelegate != null) && helper.m_OnMoveToFillPositionDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise gets the cookie saved when this helper was advised, so only
                            // that registration ends and the others on the same point continue.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnMoveToCleaningPositionDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnMoveToCleaningPositionDoneEventHandler OnMoveToCleaningPositionDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMoveToCleaningPositionDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnMoveToCleaningPositionDoneDelegate != null) && helper.m_OnMoveToCleaningPositionDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: helpers for OnMoveToCleaningPositionDone and
                            // OnCanisterEmpty give count 2, and removing the first leaves one. A
                            // later removal of the OnCanisterEmpty handler then sees count 1 and
                            // tears down.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnCanisterWarningLevelDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnCanisterWarningLevelEventHandler OnCanisterWarningLevel
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Set after the cookie; both are assigned before the helper enters the list,
                    // still under the lock.
                    helper.m_OnCanisterWarningLevelDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        // Helpers of other events, and helpers of this event with a different
                        // handler, are passed over and stay registered.
                        if ((helper.m_OnCanisterWarningLevelDelegate != null) && helper.m_OnCanisterWarningLevelDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnCanisterEmptyDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnCanisterEmptyEventHandler OnCanisterEmpty
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnCanisterEmptyDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnCanisterEmptyDelegate != null) && helper.m_OnCanisterEmptyDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // Setting the list to null, rather than clearing it, is what makes the
                            // early return in every remove accessor apply after teardown.
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnShutdownDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnShutdownDoneEventHandler OnShutdownDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Init can throw, for example when the container has been collected. The
                        // exception then leaves this add before any helper is created.
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnShutdownDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnShutdownDoneDelegate != null) && helper.m_OnShutdownDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            // From here on, adding a handler to any event starts again with Init.
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnDialogShowDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnDialogShowEventHandler OnDialogShow
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // Registration with the shared point. The helper is the object the connection
                    // point receives as the sink for this subscription.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnDialogShowDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnDialogShowDelegate != null) && helper.m_OnDialogShowDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The decision depends on the total number of helpers across all
                            // events, not on how many OnDialogShow handlers there are.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnDialogCloseDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnDialogCloseEventHandler OnDialogClose
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Stored after Advise succeeded, so a failed Advise leaves no half-built
                    // helper in the list.
                    helper.m_OnDialogCloseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnDialogCloseDelegate != null) && helper.m_OnDialogCloseDelegate.Equals(value))
                        {
                            // Only one helper goes per call, even if several OnDialogClose helpers
                            // hold equal delegates.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeProgressEventHandler OnPurgeProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeProgressDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // The early return is checked inside the lock, so it sees the state left by
                    // the last completed add or remove.
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeProgressDelegate != null) && helper.m_OnPurgeProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: five helpers of any events give count 5, so after this
                            // removal four stay advised and the point is kept.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnFinishRefillProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnFinishRefillProgressEventHandler OnFinishRefillProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // Each subscription needs its own Advise call; helpers are not shared between
                    // subscriptions or between events.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnFinishRefillProgressDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnFinishRefillProgressDelegate != null) && helper.m_OnFinishRefillProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // Cleared together with m_ConnectionPoint, so the early-return check
                            // and the lazy Init check stay in step.
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnFinishRefillDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnFinishRefillDoneEventHandler OnFinishRefillDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Also re-creates the helper list, so this add always has a list to append
                        // to.
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnFinishRefillDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        // A delegate field left unset by this event's add accessor fails the null
                        // check and is not compared.
                        if ((helper.m_OnFinishRefillDoneDelegate != null) && helper.m_OnFinishRefillDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPrepareDispenseProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPrepareDispenseProgressEventHandler OnPrepareDispenseProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPrepareDispenseProgressDelegate = value;
                    // The list grows by one per successful add, and that size is what later
                    // removals compare with 1.
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPrepareDispenseProgressDelegate != null) && helper.m_OnPrepareDispenseProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            // Runs only after the last remaining helper's Unadvise has succeeded,
                            // so no helper is still registered when the point is released.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPrepareDispenseDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPrepareDispenseDoneEventHandler OnPrepareDispenseDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // Called under the provider's lock, which is also what the remove accessors
                    // take before Unadvise.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPrepareDispenseDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPrepareDispenseDoneDelegate != null) && helper.m_OnPrepareDispenseDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count above 1 keeps the point. Only the removal that empties the
                            // list goes on to release it.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnFinishDispenseProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnFinishDispenseProgressEventHandler OnFinishDispenseProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Handlers are kept as the delegate instance passed in, so a removal must pass
                    // an equal delegate to match.
                    helper.m_OnFinishDispenseProgressDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnFinishDispenseProgressDelegate != null) && helper.m_OnFinishDispenseProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            // Example: after teardown a new add on any event calls Init, finds the
                            // point again and advises on the fresh one.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnFinishDispenseDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnFinishDispenseDoneEventHandler OnFinishDispenseDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // Stored per helper, so removing one handler of this event does not disturb
                    // another handler of the same event.
                    helper.m_OnFinishDispenseDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnFinishDispenseDoneDelegate != null) && helper.m_OnFinishDispenseDoneDelegate.Equals(value))
                        {
                            // The index is valid because it comes from the loop bound captured
                            // before any removal in this call.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeSelectiveDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeSelectiveDoneEventHandler OnPurgeSelectiveDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // The cookie for this registration is written to the local variable and then
                    // copied into the helper.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeSelectiveDoneDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeSelectiveDoneDelegate != null) && helper.m_OnPurgeSelectiveDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: one OnPurgeSelectiveDone helper plus one OnLogEntry helper
                            // give count 2, so this removal leaves the point for the OnLogEntry
                            // registration.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeRequestedDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeRequestedEventHandler OnPurgeRequested
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        // Needed whenever no connection point is held, whether that is the first
                        // subscription or the first one after a teardown.
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeRequestedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeRequestedDelegate != null) && helper.m_OnPurgeRequestedDelegate.Equals(value))
                        {
                            // The helper is dropped from the list first, then its registration
                            // ends. The final step only runs when nothing else remains.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeProgressExDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeProgressExEventHandler OnPurgeProgressEx
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    // This event has its own delegate field, separate from
                    // m_OnPurgeProgressDelegate, so handlers of the two events never match each
                    // other.
                    helper.m_OnPurgeProgressExDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeProgressExDelegate != null) && helper.m_OnPurgeProgressExDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Only the registration for this handler has ended so far. The other
                            // helpers counted in count still rely on the point.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeAllProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeAllProgressEventHandler OnPurgeAllProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    // Advise on the point shared with the other events; the lock keeps Init and
                    // this call from racing with a teardown.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeAllProgressDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeAllProgressDelegate != null) && helper.m_OnPurgeAllProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            // After this line the add accessors see null and run Init again on
                            // their next call.
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnPurgeSmartProgressDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnPurgeSmartProgressEventHandler OnPurgeSmartProgress
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnPurgeSmartProgressDelegate = value;
                    // The helper now holds both the cookie and the delegate that the remove
                    // accessor needs.
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnPurgeSmartProgressDelegate != null) && helper.m_OnPurgeSmartProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Uses the pre-removal count, so the list size after removal is count
                            // minus one.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses m_OnDrainStoppedDoneDelegate for its handlers.
        /// </summary>
        public event IDispenser2Events_OnDrainStoppedDoneEventHandler OnDrainStoppedDone
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IDispenser2Events_SinkHelper helper = new IDispenser2Events_SinkHelper();

                    int cookie;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnDrainStoppedDoneDelegate = value;
                    // Order in the list follows subscription order across all events, and the
                    // remove scan walks it in that order.
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null) return;
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IDispenser2Events_SinkHelper helper = (IDispenser2Events_SinkHelper)(m_aEventSinkHelpers[index]);
                        if ((helper.m_OnDrainStoppedDoneDelegate != null) && helper.m_OnDrainStoppedDoneDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // With count 1 the list is now empty, so the point is released and
                            // both shared fields are cleared.
                            if (count > 1) break;
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the container. No COM call is made until the first subscription runs Init.
        /// </summary>
        public IDispenser2Events_EventProvider(Object container)
        {
            // The cast runs here, so a container without IConnectionPointContainer throws
            // InvalidCastException at construction rather than at the first subscription. Keeping
            // it in a WeakReference lets the container be collected while this provider lives.
            m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container);
        }

        /// <summary>
        /// Runs Finalize through reflection (C# cannot call it directly), then calls GC.SuppressFinalize so the runtime does not queue a
        /// finalizer call for this object afterwards.
        /// </summary>
        public void Dispose()
        {
            // Finalize is looked up on Object as a non-public instance method and invoked on this
            // instance with no arguments. MethodInfo.Invoke on a virtual method dispatches to the
            // most derived override for the instance.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Runs only after the invoke returns. If the invoke throws, wrapped in
            // TargetInvocationException, the object stays registered for finalization.
            GC.SuppressFinalize(this);
        }
    }
}
