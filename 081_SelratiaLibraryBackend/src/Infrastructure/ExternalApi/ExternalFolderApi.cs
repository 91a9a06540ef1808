/*
 * Adapts FolderFacade to IExternalFolderApi. Each method copies the caller's group list into a
 * HashSet and converts any DTO folder type to the internal enum through FolderTypeMap. It then
 * calls the matching facade loader and maps the result back to FolderNodeDto with ToDto.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Facades;

namespace Selratia.Library.Backend.Infrastructure.ExternalApi;

public class ExternalFolderApi(FolderFacade folderFacade) : IExternalFolderApi
{
    public async Task<List<FolderNodeDto>> GetFoldersAsync(IList<Guid> groups)
    {
        // Copying the list into a HashSet removes duplicate group ids. For example, groups {A, A,
        // B} reach the facade as {A, B}.
        var result = await folderFacade.LoadFoldersByUserGroupAsync(new HashSet<Guid>(groups));
        return result.ToDto();
    }

    public async Task<FolderNodeDto?> GetFolderAsync(Guid folderOid, IList<Guid> userGroups)
    {
        var result = await folderFacade.LoadFolderAsync(folderOid, new HashSet<Guid>(userGroups));
        // The null-conditional operator passes a null facade result on as a null DTO instead of
        // calling ToDto on it.
        return result?.ToDto();
    }

    public async Task<List<FolderNodeDto>> GetFoldersFlatAsync(IList<Guid> groups)
    {
        var result = await folderFacade.LoadFoldersFlatByUserGroupAsync(new HashSet<Guid>(groups));
        return result.ToDto();
    }

    public async Task<List<FolderNodeDto>> GetFoldersByTypeAsync(IList<Guid> groups, FolderTypeDtoEnum folderType)
    {
        var result = await folderFacade.LoadFoldersByUserGroupAndTypeAsync(new HashSet<Guid>(groups), FolderTypeMap.FromDtoToEnum(folderType));
        return result.ToDto();
    }

    public async Task<List<FolderNodeDto>> GetFoldersFlatByTypeAsync(IList<Guid> groups, FolderTypeDtoEnum folderType)
    {
        var result = await folderFacade.LoadFoldersFlatByUserGroupAndTypeAsync(new HashSet<Guid>(groups), FolderTypeMap.FromDtoToEnum(folderType));
        return result.ToDto();
    }

    /// <summary>
    /// This overload accepts several folder types. Each one is converted and collected in a
    /// HashSet, so a type listed twice is sent only once.
    /// </summary>
    public async Task<List<FolderNodeDto>> GetFoldersFlatByTypeAsync(IList<Guid> groups, IList<FolderTypeDtoEnum> folderTypes)
    {
        var result = await folderFacade.LoadFoldersFlatByUserGroupAndTypeAsync(new HashSet<Guid>(groups), new HashSet<FolderTypeEnum>(folderTypes.Select(i => FolderTypeMap.FromDtoToEnum(i))));
        return result.ToDto();
    }

    /// <summary>
    /// The folder type is converted before the call, because the facade works with FolderTypeEnum
    /// and not the DTO enum.
    /// </summary>
    public async Task<List<FolderNodeDto>> GetOnlyTopLevelFoldersAsync(IList<Guid> groups, FolderTypeDtoEnum folderType)
    {
        var result = await folderFacade.GetOnlyTopLevelFoldersAsync(new HashSet<Guid>(groups), FolderTypeMap.FromDtoToEnum(folderType));
        return result.ToDto();
    }

    public async Task<List<FolderNodeDto>> GetChildFoldersDtoAsync(IList<Guid> groups, Guid parentFolderOid)
    {
        var result = await folderFacade.GetChildFoldersAsync(new HashSet<Guid>(groups), parentFolderOid);
        return result.ToDto();
    }
}
