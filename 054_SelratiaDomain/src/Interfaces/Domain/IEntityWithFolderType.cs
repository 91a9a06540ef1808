/*
 * Exposes the folder type both as a settable enum value and as its class.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IEntityWithFolderType
    {
        FolderType.FolderTypeEnum FolderType { get; set; }
        FolderType FolderTypeClass { get; }
    }
}
