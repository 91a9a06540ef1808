using System.Collections.ObjectModel;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Manages database connections
/// </summary>
public interface IDbConnectionController
{
    /// <summary>
    /// Tries to add a database connection if it is not already available in the list of connections.
    /// </summary>
    bool TryAddConnection( IReadonlyColibriDbConnection connection );

    /// <summary>
    /// Tries to set a database connection if it is not already available in the list of connections.
    /// </summary>
    bool TrySetSingleConnection( IReadonlyColibriDbConnection connection );

    /// <summary>
    /// Clears the list of connections.
    /// </summary>
    void ClearConnectionList();

    /// <summary>
    /// Gets a list of available database connections
    /// </summary>
    ReadOnlyCollection<IReadonlyColibriDbConnection> Connections { get; }
    /// <summary>
    /// Is this instance extensible or not? If not list of connections won't be modified.
    /// </summary>
    bool IsExtensible { get; }

    /// <summary>
    /// Prevents adding of database connections to the available list of connections
    /// </summary>
    void SetIsExtensibleToFalse();
    /// <summary>
    /// Index of preselected connection
    /// </summary>
    int PreselectedIndex { get; set; }

}
