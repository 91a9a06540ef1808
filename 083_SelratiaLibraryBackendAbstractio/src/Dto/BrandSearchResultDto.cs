/*
 * Describes one brand search hit: an object id plus a nullable name, id, two lifecycle statuses,
 * standard name, paired start and end creation and modification dates, and custom properties kept
 * as one string.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class BrandSearchResultDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public string? Id { get; set; }
    public LifeCycleStatusEnum? Status { get; set; }
    public LifeCycleStatusEnum? SubBrandStatus { get; set; }
    public string? StandardName { get; set; }
    public DateTime? CreationDateStart { get; set; }
    public DateTime? CreationDateEnd { get; set; }
    public DateTime? ModificationDateStar { get; set; }
    public DateTime? ModificationDateEnd { get; set; }
    public string? CustomProperties { get; set; }
}
