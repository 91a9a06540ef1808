/*
 * Binds the shared folder-wrapper repository logic to the EF6 folder repository and marks it as an
 * EF6 repository; the constructor only hands its dependencies to the base class.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class FolderWrapperEf6Repository : FolderWrapperRepository<FolderEf6Repository>, IEf6Repository
{
    public FolderWrapperEf6Repository(FolderEf6Repository folderRepository,
        IRepositoryService repositoryService,
        IColibriLoggerSingleton log,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) 
        : base(folderRepository, repositoryService, log, colibriClaimsPrincipalProvider)
    {
    }
}
