/*
 * Full detail of one standard as read by the standard repository. The repository copies most of
 * these fields into a StandardDpo and derives a preview RGB from CieL, CieA and CieB. It does not
 * use Id, ColorPreview, Memo, Substrate or UserModified. CreationDate cannot be null, while
 * ModificationDate can.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class StandardDetailDto
{
    public Guid Oid { get; set; }
    public string Name { get; set; }
    public string ColorPreview { get; set; }
    public string Id { get; set; }
    public SubstrateDetailDto Substrate { get; set; }
    public string Memo { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? CieC { get; set; }
    public double? CieH { get; set; }
    public double? Contrast { get; set; }
    public string Illuminant { get; set; }
    public int Observer { get; set; }
    public List<SpectrumDto> Spectrum { get; set; }
    public DateTime CreationDate  { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string UserModified { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; set; }
    public Guid? FulltoneSampleOid { get; set; }
    public double? BreakdownLevel { get; set; }
    public double? OffsetL { get; set; }
    public double? OffsetA { get; set; }
    public double? OffsetB { get; set; }
    public double? OffsetGloss { get; set; }
    /// <summary>
    /// Unlike the other lists in this record, Tolerances starts as an empty list, and the
    /// repository maps it without a null fallback.
    /// </summary>
    public List<ToleranceDto> Tolerances { get; set; } = new();
}
