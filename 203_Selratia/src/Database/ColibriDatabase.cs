using Selratia.DataLayer;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.Database;

/// <summary>
/// Maintenance calls on the connected Colibri database.
/// </summary>
public static class ColibriDatabase
{
    /// <summary>
    /// Runs a stored procedure that takes no parameters and returns no rows.
    /// </summary>
    public static void ExecuteStoredProcedure(string uspName)
    {
        DataLayerBase.CreateDataHelper().ExecuteNonQuery(Query.Create(uspName));
    }
}
