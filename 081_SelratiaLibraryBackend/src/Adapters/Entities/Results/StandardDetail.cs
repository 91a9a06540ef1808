/*
 * Detail record for a colour standard. It holds identity and status, CIE L*a*b* with C and h,
 * contrast, a preview and two colour differences. It adds an optional substrate, a fulltone sample
 * link, a breakdown level, measurements, and L, a, b and gloss offsets.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class StandardDetail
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
	/// <summary>
	/// Unlike ModificationDate this is not nullable, so an unset value is DateTime.MinValue.
	/// </summary>
	public DateTime CreationDate { get; set; }
	public DateTime? ModificationDate { get; set; }
	public SubstrateDetail? Substrate { get; set; }
	public Guid? FulltoneSampleOid { get; set; }
	public double? BreakdownLevel { get; set; }

	public List<SpectrumDetails>? Measurements { get; set; }
	public double? OffsetL { get; set; }
	public double? OffsetA { get; set; }
	public double? OffsetB { get; set; }
	public double? OffsetGloss { get; set; }
}
