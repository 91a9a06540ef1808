/*
 * Connection source that reads the application's only connection and logs a warning when none is
 * available. Setting a connection is forwarded to the application's TryAddDbConnection, which
 * decides acceptance.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionWebApplication : UserDbConnectionBase
    {
        private readonly IApplication application;
        private readonly IColibriLoggerSingleton logger;

        public UserDbConnectionWebApplication(IApplication application, IColibriDbConnectionFactory colibriDbConnectionFactory, IColibriLoggerSingleton logger, UserDbConnectionKeeper userDbConnectionKeeper)
            : base(colibriDbConnectionFactory, userDbConnectionKeeper)
        {
            this.application = application;
            this.logger = logger;
        }

        protected override IReadonlyColibriDbConnection GetCurrentConnection()
        {
            var connections = application.Connections;
            // SingleOrDefault throws when the application holds more than one connection. The
            // warning covers both an empty list and a null collection.
            var lastConnection = connections?.SingleOrDefault();

            if (lastConnection == null)
            {
                logger.Warn("No connection available in the list of application connections.");
            }

            return lastConnection;
        }

        /// <summary>
        /// Building this list reads ReadonlyColibriDbConnection, so it also triggers the warning
        /// and yields a single null element when no connection exists.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection => new List<IReadonlyColibriDbConnection>{ ReadonlyColibriDbConnection };

        protected override bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection colibriDbConnection)
        {
            return application.TryAddDbConnection(colibriDbConnection);
        }
    }
}
