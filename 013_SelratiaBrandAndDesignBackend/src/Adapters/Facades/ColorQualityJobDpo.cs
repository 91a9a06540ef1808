/*
 * Immutable summary of one colour-quality job: Oid, name, owner, optional modification time, pass
 * result and status.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class ColorQualityJobDpo(
    Guid oid,
    string name,
    string jobOwner,
    DateTime? modifiedAt,
    bool? passed,
    string status
    ) : IColorQualityJobResponseDto
{
    public Guid Oid { get; } = oid;
    public string Name { get; } = name;
    public string JobOwner { get; } = jobOwner;
    public DateTime? ModifiedAt { get; } = modifiedAt;
    /// <summary>
    /// Three states are possible: true, false, or null when no result is set.
    /// </summary>
    public bool? Passed { get; } = passed;
    public string Status { get; } = status;
}
