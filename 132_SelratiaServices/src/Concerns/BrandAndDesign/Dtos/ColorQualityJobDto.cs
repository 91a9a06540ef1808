/*
 * Immutable summary of one colour-quality job: id, name, owner, optional modification time, a
 * nullable pass result and a status string, all assigned once in the constructor.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class ColorQualityJobDto : IColorQualityJobResponseDto
{
    public ColorQualityJobDto(Guid oid, string name, string jobOwner, DateTime? modifiedAt, bool? passed, string status)
    {
        Oid = oid;
        Name = name;
        JobOwner = jobOwner;
        ModifiedAt = modifiedAt;
        Passed = passed;
        Status = status;
    }

    public Guid Oid { get; }
    public string Name { get; }
    public string JobOwner { get; }
    public DateTime? ModifiedAt { get; }
    /// <summary>
    /// Null here is a third state, kept apart from both true and false.
    /// </summary>
    public bool? Passed { get; }
    public string Status { get; }
}
