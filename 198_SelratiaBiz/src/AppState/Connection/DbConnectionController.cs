/*
 * Keeps the database connection list behind a read-only view, with an extensibility flag that
 * restricts which connections may enter. While the list is extensible, which includes whenever it
 * is empty, any connection is accepted. Once locked, only connections matching an existing entry
 * are accepted. TryAddConnection replaces entries with the same connection string and SQL user id,
 * TrySetSingleConnection replaces the whole list and locks it, and ClearConnectionList resets
 * everything.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

namespace Selratia.Biz.AppState.Connection
{
    public class DbConnectionController : IDbConnectionController
    {
        #region non-public

        private readonly IColibriLoggerSingleton log;
        private readonly IList<IReadonlyColibriDbConnection> connections;
        private bool isExtensible;
        #endregion

        public DbConnectionController(IColibriLoggerSingleton logger)
        {
            log = logger;
            connections = new List<IReadonlyColibriDbConnection>();
            // The read-only wrapper views the same list instead of copying it, so Connections
            // reflects every later add, remove and clear. The cast succeeds because the field was
            // created as a List.
            Connections = new ReadOnlyCollection<IReadonlyColibriDbConnection>(connections as List<IReadonlyColibriDbConnection>);
            IsExtensible = true;
            PreselectedIndex = 0;
        }

        public void ClearConnectionList()
        {
            connections.Clear();
            IsExtensible = true;
            PreselectedIndex = 0;
        }

#pragma warning disable CA2227
        public ReadOnlyCollection<IReadonlyColibriDbConnection> Connections { get; private set; }
#pragma warning restore CA2227
        public bool TryAddConnection(IReadonlyColibriDbConnection connection)
        {
            if (connection == null)
            {
                return false;
            }

            if (!IsConnectionAllowed(connection))
            {
                log.InfoFormat("failed to add connection: {0}", connection.DisplayName);
                log.Info("Reason: ConnectionString not allowed by license");
                return false;
            }

            // Materialised with ToList before removing, so the list is not modified while the
            // query enumerates it.
            var existingConnections = connections.Where(i =>
                i.ConnectionString == connection.ConnectionString &&
                i.SqlUserId == connection.SqlUserId).ToList();

            foreach (var existingConnection in existingConnections)
            {
                connections.Remove(existingConnection);
            }

            // The new connection is appended, so replacing a duplicate moves it to the end and
            // shifts later indexes. PreselectedIndex is left unchanged here.
            connections.Add(connection);
            return true;
        }

        public bool TrySetSingleConnection(IReadonlyColibriDbConnection connection)
        {
            if (!IsConnectionAllowed(connection))
            {
                log.InfoFormat("failed to set connection: {0}", connection.DisplayName);
                log.Info("Reason: ConnectionString not allowed by license");
                return false;
            }

            // The allowed check runs before the wipe. When the list is locked, the new connection
            // must match an existing entry before that entry is discarded.
            connections.Clear();
            connections.Add(connection);
            IsExtensible = false;
            PreselectedIndex = 0;
            return true;
        }

        public bool IsExtensible
        {
            // An empty list always reports extensible, whatever the flag says.
            // SetIsExtensibleToFalse therefore has no visible effect until a connection exists.
            get => Connections.Count == 0 || isExtensible;
            private set => isExtensible = value;
        }

        public void SetIsExtensibleToFalse()
        {
            IsExtensible = false;
        }

        /// <summary>
        /// Reset to 0 by the constructor, ClearConnectionList and TrySetSingleConnection, and never
        /// checked against the list's count.
        /// </summary>
        public int PreselectedIndex { get; set; }

        private bool IsConnectionAllowed(IReadonlyColibriDbConnection connection)
        {
            if (IsExtensible)
            {
                return true;
            }

            // && binds tighter than ||, so this is (same catalog, server and schema) or same base
            // URI. For example, a connection on another server but with an equal BaseUri is
            // allowed.
            return connections.Any(x => x.Catalog == connection.Catalog
                                        && x.Server == connection.Server
                                        && x.Schema == connection.Schema
                                        || x.BaseUri == connection.BaseUri);
        }
    }
}
