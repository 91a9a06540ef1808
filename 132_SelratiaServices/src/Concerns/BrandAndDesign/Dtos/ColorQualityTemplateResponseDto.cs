/*
 * Immutable colour-quality template response with its jobs, and the job list carries a
 * ConcreteConverter attribute for ColorQualityJobDto arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain;
using Selratia.Services.Interfaces;
using Newtonsoft.Json;

namespace Selratia.Services.Concerns.BrandAndDesign.Dtos;

public class ColorQualityTemplateResponseDto : IColorQualityTemplateResponseDto
{
    public ColorQualityTemplateResponseDto(Guid oid, string name, string jobOwner, DateTime? modifiedAt,
        IEnumerable<ColorQualityJobDto> cqJobs)
    {
        Oid = oid;
        Name = name;
        JobOwner = jobOwner;
        ModifiedAt = modifiedAt;
        // Unlike the null-tolerant copies in the other DTOs, a null cqJobs makes ToList throw
        // ArgumentNullException here.
        CqJobs = cqJobs.ToList();
    }
    public Guid Oid { get; }
    public string Name { get; }
    public string JobOwner { get; }
    public DateTime? ModifiedAt { get; }
    [JsonConverter(typeof(ConcreteConverter<ColorQualityJobDto[]>))]
    public IReadOnlyCollection<IColorQualityJobResponseDto> CqJobs { get; }
}
