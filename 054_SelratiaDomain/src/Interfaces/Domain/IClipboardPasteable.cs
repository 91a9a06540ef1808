using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// An entity that can be copied or moved through the clipboard. It carries identity, naming, parent
/// folder, cloning and modification-date concerns together.
/// </summary>
public interface IClipboardPasteable : ITrackable, INameableWithParentFolderOid, INameableWithOid, INameable, IHasReadableName,
    IEntity<Guid>, IHasReadableOid<Guid>, IHasReadableNameAndOid, IEntityWithParentFolderOid, ICloneableEntity,
    ICloneableDetailEntity, IModificationDate
{
    /// <summary>
    ///     Reference all used entities to a new folder.
    ///     - Used to move an entire entity to another folder.
    ///     - This is used by move/copy to clipboard action.
    /// </summary>
    /// <param name="newFolderOid">FolderOid of the new location.</param>
    void ChangeFolder(Guid newFolderOid);
}
