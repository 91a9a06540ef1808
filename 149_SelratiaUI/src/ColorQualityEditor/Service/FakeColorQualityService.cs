/*
 * Builds a copy of a ColorQuality job that is filled out with generated conditions, limits,
 * target, substrate, recipes and sample sequences, and later removes those generated parts again.
 * CreateSupplementedClone picks one of three Supplement methods by job type, and each runs the
 * same order: conditions and limits first, then a target for that job type, then sample sequences
 * derived from that target. The target step also adds recipes for correction jobs, and for
 * non-CMYK jobs it adds a substrate. Every generated object receives an oid from FakeOidGenerator;
 * CleanOutFakeDataFrom and IsFakeOid recognise generated objects by that oid, and ContainsFakeData
 * searches the serialized job for it. Spectra start from the fixed arrays in the Sample Spectra
 * region and are varied through one shared Random instance.
 */
#nullable enable
using System.Runtime.InteropServices;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Tracking;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.ColorQualityEditor.Service;

/// <summary>
/// Keeps no per-job state between calls; everything it builds is attached to the ColorQuality
/// passed in, and the only mutable field is the Random below.
/// </summary>
public class FakeColorQualityService : IFakeColorQualityService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IJobSubstrateFactory jobSubstrateFactory;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobSequenceFactory jobSequenceFactory;
    private readonly IJobConditionFactory jobConditionFactory;
    private readonly IJobLimitFactory jobLimitFactory;
    private readonly ISerializationService serializationService;
    private readonly IJobSequenceMetaDataFactory jobSequenceMetaDataFactory;
    private readonly IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory;
    private readonly IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
    private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IObjectFactory objectFactory;
    private readonly IColorQualityRepository colorQualityRepository;
    /// <summary>
    /// One Random serves gloss, temperature, spectrum variation and recipe jitter, so the values
    /// drawn depend on the order in which those helpers are called on this instance.
    /// </summary>
    private readonly Random random = new Random();

    /// <summary>
    /// All factories, the serializer and the repository arrive through constructor injection and
    /// are kept for the lifetime of the service; none is checked for null here.
    /// </summary>
    public FakeColorQualityService(IColibriLoggerSingleton logger, IJobSubstrateFactory jobSubstrateFactory, IJobTargetFactory jobTargetFactory, IJobMeasurementFactory jobMeasurementFactory, IJobConditionFactory jobConditionFactory, IJobLimitFactory jobLimitFactory, IJobSequenceFactory jobSequenceFactory, ISerializationService serializationService, IJobSequenceMetaDataFactory jobSequenceMetaDataFactory, IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory, IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory, IJobMeasurementDataFactory jobMeasurementDataFactory, IJobMeasurementRecipeFactory jobMeasurementRecipeFactory, IJobRecipeIngredientFactory jobRecipeIngredientFactory, IColorQualityFactory colorQualityFactory, IObjectFactory objectFactory, IColorQualityRepository colorQualityRepository)
    {
        this.logger = logger;
        this.jobSubstrateFactory = jobSubstrateFactory;
        this.jobTargetFactory = jobTargetFactory;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobConditionFactory = jobConditionFactory;
        this.jobLimitFactory = jobLimitFactory;
        this.jobSequenceFactory = jobSequenceFactory;
        this.serializationService = serializationService;
        this.jobSequenceMetaDataFactory = jobSequenceMetaDataFactory;
        this.jobSequenceMetaDataPrintFactory = jobSequenceMetaDataPrintFactory;
        this.jobMeasurementMetaDataCmykPrintFactory = jobMeasurementMetaDataCmykPrintFactory;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
        this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
        this.colorQualityFactory = colorQualityFactory;
        this.objectFactory = objectFactory;
        this.colorQualityRepository = colorQualityRepository;
    }

    /// <summary>
    /// Every object this class creates is given an oid from here, so that the clean-up and
    /// detection methods can find it later.
    /// </summary>
    private static Guid NewFakeOid()
    {
        return FakeOidGenerator.NewFakeOid();
    }

    private static bool IsFakeOidObject(Guid oid)
    {
        return FakeOidGenerator.IsFakeOid(oid);
    }

    /// <summary>
    /// A null object counts as not generated, which lets callers pass optional references such as
    /// cq.Target or cq.Substrate directly.
    /// </summary>
    private static bool IsFakeOidObject(ModelBase? bo)
    {
        return bo != null && IsFakeOidObject(bo.Oid);
    }

    /// <summary>
    /// Returns false for null, for unsupported job types, and as soon as any sequence holds a
    /// measurement. Every path past the sample check returns true. The checks on conditions,
    /// limits, target and sequences only decide which reason is logged first.
    /// </summary>
    public bool NeedsSupplementation(ColorQuality? cq)
    {
        if (cq == null)
        {
            logger.Info("NeedsSupplementation: ColorQuality missing cannot be supplemented");
            return false;
        }

        var jobType = cq.JobType;
        // Only the single/multi-color, CMYK and industrial families are eligible; any other type
        // is reported and rejected before the sequences are looked at.
        if (!jobType.IsSingleMultiColor() && !jobType.IsCmyk() && !jobType.IsIndustrial())
        {
            logger.Info($"NeedsSupplementation: unsupported JobType ({jobType.TypeEnum}) cannot be supplemented");
            return false;
        }

        var sequencesWithSamples = false;
        foreach (var jobSequence in cq.JobSequences)
        {
            // A sequence whose Measurements is null gives null > 0, which is false, so it does not
            // count as holding samples. One non-empty sequence is enough to keep the flag at true.
            sequencesWithSamples |= jobSequence.Measurements?.Count > 0;
        }
        if (sequencesWithSamples)
        {
            return false;
        }

        if (cq.Conditions == null || cq.Conditions.Count == 0)
        {
            logger.Info("NeedsSupplementation: Conditions (&limits) missing");
            return true;
        }

        // The null-conditional sends a missing default condition to the logging branch instead of
        // throwing on NumberOfAllAndGroupLimits.
        if (cq.DefaultCondition?.GetAllAndGroupJobLimits() == null || 0 == cq.DefaultCondition.NumberOfAllAndGroupLimits)
        {
            logger.Info("NeedsSupplementation: DefaultCondition/Limits missing");
            return true;
        }

        if (cq.Target == null || cq.Target.Measurements.Count == 0)
        {
            logger.Info("NeedsSupplementation: Target/Target.Measurements missing");
            return true;
        }

        if (cq.JobSequences == null || cq.JobSequences.Count == 0)
        {
            logger.Info("NeedsSupplementation: JobSequences missing");
            return true;
        }

        logger.Info("NeedsSupplementation");
        return true;
    }

    /// <summary>
    /// Public entry point. Null throws NullReferenceException; otherwise a new supplemented
    /// ColorQuality is returned. The defaults create two sample sequences with a spectrum deviation
    /// of 0.01 and random variation switched on.
    /// </summary>
    public ColorQuality CreateSupplementedClone(ColorQuality? cq, int numberOfFakeMeasurements = 2,
        double spectrumDeviation = 0.01, bool randomizeFakeMeasurements = true)
    {
        if (cq == null)
        {
            throw new NullReferenceException("colorquality is null");
        }

        return GetSupplementedByJobType(cq, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
    }

    private ColorQuality CreateClone(ColorQuality cq)
    {
        return colorQualityFactory.Create(cq);
    }

    /// <summary>
    /// Each supported case first builds an object through colorQualityFactory.Create(cq) and
    /// supplements that object, so cq itself is not the one that receives the generated parts.
    /// Undefined and the 4C colorimetric-density type throw, and any value not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private ColorQuality GetSupplementedByJobType(ColorQuality cq, int numberOfFakeMeasurements,
        double spectrumDeviation, bool randomizeFakeMeasurements)
    {
        var jobType = cq.JobTypeEnum;
        switch (jobType)
        {
            case JobTypeEnum.Undefined:
                throw new UndefinedJobTypeException();
            case JobTypeEnum.JOB_SINGLE:
            case JobTypeEnum.JOB_COLOR_TV:
                var foctCopySampleAdjusted = CreateClone(cq);
                SupplementSingleMulti(foctCopySampleAdjusted, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
                return foctCopySampleAdjusted;
            case JobTypeEnum.JOB_CMYK_DENSITY:
            case JobTypeEnum.JOB_CMYK_COLORIMETRIC:
                var foctCopy = CreateClone(cq);
                SupplementCmykSpotColor(foctCopy, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
                return foctCopy;
            case JobTypeEnum.JOB_CMYK_COLORIMETRIC_DENSITY_4C:
                throw new NotImplementedException($"supplementation for '{cq.JobTypeEnum}'. are not yet implemented  ");
            case JobTypeEnum.J_2_INDUSTRIAL:
            case JobTypeEnum.J_2_WOOD_INDUSTRIAL:
                var cqClone = CreateClone(cq);
                SupplementIndustrial(cqClone, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
                return cqClone;
            default:
                throw new ArgumentOutOfRangeException("JobTypeEnum", cq.JobTypeEnum, "Unknown job type.");
        }
    }

    /// <summary>
    /// The order matters. The target builders read cq.DefaultCondition with a null-forgiving
    /// operator, so conditions must be assured first. Sequences are created from the target, so
    /// they come last.
    /// </summary>
    private void SupplementSingleMulti(ColorQuality cq, int numberOfFakeMeasurements, double spectrumDeviation, bool randomizeFakeMeasurements)
    {
        AssureConditionsAndLimits(cq);
        AssureSingleMultiTarget(cq);
        AssureMeasurementsAndEvaluations(cq, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
    }

    /// <summary>
    /// Same three steps as the single/multi path, but with a one-measurement target that rejects
    /// multi-angle geometries.
    /// </summary>
    private void SupplementIndustrial(ColorQuality cq, int numberOfFakeMeasurements, double spectrumDeviation, bool randomizeFakeMeasurements)
    {
        AssureConditionsAndLimits(cq);
        AssureIndustrialTarget(cq);
        AssureMeasurementsAndEvaluations(cq, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
    }

    /// <summary>
    /// Same three steps with a fifteen-patch CMYK target. That target carries its own substrate
    /// patch, and AssureJobSubstrate is not called.
    /// </summary>
    private void SupplementCmykSpotColor(ColorQuality cq, int numberOfFakeMeasurements, double spectrumDeviation, bool randomizeFakeMeasurements)
    {
        AssureConditionsAndLimits(cq);
        AssureCmykTarget(cq);
        AssureMeasurementsAndEvaluations(cq, numberOfFakeMeasurements, spectrumDeviation, randomizeFakeMeasurements);
    }

    /// <summary>
    /// When the job has no conditions, adds one wildcard condition using the global illuminant and
    /// observer. It then makes sure a default condition is chosen and finally gives that default
    /// condition limits.
    /// </summary>
    private void AssureConditionsAndLimits(ColorQuality cq)
    {
        if (cq.Conditions == null || cq.Conditions.Count == 0)
        {
            var aJobCondition = jobConditionFactory.CreateWildcard(ColorimetryGlobals.Illuminant, ColorimetryGlobals.Observer,
                new List<JobLimit>());
            // The fake oid is set after the factory call, so CleanOutFakeDataFrom later removes
            // this condition and every evaluation that points at it.
            aJobCondition.Oid = NewFakeOid();
            cq.AddNewCondition(aJobCondition);
        }

        if (cq.DefaultCondition == null)
        {
            // Only fills a missing default; a default that is already set is kept. With no
            // conditions at all, this assigns null.
            cq.DefaultConditionOid = cq.Conditions?.FirstOrDefault()?.Oid;
        }

        AssureJobLimits(cq);
    }

    /// <summary>
    /// Existing limits are left alone. Only a default condition with zero all/group limits receives
    /// the two generated ones.
    /// </summary>
    private void AssureJobLimits(ColorQuality cq)
    {
        if (cq.DefaultCondition == null)
        {
            // Reached only if no default condition could be chosen in AssureConditionsAndLimits;
            // the method then returns without adding any limit.
            logger.Error("cq.DefaultCondition is null");
            return;
        }

        if (cq.DefaultCondition.GetAllAndGroupJobLimits() != null && 0 < cq.DefaultCondition.NumberOfAllAndGroupLimits)
        {
            return;
        }

        // Both limits are built from the job's limit template with the default group type.
        // RescaleLimitValues then overwrites their values, so generated samples are judged against
        // the fixed 0.5-step thresholds and not against the template's numbers.
        var deltaELimit =
            jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(LimitIdentifier.DeltaE, null,
                cq.Settings.LimitTemplate, JobLimitGroupType.Default());
        deltaELimit.Oid = NewFakeOid();
        RescaleLimitValues(deltaELimit);
        cq.DefaultCondition.AddJobLimit(deltaELimit);

        var averageSequenceDEolorLimit =
            jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(LimitIdentifier.AverageSequenceDeltaE, null,
                cq.Settings.LimitTemplate, JobLimitGroupType.Default());
        averageSequenceDEolorLimit.Oid = NewFakeOid();
        RescaleLimitValues(averageSequenceDEolorLimit);
        cq.DefaultCondition.AddJobLimit(averageSequenceDEolorLimit);
    }

    /// <summary>
    /// Replaces the limit's values with a ladder of 0.5 steps. AdditionalLimitValues is walked from
    /// last to first; each value takes the current step, and the step then grows by 0.5. The upper
    /// limit takes the step after that. Example with additional values [a, b]: b = 0.5, a = 1.0,
    /// UpperLimitValue = 1.5. With none, UpperLimitValue = 0.5. Lower-type limits throw before
    /// anything is changed.
    /// </summary>
    private static void RescaleLimitValues(AbstractJobLimit jobLimit)
    {
        var limitIdentifier = LimitIdentifier.FromAttributeType(jobLimit.AttributeTypeOid);
        if (limitIdentifier.LimitType == LimitType.Lower)
        {
            throw new NotImplementedException("not implemented for lower limits");
        }

        double maxVal = 0.5;
        if (jobLimit.AdditionalLimitValues != null)
        {
            foreach (var jobLimitValue in jobLimit.AdditionalLimitValues.Reverse())
            {
                jobLimitValue.Value = maxVal;
                maxVal += 0.5;
            }
        }

        jobLimit.UpperLimitValue = maxVal;
    }

    /// <summary>
    /// Gives the measurement, its data, its meta data and the nested MetaData one shared oid, so
    /// IsFakeOidObject gives the same answer for each of them. Null parts are skipped.
    /// </summary>
    private static void SetAllMeasurementAndMetaDataOidTo(JobMeasurement aMeasurement, Guid anOid)
    {
        aMeasurement.Oid = anOid;
        if (aMeasurement.JobMeasurementData != null)
        {
            aMeasurement.JobMeasurementData.Oid = anOid;
        }

        if (aMeasurement.JobMeasurementMetaData != null)
        {
            aMeasurement.JobMeasurementMetaData.Oid = anOid;
            if (aMeasurement.JobMeasurementMetaData.MetaData != null)
            {
                aMeasurement.JobMeasurementMetaData.MetaData.Oid = anOid;
            }
        }
    }

    /// <summary>
    /// Keeps an existing substrate; otherwise builds a default whitebase from the default
    /// condition, which must already be set.
    /// </summary>
    private void AssureJobSubstrate(ColorQuality cq)
    {
        if (cq.Substrate != null)
        {
            return;
        }

        var jobSubstrate = jobSubstrateFactory.CreateDefaultWhitebase(cq.DefaultCondition!);
        jobSubstrate.Oid = NewFakeOid();
        // The substrate and every part of its measurement share one fake oid, so clearing the
        // substrate in CleanOutFakeDataFrom covers all of it.
        SetAllMeasurementAndMetaDataOidTo(jobSubstrate.Measurement, jobSubstrate.Oid);
        cq.Substrate = jobSubstrate;
    }

    /// <summary>
    /// Runs only when the job has no target measurements, and builds two of them from the Orange
    /// and then the Green sample spectra. An existing but empty Target keeps its identity and
    /// receives the new measurements; a missing Target is replaced by the one from the factory.
    /// Afterwards recipes are attached for correction jobs and a substrate is ensured.
    /// </summary>
    private void AssureSingleMultiTarget(ColorQuality cq)
    {
        if (cq.Target != null && cq.Target.Measurements.Count != 0)
        {
            return;
        }

        var jobMeasurementList = new List<JobMeasurement>();

        // Filter, instrument, aperture and bandpass settings are all taken from the default
        // condition, so the generated target matches the condition its evaluations will use.
        var selectedFilter = cq.DefaultCondition!.ColorQualityFilterType;
        // For the D8 SCI/SCE geometry the data holds two spectra, and the same array is passed for
        // both, so the two components start out identical. Other geometries get single-spectrum
        // data with the condition's specular and geometry types.
        if (cq.DefaultCondition.GeometryType == Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            var jobMeasurementDataSciSce1 =
                jobMeasurementDataFactory.CreateSciSce(
                    Orange, Orange, ColorQualitySpectrumOriginType.Artificial,
                    cq.DefaultCondition.InstrumentType, cq.DefaultCondition.InstrumentSerialNumber,
                    cq.DefaultCondition.Aperture, selectedFilter,
                    RandomGloss(), new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    cq.DefaultCondition.BandpassCorrectedState);
            // Only the data and the Target classification are supplied; every other optional
            // factory argument stays null, so these measurements have no meta data.
            var newMeasurement1 = jobMeasurementFactory.Create(jobMeasurementDataSciSce1, null, null, null, MeasurementClassification.Target,
                null, null, null, null, null, null, null, null, null, null);
            jobMeasurementList.Add(newMeasurement1);


            var jobMeasurementDataSciSce2 = jobMeasurementDataFactory.CreateSciSce(
                Green,
                Green,
                ColorQualitySpectrumOriginType.Artificial,
                cq.DefaultCondition.InstrumentType,
                cq.DefaultCondition.InstrumentSerialNumber,
                cq.DefaultCondition.Aperture, selectedFilter, RandomGloss(),
                new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                cq.DefaultCondition.BandpassCorrectedState);

            var newMeasurement2 = jobMeasurementFactory.Create(jobMeasurementDataSciSce2, null, null, null, MeasurementClassification.Target,
                null, null, null, null, null, null, null, null, null, null);
            jobMeasurementList.Add(newMeasurement2);
        }
        else
        {
            // The geometry is cast directly to the color-quality geometry enum, which depends on
            // both enums using the same underlying values.
            var jobMeasurementDataSingle1 =
                jobMeasurementDataFactory.CreateSingle(
                    Orange, cq.DefaultCondition.SpecularType.ToColorQualitySpecularTypeEnum(),
                    (ColorQualitySpecularGeometryType.ColorQualityGeometryType)cq.DefaultCondition.GeometryType,
                    ColorQualitySpectrumOriginType.Artificial,
                    cq.DefaultCondition.InstrumentType, cq.DefaultCondition.InstrumentSerialNumber,
                    cq.DefaultCondition.Aperture, selectedFilter,
                    RandomGloss(), new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    cq.DefaultCondition.BandpassCorrectedState);
            var newMeasurement1 = jobMeasurementFactory.Create(jobMeasurementDataSingle1, null, null, null, MeasurementClassification.Target,
                null, null, null, null, null, null, null, null, null, null);
            jobMeasurementList.Add(newMeasurement1);

            var jobMeasurementDataSingle2 =
                jobMeasurementDataFactory.CreateSingle(
                    Green,
                    cq.DefaultCondition.SpecularType.ToColorQualitySpecularTypeEnum(),
                    (ColorQualitySpecularGeometryType.ColorQualityGeometryType)cq.DefaultCondition.GeometryType,
                    ColorQualitySpectrumOriginType.Artificial,
                    cq.DefaultCondition.InstrumentType,
                    cq.DefaultCondition.InstrumentSerialNumber,
                    cq.DefaultCondition.Aperture, selectedFilter, RandomGloss(),
                    new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    cq.DefaultCondition.BandpassCorrectedState);
            var newMeasurement2 = jobMeasurementFactory.Create(jobMeasurementDataSingle2, null, null, null, MeasurementClassification.Target,
                null, null, null, null, null, null, null, null, null, null);
            jobMeasurementList.Add(newMeasurement2);
        }

        // The target's oid from the factory is overwritten with a fake one, and each measurement
        // then gets its own fresh fake oid. This lets the target and its measurements be
        // recognised and removed independently.
        var jobTarget = jobTargetFactory.CreateTarget(cq.JobTypeEnum, null, jobMeasurementList, cq.DefaultCondition);
        jobTarget.Oid = NewFakeOid();

        foreach (var jobMeasurement in jobTarget.Measurements)
        {
            SetAllMeasurementAndMetaDataOidTo(jobMeasurement, NewFakeOid());
        }

        // cq.Target is either null or present with no measurements at this point, because the
        // method returned earlier otherwise.
        if (cq.Target == null)
        {
            cq.SetTarget(jobTarget);
        }
        else
        {
            foreach (var measurement in jobTarget.Measurements)
            {
                cq.Target.AddMeasurement(measurement, cq.DefaultCondition!);
            }
        }

        // Recipes are attached before the substrate is ensured; both steps only add what is
        // missing.
        AssureSingleMultiMeasurementRecipe(cq);
        AssureJobSubstrate(cq);
    }

    /// <summary>
    /// Returns a delegate rather than a value, so the temperature unit is looked up again each time
    /// the delegate is invoked. It creates an IUserState through the object factory and falls back
    /// to Temperature.DefaultEnum() when the state or its UI settings are null.
    /// </summary>
    private Func<Specify.Domain.Models.SampleAggregate.TemperatureUnitsEnum> UserDefinedUnitDelegate()
    {
        return () =>
                   objectFactory.Create<IUserState>()?.UiSettings?.TemperatureUnit
                   ?? Specify.Domain.Models.SampleAggregate.Temperature.DefaultEnum()
            ;
    }

    /// <summary>
    /// Industrial variant: builds one target measurement from Orange. Multi-angle geometries throw
    /// InvalidOperationException before anything is created. It reuses the single/multi recipe
    /// helper.
    /// </summary>
    private void AssureIndustrialTarget(ColorQuality cq)
    {
        if (cq.Target != null && cq.Target.Measurements.Count != 0)
        {
            return;
        }

        var jobMeasurementList = new List<JobMeasurement>();

        // The geometry is read once and reused for the check, the branch and the cast below.
        var geometryType = cq.DefaultCondition!.GeometryType;
        if (geometryType.IsReallyMultiAngle)
        {
            throw new InvalidOperationException($"Geometry '{geometryType}' not supported for this job type.");
        }

        var selectedFilter = cq.DefaultCondition.ColorQualityFilterType;

        // For SCI/SCE the two spectra differ. They are Orange and DarkerOrange, and each
        // DarkerOrange entry is the matching Orange entry times 0.9.
        if (geometryType == Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            var jobMeasurementDataSciSce = jobMeasurementDataFactory.CreateSciSce(
                Orange,
                DarkerOrange,
                ColorQualitySpectrumOriginType.Artificial,
                cq.DefaultCondition.InstrumentType,
                cq.DefaultCondition.InstrumentSerialNumber,
                cq.DefaultCondition.Aperture, selectedFilter, RandomGloss(),
                new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    cq.DefaultCondition.BandpassCorrectedState);

            // Created with only data and the Target classification, like the single/multi target
            // measurements.
            var newMeasurement = jobMeasurementFactory.Create(jobMeasurementDataSciSce, null, null, null, MeasurementClassification.Target,
                null, null, null, null, null, null, null, null, null, null);
            jobMeasurementList.Add(newMeasurement);
        }
        else
        {
            var jobMeasurementDataSingle = jobMeasurementDataFactory.CreateSingle(Orange,
                cq.DefaultCondition.SpecularType.ToColorQualitySpecularTypeEnum(),
                (ColorQualitySpecularGeometryType.ColorQualityGeometryType)geometryType,
                ColorQualitySpectrumOriginType.Artificial,
                cq.DefaultCondition.InstrumentType, cq.DefaultCondition.InstrumentSerialNumber,
                cq.DefaultCondition.Aperture, selectedFilter,
                RandomGloss(), new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    cq.DefaultCondition.BandpassCorrectedState);

            var newMeasurement = jobMeasurementFactory.Create(jobMeasurementDataSingle, null, null, null, MeasurementClassification.Target,
                null, null, null, null, null, null, null, null, null, null);
            jobMeasurementList.Add(newMeasurement);
        }

        var jobTarget = jobTargetFactory.CreateTarget(cq.JobTypeEnum, null, jobMeasurementList, cq.DefaultCondition);
        // Same oid rule as the single/multi target: a fake oid for the target and a separate fresh
        // one for each measurement.
        jobTarget.Oid = NewFakeOid();
        foreach (var jobMeasurement in jobTarget.Measurements)
        {
            SetAllMeasurementAndMetaDataOidTo(jobMeasurement, NewFakeOid());
        }

        // As in the single/multi path, an empty existing Target keeps its identity and only
        // receives the measurement.
        if (cq.Target == null)
        {
            cq.SetTarget(jobTarget);
        }
        else
        {
            foreach (var measurement in jobTarget.Measurements)
            {
                cq.Target.AddMeasurement(measurement, cq.DefaultCondition!);
            }
        }

        AssureSingleMultiMeasurementRecipe(cq);
        AssureJobSubstrate(cq);
    }

    /// <summary>
    /// Builds one CMYK target patch. The condition's geometry decides between SCI/SCE data (same
    /// spectrum twice) and single data. CMYK print meta data is added, holding the coverages,
    /// breakdown, classification, fulltone id and optional nominal and manual values. A patch
    /// without a fulltone id keeps the default of -1.
    /// </summary>
    private JobMeasurement CreateTargetJobCmykMeasurement(JobCondition jobCondition, double[] spectrum,
        double cyan, double magenta, double yellow, double black, double? breakdown,
        PrintMeasurementClassification classification, int fulltoneId = -1, double? nominalTvi = null,
        double? nominalSctv = null, double? manualDensity = null, double? manualDensityLambdaMax = null)
    {
        AbstractJobMeasurementData jobMeasurementData;
        if (jobCondition.GeometryType == Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            jobMeasurementData =
                jobMeasurementDataFactory.CreateSciSce(
                    spectrum, spectrum,
                    ColorQualitySpectrumOriginType.Artificial,
                    jobCondition.InstrumentType, jobCondition.InstrumentSerialNumber,
                    jobCondition.Aperture, jobCondition.ColorQualityFilterType,
                    RandomGloss(), new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    jobCondition.BandpassCorrectedState);
        }
        else
        {
            jobMeasurementData =
                jobMeasurementDataFactory.CreateSingle(
                    spectrum, jobCondition.SpecularType.ToColorQualitySpecularTypeEnum(),
                    (ColorQualitySpecularGeometryType.ColorQualityGeometryType)jobCondition.GeometryType,
                    ColorQualitySpectrumOriginType.Artificial,
                    jobCondition.InstrumentType, jobCondition.InstrumentSerialNumber,
                    jobCondition.Aperture, jobCondition.ColorQualityFilterType,
                    RandomGloss(), new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    new Specify.Domain.Models.SampleAggregate.Temperature(RandomTemperature(), UserDefinedUnitDelegate()),
                    jobCondition.BandpassCorrectedState);
        }


        // The two literal zeros between fulltoneId and nominalTvi are the same for every generated
        // patch.
        var metaData = jobMeasurementMetaDataCmykPrintFactory.Create(cyan, magenta, yellow, black, breakdown, classification, fulltoneId,
        0,0,nominalTvi, nominalSctv, manualDensity, manualDensityLambdaMax);

        // Unlike the single/multi and industrial targets, these measurements carry the print meta
        // data built above, which AssureMeasurementsAndEvaluations later reads to skip substrate
        // and primary patches.
        var jobMeasurement = jobMeasurementFactory.Create(jobMeasurementData, metaData, 1.0e-3, null, MeasurementClassification.Target,
            null, null, null, null, null, null, null, null, null, null);

        return jobMeasurement;
    }

    /// <summary>
    /// Builds the fifteen-patch CMYK target when no target measurements exist. It gives the target
    /// sequence meta data named FakeTarget, assigns fake oids, and then adds recipes for correction
    /// jobs.
    /// </summary>
    private void AssureCmykTarget(ColorQuality cq)
    {
        if (cq.Target != null && cq.Target.Measurements.Count != 0)
        {
            return;
        }

        // The capacity of 15 matches the entries below. The fulltone ids 1, 3, 5 and 7 on the 50 %
        // primaries equal the zero-based list positions of Cyan100, Magenta100, Yellow100 and
        // Black100, and 11 on Green50 and Green10 equals Green's position. Inserting or reordering
        // entries shifts those positions.
        var jobMeasurementList = new List<JobMeasurement>(15)
        {
            // List , cyan, magenta, yellow, black
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Substrate, 0, 0, 0, 0, null, PrintMeasurementClassification.Substrate),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Cyan100, 100, 0, 0, 0, 100, PrintMeasurementClassification.Primary),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Cyan050, 50, 0, 0, 0, 50, PrintMeasurementClassification.Primary, 1),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Magenta100, 0, 100, 0, 0, 100, PrintMeasurementClassification.Primary),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Magenta050, 0, 50, 0, 0, 50, PrintMeasurementClassification.Primary, 3),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Yellow100, 0, 0, 100, 0, 100, PrintMeasurementClassification.Primary),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Yellow050, 0, 0, 50, 0, 50, PrintMeasurementClassification.Primary, 5),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Black100, 0, 0, 0, 100, 100, PrintMeasurementClassification.Primary),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Black050, 0, 0, 0, 50, 50, PrintMeasurementClassification.Primary, 7),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Cyan050Magenta050, 50, 50, 0, 0, 50,
                PrintMeasurementClassification.Secondary),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Cyan030Magenta030Yellow030, 30, 30, 30, 0, 30,
                PrintMeasurementClassification.Proof),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Green, 0, 0, 0, 0, 100, PrintMeasurementClassification.Control),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Green50, 0, 0, 0, 0, 50,
                PrintMeasurementClassification.Control, 11, null, 55),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, Green10, 0, 0, 0, 0, 10,
                PrintMeasurementClassification.Control, 11, null, 5),
            CreateTargetJobCmykMeasurement(cq.DefaultCondition!, GreyBalance, 40, 29, 28, 0, 50,
                PrintMeasurementClassification.Scale)
        };

        // Additional Data for CMYK Target Job
        var jobTarget = jobTargetFactory.CreateTarget(cq.JobTypeEnum, null, jobMeasurementList, cq.DefaultCondition);
        // The target receives its fake oid before the meta data below, which copies it.
        jobTarget.Oid = NewFakeOid();

        // The print meta data gets the name FakeTarget and zeros for its numeric arguments; it is
        // wrapped in sequence meta data and attached to the target.
        var jobSequenceMetaDataPrint = jobSequenceMetaDataPrintFactory.Create("FakeTarget", 0, null, null, 0, 0, 0, 0);
        var jobSequenceMetaData = jobSequenceMetaDataFactory.Create(jobSequenceMetaDataPrint);
        jobTarget.SetJobSequenceMetaData(jobSequenceMetaData);
        // The sequence meta data shares the target's oid, the same rule applied to sample
        // sequences in AssureMeasurementsAndEvaluations, so both are recognised together.
        jobSequenceMetaData.Oid = jobTarget.Oid;

        foreach (var jobMeasurement in jobTarget.Measurements)
        {
            SetAllMeasurementAndMetaDataOidTo(jobMeasurement, NewFakeOid());
        }

        if (cq.Target == null)
        {
            cq.SetTarget(jobTarget);
        }
        else
        {
            foreach (var measurement in jobTarget.Measurements)
            {
                cq.Target.AddMeasurement(measurement, cq.DefaultCondition!);
            }
        }

        AssureCmykMeasurementRecipe(cq);
    }

    /// <summary>
    /// Builds a six-ingredient recipe for a CMYK correction target measurement. Each call creates
    /// new ingredient objects with new fake oids, so no two measurements share a recipe. The values
    /// in the argument after the color group add up to 100 to within rounding: 21.2536391428 +
    /// 34.112153928 + 0.6587850941 + 17.9188719437 + 19.6761571086 + 6.3803927829.
    /// </summary>
    private JobMeasurementRecipe CreateCmykJobMeasurementRecipe()
    {
        var jobMeasurementRecipe = jobMeasurementRecipeFactory.CreateEmpty();
        jobMeasurementRecipe.Oid = NewFakeOid();

        var ingredient1 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Binder", "-1", Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.None, 21.2536391428, 0, EXPERTSYSTEM_RATING.UNDEFINED, 100, 0, 1, 60, 100, 0, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.COEPS, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient2 = jobRecipeIngredientFactory.Create(NewFakeOid(), "White", "-1", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.White, 34.112153928, 1, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.COEPS, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient3 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Black", "-14079187", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Black, 0.6587850941, 2, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.COEPS, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient4 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Green", "-16718918", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Cyan, 17.9188719437, 3, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.COEPS, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient5 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Yellow", "-10496", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Yellow, 19.6761571086, 4, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.COEPS, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient6 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Solvent", "-1", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeDiluent, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.None, 6.3803927829, 5, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.COEPS, false, 0.0m, "", "", "", 1, 60, 0, 0);

        // The oids are assigned again after creation, so each ingredient ends up with a fake oid
        // regardless of what Create did with the one passed in.
        ingredient1.Oid = NewFakeOid();
        ingredient2.Oid = NewFakeOid();
        ingredient3.Oid = NewFakeOid();
        ingredient4.Oid = NewFakeOid();
        ingredient5.Oid = NewFakeOid();
        ingredient6.Oid = NewFakeOid();
        // Ingredients are added as Binder, White, Yellow, Black, Green, Solvent, which differs
        // from the creation order. The integer after the content value still follows the creation
        // order 0 to 5.
        jobMeasurementRecipe.AddJobRecipeIngredients(
            [ingredient1, ingredient2, ingredient5, ingredient3, ingredient4, ingredient6]);

        return jobMeasurementRecipe;
    }

    /// <summary>
    /// Only correction job types get recipes.
    /// </summary>
    private void AssureCmykMeasurementRecipe(ColorQuality cq)
    {
        if (!cq.JobType.IsCorrection)
        {
            return;
        }

        // cq.Target is non-null here because AssureCmykTarget has just set or filled it. Every
        // target measurement receives its own newly built recipe.
        foreach (var measurement in cq.Target!.Measurements)
        {
            measurement.SetJobMeasurementRecipe(CreateCmykJobMeasurementRecipe());
        }
    }

    /// <summary>
    /// Builds a four-ingredient recipe for single/multi and industrial correction targets. The
    /// values after the color group add up to 99.842 + 0 + 0.056 + 0.102 = 100.
    /// </summary>
    private JobMeasurementRecipe CreateSingleMultiJobMeasurementRecipe()
    {
        var jobMeasurementRecipe = jobMeasurementRecipeFactory.CreateEmpty();
        jobMeasurementRecipe.Oid = NewFakeOid();

        var ingredient1 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Binder 1", "-1", Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.None, 99.842, 0, EXPERTSYSTEM_RATING.UNDEFINED, 100, 0, 1, 60, 100, 0, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.MEQ, false, 0.0m,"","","", 1, 60, 0, 0);
        var ingredient2 = jobRecipeIngredientFactory.Create(NewFakeOid(), "White 1", "-1", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.White, 0, 1, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.MEQ, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient3 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Yellow 5", "-11630", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Yellow, 0.056, 2, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.MEQ, false, 0.0m, "", "", "", 1, 60, 0, 0);
        var ingredient4 = jobRecipeIngredientFactory.Create(NewFakeOid(), "Red 2", "-2085376", Specify.Domain.Models.ColorantSetAggregate.IngredientType.TypeOpaque, Specify.Domain.Models.ColorantSetAggregate.ColorGroup.Magenta, 0.102, 3, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1, 60, 0, 100, Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT.MEQ, false, 0.0m, "", "", "", 1, 60, 0, 0);

        ingredient1.Oid = NewFakeOid();
        ingredient2.Oid = NewFakeOid();
        ingredient3.Oid = NewFakeOid();
        ingredient4.Oid = NewFakeOid();
        jobMeasurementRecipe.AddJobRecipeIngredients([ingredient1, ingredient2, ingredient3, ingredient4]);


        return jobMeasurementRecipe;
    }

    /// <summary>
    /// Same rule as the CMYK recipe step: only correction jobs, and a separate new recipe for each
    /// target measurement.
    /// </summary>
    private void AssureSingleMultiMeasurementRecipe(ColorQuality cq)
    {
        if (!cq.JobType.IsCorrection)
        {
            return;
        }

        foreach (var measurement in cq.Target!.Measurements)
        {
            measurement.SetJobMeasurementRecipe(CreateSingleMultiJobMeasurementRecipe());
        }
    }

    /// <summary>
    /// Adds numberOfFakeMeasurements sample sequences built from the target, but only when the job
    /// has no sequences at all; with zero requested, nothing is added. Each sequence gets fresh
    /// fake oids and varied spectra. For correction jobs whose target recipe was generated here,
    /// each sequence after the first also gets target-adjusted copies of the target measurements
    /// that are not substrate or primary patches, with jittered recipes. Evaluations are then
    /// discarded and color previews recalculated for the default condition.
    /// </summary>
    private void AssureMeasurementsAndEvaluations(ColorQuality cq, int numberOfFakeMeasurements,
        double spectrumDeviation = 0.01, bool randomizeFakeMeasurements = true)
    {
        if (cq.JobSequences?.Count > 0)
        {
            logger.Debug($"AssureMeasurements we have enough sequences ({cq.JobSequences?.Count}) - don't add any more");
            return;
        }

        // True only for correction jobs whose first target measurement holds a recipe with a fake
        // oid, such as the ones CreateCmykJobMeasurementRecipe and
        // CreateSingleMultiJobMeasurementRecipe build. Recipes without a fake oid never lead to
        // target-adjusted copies.
        bool givenTargetHasAKnownMeasurementRecipe = cq.JobType.IsCorrection &&
                                                     0 < cq.Target.Measurements.Count &&
                                                     cq.Target.Measurements[0].MeasurementRecipe != null &&
                                                     IsFakeOidObject(cq.Target.Measurements[0].MeasurementRecipe!.Oid);
        for (int i = 0; i < numberOfFakeMeasurements; i++)
        {
            // The sequence is created from the target, the default condition and all conditions,
            // with the Sample classification. Its meta data is copied from the target before the
            // sequence gets its fake oid.
            var jobSequence = jobSequenceFactory.CreateSequence(cq.JobTypeEnum, null, cq.Target!, cq.DefaultCondition,
                cq.Conditions, MeasurementClassification.Sample);
            jobSequenceFactory.CopyMetaDataFromTarget(cq.Target!, jobSequence);
            jobSequence.Oid = NewFakeOid();
            // The sequence meta data shares the sequence's oid, mirroring the target rule in
            // AssureCmykTarget.
            jobSequence.JobSequenceMetaData.Oid = jobSequence.Oid;

            foreach (var measurement in jobSequence.Measurements)
            {
                // Each sample gets a new oid, timestamps, gloss, and a spectrum varied by
                // spectrumDeviation.
                PrepareAndAddMeasurementToJobSequence(jobSequence, measurement, spectrumDeviation, randomizeFakeMeasurements);
            }

            // Now there is a SampleAdjustedMeasurement we can also create the corresponding TargetAdjustedMeasurement
            if (givenTargetHasAKnownMeasurementRecipe && i > 0)
            {
                // With the default of two sequences, sequence 0 holds only samples and sequence 1
                // also holds the adjusted copies. A target measurement is copied when it has no
                // CMYK print meta data, or when its meta data is neither substrate nor primary.
                foreach (var targetMeasurement in cq.Target!.Measurements)
                {
                    var targetMeasurementMetaDataCmykPrint =
                        targetMeasurement.GetOrCreateEvaluation(cq.DefaultCondition!).AttributeContext
                            .GetOrCreateAttribute<AttrTargetContext>()?.Value
                            ?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value as
                            JobMeasurementMetaDataCmykPrint;
                    if (targetMeasurementMetaDataCmykPrint == null ||
                        (!targetMeasurementMetaDataCmykPrint.IsSubstrate() &&
                        !targetMeasurementMetaDataCmykPrint.IsPrimary()))
                    {
                        // Copies are classified NoSample and use a larger fixed deviation of 0.1.
                        // PrepareAndAddMeasurementToJobSequence runs after AddMeasurement, so the
                        // oid and sequence oid it sets are the ones the copy keeps. The
                        // null-forgiving MeasurementRecipe access expects the copy to carry a
                        // recipe.
                        var targetAdjustedMeasurement = jobMeasurementFactory.Create(targetMeasurement,
                            cq.DefaultCondition, cq.Conditions, MeasurementClassification.NoSample);
                        jobSequence.AddMeasurement(targetAdjustedMeasurement, cq.DefaultCondition!);
                        PrepareAndAddMeasurementToJobSequence(jobSequence, targetAdjustedMeasurement, 0.1, randomizeFakeMeasurements);
                        RandomizeIngredientsGravimetricContent(
                            targetAdjustedMeasurement.MeasurementRecipe!.Ingredients);
                    }
                }
            }

            // The finished sequence is added to the job, with the repository passed along, before
            // its evaluations are discarded below.
            cq.AddOrReplaceNewSequence(colorQualityRepository, jobSequence, null);
            // Recalculate the evaluations with the given spectrums
            foreach (var measurement in jobSequence.Measurements)
            {
                // Discarding the stored evaluations first ensures no evaluation computed from the
                // unvaried spectrum remains; only the default condition's color preview is rebuilt
                // here.
                measurement.DeleteEvaluations();
                measurement.CalculateColorPreviewForCondition(cq.DefaultCondition!);
            }
        }
    }

    /// <summary>
    /// Randomly adjusts each ingredient's GravimetricContent, then puts the whole difference from
    /// 100 onto one ingredient so the contents add up to 100 again. Example for 99.842, 0, 0.056,
    /// 0.102 with shifts -0.05, -0.05, +0.02, +0.04: the values become 99.792, 0 (clamped), 0.076
    /// and 0.142, summing to 100.01. So last = -0.01, and the first ingredient becomes 99.782.
    /// </summary>
    private void RandomizeIngredientsGravimetricContent(IList<JobRecipeIngredient> ingredients)
    {
        double sum = 0;
        foreach (var ingredient in ingredients)
        {
            // Next(10) gives 0 to 9; subtracting 5 and dividing by 100 gives a shift from -0.05 to
            // +0.04. Negative results are clamped to 0, and a result above 100 keeps the old
            // value.
            double newVal = ingredient.GravimetricContent + (random.Next(10) - 5.0) / 100.0;
            if (newVal < 0)
            {
                newVal = 0;
            }
            else if (newVal > 100)
            {
                newVal = ingredient.GravimetricContent;
            }

            ingredient.GravimetricContent = newVal;
            sum += newVal;
        }

        // The remainder goes to the first ingredient that stays strictly between 0 and 100 after
        // adding it; the loop stops there.
        var last = 100 - sum;
        foreach (var ingredient in ingredients)
        {
            double newVal = ingredient.GravimetricContent + last;
            if (newVal is > 0 and < 100)
            {
                ingredient.GravimetricContent = newVal;
                last = 0.0;
                break;
            }
        }

        // If no ingredient could absorb the remainder, the contents no longer total 100; this is
        // only logged at debug level.
        if (Math.Abs(last) > 1.0e-7)
        {
            logger.Debug("last is not equal to zero");
        }
    }

    /// <summary>
    /// Prepares a sample or adjusted copy: new fake oid for the measurement and its parts, link to
    /// the sequence, timestamps, new gloss, then spectrum variation.
    /// </summary>
    private void PrepareAndAddMeasurementToJobSequence(JobSequence jobSequence, JobMeasurement measurement, double spectrumDeviation, bool randomizeFakeMeasurements)
    {
        // A new oid is drawn even though the sequence factory may already have assigned one, so
        // every sequence measurement is recognised as generated.
        SetAllMeasurementAndMetaDataOidTo(measurement, NewFakeOid());
        measurement.JobSequenceOid = jobSequence.Oid;
        measurement.CreationDate = DateTime.UtcNow;
        // Creation and modification times are the same UTC instant.
        measurement.ModificationDate = measurement.CreationDate;

        // Whichever data type the measurement holds gets a new gloss value; data of neither type
        // keeps its gloss.
        var dataSciSce = measurement.GetDataAs<JobMeasurementDataSciSce>();
        if (dataSciSce != null)
        {
            dataSciSce.Gloss = RandomGloss();
        }

        var data = measurement.GetDataAs<JobMeasurementDataSingle>();
        if (data != null)
        {
            data.Gloss = RandomGloss();
        }

        RandomizeMeasurementValues(measurement, spectrumDeviation, randomizeFakeMeasurements);
    }

    /// <summary>
    /// Public, so callers can vary any measurement. Nothing happens when the deviation is zero or
    /// negative and randomisation is off. Only JobMeasurementDataSingle data whose first spectrum
    /// has more than 10 values is changed, and the changes are written into the first array that
    /// GetSpectra returns.
    /// </summary>
    public void RandomizeMeasurementValues(JobMeasurement measurement, double spectrumDeviation, bool randomizeFakeMeasurements)
    {
        if (spectrumDeviation > 0 || randomizeFakeMeasurements)
        {
            var jobMeasurementData = measurement.GetDataAs<AbstractJobMeasurementData>();
            var spectra = jobMeasurementData.GetSpectra();
            if (jobMeasurementData is JobMeasurementDataSingle && spectra.Count > 0 && spectra[0].Length > 10)
            {
                var spectrum = spectra[0];
                if (randomizeFakeMeasurements)
                {
                    // Next(5) yields 0 to 4, so one of the five case labels is always taken. Cases
                    // 1 and 2 share a body, which gives the linear tilt two chances in five.
                    var r = random.Next(5);
                    switch (r)
                    {
                        case 0: // All values
                        {
                            for (var i = 0; i < spectrum.Length; i++)
                            {
                                // Independent noise for each value, uniform within ±0.05 ×
                                // spectrumDeviation; with 0.01 that is ±0.0005. Math.Max keeps
                                // each value at no less than a tenth of its old value.
                                spectrum[i] = Math.Max(spectrum[i] * 0.1, spectrum[i] + (random.NextDouble() - 0.5) * spectrumDeviation * 0.1);
                            }

                            break;
                        }
                            
                        case 1: // All values 
                        case 2: // All values
                        {
                            // max deviation 70% at end of spectrum
                            var offset = spectrumDeviation * 2.0 * (random.NextDouble() - 0.5); // Consider the sign as well as the magnitude
                            // One random offset within ±spectrumDeviation is scaled by i × 0.7 /
                            // length. The first value is untouched and the last moves by almost
                            // 0.7 × offset; for a 36-value spectrum the last factor is 35 × 0.7 /
                            // 36 ≈ 0.68.
                            for (var i = 0; i < spectrum.Length; i++)
                            {
                                spectrum[i] = Math.Max(spectrum[i] * 0.1, spectrum[i] + offset * (i * 0.7 / (double)spectrum.Length));
                            }

                            break;
                        }
                        case 3: // Last Values
                        {
                            for (var i = 0; i < spectrum.Length; i++)
                            {
                                // Always raises values, by spectrumDeviation × i × 0.5 / length:
                                // nothing at the start and close to half the deviation at the end.
                                spectrum[i] = Math.Max(spectrum[i] * 0.1, spectrum[i] +
                                                                          spectrumDeviation * (i * 0.5 / (double)spectrum.Length));
                            }

                            break;
                        }
                        case 4: // First Values
                        {
                            for (var i = 0; i < spectrum.Length; i++)
                            {
                                // Mirror image of case 3. Each value rises by spectrumDeviation ×
                                // (length − i) × 0.5 / length, so the first value gains half the
                                // deviation and the last gains 0.5 / length of it.
                                spectrum[i] = Math.Max(spectrum[i] * 0.1, spectrum[i] +
                                                                          spectrumDeviation * ((spectrum.Length - i) *
                                                                              0.5 / (double)spectrum.Length));
                            }

                            break;
                        }
                        default:
                            throw new ArgumentOutOfRangeException("wrong r value " + r);
                    }
                }
                else
                {
                    // Deterministic variant: adds spectrumDeviation at three positions found by
                    // integer division. For the 36-value Orange spectrum these are indices 9, 18
                    // and 27; for the 31-value Green they are 7, 15 and 23. This branch applies no
                    // floor.
                    spectrum[spectrum.Length / 4] += spectrumDeviation;
                    spectrum[spectrum.Length / 2] += spectrumDeviation;
                    spectrum[3 * spectrum.Length / 4] += spectrumDeviation;
                }
            }
        }
    }

    #region interface

    /// <summary>
    /// Public form of the private oid test, so callers can check single oids without walking a job.
    /// </summary>
    public bool IsFakeOid(Guid oid)
    {
        return IsFakeOidObject(oid);
    }

    /// <summary>
    /// Checks a serialized copy of the job rather than walking the object graph, and returns false
    /// for null. The clipboard export context is used, so only what that context writes is
    /// searched.
    /// </summary>
    public bool ContainsFakeData(ColorQuality? cq)
    {
        if (cq == null)
        {
            return false;
        }

        var jsonStr = serializationService.Serialize(cq, SerializationContext.ClipboardExport);
        // Quick rejection: if the marker appears in neither all-lower nor all-upper case, there
        // can be no match.
        if (!jsonStr.Contains("FACE01D0".ToLowerInvariant()) && !jsonStr.Contains("FACE01D0".ToUpperInvariant()))
        {
            return false;
        }

        // Confirms that the marker starts a JSON string value. It searches the lower-cased text
        // for quote, colon, quote, then the marker and a hyphen, which is how a GUID property
        // value is laid out. Only a match at an index above 0 counts.
        return 0 < jsonStr.ToLowerInvariant().IndexOf("\":\"" + "FACE01D0".ToLowerInvariant() + "-",
                   StringComparison.Ordinal);
    }

    /// <summary>
    /// Removes generated parts from a job in place: conditions, limits, evaluations, target,
    /// substrate and sequences, plus generated measurements, evaluations and recipes inside the
    /// remaining ones. Finally it repoints a generated default condition. Null throws
    /// NullReferenceException.
    /// </summary>
    public void CleanOutFakeDataFrom(ColorQuality? cq)
    {
        if (cq == null)
        {
            throw new NullReferenceException("colorquality is null");
        }

        // A job whose own oid is generated is returned unchanged.
        if (IsFakeOidObject(cq))
        {
            return;
        }

        // Matches are collected first and removed in a second loop, so no collection is changed
        // while it is being enumerated; the same pattern is repeated below.
        IList<JobCondition> conditionsToRemove = new List<JobCondition>();
        foreach (var condition in cq.Conditions)
        {
            if (IsFakeOidObject(condition))
            {
                conditionsToRemove.Add(condition);
            }
        }

        foreach (var condition in conditionsToRemove)
        {
            cq.Conditions.Remove(condition);
        }

        // Limits are removed by oid through DeleteJobLimit, on the conditions that survived the
        // step above.
        foreach (var jobCondition in cq.Conditions)
        {
            IList<JobLimit> jobLimitsToRemove = new List<JobLimit>();
            foreach (var jobLimit in jobCondition.GetAllAndGroupJobLimits())
            {
                if (IsFakeOidObject(jobLimit))
                {
                    jobLimitsToRemove.Add(jobLimit);
                }
            }

            foreach (var jobLimit in jobLimitsToRemove)
            {
                jobCondition.DeleteJobLimit(jobLimit.Oid);
            }
        }

        // An evaluation is removed if it is itself generated or refers to a generated condition,
        // so evaluations for removed conditions do not stay behind.
        IList<JobEvaluation> jobEvaluationToRemoveOid = new List<JobEvaluation>();
        foreach (var jobEvaluation in cq.JobEvaluations)
        {
            if (IsFakeOidObject(jobEvaluation) || IsFakeOidObject(jobEvaluation.ConditionOid))
            {
                jobEvaluationToRemoveOid.Add(jobEvaluation);
            }
        }

        foreach (var jobEvaluation in jobEvaluationToRemoveOid)
        {
            cq.JobEvaluations.Remove(jobEvaluation);
        }

        // Both the navigation property and TargetOid are cleared, so no reference to the removed
        // target remains.
        if (IsFakeOidObject(cq.Target))
        {
            cq.Target = null;
            cq.TargetOid = null;
        }

        // A real target can still hold generated measurements or evaluations; it is cleaned with
        // the same routine as a sequence.
        if (cq.Target?.Measurements != null)
        {
            CleanOutJobSequence(cq.Target!);
        }

        if (IsFakeOidObject(cq.Substrate))
        {
            cq.Substrate = null;
            cq.SubstrateOid = null;
        }

        // Generated sequences are removed first; the surviving ones are then cleaned inside.
        if (cq.JobSequences?.Count > 0)
        {
            IList<JobSequence> jobSequencesToRemove = new List<JobSequence>();
            foreach (var jobSequence in cq.JobSequences)
            {
                if (IsFakeOidObject(jobSequence))
                {
                    jobSequencesToRemove.Add(jobSequence);
                }
            }
            foreach (var jobSequenceToRemove in jobSequencesToRemove)
            {
                cq.JobSequences.Remove(jobSequenceToRemove);
                // Each removed sequence lowers LastSequenceNumber by one; removing two of three
                // sequences lowers it by two.
                cq.LastSequenceNumber--;
            }

            foreach (var jobSequence in cq.JobSequences)
            {
                CleanOutJobSequence(jobSequence);
            }
        }

        // Runs last, so a generated default is replaced by the first remaining condition, or by
        // null when none remain. Generated conditions were already removed, so the replacement is
        // never one of them.
        if (cq.DefaultConditionOid.HasValue)
        {
            if (IsFakeOidObject(cq.DefaultConditionOid.Value))
            {
                cq.DefaultConditionOid = cq.Conditions.FirstOrDefault()?.Oid;
            }
        }
    }

    /// <summary>
    /// Cleans one sequence or target. It drops generated sequence evaluations and those tied to
    /// generated conditions, and removes generated measurements. In each kept measurement it drops
    /// generated evaluations and a generated recipe. Kept measurements are cleaned in the same pass
    /// that collects the ones to remove.
    /// </summary>
    private static void CleanOutJobSequence(AbstractJobSequence jobSequence)
    {
        IList<JobSequenceEvaluation> jobSequenceEvaluationToRemove = new List<JobSequenceEvaluation>();
        foreach (var jobSequenceEvaluation in jobSequence.JobSequenceEvaluations)
        {
            if (IsFakeOidObject(jobSequenceEvaluation) || IsFakeOidObject(jobSequenceEvaluation.ConditionOid))
            {
                jobSequenceEvaluationToRemove.Add(jobSequenceEvaluation);
            }
        }

        foreach (var jobSequenceEvaluation in jobSequenceEvaluationToRemove)
        {
            jobSequence.JobSequenceEvaluations.Remove(jobSequenceEvaluation);
        }

        IList<JobMeasurement> jobMeasurementYToRemove = new List<JobMeasurement>();
        foreach (var measurement in jobSequence.Measurements)
        {
            if (IsFakeOidObject(measurement))
            {
                jobMeasurementYToRemove.Add(measurement);
            }
            else
            {
                IList<JobMeasurementEvaluation> jobMeasurementToRemove = new List<JobMeasurementEvaluation>();
                foreach (var jobMeasurementEvaluation in measurement.JobMeasurementEvaluations)
                {
                    if (IsFakeOidObject(jobMeasurementEvaluation) || IsFakeOidObject(jobMeasurementEvaluation.ConditionOid))
                    {
                        jobMeasurementToRemove.Add(jobMeasurementEvaluation);
                    }
                }

                foreach (var jobMeasurementEvaluation in jobMeasurementToRemove)
                {
                    measurement.JobMeasurementEvaluations.Remove(jobMeasurementEvaluation);
                }

                if (IsFakeOidObject(measurement.MeasurementRecipe))
                {
                    // Only the recipe reference is cleared; the measurement itself stays.
                    measurement.SetJobMeasurementRecipe(null);
                }
            }
        }

        foreach (var measurement in jobMeasurementYToRemove)
        {
            jobSequence.Measurements.Remove(measurement);
        }
    }

    /// <summary>
    /// Gloss is uniform in [0, 1); the nullable return type never carries null here.
    /// </summary>
    private double? RandomGloss()
    {
        return random.NextDouble();
    }

    private double? RandomTemperature()
    {
        // Half the time null; otherwise 25 plus a shift of up to ±15, which gives a value in [10,
        // 40). The unit comes from the delegate built by UserDefinedUnitDelegate.
        return random.Next(2) != 0 ? 30.0 * (random.NextDouble() - 0.5) + 25.0 : null;
    }

    #endregion

    #region Sample Spectra

    // 1-Color Spectra
    private static readonly double[] Orange = {
        0.1401474734075091,
        0.13970856388753125,
        0.1391025035245608,
        0.1286039480559178,
        0.11751584578553613,
        0.10319693259712812,
        0.08108600526054852,
        0.06203479160594318,
        0.04754149041134788,
        0.03434189403439383,
        0.02595075709382374,
        0.02238101642973992,
        0.027181151719741024,
        0.037055491452690284,
        0.04637182133159302,
        0.06088299550423908,
        0.0989723113527533,
        0.15910267419806523,
        0.2274656986257736,
        0.3033412515961252,
        0.39262233525571505,
        0.4877529157540828,
        0.5831357601098671,
        0.6671858710108034,
        0.7427680634507163,
        0.8023291647556332,
        0.8471579266906235,
        0.8809740176893412,
        0.902703449027344,
        0.9148844384700162,
        0.9214607898899169,
        0.9224490657585975,
        0.9281871502029172,
        0.9187661258831319,
        0.9025701000079561,
        0.884186067526682
    };

    /// <summary>
    /// Each entry is the matching Orange entry times 0.9; for example 0.1401474734 × 0.9 =
    /// 0.1261327261. Used as the second spectrum of the industrial SCI/SCE target.
    /// </summary>
    private static readonly double[] DarkerOrange = {
        0.1261327261,
        0.1257377075,
        0.1251922532,
        0.1157435533,
        0.1057642612,
        0.0928772393,
        0.0729774047,
        0.0558313124,
        0.0427873414,
        0.0309077046,
        0.02335568140,
        0.02014291480,
        0.02446303650,
        0.0333499423,
        0.0417346392,
        0.0547946960,
        0.0890750802,
        0.1431924068,
        0.2047191288,
        0.2730071264,
        0.3533601017,
        0.4389776242,
        0.5248221841,
        0.6004672839,
        0.6684912571,
        0.7220962483,
        0.762442134,
        0.7928766159,
        0.8124331041,
        0.8233959946,
        0.8293147109,
        0.8302041592,
        0.8353684352,
        0.8268895133,
        0.81231309,
        0.7957674608
    };


    /// <summary>
    /// Thirty-one values, five fewer than Orange. Used as the second single/multi target
    /// measurement and as the CMYK control patch with breakdown 100.
    /// </summary>
    private static readonly double[] Green = {
        0.321697,
        0.321697,
        0.3383965,
        0.3550959,
        0.3717954,
        0.3801451,
        0.4218937,
        0.4552926,
        0.4886914,
        0.5220903,
        0.5554892,
        0.5972378,
        0.6055875,
        0.622287,
        0.6389864,
        0.6556859,
        0.6359265,
        0.6161672,
        0.5964079,
        0.5865282,
        0.5371299,
        0.4976112,
        0.4580926,
        0.4185739,
        0.3790553,
        0.329657,
        0.3197773,
        0.300018,
        0.2802587,
        0.2604993,
        0.2604993
    };

    /// <summary>
    /// CMYK control patch with breakdown 50, fulltone id 11 and nominalSctv 55.
    /// </summary>
    private static readonly double[] Green50 = {
        0.5714899,
        0.5646631,
        0.5875031,
        0.5967364,
        0.6203055,
        0.6221641,
        0.642657,
        0.6842371,
        0.7016424,
        0.7288223,
        0.7499489,
        0.7849707,
        0.7897557,
        0.7908071,
        0.8100548,
        0.8130342,
        0.8076504,
        0.7794196,
        0.7779996,
        0.7742113,
        0.7423115,
        0.7137445,
        0.6882718,
        0.6516413,
        0.6174626,
        0.5831816,
        0.5729747,
        0.5587756,
        0.5261756,
        0.5078048,
        0.5197953
    };

    /// <summary>
    /// CMYK control patch with breakdown 10, fulltone id 11 and nominalSctv 5.
    /// </summary>
    private static readonly double[] Green10 = {
        0.909546,
        0.9027273,
        0.9149943,
        0.9138405,
        0.9271984,
        0.9240168,
        0.9198503,
        0.9423517,
        0.9411975,
        0.9502947,
        0.95378,
        0.9673356,
        0.9678923,
        0.9605737,
        0.9715454,
        0.9663352,
        0.9706509,
        0.9522414,
        0.9607694,
        0.9620044,
        0.9557416,
        0.9483573,
        0.9447298,
        0.930677,
        0.9198925,
        0.9161586,
        0.9122541,
        0.9108709,
        0.8913851,
        0.8864498,
        0.8984402
    };


    // 4-Color Spectra
    private static readonly double[] Substrate = {
        0.46368969778425784,
        0.46854618315955815,
        0.4734751559840061,
        0.6332549754367146,
        0.7183111671318142,
        0.7660147039441211,
        0.8038685196522518,
        0.8319365926449269,
        0.8443121218976476,
        0.8492137481233402,
        0.8503391004187292,
        0.8453630772112888,
        0.8365784377207589,
        0.8240725687352719,
        0.8132616967191826,
        0.8004042633321211,
        0.7850785850583804,
        0.7713495524161936,
        0.7714537344412764,
        0.7880483944292583,
        0.8117783713174963,
        0.8274968143697156,
        0.8246397700500118,
        0.8165787013718895,
        0.8198356622920536,
        0.821682136187756,
        0.8196507277102967,
        0.8132680929049586,
        0.8002194447275078,
        0.7796062775895612,
        0.765484406731987,
        0.7494934096239685,
        0.7361212320941384,
        0.7233578872024603,
        0.7058757437107163,
        0.6898489232275749
    };

    /// <summary>
    /// Full cyan patch at list position 1 of the CMYK target, referenced by Cyan050's fulltone id.
    /// </summary>
    private static readonly double[] Cyan100 = {
        0.3106177636137557,
        0.31570604812458575,
        0.32108873796154025,
        0.4547792979441207,
        0.527020888632713,
        0.5716056245513588,
        0.6120437618934076,
        0.6434445647112125,
        0.654658676816953,
        0.6492062934820554,
        0.6267396780369875,
        0.5892080785182636,
        0.5422211756777037,
        0.49360701624837744,
        0.4548395518510545,
        0.4114943681016129,
        0.34145693814676487,
        0.2558912394923114,
        0.19758650715812337,
        0.16953055403712777,
        0.1462158276475186,
        0.10936235018425434,
        0.049775296642855925,
        0.004264946335480885,
        0.004232987480501793,
        0.004201028625522701,
        0.00416906977054361,
        0.004137110915564517,
        0.0041051520605854255,
        0.004073193205606333,
        0.004041234350627242,
        0.00400927549564815,
        0.003977316640669058,
        0.003945357785689965,
        0.003913398930710873,
        0.0038814400757317823
    };

    /// <summary>
    /// Half cyan patch, coverage and breakdown 50, fulltone id 1.
    /// </summary>
    private static readonly double[] Cyan050 = {
        0.35986851373273687,
        0.3593550128096167,
        0.35892935745195925,
        0.5030096220246261,
        0.5773984778403551,
        0.6298642110681942,
        0.6892577397112287,
        0.7291005724225043,
        0.7433621866793081,
        0.7368466159310292,
        0.7082282819814727,
        0.6687439962068912,
        0.6327726811762734,
        0.605153223591955,
        0.5924657730711158,
        0.5816177609735058,
        0.555251586573263,
        0.5020434004058685,
        0.4234731904608883,
        0.3492376443712967,
        0.30803865252222296,
        0.28720126318934447,
        0.28061606703497854,
        0.2818658506767043,
        0.28280549059526594,
        0.2740505941656229,
        0.27438164115429964,
        0.2732634004894854,
        0.27025900251230417,
        0.2617719844564951,
        0.25791986227350266,
        0.2536894913303282,
        0.24980619255035316,
        0.24629954514830846,
        0.24160686872886153,
        0.2375539908834235
    };

    /// <summary>
    /// Full magenta patch at list position 3, referenced by Magenta050.
    /// </summary>
    private static readonly double[] Magenta100 = {
        0.20158659344891883,
        0.20055586401544392,
        0.1993217678382646,
        0.236037745091545,
        0.2534902779134957,
        0.24630245646373733,
        0.2178455970030421,
        0.19633892960206648,
        0.17580135399082109,
        0.15170283102327028,
        0.12498378886397585,
        0.08507188680174915,
        0.03070309189253458,
        0.0018055555555555555,
        0.0019444444444444446,
        0.0020833333333333333,
        0.0022222222222222222,
        0.002361111111111111,
        0.008129892476653357,
        0.10240017191867537,
        0.17975146949252646,
        0.26800482542394344,
        0.3686592732342213,
        0.4674872890927979,
        0.560105841976296,
        0.6660917021299473,
        0.7469830299576274,
        0.8051966466647507,
        0.8399832971350398,
        0.8577578649646365,
        0.8487941055109102,
        0.8336392643385647,
        0.8275663360622302,
        0.8081245229003743,
        0.7738949664994851,
        0.734209534106755
    };

    /// <summary>
    /// Half magenta patch with fulltone id 3.
    /// </summary>
    private static readonly double[] Magenta050 = {
        0.2950387588861517,
        0.29508306590477024,
        0.2949543948514403,
        0.38247120681652524,
        0.43124583100978087,
        0.4464935255133276,
        0.441924571055267,
        0.43782850461758205,
        0.42837134750604955,
        0.41199489809968687,
        0.3909225188144441,
        0.35929292390604634,
        0.318817979846053,
        0.273850816684839,
        0.22862560360018802,
        0.19789845189352967,
        0.2061414465208904,
        0.25371798618402613,
        0.3214579521672272,
        0.38952570484522314,
        0.4458824594136685,
        0.5000866323742675,
        0.5501272007010239,
        0.5937255142979457,
        0.6351626093062821,
        0.6956675855359896,
        0.7453480162530973,
        0.7811353240554747,
        0.8012723056305202,
        0.8087229758077977,
        0.7994801507153565,
        0.7857382059840767,
        0.7787894927736749,
        0.7632367547392657,
        0.7366031874150519,
        0.7064409251557061
    };
    
    /// <summary>
    /// Full yellow patch at list position 5, referenced by Yellow050.
    /// </summary>
    private static readonly double[] Yellow100 = {
        0.005,
        0.005,
        0.005,
        0.005,
        0.005,
        0.005,
        0.005,
        0.005,
        0.015908975324332122,
        0.10287074867267434,
        0.2291248988651598,
        0.3707528447799876,
        0.49764441210306903,
        0.5906649860979244,
        0.6492852014297852,
        0.6816483318931995,
        0.7029607494359714,
        0.7199551422474919,
        0.7303172291582793,
        0.7505870461117488,
        0.7896195738889801,
        0.8137664745580924,
        0.8204230136161937,
        0.8144162615495754,
        0.8028279615427463,
        0.804491719306343,
        0.815013698034353,
        0.818606895499365,
        0.8175133709853301,
        0.8102224513460303,
        0.7977437934149665,
        0.7802856956043768,
        0.7694180823714069,
        0.7496105850790062,
        0.7173988096597445,
        0.6826687645747753
    };
    
    /// <summary>
    /// Half yellow patch with fulltone id 5.
    /// </summary>
    private static readonly double[] Yellow050 = {
        0.1843760052832562,
        0.1848883571695597,
        0.18472703905181648,
        0.22982602451641207,
        0.25143739264219017,
        0.26259428848741573,
        0.27375021647010617,
        0.28161033740106,
        0.29940495977299836,
        0.3340563273252534,
        0.38586091784836746,
        0.4507948454688595,
        0.5227087546050332,
        0.5896898086874933,
        0.6468719448023225,
        0.7001854060559132,
        0.7636416620814517,
        0.8239989971771725,
        0.8491595043669449,
        0.8490275282725178,
        0.8511619514784268,
        0.8402270923770601,
        0.8135020181203241,
        0.7806163636082141,
        0.7493897445639444,
        0.7261960369439134,
        0.7135235347998931,
        0.702430510696704,
        0.6937711634196605,
        0.682244380500821,
        0.67670017015165,
        0.66966855632852,
        0.665311406471143,
        0.6601264988865111,
        0.6526662742488109,
        0.6461978732587224
    };

    /// <summary>
    /// Full black patch at list position 7, referenced by Black050.
    /// </summary>
    private static readonly double[] Black100 = {
        0.0050016844871701134,
        0.004991492979135731,
        0.005816949609568366,
        0.009560025461517345,
        0.016392565845805902,
        0.023283128649544745,
        0.0319659901863586,
        0.03598900714980197,
        0.03315679981363836,
        0.02699964065364563,
        0.02068789668682656,
        0.01699282560063993,
        0.017086074203267184,
        0.019250753758488108,
        0.022589415666903777,
        0.026559220344289078,
        0.029745913018496915,
        0.032297776164765694,
        0.03372191334576335,
        0.033871105206601436,
        0.03309245613410688,
        0.030863324453121857,
        0.028671746133815842,
        0.02511102867802741,
        0.020285972649335317,
        0.015272341378617564,
        0.011067194432779244,
        0.007877255698253462,
        0.005848967533102059,
        0.004611626987782429,
        0.003840018701281674,
        0.0034118708978210567,
        0.0032017007509085194,
        0.003068475148932505,
        0.0029701473512576695,
        0.002905666300076566
    };

    /// <summary>
    /// Half black patch with fulltone id 7.
    /// </summary>
    private static readonly double[] Black050 = {
        0.18114263300873998,
        0.18055483150808074,
        0.1799992464482466,
        0.20967597406741406,
        0.22274125736352662,
        0.23015600997552266,
        0.2361476879489533,
        0.24565055104132688,
        0.26324906624556066,
        0.29344348451030616,
        0.33280785925229694,
        0.36302882493213956,
        0.36829021364322123,
        0.34802061597629086,
        0.3128044760562105,
        0.26960225835963686,
        0.22577415400121015,
        0.19009631611104916,
        0.1737043408194142,
        0.17487969795806635,
        0.1865924972721032,
        0.21321012468789108,
        0.25364518847686485,
        0.29924796724433733,
        0.3438392919902708,
        0.3819966803866062,
        0.40974687646752184,
        0.42908967964481126,
        0.44001051961835463,
        0.4446754712547626,
        0.44160203288290556,
        0.43619038759990114,
        0.43400063373316716,
        0.4246383032617775,
        0.4088867921983964,
        0.3911518335012098
    };


    // 5-Color Spectra
    private static readonly double[] Cyan050Magenta050 = {
        0.33360264254916344,
        0.3319410810755394,
        0.3303799630869914,
        0.38256345259896357,
        0.4118513491854457,
        0.4234317225177869,
        0.42693986928399574,
        0.43804346791776533,
        0.44887571543098914,
        0.4640876529806306,
        0.4828704789519653,
        0.4763785043360647,
        0.4270662531163098,
        0.340638533906238,
        0.23327009800526943,
        0.100231068495906,
        0.003051713571571508,
        0.002638888888888889,
        0.002934910254522651,
        0.002361111111111111,
        0.0022222222222222222,
        0.0022815760161564265,
        0.06723174193262912,
        0.1755070705872381,
        0.2729770087398643,
        0.39015483655361033,
        0.4824911482026856,
        0.5496123916677536,
        0.5920340970188256,
        0.6173465947096727,
        0.6123447971471545,
        0.5985942642133021,
        0.5947737555234179,
        0.5735001721475366,
        0.5356035368132954,
        0.49006439626143034
    };

    /// <summary>
    /// Proof patch with 30 % cyan, magenta and yellow and breakdown 30.
    /// </summary>
    private static readonly double[] Cyan030Magenta030Yellow030 = {
        0.11497784532139191,
        0.11414439002907215,
        0.11366561377576243,
        0.11378263714305976,
        0.11492380099481055,
        0.120471911207256,
        0.13173168150711342,
        0.1447221282787218,
        0.1616060451646067,
        0.18844944555791748,
        0.2258758247313228,
        0.2611736185524339,
        0.2835946712195243,
        0.28956444016177224,
        0.28154798199716835,
        0.24397469555920998,
        0.15560612404320612,
        0.046300550942388476,
        0.004788944397023387,
        0.004777219085746909,
        0.0047654937744704305,
        0.019751805114561892,
        0.11774081942410246,
        0.22615996212978862,
        0.32332138988774617,
        0.40915149550849156,
        0.470685726271536,
        0.5094251340326098,
        0.5318132943014378,
        0.5446821140255876,
        0.5497832740740238,
        0.5517349388727916,
        0.5560911385619435,
        0.5492688498552347,
        0.5372159512991501,
        0.5232549719266816
    };

    /// <summary>
    /// Scale patch with coverages 40, 29, 28 and 0 and breakdown 50, the last entry in the CMYK
    /// target list.
    /// </summary>
    private static readonly double[] GreyBalance = {
        0.24186626260116098,
        0.24188656072097614,
        0.24192629655644887,
        0.3074404730366223,
        0.33272356534090775,
        0.3436891808754083,
        0.352372412048489,
        0.35909748250699053,
        0.36469362171988995,
        0.371438745068803,
        0.379607787561028,
        0.3840232381880108,
        0.3837140725516799,
        0.37804319938549885,
        0.3689453423780159,
        0.35631845323941663,
        0.3424962614931665,
        0.33142358285094875,
        0.3265720683948524,
        0.32932807555882593,
        0.3374720037639612,
        0.3485096505367276,
        0.3591192519951021,
        0.3682924221823704,
        0.376850524645936,
        0.3863255777762268,
        0.3940596935686209,
        0.39966351205510964,
        0.4021456868971387,
        0.4019221641890839,
        0.3998342008327355,
        0.3970487080071335,
        0.39532960744213863,
        0.3918666581837992,
        0.3860051957234323,
        0.3794802280667377
    };

    #endregion
}
