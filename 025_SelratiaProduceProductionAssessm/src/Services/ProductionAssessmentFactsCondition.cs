using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
    public partial class ProductionAssessmentFactsCondition : IFactsCondition, ISpecularCondition, IFilterTypePropertyInternals
    {
        /// <summary>
        /// Splits the combined specular geometry into geometry code and specular type and stores
        /// formats as ColorQuality enums. Bandpass state may be null.
        /// </summary>
        public ProductionAssessmentFactsCondition(SpecularGeometryType specularGeometryType, InstrumentType instrumentType, string instrumentSerialNumber, FilterTypeCombined filterTypeCombined, string aperture, SpectrumFormat spectrumFormat, ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            Geometry = specularGeometryType.GetGeometryType().Code;
            SpecularTypeEnum = specularGeometryType.GetSpecularType().ToColorQualitySpecularTypeEnum();
            InstrumentTypeId = instrumentType.InstrumentId;
            InstrumentSerialNumber = instrumentSerialNumber;
            ColorQualityFilterType = filterTypeCombined.ToColorQualityFilterType();
            Aperture = aperture;
            BandpassCorrectedState = bandpassCorrectedState;
            this.spectrumFormat = spectrumFormat.ToColorQualitySpectrumFormat();
        }

        public ColorQualityFilterType ColorQualityFilterType
        {
            // Goes through the explicit interface so that property access and direct calls on
            // IFilterTypePropertyInternals share one stored value.
            get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
            set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
        }

        /// <summary>
        /// Returns the format converted in the constructor, not the SpectrumFormat passed in.
        /// </summary>
        public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
        {
            return spectrumFormat;
        }
    }
}
