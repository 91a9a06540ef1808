using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Service to handle the <see cref="IHasReportSettingsRelation"/>.
/// Handling is used to update the internal model in the dictionary and also to sync the DB.
/// </summary>
/// <typeparam name="TEntity"></typeparam>
public interface IReportSettingsRelationService<TEntity> where TEntity: ModelBase, IHasReportSettingsRelation
{
    /// <summary>
    /// Returns the same entity with its report settings relation loaded.
    /// </summary>
    Task<TEntity> LoadReportSettingsRelationAsync(TEntity entity, CancellationToken cancellationToken);
    Task<IList<TEntity>> LoadReportSettingsRelationAsync(IList<TEntity> entities, CancellationToken cancellationToken);
    /// <summary>
    /// Returns the number of rows written to the database when the relation dictionaries are
    /// synced.
    /// </summary>
    Task<int> SaveReportSettingRelationsDictionaryAsync(IList<TEntity> entities, CancellationToken cancellationToken);
    Task<int> SaveReportSettingRelationsDictionaryAsync(TEntity entity, CancellationToken cancellationToken);
}
