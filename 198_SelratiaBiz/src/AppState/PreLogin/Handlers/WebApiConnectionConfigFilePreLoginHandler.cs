/*
 * Adds a web API connection built from the WebApiUrl setting while the application is still
 * extensible, then locks it; otherwise passes the application on untouched.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using System;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class WebApiConnectionConfigFilePreLoginHandler : PreLoginHandlerBase
    {
        private readonly IColibriDbConnectionFactory connectionFactory;
        private readonly IConfigurationManager configurationManager;

        public WebApiConnectionConfigFilePreLoginHandler(IColibriDbConnectionFactory connFactory, IConfigurationManager configurationManager)
        {
            this.connectionFactory = connFactory;
            this.configurationManager = configurationManager;
        }

        public override IApplication Process(IApplication application)
        {
            // Once an earlier handler has locked the application, the web API setting is ignored.
            if (!application.ExtensibleConnection)
            {
                return this.Successor is null ? application : this.Successor.Process(application);
            }

            string? serviceBussConnectionString = this.configurationManager.GetSetting("WebApiUrl");
            // Null and empty values are skipped here.
            if (string.IsNullOrEmpty(serviceBussConnectionString))
            {
                return this.Successor is null ? application : this.Successor.Process(application);
            }

            // The Uri constructor needs an absolute address; a relative or malformed value throws
            // UriFormatException, which propagates out of Process.
            var dbConnection = this.connectionFactory.CreateWebConnection(new Uri(serviceBussConnectionString));
            // The add result is ignored and the application is locked either way, so the SQL
            // setting handler that follows in the web services chain adds nothing.
            application.TryAddDbConnection(dbConnection);
            application.SetIsExtensibleToFalse();
            return this.Successor is null ? application : this.Successor.Process(application);
        }
    }
}
