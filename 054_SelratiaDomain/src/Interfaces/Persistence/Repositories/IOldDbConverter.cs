using static Selratia.Domain.FileEntities.Settings.DatabaseDS;
using Selratia.Domain.FileEntities.Settings;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Converter between database model of ColorLab and xml model
/// </summary>
public interface IOldDbConverter
{
    /// <summary>
    /// Convert object from xml to database
    /// </summary>
    /// <param name="databaseInfoRow">Source object</param>
    /// <returns>Type of source object</returns>
    ColibriDbConnection FromOlDbConnection(DatabaseInfoRow databaseInfoRow);
}
