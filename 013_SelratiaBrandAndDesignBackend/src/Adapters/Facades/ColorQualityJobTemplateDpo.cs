/*
 * Immutable colour-quality job template with its Oid, name, owner, optional modification time and
 * contained jobs.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class ColorQualityJobTemplateDpo(
    Guid oid,
    string name,
    string jobOwner, 
    DateTime? modifiedAt, 
    IReadOnlyCollection<IColorQualityJobResponseDto> cqJobs): IColorQualityTemplateResponseDto
{
    public Guid Oid { get; } = oid;
    public string Name { get; } = name;
    public string JobOwner { get; } = jobOwner;
    public DateTime? ModifiedAt { get; } = modifiedAt;
    public IReadOnlyCollection<IColorQualityJobResponseDto> CqJobs { get; } = cqJobs;

    /// <summary>
    /// Convenience constructor that fills CqJobs with an empty array. Templates built this way
    /// expose an empty, non-null job collection whose count is 0.
    /// </summary>
    public ColorQualityJobTemplateDpo(Guid oid, string name, string jobOwner, DateTime? modifiedAt)
        : this(oid, name, jobOwner, modifiedAt, Array.Empty<IColorQualityJobResponseDto>()) { }
}
