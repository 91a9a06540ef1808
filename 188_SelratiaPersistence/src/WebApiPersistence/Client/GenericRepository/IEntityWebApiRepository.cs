/*
 * Client-side repository contract for trackable entities stored behind a Web API. It covers saving
 * one or many entities, reading all, by ID or by filter set, counting, deleting by ID, and posting
 * a parameter to an action URL that returns entities.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Persistence.WebApiPersistence.Client.GenericRepository
{
    public interface IEntityWebApiRepository<TEntity> where TEntity : ITrackable
    {
        Task<int> SaveAsync(IEnumerable<TEntity> entities, CancellationToken cancellationToken);
        Task<int> SaveAsync(TEntity entity, CancellationToken cancellationToken);
        Task<IList<TEntity>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);
        /// <summary>
        /// The generic filter variants take a FilterSet subtype, so a derived filter set can be
        /// passed as its own type.
        /// </summary>
        Task<IList<TEntity>> InternalGetByFilterAsync<T>(T filterSet, CancellationToken cancellationToken) where T : FilterSet;
        Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken);
        Task<TEntity> GetSingleAsync(Guid id, CancellationToken cancellationToken);
        Task<int> DeleteAsync(Guid id, CancellationToken cancellationToken);
        bool LoadSaveHandlerEnabled { get; set; }
        Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken);
        Task<int> InternalCountAsync<T>(T filterSet, CancellationToken cancellationToken) where T : FilterSet;
        Uri CreateRequestUriWithAdditionalPath(string additionalPath);
        Task<IList<TEntity>> PostAsync(object parameter, string actionUrl, CancellationToken cancellationToken);
    }
}
