/*
 * Detail of one color quality template. The dates and the pass flag are nullable, so absent values
 * stay distinct from defaults. It also carries a list of custom properties.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class ColorQualityTemplateDetailDto
{
    public Guid Oid { get; set; }
    public string BusinessId { get; set; }
    public string Name { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string UserModified { get; set; }
    public bool? Passed { get; set; }
    public string Status { get; set; }
    public List<CustomPropertyDto> CustomProperties { get; set; }
}
