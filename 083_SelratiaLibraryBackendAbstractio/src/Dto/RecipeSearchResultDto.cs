/*
 * Flat row for one recipe found by a search, with its CIE L*a*b* values, colour differences,
 * lifecycle status, dates and viscosity. Every measured value is nullable, so consumers must
 * handle rows that lack colour data.
 */
using System;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class RecipeSearchResultDto
{
    public Guid Oid { get; set; }

    public Guid? StandardSampleOid { get; set; }

    /// <summary>
    /// Non-nullable, so an unset sequence reads as 0.
    /// </summary>
    public int Sequence { get; set; }

    public string? Name { get; set; }

    public string? Id { get; set; }

    public LifeCycleStatusEnum? StatusEnum { get; set; }

    public double? CieL { get; set; }

    public double? CieA { get; set; }

    public double? CieB { get; set; }

    public double? DeltaE { get; set; }

    public double? DeltaE00 { get; set; }

    public DateTime? CreationDate { get; set; }
    
    public DateTime? ModificationDate { get; set; }

    public double? Viscosity { get; set; }
}
