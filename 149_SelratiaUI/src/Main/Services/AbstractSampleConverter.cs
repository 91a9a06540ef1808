/*
 * Builds a domain sample from a single measurement DTO. ConvertToAbstractSample checks the DTO and
 * picks the spectra that the geometry needs. It then resolves the spectrum format, instrument and
 * filter, and asks the injected factories for a spectrum condition, then a measurement, then a
 * sample holding only that measurement. The current UTC time, adjusted by the UTC service for the
 * app type, fills both sample dates and the sample's text identifier. No state is kept between
 * calls beyond the injected dependencies.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Tracking;
using Selratia.Spectrometer.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Services.Concerns.Abstractions.Extensions;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Ui.Interfaces;
using Selratia.Specify.Domain;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Ui.Main.Services
{
    public class AbstractSampleConverter : IAbstractSampleConverter
    {
        private readonly IAppType appType;
        private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
        private readonly IMeasurementExtFactory measurementExtFactory;
        private readonly ISampleFactory sampleFactory;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IUtcService utcService;
        private readonly IObjectFactory objectFactory;

        public AbstractSampleConverter(
            IAppType appType,
            IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
            IMeasurementExtFactory measurementExtFactory,
            ISampleFactory sampleFactory,
            ISpectrumConditionFactory spectrumConditionFactory,
            IUtcService utcService,
            IObjectFactory objectFactory
            )
        {
            this.appType = appType;
            this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
            this.measurementExtFactory = measurementExtFactory;
            this.sampleFactory = sampleFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.utcService = utcService;
            this.objectFactory = objectFactory;
        }
        /// <summary>
        /// Throws ArgumentNullException when the DTO, its FactsCondition or its first spectrum is
        /// missing. Throws ArgumentOutOfRangeException for an unknown geometry. No factory is
        /// called until these checks have passed.
        /// </summary>
        public AbstractSample ConvertToAbstractSample(SingleMeasurementDTO singleMeasurementDTO)
        {
            ArgumentNullException.ThrowIfNull(singleMeasurementDTO, nameof(singleMeasurementDTO));
            FactsConditionDTO? factsCondition = singleMeasurementDTO.FactsCondition;
            ArgumentNullException.ThrowIfNull(factsCondition, nameof(factsCondition));
            double? gloss60 = singleMeasurementDTO.Gloss60;
            // The unit comes from a callback. It reads the temperature unit from the UI settings
            // of a newly created IUserState. It falls back to Temperature.DefaultEnum() when the
            // state, its settings or the unit is null.
            Temperature temp = new Temperature(singleMeasurementDTO.SurfaceTemperature, () =>
            {
                TemperatureUnitsEnum? tempUnit =objectFactory.Create<IUserState>()?.UiSettings?.TemperatureUnit ;
                if (tempUnit.HasValue)
                    return tempUnit.Value;
                else
                    return Temperature.DefaultEnum();
            });
            double? ambientTemperature = singleMeasurementDTO.AmbientTemperature;

            // ElementAtOrDefault gives null when Spectra is null or has too few entries, so a DTO
            // with one spectrum leaves secondSpectrum null; only the first is checked here.
            double[]? firstSpectrum = singleMeasurementDTO.Spectra?.ElementAtOrDefault(0);
            double[]? secondSpectrum = singleMeasurementDTO.Spectra?.ElementAtOrDefault(1);
            ArgumentNullException.ThrowIfNull(firstSpectrum, nameof(firstSpectrum));

            // When the DTO's format cannot be mapped, the format is inferred from how many values
            // the first spectrum holds.
            if (!singleMeasurementDTO.SpectrumFormat.TryGetSpectrumFormat(out var spectrumFormat))
                spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(firstSpectrum.Length);

            SpecularGeometryType type = factsCondition.GeometryType.ToSpecularGeometryType();
            // A missing instrument id is passed on as an empty string, not as null.
            InstrumentType instrumentType = InstrumentType.FromIdOrDefault(factsCondition.InstrumentType ?? "");



            List<double[]> spectra = new List<double[]>();
            // The four single geometries take only the first spectrum and ignore any second one.
            // D80_0_D80_10 needs both, in that order, and throws when the second is absent.
            // Unknown and any unlisted geometry are rejected.
            switch (type.GetTypeEnum())
            {
                case SpecularGeometryTypeEnum.D80_0:
                case SpecularGeometryTypeEnum.D80_10:
                case SpecularGeometryTypeEnum.D80_20:
                case SpecularGeometryTypeEnum.D45_0:
                    spectra.Add(firstSpectrum);
                    break;
                case SpecularGeometryTypeEnum.D80_0_D80_10:
                    ArgumentNullException.ThrowIfNull(secondSpectrum, nameof(secondSpectrum));
                    spectra.Add(firstSpectrum);
                    spectra.Add(secondSpectrum);
                    break;
                case SpecularGeometryTypeEnum.Unknown:
                default:
                    throw new ArgumentOutOfRangeException("specularGeometryTypeEnum", "specularGeometryTypeEnum.");
            }

            // The combined result supplies both the filter and its cutoff to the spectrum
            // condition below.
            var filterResult = factsCondition.FilterType.ToFilterTypeCombined();


            // The condition is always marked as Measured, and the bandpass-corrected flag is
            // converted to the spectrometer's representation.
            SpectrumCondition? spectrumCondition = spectrumConditionFactory.Create(
                spectrumFormat, type, SpectrumOriginType.Measured, instrumentType, factsCondition.InstrumentSerialNumber,
                factsCondition.Aperture, filterResult.Filter, filterResult.FilterCutoff, null,
                bandpassCorrectedState: factsCondition.BandpassCorrected.ConvertToSpectrometer());

            DateTime date = utcService.GetAdjustedDateTime(DateTime.UtcNow, appType);
            var measurement = ifrxImporterMeasurementFactory.Create(spectrumCondition, spectra, null, date);
            // Surface temperature is stored in the Temperature wrapper's database format, while
            // ambient temperature goes to UnitTemperature as given, null included.
            measurement.SurfaceTemperature = temp.GetValueInDbFormat();
            measurement.UnitTemperature = ambientTemperature;

            // Extension data is attached only when Gloss60 has a value, and all of its other
            // fields stay null; without gloss the measurement gets no MeasurementExt from here.
            if (gloss60.HasValue)
            {
                measurement.MeasurementExt = measurementExtFactory.Create(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, gloss: gloss60, brillianceIndex: null);
            }

            // The identifier is the adjusted date formatted to the second, so two conversions
            // within the same second produce the same identifier.
            var guid = $"{date:yyyy-MM-dd_HH:mm:ss}";
            // Created as a LIQUID sample with Undefined life-cycle status and empty strings for
            // the text values around the identifier; the adjusted date fills both date parameters.
            AbstractSample sample = sampleFactory.Create(SAMPLE_TYPE.LIQUID,
                "",
                guid,
                "",
                date,
                date,
                SampleLifeCycleStatus.Undefined,
                new List<Measurement>() { measurement },
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            return sample;
        }
    }
}
