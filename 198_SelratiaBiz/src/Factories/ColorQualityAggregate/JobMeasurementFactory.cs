/*
 * Builds JobMeasurement entities for color-quality jobs from four kinds of input: already-mapped
 * measurement data, an existing JobMeasurement being copied, a single synthetic color, or classic
 * CQ samples, standards, results and recipes. Every path ends in one of the two CreateInternal
 * overloads. These fill the entity returned by Create(), set a missing date to the adapter's
 * UtcNow and a missing Id to -1. The classic-standard path is the central one. It converts the
 * standard's own measurements, then its breakdown levels and substrate, and numbers them through
 * an optional id generator. It then computes SCTV, TVI and density values from default overwhite
 * spectra, and finally attaches target limits to matching conditions. Conditions passed in are
 * changed in place by adding limits, and a caller-supplied callback can receive newly created
 * conditions.
 */
using System.Runtime.CompilerServices;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tuples;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Tracking;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.Cq.Integration.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Framework;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    /// <summary>
    /// Only reads the injected services held in its readonly fields and keeps no per-call state;
    /// the id counter used for image points is a local of that method. The entity itself comes from
    /// the base class's parameterless Create().
    /// </summary>
    public class JobMeasurementFactory : EntityFactoryBase<JobMeasurement>, IJobMeasurementFactory
    {
        /// <summary>
        /// Supplies the single UtcNow reading used when a creation or modification date is missing.
        /// </summary>
        private readonly IDateTimeAdapter dateTimeAdapter;
        private readonly IColibriLoggerSingleton logger;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColorStandardFactory colorStandardFactory;
        private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
        private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
        private readonly IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory;
        private readonly IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory;
        private readonly IJobMeasurementEvaluationFactory jobMeasurementEvaluationFactory;
        private readonly IJobLimitFactory jobLimitFactory;
        private readonly ISpotColorToneValueCalculator spotColorToneValueCalculator;
        private readonly IDensitometryCalculatorPoco densitometryCalculator;
        private readonly IJobConditionFactory jobConditionFactory;
        /// <summary>
        /// Used only to give a newly created condition a name that is unique among allConditions.
        /// </summary>
        private readonly INamingService namingService;

        /// <summary>
        /// Each service is stored as given. The calculators serve the SCTV, TVI and density step,
        /// and the naming service and condition factory are used only when a limit needs a new
        /// condition.
        /// </summary>
        public JobMeasurementFactory(
            IJobMeasurementDataFactory jobMeasurementDataFactory,
            IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory,
            IColorStandardFactory colorStandardFactory,
            IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IColibriLoggerSingleton logger,
            IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
            IDateTimeAdapter dateTimeAdapter,
            IJobLimitFactory jobLimitFactory,
            IJobMeasurementEvaluationFactory jobMeasurementEvaluationFactory,
            ISpotColorToneValueCalculator spotColorToneValueCalculator,
            IDensitometryCalculatorPoco densitometryCalculator,
            IJobConditionFactory jobConditionFactory,
            INamingService namingService
        )
        {
            this.jobMeasurementDataFactory = jobMeasurementDataFactory;
            this.jobMeasurementMetaDataFactory = jobMeasurementMetaDataFactory;
            this.colorStandardFactory = colorStandardFactory;
            this.jobMeasurementMetaDataCmykPrintFactory = jobMeasurementMetaDataCmykPrintFactory;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.logger = logger;
            this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
            this.dateTimeAdapter = dateTimeAdapter;
            this.jobLimitFactory = jobLimitFactory;
            this.jobMeasurementEvaluationFactory = jobMeasurementEvaluationFactory;
            this.spotColorToneValueCalculator = spotColorToneValueCalculator;
            this.densitometryCalculator = densitometryCalculator;
            this.jobConditionFactory = jobConditionFactory;
            this.namingService = namingService;
        }

        /// <summary>
        /// Maps the abstract data and optional metadata into their concrete entity forms before
        /// delegating. A null metadata stays null rather than becoming empty metadata. Null
        /// evaluations or custom properties are replaced by empty collections, so CreateInternal
        /// does not receive null for them from this path.
        /// </summary>
        public JobMeasurement Create(
            AbstractJobMeasurementData jobMeasurementData,
            AbstractJobMeasurementMetaData? jobMeasurementMetaData,
            double? thicknessInMm,
            double? concentration,
            MeasurementClassification measurementClassification,
            ColorStandard? colorStandard,
            int? id,
            string? name,
            DateTime? creationDate,
            DateTime? modificationDate,
            string? memo,
            SeSampleKind? kubelkaMunkBoundaryCondition,
            IReadOnlyCollection<JobMeasurementEvaluation>? jobMeasurementEvaluations,
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>? customProperties,
            string? businessId)
        {
            JobMeasurementMetaData? metaData = jobMeasurementMetaData is not null ? jobMeasurementMetaDataFactory.Create(jobMeasurementMetaData) : null;
            return CreateInternal(
                jobMeasurementDataFactory.Create(jobMeasurementData),
                metaData,
                thicknessInMm,
                concentration,
                measurementClassification,
                colorStandard,
                id,
                name,
                creationDate,
                modificationDate,
                memo,
                kubelkaMunkBoundaryCondition,
                jobMeasurementEvaluations ?? Array.Empty<JobMeasurementEvaluation>(),
                customProperties ?? new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(),
                businessId);
        }

        /// <summary>
        /// Variant for domain custom properties and SeSampleKind. Steps run in a fixed order: a
        /// fresh entity from Create(), then data, metadata, color standard, evaluations, scalar
        /// fields, and custom properties last. Example: id null and creationDate null give Id -1
        /// and a CreationDate equal to the one UtcNow read, which ModificationDate also gets when
        /// it is null.
        /// </summary>
        private JobMeasurement CreateInternal(
            JobMeasurementData jobMeasurementData,
            JobMeasurementMetaData? jobMeasurementMetaData,
            double? thicknessInMm,
            double? concentration,
            MeasurementClassification measurementClassification,
            ColorStandard? colorStandard,
            int? id,
            string? name,
            DateTime? creationDate,
            DateTime? modificationDate,
            string? memo,
            SeSampleKind? kubelkaMunkBoundaryCondition,
            IReadOnlyCollection<JobMeasurementEvaluation> jobMeasurementEvaluations,
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty> customProperties,
            string? businessId)
        {
            JobMeasurement jobMeasurement = Create();
            jobMeasurement.SetJobMeasurementData(jobMeasurementData);
            jobMeasurement.SetJobMeasurementMetaData(jobMeasurementMetaData);
            jobMeasurement.SetColorStandard(colorStandard);
            // Evaluations pass through the evaluation factory's Copy before being added, so the
            // entity receives whatever Copy returns rather than the caller's collection.
            jobMeasurement.AddMeasurementEvaluations(
                jobMeasurementEvaluationFactory.Copy(
                    jobMeasurementEvaluations
                )
            );
            jobMeasurement.Thickness = thicknessInMm;
            jobMeasurement.Concentration = concentration;
            jobMeasurement.Classification = measurementClassification;
            // UtcNow is read once, so a defaulted CreationDate and a defaulted ModificationDate
            // carry exactly the same instant.
            var utcNow = dateTimeAdapter.UtcNow;
            jobMeasurement.CreationDate = creationDate ?? utcNow;
            jobMeasurement.ModificationDate = modificationDate ?? utcNow;
            // -1 marks a measurement without an assigned id. The classic-standard path overwrites
            // Id afterwards through its id generator.
            jobMeasurement.Id = id ?? -1;
            // Name is written only for non-Standard classifications. For Standard, the entity
            // keeps whatever Name it has after Create(), and a name passed in is not stored.
            if (measurementClassification != MeasurementClassification.Standard)
            {
                jobMeasurement.Name = name;
            }

            jobMeasurement.Memo = memo;
            jobMeasurement.KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition;
            jobMeasurement.BusinessId = businessId;

            CloneAndAddCustomProperties(
                customProperties,
                jobMeasurement
            );

            return jobMeasurement;
        }

        /// <summary>
        /// Same sequence as the overload above, but for classic inputs. The sample kind arrives as
        /// CQSeSampleKindEnum and is converted with ToSeSampleKind. Custom properties arrive as
        /// read/write models and are wrapped into domain properties tied to the new entity's Oid.
        /// </summary>
        private JobMeasurement CreateInternal(
            JobMeasurementData jobMeasurementData,
            JobMeasurementMetaData? jobMeasurementMetaData,
            double? thicknessInMm,
            double? concentration,
            MeasurementClassification measurementClassification,
            ColorStandard? colorStandard,
            int? id,
            string? name,
            DateTime? creationDate,
            DateTime? modificationDate,
            string? memo,
            CQSeSampleKindEnum? kubelkaMunkBoundaryCondition,
            IReadOnlyCollection<JobMeasurementEvaluation> jobMeasurementEvaluations,
            Dictionary<string, CustomPropertyReadWriteModel> customProperties,
            string? businessId)
        {
            JobMeasurement jobMeasurement = Create();
            jobMeasurement.SetJobMeasurementData(jobMeasurementData);
            jobMeasurement.SetJobMeasurementMetaData(jobMeasurementMetaData);
            jobMeasurement.SetColorStandard(colorStandard);
            jobMeasurement.AddMeasurementEvaluations(
                jobMeasurementEvaluationFactory.Copy(
                    jobMeasurementEvaluations
                )
            );
            jobMeasurement.Thickness = thicknessInMm;
            jobMeasurement.Concentration = concentration;
            jobMeasurement.Classification = measurementClassification;
            var utcNow = dateTimeAdapter.UtcNow;
            jobMeasurement.CreationDate = creationDate ?? utcNow;
            jobMeasurement.ModificationDate = modificationDate ?? utcNow;
            jobMeasurement.Id = id ?? -1;
            if (measurementClassification != MeasurementClassification.Standard)
            {
                jobMeasurement.Name = name;
            }

            jobMeasurement.Memo = memo;
            // The classic enum is converted here, whereas the other overload stores its
            // SeSampleKind directly.
            jobMeasurement.KubelkaMunkBoundaryCondition = kubelkaMunkBoundaryCondition.ToSeSampleKind();
            jobMeasurement.BusinessId = businessId;

            // Custom properties are attached after every other field. Each wrapper is built with
            // the Oid of the entity from Create(), so that entity must exist first.
            CloneAndAddCustomProperties(
                customProperties,
                jobMeasurement
            );

            return jobMeasurement;
        }

        /// <summary>
        /// Passes each dictionary value to AddCustomProperties as it is, without wrapping it; the
        /// keys are not used. A null dictionary adds nothing, which covers
        /// CreateFromClassicMeasurement forwarding a null through the null-forgiving operator.
        /// </summary>
        private void CloneAndAddCustomProperties(
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>? customProperties,
            JobMeasurement jobMeasurement)
        {
            if (customProperties is null)
            {
                return;
            }

            foreach (KeyValuePair<string, ColorQualityJobMeasurementDomainCustomProperty> pair in customProperties)
            {
                ColorQualityJobMeasurementDomainCustomProperty customProperty = pair.Value;


                jobMeasurement.AddCustomProperties(
                    customProperty
                );
            }
        }

        /// <summary>
        /// Wraps each read/write model in a new domain property bound to the entity's Oid before
        /// adding it; the keys are not used. The null check still returns early for a null
        /// dictionary even though the parameter type is non-nullable.
        /// </summary>
        private void CloneAndAddCustomProperties(
            Dictionary<string, CustomPropertyReadWriteModel> customProperties,
            JobMeasurement jobMeasurement)
        {
            if (customProperties is null)
            {
                return;
            }

            foreach (KeyValuePair<string, CustomPropertyReadWriteModel> pair in customProperties)
            {
                CustomPropertyReadWriteModel customProperty = pair.Value;


                jobMeasurement.AddCustomProperties(
                    new ColorQualityJobMeasurementDomainCustomProperty(
                        jobMeasurement.Oid,
                        customProperty
                    )
                );
            }
        }

        /// <summary>
        /// Builds a synthetic Standard measurement from one Lab/LCh color, taking geometry,
        /// illuminant, observer, instrument, serial number and filter from the evaluation
        /// condition. Unlike the two overloads below, it attaches metadata from
        /// CreateEmptyMetaData. The job type therefore decides whether empty CMYK print metadata is
        /// present, and Undefined or gravure jobs throw.
        /// </summary>
        public JobMeasurement CreateArtificialWithSingleMeasurement(
            IColorCoordLabCh color,
            SpecularType specularType,
            ColorQualitySpectrumFormat spectrumFormat,
            IEvaluation condition,
            JobTypeEnum jobTypeEnum,
            double? thicknessInMm,
            DateTime? creationDate,
            DateTime? modificationDate,
            double? gloss,
            Temperature surfaceTemperature,
            Temperature ambientTemperature,
            ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            JobMeasurementData jmd = CreateArtificialJobMeasurementData(
                color: color,
                specularType: specularType,
                spectrumFormat: spectrumFormat,
                geometryType: condition.GeometryType(),
                stdIlluminant: condition.StdIlluminant(),
                stdObserver: condition.StdObserver(),
                instrumentType: InstrumentType.FromId(condition.InstrumentTypeId),
                instrumentSerialNumber: condition.InstrumentSerialNumber,
                filterType: condition.FilterTypOrWildCard(),
                gloss: gloss,
                surfaceTemperature: surfaceTemperature,
                ambientTemperature: ambientTemperature,
                bandpassCorrectedState: bandpassCorrectedState);

            // Empty metadata is chosen by job type. For Spectralphotometer, Densitometer and both
            // ColorAndMatting types it is null.
            JobMeasurementMetaData? jmmd = CreateEmptyMetaData(jobTypeEnum);
            // Artificial measurements built here are Standard and have no id, so Id becomes -1.
            // They also have no name, memo, color standard, sample kind, evaluations or custom
            // properties.
            return CreateInternal(
                jobMeasurementData: jmd,
                jobMeasurementMetaData: jmmd,
                thicknessInMm: thicknessInMm,
                concentration: null,
                measurementClassification: MeasurementClassification.Standard,
                colorStandard: null,
                id: null,
                name: null,
                creationDate: creationDate,
                modificationDate: modificationDate,
                memo: null,
                kubelkaMunkBoundaryCondition: (SeSampleKind?)null,
                jobMeasurementEvaluations: Array.Empty<JobMeasurementEvaluation>(),
                customProperties: new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(),
                businessId: null);
        }

        /// <summary>
        /// Same as the job-type overload but without metadata. It unpacks the condition's geometry,
        /// illuminant, observer, instrument and filter, and forwards them to the overload that
        /// takes them individually.
        /// </summary>
        public JobMeasurement CreateArtificialWithSingleMeasurement(
            IColorCoordLabCh color,
            SpecularType specularType,
            ColorQualitySpectrumFormat spectrumFormat,
            IEvaluation condition,
            double? thicknessInMm,
            DateTime? creationDate,
            DateTime? modificationDate,
            double? gloss,
            Temperature surfaceTemperature,
            Temperature ambientTemperature,
            ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            return CreateArtificialWithSingleMeasurement(
                color: color,
                specularType: specularType,
                spectrumFormat: spectrumFormat,
                geometryType: condition.GeometryType(),
                stdIlluminant: condition.StdIlluminant(),
                stdObserver: condition.StdObserver(),
                instrumentType: InstrumentType.FromId(condition.InstrumentTypeId),
                instrumentSerialNumber: condition.InstrumentSerialNumber,
                filterType: condition.FilterTypOrWildCard(),
                thicknessInMm: thicknessInMm,
                creationDate: creationDate,
                modificationDate: modificationDate,
                gloss: gloss,
                surfaceTemperature: surfaceTemperature,
                ambientTemperature: ambientTemperature,
                bandpassCorrectedState: bandpassCorrectedState);
        }

        /// <summary>
        /// Lowest-level artificial builder: creates the single data set and wraps it in a Standard
        /// measurement whose metadata is null. Callers that need CMYK print metadata on an
        /// artificial measurement go through the job-type overload instead.
        /// </summary>
        public JobMeasurement CreateArtificialWithSingleMeasurement(
            IColorCoordLabCh color,
            SpecularType specularType,
            ColorQualitySpectrumFormat spectrumFormat,
            GeometryType geometryType,
            StdIlluminant stdIlluminant,
            StdObserver stdObserver,
            InstrumentType instrumentType,
            string instrumentSerialNumber,
            ColorQualityFilterType filterType,
            double? thicknessInMm,
            DateTime? creationDate,
            DateTime? modificationDate,
            double? gloss,
            Temperature surfaceTemperature,
            Temperature ambientTemperature,
            ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            JobMeasurementData jmd = CreateArtificialJobMeasurementData(
                color: color,
                specularType: specularType,
                spectrumFormat: spectrumFormat,
                geometryType: geometryType,
                stdIlluminant: stdIlluminant,
                stdObserver: stdObserver,
                instrumentType: instrumentType,
                instrumentSerialNumber: instrumentSerialNumber,
                filterType: filterType,
                gloss: gloss,
                surfaceTemperature: surfaceTemperature,
                ambientTemperature: ambientTemperature,
                bandpassCorrectedState: bandpassCorrectedState);
            return CreateInternal(
                jobMeasurementData: jmd,
                jobMeasurementMetaData: null,
                thicknessInMm: thicknessInMm,
                concentration: null,
                measurementClassification: MeasurementClassification.Standard,
                colorStandard: null,
                id: null,
                name: null,
                creationDate: creationDate,
                modificationDate: modificationDate,
                memo: null,
                kubelkaMunkBoundaryCondition: (SeSampleKind?)null,
                jobMeasurementEvaluations: Array.Empty<JobMeasurementEvaluation>(),
                customProperties: new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(),
                businessId: null);
        }

        /// <summary>
        /// Creates single-measurement data through the data factory, converting the specular and
        /// geometry types into their color-quality enums. That single data is then passed back
        /// through the data factory's Create to obtain the JobMeasurementData stored on the entity.
        /// </summary>
        private JobMeasurementData CreateArtificialJobMeasurementData(
            IColorCoordLabCh color,
            SpecularType specularType,
            ColorQualitySpectrumFormat spectrumFormat,
            GeometryType geometryType,
            StdIlluminant stdIlluminant,
            StdObserver stdObserver,
            InstrumentType instrumentType,
            string instrumentSerialNumber,
            ColorQualityFilterType filterType,
            double? gloss,
            Temperature surfaceTemperature,
            Temperature ambientTemperature,
            ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            JobMeasurementDataSingle jmds = jobMeasurementDataFactory.CreateArtificialSingle(
                color: color,
                specularType: specularType.ToColorQualitySpecularTypeEnum(),
                spectrumFormat: spectrumFormat,
                geometryType: geometryType.ToColorQualityGeometryType(),
                stdIlluminant: stdIlluminant,
                stdObserver: stdObserver,
                instrumentType: instrumentType,
                instrumentSerialNumber: instrumentSerialNumber,
                aperture: "",
                colorQualityFilterType: filterType,
                gloss: gloss,
                surfaceTemperature: surfaceTemperature,
                ambientTemperature: ambientTemperature,
                bandpassCorrectedState: bandpassCorrectedState);
            return jobMeasurementDataFactory.Create(jmds);
        }

        /// <summary>
        /// For Standard Measurements: calculate SCTV, TVI and density and evaluate
        /// for Breakdown Measurements: evaluate manual Density
        /// </summary>
        private void CalculateNominalSctvTviDensityLambdaMax(JobCondition defaultCondition, List<JobMeasurement> jobMeasurements)
        {
            // The substrate spectrum is the reference for every later calculation. The first
            // measurement whose CMYK print metadata is classified Substrate supplies its default
            // overwhite spectrum. Without one, the method returns before touching any measurement,
            // and no SCTV, TVI or density values are written.
            double[]? whiteSpectrumSubstrate = jobMeasurements.FirstOrDefault(i => i.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Substrate)?.GetDataAs<AbstractJobMeasurementData>()?.GetDefaultOverwhiteSpectrum();
            if (whiteSpectrumSubstrate is null)
            {
                return;
            }


            // Measurements are handled one at a time. A full tone needs only its own spectrum and
            // the substrate's, while a breakdown also needs its full tone, found through
            // FulltoneId.
            foreach (JobMeasurement jobMeasurement in jobMeasurements)
            {
                JobMeasurementMetaDataPrint? jobMeasurementMetaDataPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataPrint>();
                if (jobMeasurementMetaDataPrint is null)
                {
                    continue;
                }

                // Only spot colors and primaries get values; measurements without print metadata
                // or without a default overwhite spectrum are skipped as well.
                if (!jobMeasurementMetaDataPrint.IsSpotColor() && !jobMeasurementMetaDataPrint.IsPrimary())
                {
                    continue;
                }

                double[]? whiteSpectrumMeasurement = jobMeasurement.GetDataAs<AbstractJobMeasurementData>()?.GetDefaultOverwhiteSpectrum();
                if (whiteSpectrumMeasurement is null)
                {
                    continue;
                }

                // A full tone is finished here and the loop moves on, so the breakdown-only code
                // below never runs for it.
                if (jobMeasurementMetaDataPrint.IsFullTone())
                {
                    //calculate manual density
                    CalculateFullToneManualDensityLambdaMax(jobMeasurementMetaDataPrint, whiteSpectrumMeasurement, whiteSpectrumSubstrate);
                    continue;
                }

                //------
                //from here on, only for breakdown measurements
                //------
                double[]? whiteSpectrumFulltone = jobMeasurements.FirstOrDefault(i => i.Id == jobMeasurementMetaDataPrint.FulltoneId)?.GetDataAs<AbstractJobMeasurementData>()?.GetDefaultOverwhiteSpectrum();
                if (whiteSpectrumFulltone is null)
                {
                    continue;
                }

                if (jobMeasurementMetaDataPrint.IsSpotColor())
                {
                    CalculateNominalSctv(defaultCondition, jobMeasurementMetaDataPrint, whiteSpectrumMeasurement, whiteSpectrumFulltone, whiteSpectrumSubstrate);
                    CalculateManualDensityLambdaMax(jobMeasurementMetaDataPrint, whiteSpectrumMeasurement, whiteSpectrumFulltone, whiteSpectrumSubstrate);
                }

                // For a measurement that is both spot color and primary, both branches run.
                // ManualDensityLambdaMax is then computed twice from the same inputs.
                if (jobMeasurementMetaDataPrint.IsPrimary())
                {
                    CalculateTvi(jobMeasurementMetaDataPrint, whiteSpectrumMeasurement, whiteSpectrumFulltone, whiteSpectrumSubstrate);
                    CalculateManualDensityLambdaMax(jobMeasurementMetaDataPrint, whiteSpectrumMeasurement, whiteSpectrumFulltone, whiteSpectrumSubstrate);
                }
            }
        }

        /// <summary>
        /// SCTV receives the full tone, substrate and tone-value spectra in that argument order. It
        /// is evaluated under the default condition's illuminant/observer pair and its
        /// bandpass-correction state converted for the spectrometer library.
        /// </summary>
        private void CalculateNominalSctv(JobCondition defaultCondition, JobMeasurementMetaDataPrint jobMeasurementMetaDataPrint, double[] toneValueSpectralData, double[] fulltoneSpectralData, double[] substrateSpectralData) =>
            jobMeasurementMetaDataPrint.NominalSctv = spotColorToneValueCalculator.Sctv(
                fulltoneSpectralData,
                substrateSpectralData,
                toneValueSpectralData,
                defaultCondition.GetStdIlluminantObserver(),
                defaultCondition.BandpassCorrectedState.ConvertToSpectrometer()
            );

        /// <summary>
        /// TVI needs the real breakdown level. A measurement without one returns early and keeps
        /// whatever NominalTvi it already had.
        /// </summary>
        private void CalculateTvi(JobMeasurementMetaDataPrint jobMeasurementMetaDataPrint, double[] toneValueSpectralData, double[] fulltoneSpectralData, double[] substrateSpectralData)
        {
            double? realBreakDownLevel = jobMeasurementMetaDataPrint.GetRealBreakdownLevel();
            if (!realBreakDownLevel.HasValue)
            {
                return;
            }


            // DotGain receives the substrate spectrum, the full-tone spectrum in two argument
            // positions, the tone-value spectrum and the breakdown level; its out result is
            // discarded.
            jobMeasurementMetaDataPrint.NominalTvi = densitometryCalculator.DotGain(substrateSpectralData, fulltoneSpectralData, fulltoneSpectralData, toneValueSpectralData, realBreakDownLevel.Value, "StatusT", true, out _);
        }

        /// <summary>
        /// For a full tone the stored ManualDensityLambdaMax is the out lambdaMax from
        /// DensityLambdaMax, computed against the substrate. The call's return value is discarded.
        /// </summary>
        private void CalculateFullToneManualDensityLambdaMax(JobMeasurementMetaDataPrint jobMeasurementMetaDataPrint, double[] fulltoneSpectralData, double[] substrateSpectralData)
        {
            densitometryCalculator.DensityLambdaMax(substrateSpectralData, fulltoneSpectralData, true, out int lambdaMax);

            jobMeasurementMetaDataPrint.ManualDensityLambdaMax = lambdaMax;
        }

        /// <summary>
        /// For a breakdown, the wavelength comes from the full tone against the substrate, exactly
        /// as for full tones. The stored value is DensityLambda of the tone-value spectrum at that
        /// wavelength. The same property thus holds a wavelength on full tones and a DensityLambda
        /// result on breakdowns.
        /// </summary>
        private void CalculateManualDensityLambdaMax(JobMeasurementMetaDataPrint jobMeasurementMetaDataPrint, double[] toneValueSpectralData, double[] fulltoneSpectralData, double[] substrateSpectralData)
        {
            densitometryCalculator.DensityLambdaMax(substrateSpectralData, fulltoneSpectralData, true, out int lambdaMax);

            jobMeasurementMetaDataPrint.ManualDensityLambdaMax = densitometryCalculator.DensityLambda(substrateSpectralData, toneValueSpectralData, lambdaMax, true);
        }

        /// <returns>Job-Measurements instead CQMeasurement.</returns>
        private List<JobMeasurement> CreateFromClassicMeasurements(IEvaluation condition, JobTypeEnum jobTypeEnum, CQAbstractSample? abstractSample)
        {
            // Converts one classic sample into one JobMeasurement per classic measurement, keeping
            // only those whose data fits the condition's facts.
            var newRealSampleJobMeasurements = new List<JobMeasurement>();
            // A null sample, a null measurement list or an empty list logs a warning and yields an
            // empty list. The null-conditionals keep the log call itself from throwing for a null
            // sample.
            if (abstractSample?.Measurements == null || abstractSample.Measurements.Count == 0)
            {
                logger.WarnFormat("Sample '{0}' ({1}) has no measurements!", abstractSample?.Name ?? "?", abstractSample?.Oid);

                return newRealSampleJobMeasurements;
            }

            foreach (CQMeasurement m in abstractSample.Measurements)
            {
                JobMeasurementData jobMeasurementData = jobMeasurementDataFactory.CreateFromClassicMeasurement(m);
                // A color standard and metadata are requested from the factories once per
                // measurement, each time from the same sample.
                ColorStandard colorStandard = colorStandardFactory.Create(abstractSample);

                // Fields that exist only on CQSample become null for other sample types:
                // thickness, concentration, dates, sample kind and business id. Null dates then
                // default to UtcNow. Custom properties are converted to read/write models, where a
                // null PropertyValue becomes an empty string and a null dictionary counts as
                // empty.
                var jobMeasurement = CreateInternal(
                    jobMeasurementData: jobMeasurementData,
                    jobMeasurementMetaData: CreateMetaData(abstractSample, jobTypeEnum),
                    thicknessInMm: (abstractSample as CQSample)?.Thickness,
                    concentration: (abstractSample as CQSample)?.Concentration,
                    measurementClassification: MeasurementClassification.Standard,
                    colorStandard: colorStandard,
                    id: null,
                    name: abstractSample.Name,
                    creationDate: ((abstractSample as CQSample)?.CreationDate),
                    modificationDate: ((abstractSample as CQSample)?.ModificationDate),
                    memo: abstractSample.Memo,
                    kubelkaMunkBoundaryCondition: (abstractSample as CQSample)?.GetCQSeSampleKindEnum(),
                    jobMeasurementEvaluations: Array.Empty<JobMeasurementEvaluation>(),
                    customProperties: (abstractSample.CustomProperties ?? new Dictionary<string, CQDomainCustomProperty>()).ToDictionary(
                        i => i.Key,
                        i => new CustomPropertyReadWriteModel(i.Value.Type, i.Value.PropertyValue ?? "")),
                    businessId: (abstractSample as CQSample)?.MyId
                );
                // Data is checked after the entity is built; a measurement without
                // AbstractJobMeasurementData is logged and left out of the result.
                AbstractJobMeasurementData? data = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();
                if (data is null)
                {
                    logger.WarnFormat("Cannot get AbstractJobMeasurementData of Sample '{0}' ({1})", abstractSample.Name, abstractSample.Oid);
                    continue;
                }

                // Measurements whose data does not fit the condition's facts are logged with both
                // facts strings and left out of the result.
                if (!data.FitsFactsFilter(condition))
                {
                    logger.WarnFormat("Data of Sample '{0}' ({1}) does not fit to condition ({2}). Reason: Was '{3}' but expected '{4}'", abstractSample.Name, abstractSample.Oid, condition.ConditionOid, condition.FactsDisplayString(), data.FactsDisplayString());
                    continue;
                }

                // The preview is computed for the condition passed in, from the converted data,
                // and stored on the entity.
                string tempColorPreview = GetTempColorPreview(condition, jobMeasurementData.Data);
                jobMeasurement.SetTempColorPreviewForCondition(tempColorPreview);

                // Classic substrate samples are classified Substrate in their print metadata here.
                // Other sample types keep the classification the metadata factory produced.
                if (jobMeasurement.GetMetaData<JobMeasurementMetaDataPrint>() is JobMeasurementMetaDataPrint m2
                    && abstractSample is CQSubstrate)
                {
                    m2.Classification = PrintMeasurementClassification.Substrate;
                }

                newRealSampleJobMeasurements.Add(jobMeasurement);
            }

            return newRealSampleJobMeasurements;
        }

        /// <summary>
        /// Converts a recipe by taking its LastSequence result. Recipe, default condition, job type
        /// and last sequence must all be non-null before the work is handed to
        /// CreateFromClassicResultWithLimits.
        /// </summary>
        public List<JobMeasurement> CreateFromClassicRecipeWithLimits(
            CQRecipe recipe,
            JobLimitTemplate jobLimitTemplate,
            JobCondition defaultCondition,
            JobTypeEnum jobTypeEnum,
            IReadOnlyCollection<JobCondition> allConditions)
        {
            Check.ArgumentNullCheck(recipe, nameof(recipe), nameof(CreateFromClassicRecipeWithLimits));
            Check.ArgumentNullCheck(defaultCondition, nameof(defaultCondition), nameof(CreateFromClassicRecipeWithLimits));
            Check.ArgumentNullCheck(jobTypeEnum, nameof(jobTypeEnum), nameof(CreateFromClassicRecipeWithLimits));

            CQResult? recipeLastSequence = recipe.LastSequence;
            Check.ArgumentNullCheck(recipeLastSequence, nameof(recipeLastSequence), nameof(CreateFromClassicRecipeWithLimits));

            return CreateFromClassicResultWithLimits(
                recipeLastSequence,
                jobLimitTemplate,
                defaultCondition,
                jobTypeEnum,
                allConditions);
        }

        /// <summary>
        /// Builds measurements and limits from the result's target standard. For correction job
        /// types only, it then attaches a measurement recipe to each measurement.
        /// </summary>
        public List<JobMeasurement> CreateFromClassicResultWithLimits(
            CQResult result,
            JobLimitTemplate jobLimitTemplate,
            JobCondition defaultCondition,
            JobTypeEnum jobTypeEnum,
            IReadOnlyCollection<JobCondition> allConditions)
        {
            Check.ArgumentNullCheck(result, nameof(result), nameof(CreateFromClassicResultWithLimits));
            Check.ArgumentNullCheck(defaultCondition, nameof(defaultCondition), nameof(CreateFromClassicResultWithLimits));
            Check.ArgumentNullCheck(jobTypeEnum, nameof(jobTypeEnum), nameof(CreateFromClassicResultWithLimits));
            Check.ArgumentNullCheck(allConditions, nameof(allConditions), nameof(CreateFromClassicResultWithLimits));

            CQStandard? targetSample = result.TargetSample;
            Check.ArgumentNullCheck(targetSample, nameof(targetSample), nameof(CreateFromClassicResultWithLimits));

            // The standard is converted without an id generator or condition callback. Its
            // measurements keep Id -1, and limits that match no condition are skipped with a
            // warning.
            List<JobMeasurement> jobMeasurements = CreateFromClassicStandardWithLimits(
                targetSample,
                jobLimitTemplate,
                defaultCondition,
                jobTypeEnum,
                allConditions,
                null,
                null);
            // A physical sample takes precedence over a predicted one. The recipe comes from
            // CreateFromPhysicalOrPredicted when a physical sample exists, and from
            // CreateFromPredicted only when it does not.
            if (result.PhysicalSample != null)
            {
                // For non-correction job types the measurements are returned without a recipe, but
                // only once the result is known to have a physical or predicted sample.
                if (!JobType.FromEnumOrDefault(jobTypeEnum).IsCorrection)
                {
                    return jobMeasurements;
                }

                foreach (JobMeasurement jobMeasurement in jobMeasurements)
                {
                    // Each measurement gets its own recipe object built from the same result.
                    jobMeasurement.SetJobMeasurementRecipe(
                        jobMeasurementRecipeFactory.CreateFromPhysicalOrPredicted(
                            result
                        ));
                }

                return jobMeasurements;
            }

            if (result.PredictedSample != null)
            {
                if (!JobType.FromEnumOrDefault(jobTypeEnum).IsCorrection)
                {
                    return jobMeasurements;
                }

                foreach (JobMeasurement jobMeasurement in jobMeasurements)
                {
                    jobMeasurement.SetJobMeasurementRecipe(
                        jobMeasurementRecipeFactory.CreateFromPredicted(
                            result
                        ));
                }

                return jobMeasurements;
            }

            // A result with neither a physical nor a predicted sample throws. By this point the
            // target measurements have been built and their limits already added to the
            // conditions.
            throw new InvalidOperationException("Could not create job measurements for the given result.");
        }

        /// <summary>
        /// Copies an existing measurement, optionally under a new classification, and duplicates
        /// its target limits onto the copy in every condition. Example: copying as Trial passes
        /// copies of the evaluations. Copying as Standard passes null, which the public Create
        /// turns into an empty array, so that copy has no evaluations.
        /// </summary>
        public JobMeasurement Create(
            JobMeasurement jobMeasurement,
            JobCondition condition,
            IReadOnlyCollection<JobCondition> allConditions,
            MeasurementClassification? newClassification = null)
        {
            MeasurementClassification classification = newClassification ?? jobMeasurement.Classification;
            List<JobMeasurementEvaluation>? jobMeasurementEvaluations = classification == MeasurementClassification.Trial
                ? jobMeasurementEvaluationFactory.Copy(
                    jobMeasurement.JobMeasurementEvaluations
                )
                : null;

            // Custom properties without a PropertyTypeId are left out, because the type id is the
            // dictionary key. Each remaining property is wrapped in a new domain property. Two
            // properties with the same type id make ToDictionary throw ArgumentException.
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty> customProperties =
                jobMeasurement.DomainCustomProperties.Where(
                    j => j.PropertyTypeId is not null
                ).ToDictionary(
                    i => i.PropertyTypeId!,
                    j => new ColorQualityJobMeasurementDomainCustomProperty(j)
                );

            // Data is required: a missing AbstractJobMeasurementData throws, with the
            // measurement's name and Oid in the message, instead of producing an entity without
            // data.
            AbstractJobMeasurementData jobMeasurementData = jobMeasurement.GetDataAs<AbstractJobMeasurementData>() ?? throw new NullReferenceException($"Cannot get AbstractJobMeasurementData of JobMeasurement '{jobMeasurement.Name}' ({jobMeasurement.Oid})");

            // The copy reuses the source Id, dates, memo, sample kind and business id, and gets a
            // deep clone of the color standard.
            JobMeasurement newJobMeasurement = Create(
                jobMeasurementData,
                jobMeasurement.GetMetaDataAs<AbstractJobMeasurementMetaData>(),
                jobMeasurement.Thickness,
                jobMeasurement.Concentration,
                classification,
                jobMeasurement.ColorStandard?.DeepClone<ColorStandard>(),
                jobMeasurement.Id,
                jobMeasurement.Name,
                jobMeasurement.CreationDate,
                jobMeasurement.ModificationDate,
                jobMeasurement.Memo,
                jobMeasurement.KubelkaMunkBoundaryCondition,
                jobMeasurementEvaluations,
                customProperties,
                jobMeasurement.BusinessId);
            // CreateInternal leaves Name unset for the Standard classification. Whenever the
            // copy's Name equals its DerivedName, the source Name is assigned directly.
            if (newJobMeasurement.Name == newJobMeasurement.DerivedName)
            {
                newJobMeasurement.Name = jobMeasurement.Name;
            }

            // The preview is recomputed from the source's data for the condition given here, not
            // for any condition stored on the source.
            string tempColorPreview = GetTempColorPreview(condition, jobMeasurement.GetDataAs<AbstractJobMeasurementData>());
            newJobMeasurement.SetTempColorPreviewForCondition(tempColorPreview);

            // A recipe is created only when the source has one, and it is built by the recipe
            // factory from the source recipe.
            if (jobMeasurement.MeasurementRecipe is not null)
            {
                newJobMeasurement.SetJobMeasurementRecipe(
                    jobMeasurementRecipeFactory.Create(
                        jobMeasurement.MeasurementRecipe
                    ));
            }

            // Limits are duplicated, not moved. Every condition holding target limits for the
            // source Oid also gets one new limit per entry targeting the copy's Oid, and the
            // source limits remain. The conditions in allConditions are changed in place.
            foreach (JobCondition c in allConditions)
            {
                List<JobLimit> jobLimits = c.GetTargetJobLimits(
                    jobMeasurement.Oid);

                if (!jobLimits.Any())
                {
                    continue;
                }

                foreach (JobLimit jl in jobLimits)
                {
                    c.AddJobLimit(
                        jobLimitFactory.CreateTargetLimit(
                            jl,
                            newJobMeasurement.Oid
                        ));
                }
            }


            return newJobMeasurement;
        }

        /// <summary>
        /// Returns an empty string when there is no data, the data is JobMeasurementDataEmpty, or
        /// there is no condition. Otherwise it passes the overwhite and overblack spectra to the
        /// color calculator. When the condition's illuminant and observer do not form a recognized
        /// pair, D65 with the 10-degree observer is used.
        /// </summary>
        private string GetTempColorPreview(IEvaluationCondition? condition, AbstractJobMeasurementData? abstractJobMeasurementData)
        {
            if (abstractJobMeasurementData is null or JobMeasurementDataEmpty || condition is null)
            {
                return "";
            }

            return colorCoordinateCalculator.ColorPreview(
                abstractJobMeasurementData.GetOnlyOverwhiteSpectra(),
                abstractJobMeasurementData.GetOnlyOverblackSpectra(),
                StdIlluminantObserver.TryFromIllAndObs(
                    condition.StdIlluminant(),
                    condition.StdObserver()) ?? StdIlluminantObserver.D65TenDegree,
                abstractJobMeasurementData.BandpassCorrectedState.ConvertToSpectrometer()
            );
        }

        /// <summary>
        /// Wraps one classic measurement without any sample context: no color standard, id or name,
        /// and empty metadata chosen by job type. The measurement's CreationDate serves as both
        /// creation and modification date. A null custom-property dictionary passes through and is
        /// ignored by CloneAndAddCustomProperties.
        /// </summary>
        public JobMeasurement CreateFromClassicMeasurement(
            CQMeasurement measurement,
            JobTypeEnum jobTypeEnum,
            double? thicknessInM,
            double? concentration,
            MeasurementClassification measurementClassification,
            string? memo,
            SeSampleKind? kubelkaMunkBoundaryCondition,
            Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>? customProperties)
        {
            JobMeasurementData jobMeasurementData = jobMeasurementDataFactory.CreateFromClassicMeasurement(measurement);

            return CreateInternal(
                jobMeasurementData: jobMeasurementData,
                jobMeasurementMetaData: CreateEmptyMetaData(jobTypeEnum),
                thicknessInMm: thicknessInM,
                concentration: concentration,
                measurementClassification: measurementClassification,
                colorStandard: null,
                id: null,
                name: null,
                creationDate: measurement.CreationDate,
                modificationDate: measurement.CreationDate,
                memo: memo,
                kubelkaMunkBoundaryCondition: kubelkaMunkBoundaryCondition,
                jobMeasurementEvaluations: Array.Empty<JobMeasurementEvaluation>(),
                customProperties: customProperties!,
                businessId: null);
        }

        /// <summary>
        /// Maps the job type to empty metadata. Both CMYK print types get empty CMYK print metadata
        /// converted through the metadata factory. Spectralphotometer, Densitometer and both
        /// ColorAndMatting types get null. Undefined throws UndefinedJobTypeException, gravure
        /// throws NotImplementedException, and any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private JobMeasurementMetaData? CreateEmptyMetaData(JobTypeEnum jobTypeEnum)
        {
            return jobTypeEnum switch
            {
                JobTypeEnum.Undefined => throw new UndefinedJobTypeException(),
                JobTypeEnum.Spectralphotometer => null,
                JobTypeEnum.Densitometer => null,
                JobTypeEnum.ColorAndMatting => null,
                JobTypeEnum.ColorQualityPrint => jobMeasurementMetaDataFactory.Create(jobMeasurementMetaDataCmykPrintFactory.CreateEmpty()),
                JobTypeEnum.ColorQualityCmykSubstrate => jobMeasurementMetaDataFactory.Create(jobMeasurementMetaDataCmykPrintFactory.CreateEmpty()),
                JobTypeEnum.ColorQualityGravure => throw new NotImplementedException($"Meta data are not yet created for job-type '{jobTypeEnum}'. Please implement"),
                JobTypeEnum.ColorAndMattingFlop => null,
                _ => throw new ArgumentOutOfRangeException(nameof(jobTypeEnum), jobTypeEnum, "Unknown job type.")
            };
        }

        /// <summary>
        /// Same mapping and exceptions as CreateEmptyMetaData, except that the CMYK print metadata
        /// is built from the given sample instead of empty.
        /// </summary>
        private JobMeasurementMetaData? CreateMetaData(CQAbstractSample sample, JobTypeEnum jobTypeEnum)
        {
            return jobTypeEnum switch
            {
                JobTypeEnum.Undefined => throw new UndefinedJobTypeException(),
                JobTypeEnum.Spectralphotometer => null,
                JobTypeEnum.Densitometer => null,
                JobTypeEnum.ColorAndMatting => null,
                JobTypeEnum.ColorQualityPrint => jobMeasurementMetaDataFactory.Create(jobMeasurementMetaDataCmykPrintFactory.Create(sample)),
                JobTypeEnum.ColorQualityCmykSubstrate => jobMeasurementMetaDataFactory.Create(jobMeasurementMetaDataCmykPrintFactory.Create(sample)),
                JobTypeEnum.ColorQualityGravure => throw new NotImplementedException($"Meta data are not yet created for job-type '{jobTypeEnum}'. Please implement"),
                JobTypeEnum.ColorAndMattingFlop => null,
                _ => throw new ArgumentOutOfRangeException(nameof(jobTypeEnum), jobTypeEnum, "Unknown job-type.")
            };
        }

        /// <summary>
        /// Builds the measurement list for a color quality. Existing target measurements come
        /// first, then one measurement per image point from its standard, then measurements for all
        /// samples when image points do not cover everything. Sample Oids must be unique, because
        /// ToDictionary throws on duplicates.
        /// </summary>
        public List<JobMeasurement> CreateFromColorQualitySamplesAndImages(
            ColorQuality colorQuality,
            IList<CQSample> samples,
            IList<JobTargetImage> images,
            bool excludeSubstrate = false)
        {
            Dictionary<Guid, CQSample> samples_dict = samples.ToDictionary(s => s.Oid);

            var jobMeasurements = new List<JobMeasurement>();
            // counter holds the last id handed out. It starts at -1, or at the highest existing
            // target Id, so new ids continue after it.
            int counter = -1;
            int numberOfMeasurementInColorQuality = 0;

            if (colorQuality.Target?.Measurements is not null && colorQuality.Target?.Measurements.Count > 0)
            {
                // Example: existing ids 3 and 7 set counter to 7, so the generator below yields 8,
                // then 9, and so on.
                counter = colorQuality.Target!.Measurements.Max(
                    m => m.Id
                );
                jobMeasurements.AddRange(colorQuality.Target!.Measurements);
                numberOfMeasurementInColorQuality = colorQuality.Target!.Measurements.Count;
            }

            foreach (JobTargetImage image in images)
            {
                foreach (JobTargetImageMeasurementPoint imageMeasurementPoint in image.Points)
                {
                    if (samples_dict.TryGetValue(imageMeasurementPoint.StandardOid, out CQSample? s))
                    {
                        // Only image-point conversions use the counter. The generator increments
                        // before returning, so every generated measurement gets an id not used
                        // before in this call.
                        List<JobMeasurement> managedEntityList = CreateFromClassicStandardWithLimits(
                            standard: s,
                            jobLimitTemplate: colorQuality.Settings.LimitTemplate,
                            defaultCondition: colorQuality.DefaultCondition,
                            jobTypeEnum: colorQuality.JobTypeEnum,
                            allConditions: colorQuality.Conditions,
                            optionalIdGenerator: () =>
                            {
                                counter++;
                                return counter;
                            },
                            null);

                        // The point takes the last id the generator issued during this call. With
                        // one standard measurement and no breakdowns, that is the Id of the
                        // measurement added below. If the call issues no id, the point gets the
                        // previous counter value.
                        imageMeasurementPoint.Id = counter;

                        // In case of CMYK and substrate exclusion, only the final target is added to the list of job measurements
                        if ((colorQuality.JobType.IsCmyk()) & excludeSubstrate)
                        {
                            // Only the first CMYK target from this standard is added; if there is
                            // none, nothing is added for this point.
                            JobMeasurement? jobMeasurement = managedEntityList.FirstOrDefault(IsCmykTarget);
                            if (jobMeasurement is not null)
                            {
                                jobMeasurements.Add(jobMeasurement);
                            }
                        }
                        else if (managedEntityList.Count > 0)
                        {
                            // Otherwise only the first measurement of the returned list is added
                            // for the point. The rest, such as breakdowns and substrate, are not
                            // added here.
                            jobMeasurements.Add(managedEntityList.First());
                        }
                    }
                    else
                    {
                        // An image point referring to a sample missing from the given list stops
                        // the whole operation with an exception.
                        throw new Exception($"The sample with the id {imageMeasurementPoint.StandardOid} was not found.");
                    }
                }
            }

            // if at least one iamge with points and we have a job target measurment we have nothing more to do here
            if (images.Count == 0 || jobMeasurements.Count == 0 || samples_dict.Count + numberOfMeasurementInColorQuality > jobMeasurements.Count)
            {
                // Runs when there are no images, when nothing has been collected, or when fewer
                // measurements were collected than samples plus existing targets. Example: three
                // samples, no existing targets and two image points give 3 > 2, so it runs. It
                // then converts every sample, including those already reached through image
                // points, with ids left at -1.
                logger.Info("We are in the case where there are no images or measurement points in the SKU. So we assume that we have to add all standards.");
                foreach (CQSample s in samples)
                {
                    List<JobMeasurement> newRealSampleJobMeasurements = CreateFromClassicStandardWithLimits(
                        standard: s,
                        jobLimitTemplate: colorQuality.Settings.LimitTemplate,
                        defaultCondition: colorQuality.DefaultCondition,
                        jobTypeEnum: colorQuality.JobTypeEnum,
                        allConditions: colorQuality.Conditions,
                        optionalIdGenerator: null,
                        null);

                    // In case of CMYK and substrate exclusion, only the final target is added to the list of job measurements
                    if ((colorQuality.JobType.IsCmyk()) & excludeSubstrate)
                    {
                        // In this branch the CMYK-exclusion filter keeps only Target
                        // measurements, like the filter used for image points.
                        jobMeasurements.AddRange(newRealSampleJobMeasurements.Where(IsCmykTarget));
                    }
                    else
                    {
                        // Without substrate exclusion, every measurement of each sample is added,
                        // breakdowns and substrate included.
                        jobMeasurements.AddRange(newRealSampleJobMeasurements);
                    }
                }
            }

            return jobMeasurements;
        }

        /// <summary>
        /// True for a measurement with CMYK print metadata classified as Target; one without such
        /// metadata is not a target.
        /// </summary>
        private static bool IsCmykTarget(JobMeasurement m) =>
            m.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>()?.Classification == PrintMeasurementClassification.Target;

        /// <summary>
        /// Converts several standards in order and concatenates their results. All calls share one
        /// id generator, so ids keep increasing across standards. No condition callback is passed,
        /// so unmatched limits are skipped. The single-standard overload requires allConditions to
        /// be non-empty.
        /// </summary>
        public List<JobMeasurement> CreateFromClassicStandardWithLimits(
            IReadOnlyCollection<CQAbstractSample> standards,
            JobLimitTemplate jobLimitTemplate,
            JobCondition defaultCondition,
            JobTypeEnum jobTypeEnum,
            IReadOnlyCollection<JobCondition> allConditions,
            Func<int>? optionalIdGenerator)
        {
            Check.ArgumentNullCheck(standards, nameof(standards), nameof(CreateFromClassicStandardWithLimits));
            Check.ArgumentNullCheck(allConditions, nameof(allConditions), nameof(CreateFromClassicStandardWithLimits));

            var res = new List<JobMeasurement>();
            foreach (CQAbstractSample standard in standards)
            {
                res.AddRange(
                    CreateFromClassicStandardWithLimits(
                        standard,
                        jobLimitTemplate,
                        defaultCondition,
                        jobTypeEnum,
                        allConditions,
                        optionalIdGenerator,
                        null)
                );
            }
            return res;
        }

        /// <summary>
        /// Central conversion of one classic standard or sample. Ids go first to the standard's own
        /// measurements, then to breakdown levels, then to the substrate, and breakdowns record
        /// their full tone's Id. The SCTV/TVI/density step relies on those ids and the substrate,
        /// and limits come last, for CQStandard only. The returned list holds own measurements,
        /// then substrate, then breakdowns.
        /// </summary>
        public List<JobMeasurement> CreateFromClassicStandardWithLimits(
            CQAbstractSample standard,
            JobLimitTemplate jobLimitTemplate,
            JobCondition defaultCondition,
            JobTypeEnum jobTypeEnum,
            IReadOnlyCollection<JobCondition> allConditions,
            Func<int>? optionalIdGenerator,
            Action<JobCondition>? addCondition)
        {
            Check.ArgumentNullCheck(standard, nameof(standard), nameof(CreateFromClassicStandardWithLimits));
            Check.ArgumentNullCheck(defaultCondition, nameof(defaultCondition), nameof(CreateFromClassicStandardWithLimits));
            // allConditions must be non-empty, not merely non-null.
            Check.ArgumentListIsNotNullOrEmpty(allConditions, nameof(allConditions), nameof(CreateFromClassicStandardWithLimits));

            // Without a generator every id is -1.
            Func<int> idGenerator = optionalIdGenerator ?? (() => -1
            );

            //---------------------------------------------
            //standards (tiles)
            //---------------------------------------------

            List<JobMeasurement> realSampleJobMeasurements = CreateFromClassicSample(standard, defaultCondition, jobTypeEnum);


            foreach (JobMeasurement standardJobMeasurement in realSampleJobMeasurements)
            {
                standardJobMeasurement.Id = idGenerator();
            }

            //---------------------------------------------
            //breakdown levels
            //---------------------------------------------

            if (standard is CQSample s && s.Breakdowns.Count > 0)
            {
                // Breakdowns are ordered from highest level down, with a missing level counting as
                // 100. ToArray copies only the sequence, so the loop below writes BlobSample and
                // Name into the breakdown objects held by the sample.
                CQBreakdown[] clonedBreaksDownsSorted = s.Breakdowns.OrderByDescending(i => i.BreakdownLevel.GetValueOrDefault(100)).ToArray();

                foreach (CQBreakdown cloned in clonedBreaksDownsSorted)
                {
                    cloned.BlobSample = s.BlobSample;
                    // Example: sample Cyan with a breakdown at 40 is named "Cyan [40]", and a
                    // breakdown without a level is named "Cyan []".
                    cloned.Name = $"{s.Name} [{cloned.BreakdownLevel}]";
                }

                List<JobMeasurement> breakdownLevelJobMeasurements = CreateFromClassicSample(clonedBreaksDownsSorted, defaultCondition, jobTypeEnum);

                foreach (JobMeasurement jobMeasurementFromBreakDown in breakdownLevelJobMeasurements)
                {
                    AbstractJobMeasurementData? jobMeasurementFromBreakDownAbstractJobMeasurementData = jobMeasurementFromBreakDown.GetDataAs<AbstractJobMeasurementData>();
                    if (jobMeasurementFromBreakDownAbstractJobMeasurementData is null)
                    {
                        logger.WarnFormat("Cannot get AbstractJobMeasurementData of jobMeasurementFromBreakDown '{0}' ({1})", jobMeasurementFromBreakDown.Name, jobMeasurementFromBreakDown.Oid);
                        continue;
                    }

                    // Breakdowns without data are skipped before an id is taken, so they use no
                    // generator values.
                    jobMeasurementFromBreakDown.Id = idGenerator();

                    // The full tone is the first own measurement whose data fits the breakdown's
                    // facts; without a match, FulltoneId is set to -1.
                    JobMeasurement? fulltone = realSampleJobMeasurements.FirstOrDefault(i => i.GetDataAs<AbstractJobMeasurementData>()?.FitsFactsFilter(jobMeasurementFromBreakDownAbstractJobMeasurementData) ?? false);
                    JobMeasurementMetaDataPrint? metaData = jobMeasurementFromBreakDown.GetMetaData<JobMeasurementMetaDataPrint>();
                    if (metaData is not null)
                    {
                        metaData.FulltoneId = fulltone?.Id ?? -1;
                    }
                }

                // Substrate measurements are added only for the two CMYK print job types, and only
                // when the sample has breakdowns, because this check sits inside the breakdown
                // branch.
                if (s.Substrate is { } substrate && jobTypeEnum is JobTypeEnum.ColorQualityPrint or
                                     JobTypeEnum.ColorQualityCmykSubstrate)
                {
                    List<JobMeasurement> substrateJobMeasurements = CreateFromClassicSample(substrate, defaultCondition, jobTypeEnum);

                    foreach (JobMeasurement substrateJobMeasurement in substrateJobMeasurements)
                    {
                        substrateJobMeasurement.Id = idGenerator();

                        JobMeasurementMetaDataPrint? metaData = substrateJobMeasurement.GetMetaData<JobMeasurementMetaDataPrint>();
                        if (metaData is not null)
                        {
                            // Each substrate measurement that has print metadata is classified
                            // Substrate.
                            metaData.Classification = PrintMeasurementClassification.Substrate;
                        }
                    }

                    realSampleJobMeasurements.AddRange(substrateJobMeasurements);
                }

                realSampleJobMeasurements.AddRange(breakdownLevelJobMeasurements);
            }

            //---------------------------------------------
            //Calculate stuff involving default overwhites
            //---------------------------------------------
            CalculateNominalSctvTviDensityLambdaMax(defaultCondition, realSampleJobMeasurements);

            // Limits and business ids are only set for CQStandard; other sample types return their
            // measurements without them.
            if (standard is CQStandard std)
            {
                //---------------------------------------------
                //limits per breakdown level
                //---------------------------------------------
                foreach (JobMeasurement realMeasurement in realSampleJobMeasurements)
                {
                    // A measurement without CMYK print metadata has no breakdown level and is
                    // matched below as level 100.
                    double? breakDownLevel = realMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.GetRealBreakdownLevel();
                    realMeasurement.BusinessId = std.MyId;

                    foreach (CQLimit classicalLimit in std.Limits.OrderBy(i => i.Sequence))
                    {
                        // Limits are processed in Sequence order. Each classic limit becomes an
                        // evaluation condition using the default condition's specular geometry,
                        // and the first condition that fits it receives the limits.
                        IEvaluationCondition evalCondition = classicalLimit.ToEvaluationCondition(defaultCondition.GetSpecularGeometryType());
                        JobCondition? fitting = allConditions.FirstOrDefault(c => c.FitsClassicalLimitFilter(evalCondition));
                        if (fitting is null)
                        {
                            // With a callback, a new condition is built from the limit's
                            // illuminant, observer and evaluation settings, with wildcard geometry
                            // and no instrument, filter or aperture. It is named uniquely against
                            // allConditions and handed to the callback before limits are added to
                            // it.
                            if (addCondition is not null)
                            {
                                StdIlluminantObserver stdIlluminantObserver = evalCondition.GetStdIlluminantObserver();
                                fitting = jobConditionFactory.Create(
                                    stdIlluminantObserver.Illuminant,
                                    stdIlluminantObserver.Observer,
                                    SpecularGeometryType.Wildcard.GetGeometryType(),
                                    evalCondition.GetSpecularType(),
                                    stdIlluminantObserver.DisplayName, evalCondition.AngleSequence, evalCondition.ApplySaunderson,
                                    evalCondition.SubtractGlossStd,
                                    evalCondition.GlossSubtractionStd,
                                    evalCondition.SubtractGlossSample,
                                    evalCondition.GlossSubtractionSample,
                                    evalCondition.InstrumentFactor,
                                    evalCondition.InstrumentOffset,
                                    instrumentType: null,
                                    instrumentSerialNumber: null,
                                    evalCondition.GetSpectrumAdjustmentMode(),
                                    evalCondition.SpectrumFormat(),
                                    filterType: null,
                                    jobLimits: new List<JobLimit>(),
                                    aperture: null,
                                    sequence: null);

                                namingService.SetUniqueNameForElement(fitting, allConditions);
                                addCondition(fitting);
                            }
                            else
                            {

                                // Without a callback the limit is skipped for this measurement.
                                // The warning names the limit, or its light/observer pair when it
                                // has no name.
                                logger.WarnFormat("QC conversion - could not find a condition that fits for limit '{0}'. We skip it.", string.IsNullOrEmpty(classicalLimit.Name) ? classicalLimit.Light + "/" + classicalLimit.Observer : classicalLimit.Name);
                                continue;
                            }

                        }



                        // Limit rows without a breakdown level apply to every measurement. Rows
                        // with a level apply only when it equals the measurement's level, taken as
                        // 100 when it has none. Example: a row at 40 goes to the breakdown at 40,
                        // and a row at 100 goes to the full tone.
                        foreach (JobLimit limit in jobLimitFactory.CreateFromClassicalLimit(classicalLimit, jobLimitTemplate).Where(i => !i.BreakdownLevel.HasValue || FloatingPointExtensions.Equal(i.BreakdownLevel.Value, breakDownLevel ?? 100.0)).Select(j => j.Limit).ToList())
                        {
                            // Each limit is re-created as a target limit for this measurement's
                            // Oid and added to the fitting condition, whether that condition was
                            // found or newly created.
                            JobLimit newLimit = jobLimitFactory.CreateTargetLimit(
                                limit,
                                realMeasurement.Oid
                            );
                            fitting.AddJobLimit(newLimit);
                        }
                    }
                }
            }

            return realSampleJobMeasurements;
        }

        /// <returns>Job-Measurements instead CQMeasurement.</returns>
        public List<JobMeasurement> CreateFromClassicSample(CQAbstractSample sample, JobCondition condition, JobTypeEnum jobTypeEnum) => CreateFromClassicSample(new[] { sample }, condition, jobTypeEnum);

        /// <returns>List of <see cref="JobMeasurement"/></returns>
        public List<JobMeasurement> CreateFromClassicSample(IReadOnlyCollection<CQAbstractSample> sampleList, JobCondition condition, JobTypeEnum jobTypeEnum)
        {
            // Results are concatenated in sample order. A sample with no measurements, or none
            // fitting the condition, adds nothing.
            Check.ArgumentNullCheck(sampleList, nameof(sampleList), nameof(CreateFromClassicSample));
            Check.ArgumentNullCheck(condition, nameof(condition), nameof(CreateFromClassicSample));

            var newRealSampleJobMeasurements = new List<JobMeasurement>();

            foreach (CQAbstractSample s in sampleList)
            {
                var jobMeasurements = CreateFromClassicMeasurements(condition, jobTypeEnum, s);
                newRealSampleJobMeasurements.AddRange(jobMeasurements);
            }

            return newRealSampleJobMeasurements;
        }
    }
}
