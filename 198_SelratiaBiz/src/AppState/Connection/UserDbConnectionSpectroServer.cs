/*
 * Connection source that keeps its current connection in its own field. It accepts any connection
 * set on it and lists no available connections.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionSpectroServer : UserDbConnectionBase
    {
        private IReadonlyColibriDbConnection connection;
        public UserDbConnectionSpectroServer(IColibriDbConnectionFactory colibriDbConnectionFactory, UserDbConnectionKeeper userDbConnectionKeeper)
            : base(colibriDbConnectionFactory, userDbConnectionKeeper)
        {
        }

        protected override IReadonlyColibriDbConnection GetCurrentConnection()
        {
            return connection;
        }
        
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection => new List<IReadonlyColibriDbConnection>();

        protected override bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection colibriDbConnection)
        {
            // Accepts any value without checks, so passing null clears the current connection and
            // still returns true.
            connection = colibriDbConnection;
            return true;
        }
    }
}
