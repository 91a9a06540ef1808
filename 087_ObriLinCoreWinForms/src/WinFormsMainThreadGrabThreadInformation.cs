/*
 * Keeps one process-wide execution-context info and, on request, copies its principal and cultures
 * onto the UI thread. Init creates a stopped WinForms timer, and TriggerGrabThreadInformation
 * starts it. The timer's single tick reads the current context data, applies it to the thread if
 * it is the global one, and then stops the timer. Init must run before triggers take effect, and
 * it must run on the UI thread so the ticks arrive there.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ObriLin.Core.Logging;
using ObriLin.Core.Threading;

namespace ObriLin.Core.WinForms
{
public static class WinFormsMainThreadGrabThreadInformation {
    /// <summary>
    /// Guards only the initialized flag; the timer is built after the lock is released.
    /// </summary>
    private static readonly object InitLock = new object();
    private static IRamphastosLogger logger = RamphastosLogging.GetLogger(typeof(WinFormsMainThreadGrabThreadInformation));

    private static bool initialized = false;
    private static System.Windows.Forms.Timer timer;

    private static RamphastosExecutionContextInfo globalExecutionContextInfo;

    public static void Init()
    {
        lock (InitLock)
        {
            if (initialized) {
                // Later calls return here, so only the first caller creates and wires the timer.
                return;
            }

            initialized = true;
        }

        timer = new System.Windows.Forms.Timer();

        timer.Tick += GrabPrincipalAndCultures;
        // This gives about 100 ms from a trigger to the grab; the timer is not started here.
        timer.Interval = 100;
    }

    public static void CreateGlobalExecutionContextInfo()
    {
        // The UI thread of a WinForms application normally runs in STA, so another apartment
        // suggests that the wrong thread got here first.
        if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA && RamphastosConfig.TryUpdateMainExecutionContextPrincipal)
        {
            logger.Warn(
                    "GlobalExecutionContextInfo is created on thread with ApartmentState!=ApartmentState.STA."
                + " This could be an indication that Init() did not get called on the main ui thread. "
                + "Or the first ui is not created on the  main ui thread. "
                + "TryUpdateMainExecutionContextPrincipal was true this is why the warning appears.");
        }
         // The fixed session id marks this info; GrabPrincipalAndCultures applies only data
         // carrying it.
         globalExecutionContextInfo =
          new RamphastosExecutionContextInfo(
            "belvano-locale",
            Thread.CurrentPrincipal);
        globalExecutionContextInfo.SetExecutionContext(ExecutionContext.Capture());
        RamphastosExecutionContext.SetExecutionContextData(globalExecutionContextInfo);
    }

    public static RamphastosExecutionContextInfo GetGlobalExecutionContextInfo()
    {
        // Created lazily on the first request, on whatever thread asks first.
        if (globalExecutionContextInfo == null) {
            CreateGlobalExecutionContextInfo();
        }

        return globalExecutionContextInfo;
    }

    public static void TriggerGrabThreadInformation()
    {
        // Before Init there is no timer, so triggers are dropped.
        if (!initialized) {
            return;
        }

        timer.Enabled = true;
        timer.Start();
    }

    private static void GrabPrincipalAndCultures(object sender, EventArgs args)
    {
        var executionContextInfo = RamphastosExecutionContext.GetExecutionContextData();
        // Null data, another session id or a missing principal each skip the copy.
        if (executionContextInfo == null
                  || executionContextInfo.SessionId
                  != "belvano-locale"
                  || executionContextInfo.Principal == null)
        {
            logger.Debug(
                      "Could not grab principal, culture, ui culture. "
                      + "This indicated a problem. Timer will get stopped nevertheless.");
        }
        else
        {
            Thread.CurrentPrincipal = executionContextInfo.Principal;
            Thread.CurrentThread.CurrentUICulture = executionContextInfo.CurrentUiCulture;
            Thread.CurrentThread.CurrentCulture = executionContextInfo.CurrentCulture;
        }

        // Stopping on every tick, whether or not the copy happened, gives one grab per start, and
        // several triggers before the tick still give one.
        timer.Enabled = false;
        timer.Stop();
    }
}
}
