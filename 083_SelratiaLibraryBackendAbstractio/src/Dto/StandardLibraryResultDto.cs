/*
 * Library listing row for a standard, with short-named L, A, B, C, H colour values, contrast,
 * status, sample type, folder and custom property results. Dates, folder and sample type are
 * non-nullable value types.
 */
using System;
using System.Collections.Generic;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class StandardLibraryResultDto
{
    public Guid Oid { get; set; }

    public double? L { get; set; }

    public double? A { get; set; }

    public double? B { get; set; }

    public double? C { get; set; }

    public double? H { get; set; }

    public double? Contrast { get; set; }

    public string? Name { get; set; }

    public string? Id { get; set; }

    public string? Memo { get; set; }

    public LifeCycleStatusEnum? StatusEnum { get; set; }

    /// <summary>
    /// Non-nullable; when not set it reads as Unspecified, the enum's zero member.
    /// </summary>
    public SampleTypeEnum SampleTypeEnum { get; set; }

    public string? ColorPreview { get; set; }

    public DateTime CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public Guid FolderOid { get; set; }

    /// <summary>
    /// Null when no properties were loaded; an empty list is a separate state.
    /// </summary>
    public List<PropertyResultDto>? Properties { get; set; }
}
