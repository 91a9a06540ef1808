/*
 * Keeps saved database connections as row view models in a BindingList for data binding.
 * SetViewModels replaces all rows, sorted with the newest last connection first and then by
 * display name. Each row holds the time function, so LastConnectionLocalDateTime is computed again
 * on every read. MostRecent returns the first row, and a lookup by Oid searches the rows in order.
 */
using Selratia.Domain.Interfaces.Persistence;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Selratia.Client.UI;

public class DbConnectionDataSource
{
    public class DbConnectionViewModel
    {
        public DbConnectionViewModel(IReadonlyColibriDbConnection connection, Func<IReadonlyColibriDbConnection, DateTime> getLastConnectionLocalDateTime)
        {
            this.Connection = connection;
            // The lambda captures this row's connection, so every read calls the supplied function
            // again and can return a value other than the one used for sorting.
            this.getLastConnectionLocalDateTime = () => getLastConnectionLocalDateTime(connection);
        }

        public IReadonlyColibriDbConnection Connection { get; private init; }

        public string Server
        {
            get
            {
                // Web-access connections show their BaseUri in the Server column instead of a
                // server name.
                if (!Connection.IsWebAccessConnection)
                {
                    return Connection.Server;
                }

                return Connection.BaseUri.ToString();
            }
        }

        public string Catalog => Connection.Catalog;

        public DateTime LastConnectionLocalDateTime => getLastConnectionLocalDateTime();

        public string DisplayName => Connection.DisplayName;

        private Func<DateTime> getLastConnectionLocalDateTime;
    }

    private readonly BindingList<DbConnectionViewModel> rows = new();

    public void SetViewModels(IEnumerable<IReadonlyColibriDbConnection> connections, Func<IReadonlyColibriDbConnection, DateTime> getLastConnectionLocalDateTime)
    {
        if (connections == null)
        {
            throw new ArgumentNullException(nameof(connections));
        }

        // Bad input is rejected before the rows are cleared, so an exception leaves the existing
        // rows as they were.
        if (connections.Any(c => c is null))
        {
            throw new ArgumentNullException(nameof(connections), "contains a null entry");
        }

        #region retrieve values

        var localzedLastConnectionDateTimeService = getLastConnectionLocalDateTime;
        rows.Clear();

        // Example: at 10:00 "B", at 10:00 "A" and at 09:00 "C", the rows come out as A, B, C.
        // ToArray finishes sorting before any row is added.
        foreach (var row in connections.OrderByDescending(localzedLastConnectionDateTimeService).ThenBy(c => c.DisplayName).ToArray())
        {
            rows.Add(new(row, localzedLastConnectionDateTimeService));
        }
        #endregion
    }

    public bool TryGetViewModelByConnectionOid(Guid connectionOid, out DbConnectionViewModel? result)
    {
        // Searches linearly and returns the first match in sorted order if two rows share an Oid.
        DbConnectionViewModel? vm = rows.FirstOrDefault(vm => vm.Connection.Oid == connectionOid);

        if (vm is not null)
        {
            result = vm;
            return true;
        }

        result = null;
        return false;
    }

    /// <summary>
    /// Is null when there are no rows; otherwise it is the newest row only because of the order
    /// SetViewModels sets.
    /// </summary>
    public DbConnectionViewModel? MostRecent => rows.FirstOrDefault();


    /// <summary>
    /// Exposed as object for a control's DataSource; the BindingList sends change notifications on
    /// Clear and Add.
    /// </summary>
    public object DataSource => rows;
}
