/*
 * Copies the service bus connection string from configuration onto the application and passes it
 * on; it adds no database connections and leaves extensibility alone.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class SbConnectionPreLoginHandler : PreLoginHandlerBase
    {
        private readonly IConfigurationManager configurationManager;

        public SbConnectionPreLoginHandler(IConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
        }

        public override IApplication Process(IApplication application)
        {
            string serviceBussConnectionString = this.configurationManager.GetSetting("Microsoft.ServiceBus.ConnectionString");
            // A missing or empty setting keeps whatever ServiceBusConnectionString the application
            // already had.
            if (!string.IsNullOrEmpty(serviceBussConnectionString))
            {
                application.ServiceBusConnectionString = serviceBussConnectionString;
            }

            return this.Successor is null ? application : this.Successor.Process(application);
        }
    }

}
