/*
 * Wraps one page of items as a List<T> and carries the paging figures. The two factories clamp
 * page number and size to at least 1, skip (page - 1) * size items, take size items and record the
 * full count. One factory works on an in-memory collection; the other runs asynchronously on an EF
 * Core query.
 */
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class PagedList<T> : List<T>
{
    public int CurrentPage { get; private set; }

    public int TotalPages { get; private set; }

    public int PageSize { get; private set; }

    public int TotalCount { get; private set; }

    public bool HasPrevious => CurrentPage > 1;
    public bool HasNext => CurrentPage < TotalPages;

    public PagedList(IEnumerable<T> items, int count, int pageNumber, int pageSize)
    {
        TotalCount = count;
        PageSize = pageSize;
        CurrentPage = pageNumber;
        // Example: 45 items with size 10 give ceil(4.5) = 5 pages. 0 items give 0 pages, so on
        // page 1 both HasNext and HasPrevious are false. The constructor clamps nothing; only the
        // factories ensure pageSize is at least 1.
        TotalPages = (int)Math.Ceiling(count / (double)pageSize);
        AddRange(items);
    }

    public static PagedList<T> ToPagedList(
        ICollection<T> source,
        int pageNumber,
        int pageSize)
    {
        var count = source.Count();
        var cleanPageNumber = SanitizePageNumber(pageNumber);
        var cleanPageSize = SanitizePageSize(pageSize);

        // Page 3 of size 10 skips 20 and takes 10. A page past the end yields an empty list, while
        // TotalCount keeps the full count.
        var items = source
            .Skip((cleanPageNumber - 1) * cleanPageSize)
            .Take(cleanPageSize)
            .ToList();
        return new PagedList<T>(items, count, cleanPageNumber, cleanPageSize);
    }

    public static async Task<PagedList<T>> ToPagedListAsync(
        IQueryable<T> source,
        int pageNumber,
        int pageSize)
    {
        // Counts the whole query in its own database round trip, before the page itself is
        // fetched.
        var count = await source.CountAsync();
        var cleanPageNumber = SanitizePageNumber(pageNumber);
        var cleanPageSize = SanitizePageSize(pageSize);
        var items = await source.Skip((cleanPageNumber - 1) * cleanPageSize).Take(cleanPageSize)
            .ToListAsync();
        return new PagedList<T>(items, count, cleanPageNumber, cleanPageSize);
    }

    private static int SanitizePageNumber(int pageNumber)
    {
        return pageNumber < 1 ? 1 : pageNumber;
    }

    private static int SanitizePageSize(int pageSize)
    {
        return pageSize < 1 ? 1 : pageSize;
    }
}
