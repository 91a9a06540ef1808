/*
 * Bridges managed subscriptions for the calibrator's four events to a COM connection point. Under
 * a lock on this instance, each add_ method runs Init if no connection point is held yet, advises
 * a new sink helper and stores it with its cookie and a single delegate. Each remove_ method
 * unadvises the first helper whose delegate of that kind equals the given one. When that helper
 * was the only one left, it also releases the connection point and drops the list. The source
 * object is held only weakly, and Dispose runs finalization through reflection.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace DRADETEC
{
    internal sealed partial class ICalibrator3Events_EventProvider : ICalibrator3Events_Event, IDisposable
    {
        /// <summary>
        /// Weak handle to the object passed to the constructor; Init reads its Target as an
        /// IConnectionPointContainer to find the connection point.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One sink helper per add_ call, across all four events. It is set by Init together with
        /// m_ConnectionPoint and cleared together with it, so both are null before the first add_
        /// and after the last helper is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Whether this is null tells each add_ method if Init must run before advising.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Callers hold the lock and call this only while m_ConnectionPoint is null; it looks up
        /// the connection point and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp;
            // Interface identifier built from 16 raw bytes, which FindConnectionPoint matches
            // against the container's connection points.
            Guid guid = new Guid(new byte[] {
                0x92,
                0xE1,
                0x4D,
                0xCF,
                0xE6,
                0xEA,
                0x60,
                0x48,
                0xA0,
                0x6E,
                0x4D,
                0xA7,
                0x32,
                0x8C,
                0xC7,
                0x46 });
            ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref guid, out tmp);
            // Both fields are assigned only after FindConnectionPoint returns. If the lookup
            // throws, neither is set, the lock is still released by the caller's finally, and the
            // next add_ runs Init again.
            this.m_ConnectionPoint = (IConnectionPoint)tmp;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every call advises a fresh helper, so adding the same handler twice makes two COM
        /// subscriptions and two stored helpers, each needing its own remove_ call.
        /// </summary>
        public void add_OnMeasurementDone(ICalibrator3Events_OnMeasurementDoneEventHandler value)
        {
            ICalibrator3Events_SinkHelper helper;
            int cookie;
            // Passing lockTaken to Monitor.Enter lets the finally block call Exit only when the
            // lock was actually acquired.
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                helper = new ICalibrator3Events_SinkHelper();
                cookie = 0;
                // Advise registers the helper as a sink and hands back a cookie. The helper keeps
                // the cookie because Unadvise needs it to end exactly this subscription. If Advise
                // throws, the helper never reaches the list.
                this.m_ConnectionPoint.Advise((object)helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnMeasurementDoneDelegate = value;
                // The list keeps the helper, and with it the delegate, reachable until the
                // matching remove_ call.
                this.m_aEventSinkHelpers.Add((object)helper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Removes only the first helper whose measurement-done delegate equals value under
        /// Delegate.Equals. Helpers holding other events, and later duplicates of the same handler,
        /// stay subscribed.
        /// </summary>
        public void remove_OnMeasurementDone(ICalibrator3Events_OnMeasurementDoneEventHandler value)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                // A null list means nothing has been added since construction or since the last
                // helper was removed, so the call does nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    // count is read before any removal. The loop breaks right after a removal, so
                    // the now-stale count is never used to index the shortened list.
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            ICalibrator3Events_SinkHelper aEventSinkHelper = (ICalibrator3Events_SinkHelper)this.m_aEventSinkHelpers[index];
                            if (aEventSinkHelper.m_OnMeasurementDoneDelegate != null && aEventSinkHelper.m_OnMeasurementDoneDelegate.Equals((object)value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                                // Worked case: with helpers for two events, count is 2, so after
                                // removing one the connection point is kept for the other. With
                                // one helper, count is 1, so the connection point is released and
                                // both fields are nulled, and the next add_ runs Init again.
                                if (count > 1)
                                    break;
                                // Drops the runtime wrapper's reference to the connection point
                                // now, instead of leaving it to garbage collection.
                                Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                                this.m_ConnectionPoint = (IConnectionPoint)null;
                                this.m_aEventSinkHelpers = (System.Collections.ArrayList)null;
                                break;
                            }
                            ++index;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same steps as add_OnMeasurementDone, but the value goes into the valve-cycle-progress
        /// slot of its own new helper.
        /// </summary>
        public void add_OnValveCycleTestProgress(
          ICalibrator3Events_OnValveCycleTestProgressEventHandler value)
        {
            ICalibrator3Events_SinkHelper helper;
            int cookie;
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                helper = new ICalibrator3Events_SinkHelper();
                cookie = 0;
                this.m_ConnectionPoint.Advise((object)helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnValveCycleTestProgressDelegate = value;
                this.m_aEventSinkHelpers.Add((object)helper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Matches only m_OnValveCycleTestProgressDelegate, so an equal delegate stored in a helper
        /// for another event is never removed here.
        /// </summary>
        public void remove_OnValveCycleTestProgress(
          ICalibrator3Events_OnValveCycleTestProgressEventHandler value)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            ICalibrator3Events_SinkHelper aEventSinkHelper = (ICalibrator3Events_SinkHelper)this.m_aEventSinkHelpers[index];
                            if (aEventSinkHelper.m_OnValveCycleTestProgressDelegate != null && aEventSinkHelper.m_OnValveCycleTestProgressDelegate.Equals((object)value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                                if (count > 1)
                                    break;
                                Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                                this.m_ConnectionPoint = (IConnectionPoint)null;
                                this.m_aEventSinkHelpers = (System.Collections.ArrayList)null;
                                break;
                            }
                            ++index;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same steps as add_OnMeasurementDone, storing value in the valve-cycle-done slot of a new
        /// helper.
        /// </summary>
        public void add_OnValveCycleTestDone(
          ICalibrator3Events_OnValveCycleTestDoneEventHandler value)
        {
            ICalibrator3Events_SinkHelper helper;
            int cookie;
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                helper = new ICalibrator3Events_SinkHelper();
                cookie = 0;
                this.m_ConnectionPoint.Advise((object)helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnValveCycleTestDoneDelegate = value;
                this.m_aEventSinkHelpers.Add((object)helper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Checks only the valve-cycle-done slot. Removing the last helper of any kind still
        /// releases the shared connection point.
        /// </summary>
        public void remove_OnValveCycleTestDone(
          ICalibrator3Events_OnValveCycleTestDoneEventHandler value)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            ICalibrator3Events_SinkHelper aEventSinkHelper = (ICalibrator3Events_SinkHelper)this.m_aEventSinkHelpers[index];
                            if (aEventSinkHelper.m_OnValveCycleTestDoneDelegate != null && aEventSinkHelper.m_OnValveCycleTestDoneDelegate.Equals((object)value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                                if (count > 1)
                                    break;
                                Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                                this.m_ConnectionPoint = (IConnectionPoint)null;
                                this.m_aEventSinkHelpers = (System.Collections.ArrayList)null;
                                break;
                            }
                            ++index;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Same steps as add_OnMeasurementDone, storing value in the measurement-by-steps-done slot
        /// of a new helper.
        /// </summary>
        public void add_OnMeasurementByStepsDone(
          ICalibrator3Events_OnMeasurementByStepsDoneEventHandler value)
        {
            ICalibrator3Events_SinkHelper helper;
            int cookie;
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_ConnectionPoint == null)
                    this.Init();
                helper = new ICalibrator3Events_SinkHelper();
                cookie = 0;
                this.m_ConnectionPoint.Advise((object)helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnMeasurementByStepsDoneDelegate = value;
                this.m_aEventSinkHelpers.Add((object)helper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// Checks only the measurement-by-steps-done slot, with the same last-helper release as the
        /// other remove_ methods.
        /// </summary>
        public void remove_OnMeasurementByStepsDone(
          ICalibrator3Events_OnMeasurementByStepsDoneEventHandler value)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter((object)this, ref lockTaken);
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            ICalibrator3Events_SinkHelper aEventSinkHelper = (ICalibrator3Events_SinkHelper)this.m_aEventSinkHelpers[index];
                            if (aEventSinkHelper.m_OnMeasurementByStepsDoneDelegate != null && aEventSinkHelper.m_OnMeasurementByStepsDoneDelegate.Equals((object)value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(aEventSinkHelper.m_dwCookie);
                                if (count > 1)
                                    break;
                                Marshal.ReleaseComObject((object)this.m_ConnectionPoint);
                                this.m_ConnectionPoint = (IConnectionPoint)null;
                                this.m_aEventSinkHelpers = (System.Collections.ArrayList)null;
                                break;
                            }
                            ++index;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit((object)this);
            }
        }

        /// <summary>
        /// The cast makes construction throw InvalidCastException if container is not an
        /// IConnectionPointContainer. The weak reference keeps the provider from holding that
        /// object alive.
        /// </summary>
        public ICalibrator3Events_EventProvider(object container)
        {
            this.m_wkConnectionPointContainer = new System.WeakReference((object)(IConnectionPointContainer)container, false);
        }

        public void Dispose()
        {
            // Looks up a non-public instance Finalize by reflection and runs it now, then
            // suppresses the finalizer so the garbage collector does not run it again.
            typeof(ICalibrator3Events_EventProvider).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize((object)this);
        }
    }
}
