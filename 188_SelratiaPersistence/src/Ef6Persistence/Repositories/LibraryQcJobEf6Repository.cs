/*
 * Reads the quality-control jobs stored directly in one folder through the read-only database
 * connection, maps each to a LibraryQcJobDto, and has the custom property service fill their
 * custom properties before returning them. The query and the property load share one token that
 * cancels when the caller cancels or after five minutes, whichever comes first.
 */
using Selratia.Domain.DbModelFragments.QualityControl;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common;
using Selratia.Persistence.Ef6Persistence.Context;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class LibraryQcJobEf6Repository : IEf6Repository, ILibraryQcJobRepository
{
    private readonly ICustomPropertyService customPropertyService;
    private readonly IUserDbConnection userDbConnection;

    public LibraryQcJobEf6Repository(ICustomPropertyService customPropertyService, IUserDbConnection userDbConnection)
    {
        this.customPropertyService = customPropertyService;
        this.userDbConnection = userDbConnection;
    }

    /// <summary>
    /// Matches only on ParentFolderOid, so jobs in subfolders are not returned; a folder with no
    /// jobs yields an empty list, which is still passed to the property load.
    /// </summary>
    public async Task<IReadOnlyCollection<LibraryQcJobDto>> GetQcJobsByFolderAsync(Guid folderOid, CancellationToken ct = default)
    {
        using (var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
        {
            // This scope wraps both the query and the property load, so both run while it is
            // active.
            using (new ReadonlyRepositoryContext())
            {
                // Five-minute ceiling on the whole call, so a long query or load cannot run
                // without limit.
                using (var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(5)))
                {
                    // Cancels when either the caller's token or the timeout fires.
                    using (var linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(ct, cancellationTokenSource.Token))
                    {
                        // The projection runs in the database, so only the listed columns are
                        // fetched, and AsNoTracking skips change tracking for these rows.
                        var recipes =
                            await
                                ctx
                                    .Jobs
                                    .AsNoTracking()
                                    .Where(j => j.ParentFolderOid == folderOid)
                                    .Select(r => new LibraryQcJobDto
                                    {
                                        Oid = r.Oid,
                                        Name = r.Name,
                                        Memo = r.Memo,
                                        ColorPreview = r.ColorPreview,
                                        CreationDate = r.CreationDate,
                                        ModificationDate = r.ModificationDate,
                                        FolderOid = r.ParentFolderOid,
                                        Status = r.Status
                                    })
                                    .ToListAsync(linkedCancellationTokenSource.Token);

                        // Awaited inside the using blocks, so the token sources are not disposed
                        // before loading finishes.
                        await customPropertyService.LoadCustomPropertiesAsync(recipes, false, linkedCancellationTokenSource.Token).ConfigureAwait(false);

                        return recipes;
                    }
                }
            }
        }
    }
}
