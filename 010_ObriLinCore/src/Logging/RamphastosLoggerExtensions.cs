using System;

namespace ObriLin.Core.Logging
{
    /// <summary>
    /// Guards for log calls whose message is costly to build.
    /// </summary>
    public static class RamphastosLoggerExtensions
    {
        /// <summary>
        /// Runs the log action only when the logger has debug output on.
        /// </summary>
        public static void IfDebug(this IRamphastosLogger logger, Action logAction)
        {
            if (logger.IsDebugEnabled())
            {
                logAction();
            }
        }
    }
}
