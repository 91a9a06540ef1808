using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FolderPkFilterSet = Selratia.Domain.EntitySearchParameters.FolderPkFilterSet;

namespace Selratia.Domain.Interfaces.Services;

public interface IRepositoryService
{
    /// <summary>
    /// Looks up a repository by runtime entity type when the type is only known as a Type.
    /// </summary>
    IBaseRepository GetRepository(Type type);

    IRepository<T> GetRepository<T>() where T : class;

    /// <summary>
    /// entityType chooses the repository while TEntity only sets the element type of the result.
    /// </summary>
    Task<IList<TEntity>> GetByFilterAsync<TEntity>(System.Type entityType, FilterSet filterSet, CancellationToken cancellationToken);
    Task<IList<TEntity>> GetByOidsAsync<TEntity>(System.Type entityType, IEnumerable<Guid> oids, CancellationToken cancellationToken);
    Task<IList<TEntity>> GetByFilterAsync<TEntity>(FilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Returns entities as nameables with parent folder, as used for renaming and unique naming.
    /// </summary>
    Task<IList<INameableWithParentFolderOid>> GetByFilterAsyncAsNameable(System.Type entityType, FolderPkFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Every SaveAsync returns the number of affected rows.
    /// </summary>
    Task<int> SaveAsync(IList<ICloneableDetailEntity> items, CancellationToken cancellationToken);
    Task<int> SaveAsync(IList<INameableWithParentFolderOid> items, CancellationToken cancellationToken);
    Task<int> SaveAsync<T>(IList<T> items, CancellationToken cancellationToken) where T : ModelBase;
    Task<int> SaveAsync(Type entityType, IList<ModelBase> items, CancellationToken cancellationToken);

    Task<ModelBase> GetSingleAsync(Type entityType, Guid oid, CancellationToken cancellationToken);
    /// <summary>
    /// Builds a filter by folder oids, unlike GetFilterSetByElementType, which filters by primary
    /// keys.
    /// </summary>
    FolderPkFilterSet GetFolderPkFilterSetByElementType(Type elementType, Guid[] folderGuids);
    FolderPkFilterSet GetFilterSetByElementType(Type elementType, Guid[] primaryKeys);
    
    /// <summary>
    /// Rename a <see cref="INameableWithParentFolderOid"/>.
    /// Check also the other <see cref="INameableWithParentFolderOid"/> entities in the same folder for naming conflicts.
    /// </summary>
    /// <param name="entity"><see cref="INameableWithParentFolderOid"/> to confirm a new specified name.</param>
    /// <param name="newName">The new proposed name for <see cref="INameableWithParentFolderOid"/> entity.</param>
    /// <param name="cancellationToken"></param>
    /// <return>First value is successful true/false. Second value: error message or new proposed name </return>
    Task<Tuple<bool, string>> TryRenameAsync(INameableWithParentFolderOid entity, string newName,
        CancellationToken cancellationToken);
    
    /// <summary>
    /// Compares against entitiesInFolder only; list every sibling or duplicates can slip through.
    /// </summary>
    void SetUniqueNameForElement(INameableWithParentFolderOid entity,
        IList<INameableWithParentFolderOid> entitiesInFolder);
    
    /// <summary>
    /// Loads the siblings of folderOid itself and then makes each name unique.
    /// </summary>
    Task SetUniqueNameForElementsAsync(IList<INameableWithParentFolderOid> entities, Guid folderOid, CancellationToken cancellationToken);
}
