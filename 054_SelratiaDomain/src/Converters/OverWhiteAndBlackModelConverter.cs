/*
 * Converts colour measurements between three forms: stored job measurements, in-memory models that
 * pair an over-white measurement with an optional over-black one, and job-measurement data objects
 * built through injected factories. Reading starts either from a JobMeasurement's typed data or
 * from a sample, whose measurements are scanned for the first over-white spectrum whose facts
 * condition fits a filter. On both paths the geometry decides whether a model holds a SCI/SCE
 * spectrum pair or a single spectrum. Writing reverses this, taking temperatures from one model or
 * averaging them across both, depending on the path. Every Temperature built here resolves its
 * unit through the user's UI settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Converters
{
    public class OverWhiteAndBlackModelConverter : IOverWhiteAndBlackModelConverter
    {
        /// <summary>
        /// Receives the debug messages for skipped or non-matching spectra, and the error logged
        /// when no model is passed in for writing.
        /// </summary>
        private readonly IColibriLogger logger;
        /// <summary>
        /// Builds the single, over-black, SCI/SCE and SCI/SCE over-black data objects when models
        /// are written back.
        /// </summary>
        private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
        /// <summary>
        /// Turns a stored spectrum condition into the IFactsCondition that is matched against the
        /// caller's filter.
        /// </summary>
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        /// <summary>
        /// Wraps newly built measurement data into a JobMeasurement, copying identity and context
        /// from an existing target measurement.
        /// </summary>
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        /// <summary>
        /// Asked for the IUserState each time a temperature unit delegate runs.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OverWhiteAndBlackModelConverter(IColibriLogger logger, IJobMeasurementDataFactory jobMeasurementDataFactory, ISpectrumConditionFactory spectrumConditionFactory, IJobMeasurementFactory jobMeasurementFactory, IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.jobMeasurementDataFactory = jobMeasurementDataFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Returns only the over-white half of the sample conversion. It returns null when no
        /// measurement had a spectrum condition at all, and a filter mismatch exception passes
        /// straight through.
        /// </summary>
        public ISingleMeasurementModel? Convert(AbstractSample sample, IFactsCondition filterCondition)
        {
            return ConvertToOverWhiteAndBlackModel(sample, filterCondition)?.OverWhiteModel;
        }

        /// <summary>
        /// Produces exactly one entry per input measurement, in input order. An input that cannot
        /// be read as job measurement data yields a null entry rather than being dropped.
        /// </summary>
        public IEnumerable<IOverWhiteAndBlackModel> ConvertToOverWhiteAndBlackModels(IEnumerable<JobMeasurement> measurements)
        {
            var list = new List<IOverWhiteAndBlackModel>();
            foreach (var measurement in measurements)
            {
                var overWhiteAndBlackModel = ConvertToOverWhiteAndBlackModel(measurement);
                list.Add(overWhiteAndBlackModel);
            }

            return list;
        }

        /// <summary>
        /// Chooses the model shape from the stored data's specular geometry type, not from the
        /// runtime type. The runtime type must still match: D8SciSce data that is not
        /// JobMeasurementDataSciSce, or other data that is not JobMeasurementDataSingle, throws.
        /// The over-black model is filled only when the data is also the corresponding over-black
        /// type. Otherwise it stays null.
        /// </summary>
        public IOverWhiteAndBlackModel ConvertToOverWhiteAndBlackModel(JobMeasurement measurements)
        {
            // A null measurement, or data that is not AbstractJobMeasurementData, ends the
            // conversion with null instead of an exception.
            if (!(measurements?.GetDataAs<AbstractJobMeasurementData>() is { } jobMeasurementData))
            {
                return null;
            }

            if (jobMeasurementData.SpecularGeometryType == ColorQualitySpecularGeometryType.D8SciSce)
            {
                if (jobMeasurementData is not JobMeasurementDataSciSce jobMeasurementDataSciSce)
                {
                    throw new InvalidOperationException($"Data was not of type '{typeof(JobMeasurementDataSciSce)}' but '{jobMeasurementData.GetType()}'.");
                }

                var overWhiteModel = CreateSciSceModelOverWhite(jobMeasurementDataSciSce);
                ISingleMeasurementModel? overBlackModel = null;
                // The over-black check runs on the same object as the over-white one, so a single
                // data instance supplies both halves of the pair.
                if (jobMeasurementData is JobMeasurementDataSciSceOverblack dataOverBlack)
                {
                    overBlackModel = CreateSciSceModelOverBlack(dataOverBlack);
                }

                return new OverWhiteAndBlackModel(overWhiteModel, overBlackModel);
            }

            if (jobMeasurementData is not JobMeasurementDataSingle jobMeasurementDataSingle)
            {
                throw new InvalidOperationException($"Data was not of type '{typeof(JobMeasurementDataSingle)}' but '{jobMeasurementData.GetType()}'.");
            }

            var singleModel = CreateSingleModelOverWhite(jobMeasurementDataSingle);
            {
                ISingleMeasurementModel? singleModelOverBlack = null;
                // Same pattern as the SCI/SCE branch: data of type JobMeasurementDataOverblack
                // also contributes an over-black single-spectrum model.
                if (jobMeasurementData is JobMeasurementDataOverblack jobMeasurementDataOverBlack)
                {
                    singleModelOverBlack = CreateSingleModelOverBlack(jobMeasurementDataOverBlack);
                }

                return new OverWhiteAndBlackModel(singleModel, singleModelOverBlack);
            }
        }

        /// <summary>
        /// Reads OverWhiteModel directly, so the measurement must convert to a non-null model.
        /// </summary>
        public ISingleMeasurementModel Convert(JobMeasurement measurements)
        {
            var singleMeasurementModelModel = ConvertToOverWhiteAndBlackModel(measurements);
            return singleMeasurementModelModel.OverWhiteModel;
        }

        /// <summary>
        /// Walks the sample's measurements in order and returns the first one whose first
        /// over-white spectrum condition fits the filter. Measurements without a condition are
        /// skipped. lastSeen remembers the facts condition of the last measurement that had one. If
        /// nothing matches, a sample with at least one condition throws FilterMismatchException
        /// carrying that condition. A sample with none returns null.
        /// </summary>
        public IOverWhiteAndBlackModel ConvertToOverWhiteAndBlackModel(AbstractSample sample, IFactsCondition filterCondition)
        {
            Check.ArgumentNullCheck(sample, nameof(sample), "ConvertToOverWhiteAndBlackModel");
            Check.ArgumentNullCheck(filterCondition, nameof(filterCondition), "ConvertToOverWhiteAndBlackModel");

            IFactsCondition? lastSeen = null;

            // Use the first spectrum that fulfills the filter condition
            foreach (var measurement in sample.Measurements)
            {
                // Only the first over-white spectrum supplies the condition used for filtering,
                // even when the measurement holds two spectra.
                var overWhiteSpectrum = measurement?.SpectraOverWhite?.FirstOrDefault();
                var overWhiteSpectrumCondition = overWhiteSpectrum?.SpectrumCondition;

                if (overWhiteSpectrumCondition == null)
                {
                    logger.DebugFormat("No spectrum condition available in convert of sample '{0}'.", sample.Name);
                    continue;
                }

                var overWhiteSpectrumFactsCondition = spectrumConditionFactory.CreateFactsCondition(overWhiteSpectrumCondition);
                // This is set before the filter test, so a condition that fits but is later
                // skipped for missing spectral data still counts as seen for the final exception.
                lastSeen = overWhiteSpectrumFactsCondition;

                if (overWhiteSpectrumFactsCondition.FitsFactsFilter(filterCondition))
                {
                    // The surface temperature of the matching measurement is shared by the
                    // over-white and over-black models built below.
                    var singleMeasurementTemperature = new Temperature(measurement.SurfaceTemperature, UserDefinedUnitDelegate());
                    var unitTemperature = measurement.UnitTemperature;

                    // The SCI/SCE pair is used only when the geometry is SCI/SCE and there are
                    // exactly two over-white spectra. A SCI/SCE measurement with one or three
                    // spectra falls through to the single-spectrum branch and uses the first
                    // spectrum alone.
                    if (overWhiteSpectrumFactsCondition.GeometryType().IsSciSce && measurement.SpectraOverWhite.Count == 2)
                    {
                        // Prepare specular included over-white spectrums
                        var specularIncludedOverWhite = measurement.GetSpectrum(1)?.SpectralData;
                        // The spectrum from GetSpectrum(1) fills the SCI argument and the one from
                        // GetSpectrum(2) fills the SCE argument of CreateSciSceModel.
                        var specularExcludedOverWhite = measurement.GetSpectrum(2)?.SpectralData;

                        // If either half of the pair has no spectral data, this measurement is
                        // skipped and the search moves on to the next one.
                        if (specularIncludedOverWhite == null || specularExcludedOverWhite == null)
                        {
                            logger.DebugFormat("Spectrum condition '{0}' does not fit facts filter '{1}'.",
                                overWhiteSpectrumFactsCondition.FactsDisplayString(), filterCondition.FactsDisplayString());
                            continue;
                        }

                        var singleMeasurementModel = CreateSciSceModel(
                            specularIncludedOverWhite, specularExcludedOverWhite,
                            measurement.MeasurementExt?.Gloss, singleMeasurementTemperature, unitTemperature,
                            overWhiteSpectrumFactsCondition);

                        // Prepare specular included over-black spectrums
                        ISingleMeasurementModel? overBlackModel = null;
                        // Each over-black spectrum hangs off its matching over-white spectrum.
                        // Both must be present, or the pair has no over-black model.
                        var specularIncludedOverBlack = measurement.GetSpectrum(1)?.OverblackSpectrum?.SpectralData;
                        var specularExcludedOverBlack = measurement.GetSpectrum(2)?.OverblackSpectrum?.SpectralData;
                        if (specularIncludedOverBlack != null && specularExcludedOverBlack != null)
                        {
                            // The over-black model reuses the over-white gloss, temperatures and
                            // facts condition. Only its spectral data differs.
                            overBlackModel = CreateSciSceModel(
                                specularIncludedOverBlack, specularExcludedOverBlack,
                                measurement.MeasurementExt?.Gloss, singleMeasurementTemperature, unitTemperature,
                                overWhiteSpectrumFactsCondition);
                        }

                        return new OverWhiteAndBlackModel(singleMeasurementModel, overBlackModel);
                    }
                    else
                    {
                        var singleMeasurementModel = CreateOneSpectrum(
                            overWhiteSpectrum.SpectralData,
                            measurement.MeasurementExt?.Gloss, singleMeasurementTemperature, unitTemperature,
                            overWhiteSpectrumFactsCondition);

                        ISingleMeasurementModel? overBlackModel = null;
                        // The over-black model comes from the first over-white spectrum's attached
                        // over-black spectrum, when that spectrum carries spectral data.
                        if (overWhiteSpectrum.OverblackSpectrum?.SpectralData != null)
                        {
                            overBlackModel = CreateOneSpectrum(overWhiteSpectrum.OverblackSpectrum.SpectralData,
                                measurement.MeasurementExt?.Gloss, singleMeasurementTemperature,
                                unitTemperature, overWhiteSpectrumFactsCondition);
                        }

                        return new OverWhiteAndBlackModel(singleMeasurementModel, overBlackModel);
                    }
                }
                else
                {
                    logger.DebugFormat("Spectrum condition '{0}' does not fit facts filter '{1}'.",
                        overWhiteSpectrumFactsCondition.FactsDisplayString(), filterCondition.FactsDisplayString());
                }
            }

            // Reached only when no measurement returned a model, including an empty measurement
            // list.
            logger.DebugFormat("No spectrum condition of sample '{0}' fits facts filter '{1}'.", sample.Name,
                filterCondition.FactsDisplayString());
            if (lastSeen is not null)
            {
                throw new FilterMismatchException(filterCondition, lastSeen); // Throw last seen, in the case there was a spectrum in the sample
            }

            return null;
        }

        /// <summary>
        /// The returned lambda looks up the unit when it is invoked, not when it is created. A
        /// missing user state, missing UI settings or unset unit each fall back to
        /// Temperature.DefaultEnum().
        /// </summary>
        private Func<TemperatureUnitsEnum> UserDefinedUnitDelegate()
        {
            return (() => objectFactory.Create<IUserState>()?.UiSettings?.TemperatureUnit ??
                          Temperature.DefaultEnum());
        }

        /// <summary>
        /// The data object itself is passed as the facts condition, so the model keeps the
        /// instrument and geometry facts stored with it. The ambient temperature stays a raw
        /// nullable double, while the surface temperature is wrapped with the user-unit delegate.
        /// </summary>
        private ISingleMeasurementModel CreateSciSceModelOverWhite(JobMeasurementDataSciSce jobMeasurementDataSciSce)
        {
            var sci = jobMeasurementDataSciSce.SpectralDataSci;
            var sce = jobMeasurementDataSciSce.SpectralDataSce;
            IFactsCondition condition = jobMeasurementDataSciSce;
            return CreateSciSceModel(sci, sce, jobMeasurementDataSciSce.Gloss,
                new Temperature(jobMeasurementDataSciSce.SurfaceTemperature, UserDefinedUnitDelegate()),
                jobMeasurementDataSciSce.AmbientTemperature, condition);
        }

        /// <summary>
        /// Mirrors the over-white builder but reads the over-black SCI and SCE arrays from the same
        /// data object.
        /// </summary>
        private ISingleMeasurementModel CreateSciSceModelOverBlack(JobMeasurementDataSciSceOverblack jobMeasurementDataSciSceOverBlack)
        {
            var sci = jobMeasurementDataSciSceOverBlack.SpectralDataSciOverblack;
            var sce = jobMeasurementDataSciSceOverBlack.SpectralDataSceOverblack;
            IFactsCondition condition = jobMeasurementDataSciSceOverBlack;
            return CreateSciSceModel(sci, sce, jobMeasurementDataSciSceOverBlack.Gloss,
                new Temperature(jobMeasurementDataSciSceOverBlack.SurfaceTemperature, UserDefinedUnitDelegate()),
                jobMeasurementDataSciSceOverBlack.AmbientTemperature, condition);
        }

        private static ISingleMeasurementModel CreateSciSceModel(double[] spectralDataSci, double[] spectralDataSce,
            double? gloss, Temperature surfaceTemperature, double? ambientTemperature, IFactsCondition factsCondition)
        {
            return new SingleMeasurementSciSceSpectrumModel(spectralDataSci, spectralDataSce, gloss, surfaceTemperature, ambientTemperature, factsCondition);
        }

        /// <summary>
        /// Single-geometry counterpart of the SCI/SCE builders: the spectral data, gloss and
        /// temperatures of one spectrum, with the data object as facts condition.
        /// </summary>
        private ISingleMeasurementModel CreateSingleModelOverWhite(JobMeasurementDataSingle jobMeasurementDataSingle)
        {
            var overWhiteSpectralData = jobMeasurementDataSingle.SpectralData;
            IFactsCondition condition = jobMeasurementDataSingle;
            return CreateOneSpectrum(overWhiteSpectralData, jobMeasurementDataSingle.Gloss,
                new Temperature(jobMeasurementDataSingle.SurfaceTemperature, UserDefinedUnitDelegate()),
                jobMeasurementDataSingle.AmbientTemperature, condition);
        }

        /// <summary>
        /// Uses the over-black spectral array. Gloss, temperatures and facts condition come from
        /// the same data object as over-white.
        /// </summary>
        private ISingleMeasurementModel CreateSingleModelOverBlack(JobMeasurementDataOverblack jobMeasurementDataOverBlack)
        {
            var overBlackSpectralData = jobMeasurementDataOverBlack.OverblackSpectralData;
            IFactsCondition condition = jobMeasurementDataOverBlack;
            return CreateOneSpectrum(overBlackSpectralData, jobMeasurementDataOverBlack.Gloss,
                new Temperature(jobMeasurementDataOverBlack.SurfaceTemperature, UserDefinedUnitDelegate()),
                jobMeasurementDataOverBlack.AmbientTemperature, condition);
        }

        private static ISingleMeasurementModel CreateOneSpectrum(double[] spectralData, double? gloss,
            Temperature surfaceTemperature, double? ambientTemperature, IFactsCondition factsCondition)
        {
            return new SingleMeasurementOneSpectrumModel(spectralData, gloss, surfaceTemperature, ambientTemperature, factsCondition);
        }

        /// <summary>
        /// Builds stored measurement data from models. The job condition's geometry, not the
        /// models, picks the SCI/SCE or single-spectrum factory call. Each model must be the
        /// matching model type, or the method throws. With addOverBlack set, the over-black model
        /// must be non-null and of the same type. Without it, the over-black model is ignored
        /// except for the temperature averages. Gloss always comes from the over-white model.
        /// </summary>
        public AbstractJobMeasurementData CreateJobMeasurementData(bool addOverBlack, ISingleMeasurementModel overWhiteSpectrum,
            ISingleMeasurementModel? optionalOverBlackSpectrum, IFactsCondition jobCondition)
        {
            var geometry = jobCondition.GeometryType();
            // LINQ Average over nullable doubles skips nulls. Over-white 20 and no over-black
            // gives 20, 20 and 22 gives 21, and two nulls give null.
            var temperature = new Temperature(
                new[] {overWhiteSpectrum.SurfaceTemperature, optionalOverBlackSpectrum?.SurfaceTemperature}.Average(),
                UserDefinedUnitDelegate());
            var ambientTemperature = new Temperature(
                new[] {overWhiteSpectrum.AmbientTemperature, optionalOverBlackSpectrum?.AmbientTemperature}.Average(),
                UserDefinedUnitDelegate());

            if (geometry == GeometryType.GEOMETRY_D8_SCI_SCE)
            {
                if (overWhiteSpectrum is not SingleMeasurementSciSceSpectrumModel overWhite)
                {
                    throw new InvalidOperationException($"Wrong measurement type '{overWhiteSpectrum.GetType()}' for geometry '{geometry.Code}' for over-white.");
                }

                if (addOverBlack)
                {
                    Check.ArgumentNullCheck(optionalOverBlackSpectrum, nameof(optionalOverBlackSpectrum), "CreateJobMeasurementData");

                    if (optionalOverBlackSpectrum is not SingleMeasurementSciSceSpectrumModel overBlack)
                    {
                        throw new InvalidOperationException($"Wrong measurement type '{optionalOverBlackSpectrum.GetType()}' for geometry '{geometry.Code}' for over-black.");
                    }

                    return jobMeasurementDataFactory.CreateSciSceOverBlack(
                        overWhite.SciSpectrum, overBlack.SciSpectrum,
                        overWhite.SceSpectrum, overBlack.SceSpectrum,
                        ColorQualitySpectrumOriginType.Measured,
                        jobCondition.InstrumentType(),
                        jobCondition.InstrumentSerialNumber,
                        jobCondition.Aperture,
                        jobCondition.ColorQualityFilterType,
                        overWhite.Gloss,
                        temperature, ambientTemperature, jobCondition.BandpassCorrectedState);
                }
                else
                {
                    // The averaged temperatures are rebuilt from their database-format values
                    // before being handed to the factory.
                    return jobMeasurementDataFactory.CreateSciSce(
                        overWhite.SciSpectrum, overWhite.SceSpectrum,
                        ColorQualitySpectrumOriginType.Measured,
                        jobCondition.InstrumentType(),
                        jobCondition.InstrumentSerialNumber,
                        jobCondition.Aperture,
                        jobCondition.ColorQualityFilterType,
                        overWhite.Gloss,
                        new Temperature(temperature.GetValueInDbFormat(), UserDefinedUnitDelegate()),
                        new Temperature(ambientTemperature.GetValueInDbFormat(), UserDefinedUnitDelegate()),
                        jobCondition.BandpassCorrectedState);
                }
            }
            else
            {
                if (overWhiteSpectrum is not SingleMeasurementOneSpectrumModel overWhite)
                {
                    throw new InvalidOperationException($"Wrong measurement type '{overWhiteSpectrum.GetType()}' for geometry '{geometry.Code}' for over-white.");
                }

                if (addOverBlack)
                {
                    Check.ArgumentNullCheck(optionalOverBlackSpectrum, nameof(optionalOverBlackSpectrum), "CreateJobMeasurementData");

                    if (optionalOverBlackSpectrum is not SingleMeasurementOneSpectrumModel overBlack)
                    {
                        throw new InvalidOperationException($"Wrong measurement type '{optionalOverBlackSpectrum.GetType()}' for geometry '{geometry.Code}' for over-black.");
                    }

                    // The single-geometry factories take the whole job condition. The SCI/SCE ones
                    // receive its instrument type, serial number, aperture, filter type and
                    // bandpass state one by one.
                    return jobMeasurementDataFactory.CreateOverBlack(
                        overWhite.Spectrum,
                        overBlack.Spectrum,
                        jobCondition,
                        ColorQualitySpectrumOriginType.Measured,
                        overWhite.Gloss,
                        temperature, ambientTemperature);
                }
                else
                {
                    return jobMeasurementDataFactory.CreateSingle(
                        overWhite.Spectrum,
                        jobCondition,
                        ColorQualitySpectrumOriginType.Measured,
                        overWhite.Gloss,
                        temperature, ambientTemperature);
                }
            }
        }

        /// <summary>
        /// Writes a model pair back as a new JobMeasurement. The target supplies the metadata,
        /// concentration, Id and Kubelka-Munk boundary condition. The classification is Physical
        /// and the business id is null. The geometry is read from the over-white model's facts
        /// condition. A null model pair logs an error and returns null.
        /// </summary>
        public JobMeasurement? GetOverWhiteAndOverBlackJobMeasurement(JobMeasurement targetMeasurement,
            IOverWhiteAndBlackModel? extendedOverWhiteAndBlackModel, double? thickness,
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>? customProperties)
        {
            if (extendedOverWhiteAndBlackModel == null)
            {
                logger.Error("GetOverWhiteAndOverBlackJobMeasurements: no overWhiteAndBlackModel");
                return null;
            }

            var overWhiteModel = extendedOverWhiteAndBlackModel.OverWhiteModel;

            // Geometry is checked through GetSpecularGeometryType here, while
            // CreateJobMeasurementData compares GeometryType against a code constant.
            if (overWhiteModel.FactsCondition.GetSpecularGeometryType() == SpecularGeometryType.D8SciSce)
            {
                var overWhiteSciSceModel = overWhiteModel as SingleMeasurementSciSceSpectrumModel;
                if (overWhiteSciSceModel == null)
                {
                    throw new InvalidOperationException($"'{nameof(overWhiteModel)}' is not of type '{typeof(SingleMeasurementSciSceSpectrumModel)}' but '{overWhiteModel.GetType()}'.");
                }

                // Without over-black, the temperatures come straight from the over-white model.
                // With over-black, the pair's own averaging methods supply them.
                if (!extendedOverWhiteAndBlackModel.HasOverBlackMeasurement)
                {
                    var jobMeasurementData = jobMeasurementDataFactory.CreateSciSce(
                        overWhiteSciSceModel.SciSpectrum, overWhiteSciSceModel.SceSpectrum,
                        ColorQualitySpectrumOriginType.Measured,
                        overWhiteModel.FactsCondition.InstrumentType(),
                        overWhiteModel.FactsCondition.InstrumentSerialNumber,
                        overWhiteModel.FactsCondition.Aperture,
                        overWhiteModel.FactsCondition.ColorQualityFilterType,
                        overWhiteSciSceModel.Gloss,
                        new Temperature(overWhiteSciSceModel.SurfaceTemperature, UserDefinedUnitDelegate()),
                        new Temperature(overWhiteSciSceModel.AmbientTemperature, UserDefinedUnitDelegate()),
                        overWhiteModel.FactsCondition.BandpassCorrectedState);

                    return jobMeasurementFactory.Create(jobMeasurementData, targetMeasurement.GetMetaData<AbstractJobMeasurementMetaData>(),
                        thickness, targetMeasurement.Concentration,
                        MeasurementClassification.Physical,
                        null,
                        targetMeasurement.Id,
                        null, null, null, null,
                        targetMeasurement.KubelkaMunkBoundaryCondition,
                        null,
                        customProperties,
                        businessId: null);
                }
                else
                {
                    // HasOverBlackMeasurement is trusted, and the over-black model must then be a
                    // SCI/SCE model too, or the method throws.
                    var overBlackSciSceModel = extendedOverWhiteAndBlackModel.OverBlackModel as SingleMeasurementSciSceSpectrumModel;
                    if (overBlackSciSceModel == null)
                    {
                        throw new InvalidOperationException($"'{nameof(overWhiteModel)}' is not of type '{typeof(SingleMeasurementSciSceSpectrumModel)}' but '{overWhiteModel.GetType()}'.");
                    }

                    var jobMeasurementData = jobMeasurementDataFactory.CreateSciSceOverBlack(
                        overWhiteSciSceModel.SciSpectrum, overBlackSciSceModel.SciSpectrum,
                        overWhiteSciSceModel.SceSpectrum, overBlackSciSceModel.SceSpectrum,
                        ColorQualitySpectrumOriginType.Measured,
                        overWhiteModel.FactsCondition.InstrumentType(),
                        overWhiteModel.FactsCondition.InstrumentSerialNumber,
                        overWhiteModel.FactsCondition.Aperture,
                        overWhiteModel.FactsCondition.ColorQualityFilterType,
                        overWhiteSciSceModel.Gloss,
                        new Temperature(extendedOverWhiteAndBlackModel.GetAverageSurfaceTemperature(),
                            UserDefinedUnitDelegate()),
                        new Temperature(extendedOverWhiteAndBlackModel.GetAverageAmbientTemperature(),
                            UserDefinedUnitDelegate()),
                        overWhiteModel.FactsCondition.BandpassCorrectedState);

                    return jobMeasurementFactory.Create(jobMeasurementData, targetMeasurement.GetMetaData<AbstractJobMeasurementMetaData>(),
                        thickness, targetMeasurement.Concentration,
                        MeasurementClassification.Physical, null,
                        targetMeasurement.Id,
                        null, null, null, null, targetMeasurement.KubelkaMunkBoundaryCondition, null, customProperties, businessId: null);
                }
            }
            else
            {
                // The single-spectrum paths take each model's default spectrum and accept any
                // ISingleMeasurementModel type without a type check.
                if (!extendedOverWhiteAndBlackModel.HasOverBlackMeasurement)
                {
                    var jobMeasurementData = jobMeasurementDataFactory.CreateSingle(overWhiteModel.GetDefaultSpectrum(),
                        overWhiteModel.FactsCondition,
                        ColorQualitySpectrumOriginType.Measured,
                        overWhiteModel.Gloss,
                        new Temperature(overWhiteModel.SurfaceTemperature, UserDefinedUnitDelegate()),
                        new Temperature(overWhiteModel.AmbientTemperature, UserDefinedUnitDelegate()));

                    return jobMeasurementFactory.Create(jobMeasurementData, targetMeasurement.GetMetaData<AbstractJobMeasurementMetaData>(),
                        thickness, targetMeasurement.Concentration,
                        MeasurementClassification.Physical, null,
                        targetMeasurement.Id,
                        null, null, null, null,
                        targetMeasurement.KubelkaMunkBoundaryCondition,
                        null,
                        customProperties,
                        businessId: null);
                }
                else
                {
                    // Unlike the SCI/SCE branch, the facts condition, gloss and both temperatures
                    // here come from the over-black model. Only the over-white default spectrum is
                    // taken from the over-white model.
                    var overBlackModel = extendedOverWhiteAndBlackModel.OverBlackModel;

                    var jobMeasurementData = jobMeasurementDataFactory.CreateOverBlack(
                        overWhiteModel.GetDefaultSpectrum(),
                        overBlackModel.GetDefaultSpectrum(),
                        overBlackModel.FactsCondition,
                        ColorQualitySpectrumOriginType.Measured,
                        overBlackModel.Gloss,
                        new Temperature(overBlackModel.SurfaceTemperature, UserDefinedUnitDelegate()),
                        new Temperature(overBlackModel.AmbientTemperature, UserDefinedUnitDelegate()));

                    // The same target-derived arguments are passed as in the other three branches,
                    // so only the measurement data differs between them.
                    return jobMeasurementFactory.Create(jobMeasurementData, targetMeasurement.GetMetaData<AbstractJobMeasurementMetaData>(),
                        thickness, targetMeasurement.Concentration,
                        MeasurementClassification.Physical, null,
                        targetMeasurement.Id,
                        null, null, null, null,
                        targetMeasurement.KubelkaMunkBoundaryCondition,
                        null,
                        customProperties,
                        businessId: null);
                }
            }
        }
    }
}
