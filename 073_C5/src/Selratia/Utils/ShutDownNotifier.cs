/*
 * Offers two static events: ShuttingDown, raised on request by WantToShutDown, and ShutDown,
 * raised when the WinForms application exits, after which all SQL connection pools are cleared.
 */
using System;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;

namespace Selratia.Utils;

public class ShutDownNotifier
{
    /// <summary>
    /// The static constructor runs on first use of the type, so the exit handler is attached only
    /// once this class has been touched.
    /// </summary>
    static ShutDownNotifier()
    {
        Application.ApplicationExit += Application_ApplicationExit;
    }

    private static void Application_ApplicationExit(object sender, EventArgs e)
    {
        if(ShutDown != null)
        {
            ShutDown(sender, e);
        }
        // Runs after the ShutDown handlers, so they can still use pooled connections first.
        SqlConnection.ClearAllPools();
    }

    public static event EventHandler ShuttingDown;

    public static event EventHandler ShutDown;

    /// <summary>
    /// Raises ShuttingDown with null sender and arguments; it does not itself exit the application.
    /// </summary>
    public static void WantToShutDown()
    {
        if(ShuttingDown != null)
        {
            ShuttingDown(null, null);
        }
    }
}
