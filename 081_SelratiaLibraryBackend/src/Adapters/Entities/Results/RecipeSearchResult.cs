/*
 * Search-result row for a recipe. It holds an optional standard sample link, name, id, status, CIE
 * L*a*b* values, two colour differences, dates, a sequence number and viscosity.
 */
using System;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class RecipeSearchResult
{
	public Guid Oid { get; set; }
	public Guid? StandardSampleOid { get; set; }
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

	/// <summary>
	/// Not nullable, so it reads 0 when never set.
	/// </summary>
	public int Sequence { get; set; }
	public double? Viscosity { get; set; }
}
