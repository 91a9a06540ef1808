/*
 * Flattened view of one color standard returned by the standard service, with its substrate,
 * tolerances, measurements and custom properties.
 */
namespace Selratia.Specify.Application.Dtos;

public class StandardDetailDto
{
	/// <summary>
	/// Starts as an empty list rather than null, though MapDetail always replaces it with a list
	/// built from the domain tolerances.
	/// </summary>
	public List<ToleranceDto> Tolerances { get; set; } = [];
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public string ColorPreview { get; set; }
	public string Id { get; set; }
	/// <summary>
	/// Null when the domain standard has no substrate.
	/// </summary>
	public SubstrateDetailDto Substrate { get; set; }
	public string Memo { get; set; }
	public double? CieL { get; set; }
	public double? CieA { get; set; }
	public double? CieB { get; set; }
	public double? CieC { get; set; }
	public double? CieH { get; set; }
	public double? Contrast { get; set; }
	/// <summary>
	/// Null when the domain standard has no measurement list; otherwise it holds one entry per
	/// measurement, in the same order.
	/// </summary>
	public List<SpectrumDto> Spectrum { get; set; }
	public DateTime CreationDate { get; set; }
	public DateTime? ModificationDate { get; set; }
	public string UserModified { get; set; }
	public List<CustomPropertyDto> CustomProperties { get; set; }
	public Guid? FulltoneSampleOid { get; set; }
	public double? BreakdownLevel { get; set; }
	public double? OffsetL { get; set; }
	public double? OffsetA { get; set; }
	public double? OffsetB { get; set; }
	public double? OffsetGloss { get; set; }
	public Guid FolderOid { get; set; }
	public string FolderName { get; set; }
}
