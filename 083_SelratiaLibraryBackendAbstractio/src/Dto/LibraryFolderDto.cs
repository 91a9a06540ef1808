/*
 * Immutable folder reference: id, name and type are fixed by the constructor and exposed through
 * get-only properties.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class LibraryFolderDto
{
    public Guid FolderOid { get; }
    public string FolderName { get; }
    public FolderTypeDtoEnum FolderType { get; }
    
    /// <summary>
    /// The name is a non-nullable string but is stored as given, without a check.
    /// </summary>
    public LibraryFolderDto(Guid folderOid, string name, FolderTypeDtoEnum folderType )
    {
        FolderOid = folderOid;
        FolderName = name;
        FolderType = folderType;
        
    }
}
