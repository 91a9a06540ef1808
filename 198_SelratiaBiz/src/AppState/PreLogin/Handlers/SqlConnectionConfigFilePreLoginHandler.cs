/*
 * Adds a SQL connection from the SqlConnectionString setting, but only while the application is
 * still extensible; a locked application or a missing setting passes through unchanged.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class SqlConnectionConfigFilePreLoginHandler : PreLoginHandlerBase
    {
        private readonly IConfigurationManager configurationManager;
        private readonly IColibriDbConnectionFactory connectionFactory;

        public SqlConnectionConfigFilePreLoginHandler(IConfigurationManager configurationManager, IColibriDbConnectionFactory connectionFactory)
        {
            this.configurationManager = configurationManager;
            this.connectionFactory = connectionFactory;
        }

        public override IApplication Process(IApplication application)
        {
            if (!application.ExtensibleConnection)
            {
                return Successor is null ? application : Successor.Process(application);
            }

            string? connectionString = this.configurationManager.GetSetting("SqlConnectionString");
            // IsNullOrEmpty does not catch whitespace, so a blank-but-spaced value goes on to the
            // factory.
            if (string.IsNullOrEmpty(connectionString))
            {
                return this.Successor is null ? application : this.Successor.Process(application);
            }

            var dbConnection = this.connectionFactory.CreateFromConnectionString(connectionString);
            application.TryAddDbConnection(dbConnection);
            // The add result is ignored, so the application is locked even when the connection was
            // refused, and any later handler that tests ExtensibleConnection skips its own.
            application.SetIsExtensibleToFalse();
            return this.Successor is null ? application : this.Successor.Process(application);
        }
    }

}
