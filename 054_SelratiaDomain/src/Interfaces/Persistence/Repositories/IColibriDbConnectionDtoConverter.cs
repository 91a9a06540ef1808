/*
 * Declares conversion in both directions between the settings type ColibriDbConnection and
 * IReadonlyColibriDbConnection. Each direction handles either a single item or a sequence, and a
 * sequence comes back as a list.
 */
using Selratia.Domain.FileEntities.Settings;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IColibriDbConnectionDtoConverter
{
  IList<IReadonlyColibriDbConnection> Convert(IEnumerable<ColibriDbConnection> colibriDbConnectionDtos);
  IReadonlyColibriDbConnection Convert(ColibriDbConnection colibriDbConnectionDto);
  IList<ColibriDbConnection> Convert(IEnumerable<IReadonlyColibriDbConnection> readonlyColibriDbConnections);
  ColibriDbConnection Convert(IReadonlyColibriDbConnection colibriDbConnection);
}
