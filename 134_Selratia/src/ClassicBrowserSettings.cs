/*
 * Saves the browser settings by asking the shared OpenFoldersKeeper singleton to write itself to
 * disk, and logs any failure rather than throwing it.
 */
using System;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;

namespace Selratia
{
    public class ClassicBrowserSettings : IClassicBrowserSettings
    {
        private readonly IColibriLoggerSingleton logger;

        /// <inheritdoc />
        public ClassicBrowserSettings(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        /// <inheritdoc />
        public void Save()
        {
            try
            {
                OpenFoldersKeeper.Instance.SaveToDisk();
            }
            catch (Exception exception)
            {
                // Any exception reaching here, including one raised while the singleton is first
                // created, is logged and not rethrown, so callers of Save never see it.
                this.logger.Error("Saving of open folders failed.", exception);
            }
        }
    }
}
