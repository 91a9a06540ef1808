/*
 * Forms the shared base for the web API repositories: every member forwards to one injected
 * IEntityWebApiRepository<TEntity>, which does the actual remote work. Each operation has an async
 * form that returns the repository's task and a sync form that runs that async form on the thread
 * pool and blocks on Result. The load and save handler switch is kept in a local field and pushed
 * into the repository whenever it is set.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Common;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public abstract class WebApiRepositoryBase<TEntity>: IRepository<TEntity>, IWebApiProxyRepository  where TEntity : ModelBase, ITrackable, IEntity<Guid>

{
    /// <summary>
    /// Shared with derived classes, which send their typed filter queries through it.
    /// </summary>
    protected readonly IEntityWebApiRepository<TEntity> Repository;

    protected WebApiRepositoryBase(IEntityWebApiRepository<TEntity> repository)
    {
        Repository = repository;
    }

    public Task<IList<TEntity>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.GetByFilterAsync(filterSet, cancellationToken);
    }

    public IList<TEntity> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public virtual Task<TEntity> GetSingleAsync(Guid id, CancellationToken cancellationToken)
    {
        return Repository.GetSingleAsync(id, cancellationToken);
    }

    public virtual TEntity GetSingle(Guid id, CancellationToken cancellationToken)
    {
        // Calls the virtual async method, so an override of GetSingleAsync also changes what
        // GetSingle returns; the same holds for Save and SaveAsync.
        return Task.Run(() => GetSingleAsync(id, cancellationToken), cancellationToken).Result;
    }

    public Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken)
    {
        return Repository.GetAllAsync(cancellationToken);
    }

    public IList<TEntity> GetAll(CancellationToken cancellationToken)
    {
        return Task.Run(() => GetAllAsync(cancellationToken), cancellationToken).Result;
    }

    public virtual Task<int> SaveAsync(IList<TEntity> entities, CancellationToken cancellationToken)
    {
        // The cast gives the list the static type IEnumerable<TEntity>, which decides which
        // repository SaveAsync overload is bound.
        return Repository.SaveAsync((IEnumerable<TEntity>)entities, cancellationToken);
    }
    
    public virtual int Save(IList<TEntity> entities, CancellationToken cancellationToken)
    {
        return Task.Run(() => SaveAsync(entities, cancellationToken), cancellationToken).Result;
    }

    public virtual Task<int> SaveAsync(TEntity entity, CancellationToken cancellationToken)
    {
        return Repository.SaveAsync(entity, cancellationToken);
    }

    public virtual int Save(TEntity entity, CancellationToken cancellationToken)
    {
        return Task.Run(() => SaveAsync(entity, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Starts true; the getter reads this field only, so it reflects the last value set through
    /// this property, not a change made directly on the repository.
    /// </summary>
    private bool loadSaveHandlersEnabled = true;
    public bool LoadSaveHandlerEnabled
    {
        get => loadSaveHandlersEnabled;
        set
        {
            loadSaveHandlersEnabled = value;
            Repository.LoadSaveHandlerEnabled = value;
        }
    }

    public Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return Repository.CountAsync(filterSet, cancellationToken);
    }

    public int Count(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
