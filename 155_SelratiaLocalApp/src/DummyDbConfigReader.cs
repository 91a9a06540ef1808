/*
 * Implements the database credential reader and connection repository without storage: credentials
 * come back as empty strings, connection lists come back empty, and every add or save call
 * discards its input.
 */
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.LocalApp
{
    using System.Collections.Generic;
    using System.Threading;
    using Domain.FileEntities.Settings;
    using Domain.Interfaces.Persistence;

    public class DummyDbConfigReader : IConfigReader
    {
        public string GetDatabaseUserId(string serverName)
        {
            return "";
        }

        public string GetDatabasePassword(string serverName)
        {
            return "";
        }

        /// <summary>
        /// Nothing is kept, so a later GetDatabaseUserPw for the same server still yields empty
        /// strings.
        /// </summary>
        public void AddDatabaseUserPw(string serverName, string userId, string password)
        {
            // do nothing
        }

        public void GetDatabaseUserPw(string serverName, out string userId, out string password)
        {
            userId = "";
            password = "";
        }

        public void InitServerAccessList()
        {
            // do nothing
        }
    }
    
    public class DummyDbConnectionFileRepository:IDbConnectionFileRepository
    {
        /// <summary>
        /// A new empty list is built on each call and wrapped in an already completed task; the
        /// token is not checked.
        /// </summary>
        public Task<IList<ColibriDbConnection>> LoadConnectionsAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult((IList<ColibriDbConnection>)new List<ColibriDbConnection>());
        }

        public IList<ColibriDbConnection> LoadConnections(CancellationToken cancellationToken)
        {
            return new List<ColibriDbConnection>();
        }

        public void SaveConnections(IList<ColibriDbConnection> connections, CancellationToken cancellationToken)
        {
            // do nothing
        }

        /// <summary>
        /// The completed task lets awaiting callers continue at once, with no write performed.
        /// </summary>
        public Task SaveConnectionsAsync(IList<ColibriDbConnection> connections, CancellationToken cancellationToken)
        {
            // do nothing
            return Task.CompletedTask;
        }

        /// <summary>
        /// The DatabaseDS overload is discarded in the same way as the list overload.
        /// </summary>
        public void SaveConnections(DatabaseDS databaseList, CancellationToken cancellationToken)
        {
            // do nothing
        }
    }
}
