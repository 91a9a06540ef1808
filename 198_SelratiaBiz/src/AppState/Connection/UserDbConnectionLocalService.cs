/*
 * Connection source that delegates to the application. The current connection is the application's
 * only connection, and setting one is forwarded to the application's TryAddDbConnection.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionLocalService : UserDbConnectionBase
    {
        private readonly IApplication application;

        public UserDbConnectionLocalService(IColibriDbConnectionFactory colibriDbConnectionFactory, IApplication application, UserDbConnectionKeeper userDbConnectionKeeper)
            : base(colibriDbConnectionFactory, userDbConnectionKeeper)
        {
            this.application = application;
        }

        protected override IReadonlyColibriDbConnection GetCurrentConnection()
        {
            var connections = application.Connections;
            // SingleOrDefault returns null for an empty list and throws when the application holds
            // more than one connection. A null collection also yields null.
            return connections?.SingleOrDefault();
        }

        /// <summary>
        /// Always a one-element list, and that element is null when there is no current connection.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection => new List<IReadonlyColibriDbConnection>{ ReadonlyColibriDbConnection };
        
        protected override bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection colibriDbConnection)
        {
           return application.TryAddDbConnection(colibriDbConnection);
        }
    }
}
