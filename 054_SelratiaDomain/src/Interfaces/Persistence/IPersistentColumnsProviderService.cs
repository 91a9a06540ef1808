using System.Collections.Immutable;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Provides access to persistent columns, these properties will not be saved to the database
/// </summary>
public interface IPersistentColumnsProviderService
{
   /// <summary>
   /// Returns set of transient propteties.
   /// </summary>
   /// <param name="tableName">Name of the table.</param>
   ISet<string> GetColumnNameSet( string tableName );
}
