/*
 * Optional search filters and paging. The parameterless constructor sets every field to null, so
 * the record can be created without arguments.
 */
using System;

namespace Selratia.Domain.Tuples;

public record LibraryColorQualitySearchRequestDto(
    string? Name,
    DateTime? ModificationDateStart,
    DateTime? ModificationDateEnd,
    int? PageSize,
    int? PageNumber
)
{
    public LibraryColorQualitySearchRequestDto() : this(null, null, null, null, null) {}
}
