namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// An entity stored in a folder that can be renamed; names are kept unique within the parent
/// folder given by <see cref="IEntityWithParentFolderOid.FolderOid"/>.
/// </summary>
public interface INameableWithParentFolderOid : INameable, IEntityWithParentFolderOid
{
}
