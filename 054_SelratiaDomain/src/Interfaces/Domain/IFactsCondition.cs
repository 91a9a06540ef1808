/*
 * Describes the conditions a measurement was taken under: geometry, instrument type and serial
 * number, aperture, filter type and an optional bandpass-corrected state, all of them settable. It
 * also has a getter that returns the matching facts spectrum format.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;
using ColorQualityBandpassCorrectedState = Selratia.Produce.Cq.Entities.Common.Enums.ColorQualityBandpassCorrectedState;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IFactsCondition : ISpecularCondition, IFilterTypePropertyInternals
    {
        string Geometry { get; set; }
        string InstrumentTypeId { get; set; }
        string InstrumentSerialNumber { get; set; }
        string Aperture { get; set; }
        ColorQualityFilterType ColorQualityFilterType { get; set; }

        ColorQualitySpectrumFormat GetFactsSpectrumFormat();

        ColorQualityBandpassCorrectedState? BandpassCorrectedState { get; set; }
    }
}
