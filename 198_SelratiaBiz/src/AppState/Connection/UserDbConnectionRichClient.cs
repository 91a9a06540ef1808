/*
 * Connection source that lists all of the application's connections and keeps the user's current
 * choice in a separate keeper. A connection becomes current only after the application accepts it,
 * so a refused connection leaves the previous choice in place.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionRichClient : UserDbConnectionBase
    {
        private readonly IApplication application;
        private readonly UserDbConnectionRichClientKeeper userDbConnectionRichClientKeeper;

        public UserDbConnectionRichClient(IApplication application, IColibriDbConnectionFactory colibriDbConnectionFactory, UserDbConnectionKeeper userDbConnectionKeeper, UserDbConnectionRichClientKeeper userDbConnectionRichClientKeeper)
            : base(colibriDbConnectionFactory, userDbConnectionKeeper)
        {
            this.application = application;
            this.userDbConnectionRichClientKeeper = userDbConnectionRichClientKeeper;
        }

        protected override IReadonlyColibriDbConnection GetCurrentConnection()
        {
            return userDbConnectionRichClientKeeper.CurrentConnection;
        }

        /// <summary>
        /// ToList takes a snapshot, so later changes to the application's connections do not affect
        /// the returned list.
        /// </summary>
        public override IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection => application.Connections.ToList();
        
        protected override bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection connection)
        {
            // Registering with the application comes first. Setting the keeper before this check
            // would make a refused connection current.
            if (!application.TryAddDbConnection(connection))
            {
                return false;
            }
            userDbConnectionRichClientKeeper.CurrentConnection = connection;
            return true;
        }
    }
}
