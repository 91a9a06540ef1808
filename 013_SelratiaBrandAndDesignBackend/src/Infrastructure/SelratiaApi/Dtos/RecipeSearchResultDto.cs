/*
 * One recipe search hit. The standard repository reads StandardSampleOid to map a recipe Oid to a
 * standard Oid, and it treats null there the same as a missing recipe. Color values, deltas, dates
 * and viscosity are nullable too.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class RecipeSearchResultDto
{
    public Guid Oid { get; set; }
    public Guid? StandardSampleOid { get; set; }
    public string Name { get; set; }
    public string Id { get; set; }
    public LifeCycleStatusEnum? StatusEnum { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? DeltaE { get; set; }
    public double? DeltaE00 { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public int Sequence { get; set; }
    public double? Viscosity { get; set; }
}
