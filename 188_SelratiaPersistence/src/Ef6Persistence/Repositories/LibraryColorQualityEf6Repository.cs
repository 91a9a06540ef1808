/*
 * Reads color quality records from the read-only database connection by folder, by template name,
 * or by a filtered search, and projects each row into a LibraryColorQualityDto. Each method opens
 * its own context, holds a ReadonlyRepositoryContext for its whole run, and links the caller's
 * token with a five-minute timer. The two paged methods count the filtered rows before fetching
 * one page, so the total covers the whole filter and not just the page. Each loaded DTO is then
 * passed in turn to customPropertyTypeCache.PropertiesToDomainPropertiesAsync with the same linked
 * token.
 */
using System.Data.Entity;
using System.Linq.Expressions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbModelFragments;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.Search;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common;
using Selratia.Persistence.Ef6Persistence.Context;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

/// <summary>
/// The claims principal provider is used only by SearchColorQualityJobsAsync, to limit results to
/// the caller's user groups.
/// </summary>
public class LibraryColorQualityEf6Repository(
    IUserDbConnection userDbConnection,
    ICustomPropertyTypeCache customPropertyTypeCache,
    IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : IEf6Repository, ILibraryColorQualityRepository
{
    public async Task<IReadOnlyCollection<LibraryColorQualityDto>> GetColorQualityByFolderAsync(Guid folderOid,
        CancellationToken ct = default)
    {
        // A new context is built per call and disposed when the method returns, so no context is
        // shared between calls.
        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

        // The using declaration keeps this scope open until the method ends, which covers both the
        // query and the property conversion.
        using var _ = new ReadonlyRepositoryContext();

        // The linked source cancels when either the caller's token or this five-minute timer
        // fires, and both queries and the conversion loop observe it.
        using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(5));
        using var linkedCancellationTokenSource =
            CancellationTokenSource.CreateLinkedTokenSource(ct, cancellationTokenSource.Token);

        // This projection includes Memo, unlike the two search methods, and a folder with no rows
        // yields an empty list.
        List<LibraryColorQualityDto> colorQualityJobs = await ctx.ColorQuality.AsNoTracking()
            .Where(r => r.FolderOid == folderOid)
            .Select(c =>
                new LibraryColorQualityDto
                {
                    Oid = c.Oid,
                    Name = c.Name,
                    LastSequenceNumber = c.LastSequenceNumber,
                    ColorPreview = c.ColorPreview,

                    CreationDate = c.CreationDate,
                    ModificationDate = c.ModificationDate,
                    BusinessId = c.BusinessId,
                    Memo = c.Memo,
                    FolderOid = c.FolderOid,
                    IsTemplate = c.IsTemplate,
                    JobTypeEnum = c.JobTypeEnum,
                    CurrentStatusType = c.CurrentStatusType,
                    ColibriUser = c.ColibriUser,
                    PassedIndex = c.PassedIndex,
                    PassedColor = c.PassedColor,
                    Properties = c.Properties
                })
            .ToListAsync(linkedCancellationTokenSource.Token);
        // Conversions are awaited one after another, so the DTOs are processed in list order.
        foreach (LibraryColorQualityDto colorQuality in colorQualityJobs)
        {
            await customPropertyTypeCache.PropertiesToDomainPropertiesAsync(colorQuality,
                linkedCancellationTokenSource.Token).ConfigureAwait(false);
        }

        return colorQualityJobs;
    }

    public async Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>>
        GetColorQualityTemplatesByNameContainsAsync(string searchTerm, int pageSize, int pageNumber,
            ColorQualitySortingKeyEnum sortKey, SortingDirectionEnum sortDirection,
            CancellationToken ct = default)
    {
        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

        using var _ = new ReadonlyRepositoryContext();
        
        using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(5));
        using var linkedCancellationTokenSource =
            CancellationTokenSource.CreateLinkedTokenSource(ct, cancellationTokenSource.Token);

        // The join keeps only rows whose folder is of the template folder type, that are flagged
        // IsTemplate, and whose name contains searchTerm.
        var query = 
            from cq in ctx.ColorQuality.AsNoTracking()
            join f in ctx.Folders on cq.FolderOid equals f.Oid
            where (int)f.FolderType == (int)FolderType.FolderTypeEnum.ColorQualityTemplateId
                  && cq.IsTemplate
                  && cq.Name.Contains(searchTerm)
            select new LibraryColorQualityDto
            {
                // Memo is not projected here, so it keeps the DTO's default value.
                Oid = cq.Oid,
                Name = cq.Name,
                LastSequenceNumber = cq.LastSequenceNumber,
                ColorPreview = cq.ColorPreview,

                CreationDate = cq.CreationDate,
                ModificationDate = cq.ModificationDate,
                BusinessId = cq.BusinessId,
                FolderOid = cq.FolderOid,
                IsTemplate = cq.IsTemplate,
                JobTypeEnum = cq.JobTypeEnum,
                CurrentStatusType = cq.CurrentStatusType,
                ColibriUser = cq.ColibriUser,
                PassedIndex = cq.PassedIndex,
                PassedColor = cq.PassedColor,
                Properties = cq.Properties
            };

        // The count runs on the unordered, unpaged query, so it reports every match across all
        // pages.
        int totalCount = await query.CountAsync(linkedCancellationTokenSource.Token);

        // Name and ModificationDate honour the requested direction, while any other key falls back
        // to Name ascending and ignores sortDirection.
        IQueryable<LibraryColorQualityDto> orderedQuery = sortKey switch
        {
            ColorQualitySortingKeyEnum.Name => sortDirection == SortingDirectionEnum.Descending
                ? query.OrderByDescending(c => c.Name)
                : query.OrderBy(c => c.Name),
            ColorQualitySortingKeyEnum.ModificationDate => sortDirection == SortingDirectionEnum.Descending
                ? query.OrderByDescending(c => c.ModificationDate)
                : query.OrderBy(c => c.ModificationDate),
            _ => query.OrderBy(c => c.Name)
        };

        // The page number is 1-based; for example, pageNumber 3 with pageSize 20 skips 40 rows and
        // returns rows 41 to 60. A page beyond the last match returns an empty list, but the total
        // count is still reported.
        List<LibraryColorQualityDto> colorQualityJobs = await orderedQuery
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync(linkedCancellationTokenSource.Token);

        foreach (LibraryColorQualityDto colorQuality in colorQualityJobs)
        {
            await customPropertyTypeCache.PropertiesToDomainPropertiesAsync(colorQuality,
                linkedCancellationTokenSource.Token).ConfigureAwait(false);
        }

        // The response carries the page's items together with the full count and the paging values
        // that were used.
        return new PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>(colorQualityJobs, totalCount, pageSize, pageNumber);
    }

    public async Task<PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>> SearchColorQualityJobsAsync(LibraryColorQualitySearch libraryColorQualitySearch, CancellationToken ct = default)
    {
        // A null name, start or end switches off that filter in the query below.
        var name = libraryColorQualitySearch.Name;
        var start = libraryColorQualitySearch.ModificationDateStart;
        var end = libraryColorQualitySearch.ModificationDateEnd;
        // When unset, the page size defaults to 100 and the page number defaults to 1.
        int pageSize = libraryColorQualitySearch.PageSize ?? 100;
        int pageNumber = libraryColorQualitySearch.PageNumber ?? 1;

        // Only folders linked to at least one of these groups pass the filter, so a caller with no
        // groups gets no results.
        IReadOnlyCollection<Guid> userGroups = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims();

        using var ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

        using var _ = new ReadonlyRepositoryContext();

        using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(5));
        using var linkedCancellationTokenSource =
            CancellationTokenSource.CreateLinkedTokenSource(ct, cancellationTokenSource.Token);

        // The date bounds are inclusive; for example, start 1 March with end null keeps every job
        // modified on or after that moment. Only folders of the color quality job type are
        // searched.
        var query =
            from cq in ctx.ColorQuality.AsNoTracking()
            join f in ctx.Folders on cq.FolderOid equals f.Oid
            where (int)f.FolderType == (int)FolderType.FolderTypeEnum.ColorQualityId &&
                  (name == null || cq.Name.Contains(name)) &&
                  (start == null || cq.ModificationDate >= start.Value) &&
                  (end == null || cq.ModificationDate <= end.Value) &&
                  f.UserGroupFolder.Any(ugf => userGroups.Contains(ugf.ColibriUserGroupOid))
            select new LibraryColorQualityDto
            {
                // As with the template search, Memo is left out of this projection.
                Oid = cq.Oid,
                Name = cq.Name,
                LastSequenceNumber = cq.LastSequenceNumber,
                ColorPreview = cq.ColorPreview,

                CreationDate = cq.CreationDate,
                ModificationDate = cq.ModificationDate,
                BusinessId = cq.BusinessId,
                FolderOid = cq.FolderOid,
                IsTemplate = cq.IsTemplate,
                JobTypeEnum = cq.JobTypeEnum,
                CurrentStatusType = cq.CurrentStatusType,
                ColibriUser = cq.ColibriUser,
                PassedIndex = cq.PassedIndex,
                PassedColor = cq.PassedColor,
                Properties = cq.Properties
            };

        // The count is taken before paging and applies the same filters, including the user-group
        // restriction.
        int totalCount = await query.CountAsync(linkedCancellationTokenSource.Token);

        // Results are ordered newest first by ModificationDate before paging, so page 1 always
        // holds the most recently modified matches.
        List<LibraryColorQualityDto> colorQualityJobs = await query
            .OrderByDescending(c => c.ModificationDate)
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync(linkedCancellationTokenSource.Token);
        // Only the rows on the current page are passed to the cache for conversion.
        foreach (LibraryColorQualityDto colorQuality in colorQualityJobs)
        {
            await customPropertyTypeCache.PropertiesToDomainPropertiesAsync(colorQuality,
                linkedCancellationTokenSource.Token).ConfigureAwait(false);
        }

        // The page size and page number returned are the effective values, so any defaults applied
        // above are included.
        return new PagedResponse<IReadOnlyCollection<LibraryColorQualityDto>>(colorQualityJobs, totalCount, pageSize, pageNumber);
    }
}
