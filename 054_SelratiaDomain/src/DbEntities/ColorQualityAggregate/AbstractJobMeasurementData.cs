/*
 * Holds the settings that describe one color measurement: geometry and specular type, instrument,
 * aperture, filter, origin, temperatures and bandpass state. Subclasses supply the actual spectra
 * through the abstract accessors. GetSpectra and GetReadOnlySpectra place the overwhite list ahead
 * of the overblack list, and the read-only form tags each spectrum with a specular type taken from
 * SpecularGeometryType. The spectrum format is either set explicitly or inferred once from the
 * subclass's wavelength count, while GetFactsSpectrumFormat derives it from the first spectrum's
 * length.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.SequentialGuids;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public abstract class AbstractJobMeasurementData : ModelBase, IFactsCondition, ISpecularCondition, IFilterTypePropertyInternals, ICloneableDetailEntity
    {
        protected AbstractJobMeasurementData()
        {
        }

        private string geometry = string.Empty;
        /// <summary>
        /// Not tagged as a model property; together with Geometry it determines
        /// SpecularGeometryType.
        /// </summary>
        public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }

        [ModelProperty(PropertyAlias = "Ge")]
        public string Geometry
        {
            get => this.geometry;
            set => this.SetValue(ref this.geometry, value);
        }

        /// <summary>
        /// Recomputed on every read from Geometry and the integer value of SpecularTypeEnum.
        /// </summary>
        [Transient(PropertyAlias = "SpGeTy")]
        public ColorQualitySpecularGeometryType SpecularGeometryType =>
            ColorQualitySpecularGeometryType.FromSpecularAndGeometryOrDefault(this.Geometry,
                (int)this.SpecularTypeEnum);

        private ColorQualitySpectrumOriginType.ColorQualitySpectrumOriginTypeEnum originTypeEnum;

        #region BackingFields

        private string instrumentSupplier;

        [ModelProperty(PropertyAlias = "SpFoEn")]
        public ColorQualitySpectrumFormat.SpectrumFormatEnum? SpectrumFormatEnum
        {
            // An explicitly set or previously inferred format is returned as is; otherwise the
            // format is looked up from NumWaveLengths and cached. A missing or zero count returns
            // Wildcard without caching it, so a later count can still be inferred. A failed lookup
            // is traced and Wildcard is cached. Once a format is cached, later changes to
            // NumWaveLengths are not reflected.
            get
            {
                try
                {
                    if (this.spectrumFormatEnum != null)
                        return this.spectrumFormatEnum;
                    var numWaveLengths = NumWaveLengths;
                    if (numWaveLengths == null || numWaveLengths == 0)
                        return ColorQualitySpectrumFormat.SpectrumFormatEnum.Wildcard;
                    return this.spectrumFormatEnum = ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(numWaveLengths.Value).Enum;
                }
                catch (Exception e)
                {
                    Trace.TraceError("Could not guess spectrum format, {0}", e);
                }

                return this.spectrumFormatEnum = ColorQualitySpectrumFormat.SpectrumFormatEnum.Wildcard;
            }
            // Writes the field directly rather than through SetValue; setting null lets the getter
            // infer the format again on the next read.
            set => this.spectrumFormatEnum =
                value;
        }

        [ModelProperty(PropertyAlias = "AmTe")]
        public double? AmbientTemperature
        {
            get => this.ambientTemperature;
            set => this.SetValue(ref this.ambientTemperature, value);
        }

        [ModelProperty(PropertyAlias = "SuTe")]
        public double? SurfaceTemperature
        {
            get => this.surfaceTemperature;
            set => this.SetValue(ref this.surfaceTemperature, value);
        }

        [ModelProperty(PropertyAlias = "BaPa")]
        public ColorQualityBandpassCorrectedState? BandpassCorrectedState
        {
            get => this.bandpassCorrectedState;
            set => this.SetValue(ref this.bandpassCorrectedState, value);
        }

        #endregion
        
        /// <summary>
        /// Overwhite spectra come first, so the first element belongs to the overwhite list
        /// whenever that list is non-empty.
        /// </summary>
        public List<double[]> GetSpectra()
        {
            var o = new List<double[]>(this.GetOnlyOverwhiteSpectra());
            o.AddRange(this.GetOnlyOverblackSpectra());
            return o;
        }

        public List<ReadOnlyColibriSpectrum> GetReadOnlySpectra()
        {
            // Overwhite spectra get their specular type through SpecularTypeDatabaseValue, and
            // overblack ones through SpecularGeometryType directly; the order matches GetSpectra.
            var o = new List<ReadOnlyColibriSpectrum>(this
                .GetOnlyOverwhiteSpectra()
                .Select(s => new ReadOnlyColibriSpectrum(s, this.SpecularGeometryType.SpecularTypeDatabaseValue.ToSpecularType())));
            o.AddRange(this.GetOnlyOverblackSpectra()
                .Select(s => new ReadOnlyColibriSpectrum(s, this.SpecularGeometryType.ToSpecularType())));
            return o;
        }

        public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
        {
            // The format follows the length of the first spectrum; with no spectra at all, the
            // count of NewDefaultMaxRange is used instead.
            var firstSpectrum = this.GetSpectra()?.FirstOrDefault();
            var valuesCount = firstSpectrum?.Length;
            return ColorQualitySpectrumFormat.GetSpectrumFormatByValuesCount(
                valuesCount ?? ColorQualitySpectrumFormat.NewDefaultMaxRange.ValuesCount);
        }

        /// <summary>
        /// Only assigns a fresh sequential Oid; nothing else on this entity is renewed.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            this.Oid = SequentialGuidCreator.NewGuid();
        }

        public void UncoupleItemsForExport()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Subclasses report how many wavelength values their spectra carry; SpectrumFormatEnum
        /// infers the format from this count.
        /// </summary>
        [Transient(PropertyAlias = "NuWa")]
        protected abstract int? NumWaveLengths { get; }

        #region IFilterTypePropertyInternals Members

        [ModelProperty(PropertyAlias = "Or")]
        public ColorQualitySpectrumOriginType.ColorQualitySpectrumOriginTypeEnum OriginTypeEnum
        {
            get => this.originTypeEnum;
            set => this.SetValue(ref this.originTypeEnum, value);
        }

        [Transient(PropertyAlias = "OrTy")]
        public ColorQualitySpectrumOriginType OriginType
        {
            get => ColorQualitySpectrumOriginType.FromEnum(this.OriginTypeEnum);
            // Stores only the enum of the given type; the getter rebuilds the type object from it
            // on each read.
            set => this.OriginTypeEnum = value.TypeEnum;
        }

        [ModelProperty(PropertyAlias = "InSu")]
        public string InstrumentSupplier
        {
            get => this.instrumentSupplier;
            set => this.SetValue(ref this.instrumentSupplier, value);
        }

        #endregion

        #region BackingFields

        private string instrumentTypeId;
        private string instrumentSerialNumber;
        private string aperture;
        private string filterTypeId;
        private int? cutOff;
        private ColorQualitySpectrumFormat.SpectrumFormatEnum? spectrumFormatEnum;
        private double? ambientTemperature;
        private double? surfaceTemperature;
        private ColorQualityBandpassCorrectedState? bandpassCorrectedState;

        #endregion

        [ModelProperty(PropertyAlias = "InTy")]
        public string InstrumentTypeId
        {
            get => this.instrumentTypeId;
            set => this.SetValue(ref this.instrumentTypeId, value);
        }

        [ModelProperty(PropertyAlias = "InSeNu")]
        public string InstrumentSerialNumber
        {
            get => this.instrumentSerialNumber;
            set => this.SetValue(ref this.instrumentSerialNumber, value);
        }

        [ModelProperty(PropertyAlias = "Ap")]
        public string Aperture
        {
            get => this.aperture;
            set => this.SetValue(ref this.aperture, value);
        }

        [Transient(PropertyAlias = "FiTy")]
        public string FilterTypeId
        {
            get => this.filterTypeId;
            set => this.SetValuePersistent(ref this.filterTypeId, value);
        }

        [ModelProperty(PropertyAlias = "CuOf")]
        public int? CutOff
        {
            get => this.cutOff;
            set => this.SetValuePersistent(ref this.cutOff, value);
        }

        [Transient(PropertyAlias = "CoQuFiTy")]
        public ColorQualityFilterType ColorQualityFilterType
        {
            // Routes through the IFilterTypePropertyInternals members, so that interface's logic
            // reads and writes the filter type rather than a field here.
            get => ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
            set => ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
        }

        /// <summary>
        /// Subclasses supply the two spectrum lists that GetSpectra, GetReadOnlySpectra and
        /// GetFactsSpectrumFormat combine.
        /// </summary>
        public abstract List<double[]> GetOnlyOverwhiteSpectra();
        public abstract List<double[]> GetOnlyOverblackSpectra();
        public abstract double[] GetDefaultOverwhiteSpectrum();
        public abstract double[] GetDefaultOverblackSpectrum();
        public abstract double[] GetSciSpectrum();
        public abstract double[] GetSceSpectrum();
    }
}
