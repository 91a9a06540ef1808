/*
 * Search row for a substrate with identity, preview, status, dates and an optional measurement
 * list. It is the element type of the PagedList that SubstrateSearchFacade searches return.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class SubstrateSearchResult
{
    public Guid Oid { get; set; }
    public string Name { get; set; }
    public string ColorPreview { get; set; }
    public LifeCycleStatusEnum StatusEnum { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string Id { get; set; }
    public List<SpectrumDetails>? Measurements { get; set; }
}
