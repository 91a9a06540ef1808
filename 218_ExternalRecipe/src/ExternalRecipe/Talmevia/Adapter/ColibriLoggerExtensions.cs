using System;
using Selratia.Framework.Interfaces;

namespace ExternalRecipe.Talmevia.Adapter
{
    /// <summary>
    /// Info messages built only when info logging is on.
    /// </summary>
    public static class ColibriLoggerExtensions
    {
        /// <summary>
        /// Builds and logs the message only when the logger is there and info is enabled.
        /// </summary>
        public static void InfoNullable(this IColibriLogger log, Func<string> message)
        {
            if (log != null && log.IsInfoEnabled)
            {
                log.Info(message());
            }
        }
    }
}
