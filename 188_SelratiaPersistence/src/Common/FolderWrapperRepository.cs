/*
 * Builds FolderWrapper objects that pair a requested folder key with the folders returned for it
 * and the content entities stored in those folders, and saves them back. GetByFoldersAsync puts
 * the caller's user groups and the given oids into a filter and passes it to GetByFilterAsync.
 * That method queries the folder repository once per primary key, then loads content of the
 * requested type through the repository service using the oids of the returned folders. Saving
 * writes each wrapper's folders and then its content, adding up the returned counts. Failures are
 * logged and turned into partial lists or zero instead of being thrown.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common
{
    public abstract class FolderWrapperRepository<TFolderRepository> : IFolderWrapperRepository
        where TFolderRepository : IFolderRepository
    {
        private readonly TFolderRepository folderRepository;
        private readonly IRepositoryService repositoryService;
        private readonly IColibriLoggerSingleton log;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        protected FolderWrapperRepository(
            TFolderRepository folderRepository,
            IRepositoryService repositoryService,
            IColibriLoggerSingleton log, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.folderRepository = folderRepository;
            this.repositoryService = repositoryService;
            this.log = log;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        public async Task<IList<FolderWrapper>> GetByFilterAsync(
            Type contentType, FolderFilterSet filter, CancellationToken cancellationToken)
        {
            IList<FolderWrapper> folderWrappers = new List<FolderWrapper>();
            try
            {
                // A null or empty key list returns an empty result without querying anything.
                if (filter.PrimaryKeys == null || filter.PrimaryKeys.Count < 1)
                {
                    return folderWrappers;
                }

                foreach (var primaryKey in filter.PrimaryKeys!)
                {
                    // Each key gets its own filter that carries only that oid as SelectedOid plus
                    // the caller's user groups. Depth is set to -1 for the folder query.
                    var selected = new FolderFilterSet()
                    {
                        SelectedOid = primaryKey
                    };
                    selected.AddUserGroups(filter.UserGroups);
                    selected.Depth = -1;

                    var folders = await folderRepository.GetByFilterAsync(selected, cancellationToken).ConfigureAwait(false);
                    // A key with no folders is skipped and gets no wrapper; later keys are still
                    // processed.
                    if (folders == null || folders.Count < 1)
                    {
                        log.Warn("GetByFilterAsync: No folders found!");
                        continue;
                    }

                    // Content is looked up by the oids of every folder returned for this key, not
                    // only by the key itself.
                    var content = await GetContent(contentType, folders, cancellationToken).ConfigureAwait(false);

                    // The folders and content are copied into new lists, so the wrapper does not
                    // hold the list instances returned by the repositories.
                    var wrapper = new FolderWrapper()
                    {
                        Oid = primaryKey,
                        AllFolders = new List<Folder>(folders),
                        Content = new List<ICloneableDetailEntity>(content)
                    };
                    folderWrappers.Add(wrapper);
                }

                return folderWrappers;
            }
            catch (Exception e)
            {
                // Wrappers added for earlier keys are kept, so a failure partway through returns a
                // partial list instead of an empty one.
                log.Error("GetByFilterAsync", e);
                return folderWrappers;
            }
        }

        public async Task<IList<FolderWrapper>> GetByFoldersAsync(
            Type contentType, IEnumerable<Guid> folderOids, CancellationToken cancellationToken)
        {
            IList<FolderWrapper> folderWrappers = new List<FolderWrapper>();
            try
            {
                FolderFilterSet filter = new FolderFilterSet();
                // The user groups come from the current claims principal, not from the caller.
                filter.AddUserGroups(colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
                filter.AddPrimaryKeys(folderOids);
                folderWrappers = await GetByFilterAsync(contentType, filter, cancellationToken).ConfigureAwait(false);
                return folderWrappers;
            }
            catch (Exception e)
            {
                // GetByFilterAsync already catches its own errors, so this catch covers failures
                // while building the filter, such as reading the claims.
                log.Error("GetByFilterAsync", e);
                return folderWrappers;
            }
        }

        private async Task<IList<ICloneableDetailEntity>> GetContent(Type contentType,
            IList<Folder> folders, CancellationToken cancellationToken)
        {
            // An empty folder list returns empty content before any filter is built.
            if (folders.Count == 0)
            {
                return new List<ICloneableDetailEntity>();
            }

            // The repository service turns the content type and folder keys into a filter. A null
            // filter reaches the exception below, which GetByFilterAsync catches and logs, ending
            // the loop with the wrappers built so far.
            var folderFilterSet = repositoryService.GetFolderPkFilterSetByElementType(contentType, folders.Select(f => f.Oid)
                .ToArray());
            if (folderFilterSet != null)
            {
                var content = await repositoryService.GetByFilterAsync<ICloneableDetailEntity>(
                    contentType, folderFilterSet, cancellationToken).ConfigureAwait(false);
                return content!;
            }

            throw new NotImplementedException("TODO");
        }

        public async Task<int> SaveAsync(FolderWrapper entity, CancellationToken cancellationToken)
        {
            return await SaveAsync(new List<FolderWrapper>() { entity }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// For each wrapper the folders are saved before its content, and both counts are added to
        /// the total. For example, 2 folders and 5 content entries count as 7.
        /// </summary>
        public async Task<int> SaveAsync(IList<FolderWrapper> entities, CancellationToken cancellationToken)
        {
            int updated = 0;
            try
            {
                foreach (var folderWrapper in entities)
                {
                    updated += await folderRepository.SaveAsync(folderWrapper.AllFolders, cancellationToken).ConfigureAwait(false);

                    updated += await repositoryService.SaveAsync(folderWrapper.Content, cancellationToken).ConfigureAwait(false);
                }

                return updated;
            }
            catch (Exception e)
            {
                // The method returns 0 even when some writes already happened; the log records how
                // many had been counted before the failure.
                log.Error($"SaveAsync: Already updated {updated} entries", e);
                return 0;
            }
        }
    }
}
