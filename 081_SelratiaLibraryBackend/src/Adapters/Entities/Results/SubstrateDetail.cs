/*
 * Detail record for a substrate, with non-nullable status and creation date, CIE L*a*b* with C and
 * h, and optional measurements. SubstrateSearchFacade maps it to SubstrateDetailDto and turns
 * Measurements into its spectrum.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class SubstrateDetail
{
    public Guid Oid { get; set; }
    public string Name { get; set; }
    public string ColorPreview { get; set; }
    public LifeCycleStatusEnum StatusEnum { get; set; }

    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public double? CieC { get; set; }
    public double? CieH { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }

    public string Id { get; set; }
    public List<SpectrumDetails>? Measurements { get; set; }
}
