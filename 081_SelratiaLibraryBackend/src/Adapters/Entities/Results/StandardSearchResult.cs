/*
 * Search-result row for a standard. It holds identity, status, CIE L*a*b* with C and h, contrast,
 * preview, two colour differences, optional measurements and dates. Unlike StandardDetail it has
 * no substrate, offset or breakdown fields.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class StandardSearchResult
{
	public Guid Oid { get; set; }

	public string Name { get; set; }

	public string? Id { get; set; }

	public LifeCycleStatusEnum? StatusEnum { get; set; }

	public double? CieL { get; set; }

	public double? CieA { get; set; }

	public double? CieB { get; set; }

	public double? CieC { get; set; }

	public double? CieH { get; set; }

	public double? Contrast { get; set; }

	public string? ColorPreview { get; set; }

	public double? DeltaE { get; set; }

	public double? DeltaE00 { get; set; }

	public List<SpectrumDetails>? Measurements { get; set; }

	public DateTime CreationDate { get; set; }

	public DateTime? ModificationDate { get; set; }

}
