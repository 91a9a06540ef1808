/*
 * Startup runs only the inherited pre-login handler, leaving out the base class's
 * database-connection check and status initialization; connection and URL behaviour come unchanged
 * from ApplicationLocalService.
 */
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationEmeas : ApplicationLocalService
    {
        public ApplicationEmeas(IObjectFactory objectFactory, IConfigurationManager configurationManager, ApplicationBaseKeeper applicationBaseKeeper) : base(objectFactory, configurationManager, applicationBaseKeeper)
        {
        }

        /// <summary>
        /// Completes synchronously, so a missing connection does not stop startup here.
        /// </summary>
        public override Task StartUpAsync(CancellationToken ct = new CancellationToken())
        {
            PreLoginSequence.Process(this);
            return Task.CompletedTask;
        }
        
    }
}
