/*
 * Extends the generic repository for the Settings entity with reads and counts filtered by a
 * SettingsFilterSet. The type is spelled out in full because the entity shares its name with its
 * own namespace.
 */
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface ISettingsRepository : IRepository<Selratia.Domain.DbEntities.Settings.Settings>
{
	Task<IList<Selratia.Domain.DbEntities.Settings.Settings>> GetByFilterAsync(SettingsFilterSet filterSet, CancellationToken cancellationToken);
	IList<Selratia.Domain.DbEntities.Settings.Settings> GetByFilter(SettingsFilterSet filterSet, CancellationToken cancellationToken);
	Task<int> CountAsync(SettingsFilterSet filterSet, CancellationToken cancellationToken);
	int Count(SettingsFilterSet filterSet, CancellationToken cancellationToken);
}
