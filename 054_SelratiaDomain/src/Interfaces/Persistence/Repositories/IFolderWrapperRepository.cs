/*
 * Declares loading FolderWrapper entries for a given content Type, selected either by a
 * FolderFilterSet or by explicit folder oids, and saving a list of them. SaveAsync returns an int.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IFolderWrapperRepository
{
  Task<IList<FolderWrapper>> GetByFilterAsync(Type contentType, FolderFilterSet filter, CancellationToken cancellationToken);
  Task<IList<FolderWrapper>> GetByFoldersAsync(Type contentType, IEnumerable<Guid> folderOids, CancellationToken cancellationToken);
  Task<int> SaveAsync(IList<FolderWrapper> entities, CancellationToken cancellationToken);
}
