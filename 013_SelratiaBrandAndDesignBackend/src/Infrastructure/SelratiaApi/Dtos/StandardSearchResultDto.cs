/*
 * One standard search hit. The repository's search keeps only Oid, Name and Id from it. Oid is
 * nullable here, unlike in the detail record, and is passed on unchanged.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class StandardSearchResultDto
{
    public Guid? Oid { get; set; }
    public string Name { get; set; }
    public string Id { get; set; }
    public LifeCycleStatusEnum? StatusEnum { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? CieC { get; set; }
    public double? CieH { get; set; }
    public string ColorPreview { get; set; }
    public double? DeltaE { get; set; }
    public double? DeltaE00 {  get; set; }
    public List<SpectrumDto> Spectrum { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
}
