/*
 * Turns command-line arguments into the application's database connection. With no connection
 * string it passes the application on untouched. Otherwise it records the user credentials on a
 * freshly created user connection object, builds a connection from the string, adds it and locks
 * the application against further connections before continuing the chain. A refused add ends the
 * chain with an exception.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Crypto;
using Selratia.Framework.DependencyInjection;
using System;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class CommandLinePreLoginHandler : PreLoginHandlerBase
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriDbConnectionFactory connectionFactory;
        private readonly ICmdLineArgsController cmdLine;
        public CommandLinePreLoginHandler(ICmdLineArgsController commandLineArgsController, IColibriDbConnectionFactory connFactory, IObjectFactory objectFactory)
        {
            this.cmdLine = commandLineArgsController;
            this.connectionFactory = connFactory;
            this.objectFactory = objectFactory;
        }

        public override IApplication Process(IApplication application)
        {
            string connectionString = cmdLine.Args.ConnectionString;

            if (string.IsNullOrWhiteSpace(connectionString)) return this.Successor is null ? application : this.Successor.Process(application);

            string userId = cmdLine.Args.Userid;
            // An already encrypted password is used as given; otherwise the plain Password
            // argument is encoded by a scoped encryptor taken from DiContainer.
            string passwordEncrypted = string.IsNullOrWhiteSpace(cmdLine.Args.EncryptedPassword) ? DiContainer
                .CreateScoped<IPasswordEncryptor>()
                .EncodePassword(cmdLine.Args.Password) : cmdLine.Args.EncryptedPassword;
            
            var conn = objectFactory.Create<IUserDbConnection>();
            conn.SetColibriUserCredentials(userId, passwordEncrypted);

            ColibriDatabaseConnection dbConnection = connectionFactory.CreateFromConnectionString(connectionString);

            if (application.TryAddDbConnection(dbConnection))
            {
                // Clearing extensibility makes the later config-setting handlers, which test
                // ExtensibleConnection, skip adding connections of their own.
                application.SetIsExtensibleToFalse();
                return Successor is null ? application : Successor.Process(application);
            }
            else
            {
                Console.WriteLine("No permission for connection from command line");
                // Inside PreLoginSequence this exception is caught and logged, so startup goes on
                // with the application as it stands.
                throw new ApplicationException("No permission for connection from command line");
            }
        }
    }
}
