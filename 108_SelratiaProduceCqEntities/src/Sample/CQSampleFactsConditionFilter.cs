/*
 * Filter whose defaults are the M0 filter, an empty aperture and serial number, the wildcard
 * instrument id and the default specular geometry.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQSampleFactsConditionFilter
{
    public FilterTypeCombinedEnum FilterType { get; set; } = FilterTypeCombinedEnum.M0;
    public SpecularGeometryTypeEnum SpecularGeometry { get; set; }
    public string Aperture { get; set; } = string.Empty;
    public string InstrumentId { get; set; } = InstrumentType.Wildcard.InstrumentId;
    public string InstrumentSerialnumber { get; set; } = "";
}
