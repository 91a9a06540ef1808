/*
 * Search filter by name and modification-date range, with paging; the parameterless constructor
 * leaves every field null.
 */
using System;

namespace Selratia.Domain.DbModelFragments.Search;

public record LibraryColorQualitySearch(
    string? Name,
    DateTime? ModificationDateStart,
    DateTime? ModificationDateEnd,
    int? PageSize,
    int? PageNumber)
{
    public LibraryColorQualitySearch() : this(null, null, null, null, null)
    {
    }
}
