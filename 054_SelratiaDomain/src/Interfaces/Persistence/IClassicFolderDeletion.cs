/*
 * Declares asynchronous, cancellable deletion of a folder identified by id and folder type. It
 * returns a bool.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IClassicFolderDeletion
{
    Task<bool> DeleteAsync(Guid previewFolderOid, FolderType folderType, CancellationToken ct = default);
}
