/*
 * Search hit for a substrate with preview, status, dates, id and optional spectra.
 */
using System;
using System.Collections.Generic;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class SubstrateSearchResultDto
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public string? ColorPreview { get; set; }

    /// <summary>
    /// Non-nullable, unlike the other search rows, so an unset status reads as Undefined.
    /// </summary>
    public LifeCycleStatusEnum StatusEnum { get; set; }

    public DateTime CreationDate { get; set; }
    
    public DateTime? ModificationDate { get; set; }

    public string? Id { get; set; }

    public List<SpectrumDto>? Spectrum { get; set; }
}
