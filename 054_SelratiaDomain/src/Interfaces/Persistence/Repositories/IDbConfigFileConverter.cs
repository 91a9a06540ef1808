/*
 * Declares converting a DatabaseDS into the list of ColibriDbConnection entries used by the new
 * connection format.
 */
using Selratia.Domain.FileEntities.Settings;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IDbConfigFileConverter
{
  IList<ColibriDbConnection> ConvertToNewDatabaseConnectionFormat(DatabaseDS databaseDs);
}
