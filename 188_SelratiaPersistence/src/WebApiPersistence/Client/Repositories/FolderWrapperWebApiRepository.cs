using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <inheritdoc cref="FolderWrapperRepository{TRepo}" />
/// <remarks>
/// Do not change ctr, to avoid automagic ioc failures in InitializationInfrastructureService
/// </remarks>
public class FolderWrapperWebApiRepository : FolderWrapperRepository<FolderWebApiRepository>, IWebApiProxyRepository
{
    /// <inheritdoc />
    /// <remarks>
    /// Do not change ctr, to avoid automagic ioc failures in InitializationInfrastructureService
    /// </remarks>
    public FolderWrapperWebApiRepository(FolderWebApiRepository folderRepository, IRepositoryService repositoryService, IColibriLoggerSingleton log,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) :
        base(folderRepository, repositoryService, log, colibriClaimsPrincipalProvider)
    {
    }
}
