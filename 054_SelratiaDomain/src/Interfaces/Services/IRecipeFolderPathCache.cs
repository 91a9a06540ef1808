/*
 * Declares asynchronous resolution of a folder path string into its folder Oid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IRecipeFolderPathCache
{
    Task<Guid> GetFolderOidAsync(string folderPath, CancellationToken cancellationToken);
}
