/*
 * Asynchronous folder lookups that each take a list of group Guids and return FolderNodeDto
 * results, either as a single folder or as lists filtered by folder type or parent.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface IExternalFolderApi
{
    /// <summary>
    /// The only method whose result is nullable, so callers must handle a null folder.
    /// </summary>
    Task<FolderNodeDto?> GetFolderAsync(Guid folderOid, IList<Guid> userGroups);
    
    Task<List<FolderNodeDto>> GetFoldersAsync(IList<Guid> groups);

    Task<List<FolderNodeDto>> GetFoldersFlatAsync(IList<Guid> groups);

    Task<List<FolderNodeDto>> GetFoldersByTypeAsync(IList<Guid> groups, FolderTypeDtoEnum folderType);
    
    Task<List<FolderNodeDto>> GetFoldersFlatByTypeAsync(IList<Guid> groups, FolderTypeDtoEnum folderType);
    
    /// <summary>
    /// Overload that accepts several folder types instead of one.
    /// </summary>
    Task<List<FolderNodeDto>> GetFoldersFlatByTypeAsync(IList<Guid> groups, IList<FolderTypeDtoEnum> folderTypes);
    
    Task<List<FolderNodeDto>> GetOnlyTopLevelFoldersAsync(IList<Guid> groups,  FolderTypeDtoEnum folderType);

    Task<List<FolderNodeDto>> GetChildFoldersDtoAsync(IList<Guid> groups, Guid parentFolderOid);
}
