/*
 * Resolves which result OIDs to work on. It uses the caller's explicit list when that list has
 * entries, and otherwise the OIDs of the results the folder repository returns for a folder.
 */
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Hub.Services
{
    public class RecipeOidLoader
    {
        private readonly IFolderRepository folderRepository;
        private readonly IObjectFactory objectFactory;
        private readonly IResultRepository resultRepository;

        public RecipeOidLoader(IFolderRepository folderRepository, IObjectFactory objectFactory, IResultRepository resultRepository)
        {
            this.resultRepository = resultRepository;
            this.folderRepository = folderRepository;
            this.objectFactory = objectFactory;
        }
        
        /// <summary>
        /// A non-empty list is returned as is, and folderOid is ignored. An empty list still
        /// triggers the folder query, even when folderOid is Guid.Empty.
        /// </summary>
        public async Task<IReadOnlyCollection<Guid>> GetRecipeOidsAsync(IReadOnlyCollection<Guid> optionalRecipeOids, Guid folderOid, CancellationToken ct = default)
        {
            if (optionalRecipeOids.Count > 0)
                return optionalRecipeOids;
            
            // The context is disposed when the method returns, so the folder query runs while it
            // is alive.
            using var readonlyRepositoryContext = new ReadonlyRepositoryContext();
            
            // The user state is created for each call through the object factory. It must be
            // non-null before the query runs.
            var userState = objectFactory.Create<IUserState>();
            ArgumentNullException.ThrowIfNull(userState, nameof(userState));
            
            return (await folderRepository.GetResultsByFolderRecursiveAsync(userState, folderOid, resultRepository, ct)).Select(i => i.Oid).ToArray();
        }
    }
}
