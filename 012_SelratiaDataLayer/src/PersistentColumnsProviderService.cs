/*
 * Exposes the shared provider's column-name sets through IPersistentColumnsProviderService,
 * passing the table name straight through.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.DataLayer;

public class PersistentColumnsProviderService : IPersistentColumnsProviderService
{
    public ISet<string> GetColumnNameSet(string tableName)
    {
        return PersistentColumnsProvider.Instance.GetColumnNameSet(tableName);
    }
}
