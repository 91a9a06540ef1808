/*
 * Search hit for a standard, carrying CIE values, two colour difference values, preview, status,
 * spectra and dates.
 */
using System;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class StandardSearchResultDto
{
    /// <summary>
    /// Nullable here, unlike the non-nullable Oid of the other result rows, so a hit may come
    /// without an id.
    /// </summary>
    public Guid? Oid { get; set; }

    public string? Name { get; set; }

    public string? Id { get; set; }

    public LifeCycleStatusEnum? StatusEnum { get; set; }

    public double? CieL { get; set; }

    public double? CieA { get; set; }

    public double? CieB { get; set; }

    public double? CieC { get; set; }

    public double? CieH { get; set; }

    public string? ColorPreview { get; set; }

    public double? DeltaE { get; set; }

    public double? DeltaE00 { get; set; }
    
    /// <summary>
    /// Null when no spectra were included with the hit.
    /// </summary>
    public List<SpectrumDto>? Spectrum { get; set; }

    public DateTime CreationDate { get; set; }
    
    public DateTime? ModificationDate { get; set; }
}
