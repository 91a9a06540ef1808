/*
 * Holds one measurement's facts condition: geometry code, specular type, instrument, filter,
 * aperture, bandpass state and spectrum format. The constructor converts geometry, instrument,
 * filter and spectrum format values into the color quality forms stored here. The public setters
 * can later overwrite any of these values except the spectrum format, which is read through
 * GetFactsSpectrumFormat. The filter is read and written through the IFilterTypePropertyInternals
 * methods rather than through a field of this class.
 */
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
        /// Readonly and set only in the constructor, so the spectrum format cannot change after
        /// construction, unlike the settable properties.
        /// </summary>
        private readonly ColorQualitySpectrumFormat spectrumFormat;

        public string Geometry { get; set; }
        public string InstrumentTypeId { get; set; }
        public string InstrumentSerialNumber { get; set; }
        public string Aperture { get; set; }
        public ColorQualityBandpassCorrectedState? BandpassCorrectedState { get; set; }
        public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }
        public string FilterTypeId { get; set; }
        public int? CutOff { get; set; }

        public ProductionAssessmentFactsCondition(
            SpecularGeometryType specularGeometryType,
            InstrumentType instrumentType,
            string instrumentSerialNumber,
            FilterTypeCombined filterTypeCombined,
            string aperture,
            SpectrumFormat spectrumFormat,
            ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            // Geometry and specular type both come from the same SpecularGeometryType: one is
            // stored as a code string, the other as a color quality enum.
            Geometry = specularGeometryType.GetGeometryType().Code;
            SpecularTypeEnum = specularGeometryType.GetSpecularType().ToColorQualitySpecularTypeEnum();
            InstrumentTypeId = instrumentType.InstrumentId;
            InstrumentSerialNumber = instrumentSerialNumber;
            // Assigns through the ColorQualityFilterType property, so the value ends up wherever
            // the IFilterTypePropertyInternals setter puts it, not in a field of its own.
            ColorQualityFilterType = filterTypeCombined.ToColorQualityFilterType();
            Aperture = aperture;
            BandpassCorrectedState = bandpassCorrectedState;

            // Converted once at construction and then returned unchanged by
            // GetFactsSpectrumFormat.
            this.spectrumFormat = spectrumFormat.ToColorQualitySpectrumFormat();
        }

        #region IFilterTypePropertyInternals

        public ColorQualityFilterType ColorQualityFilterType
        {
            get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
            set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
        }

        #endregion

        public ColorQualitySpectrumFormat GetFactsSpectrumFormat() => spectrumFormat;
    }
}
