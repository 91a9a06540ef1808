/*
 * Details one color quality job: id, name, color preview, a nullable pass flag with its strategy
 * and status strings, a lifecycle status, a job type, audit dates and user, and its custom
 * properties.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColorQualityJobDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public string? ColorPreview { get; set; }
    public bool? Passed { get; set; }
    public string? PassedFailedStrategy { get; set; }
    public string? PassedFailedStatus { get; set; }
    public LifeCycleStatusEnum? JobStatusEnum { get; set; }
    public string? JobType { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
    public List<CustomPropertyDto>? CustomProperties { get; set; }
}
