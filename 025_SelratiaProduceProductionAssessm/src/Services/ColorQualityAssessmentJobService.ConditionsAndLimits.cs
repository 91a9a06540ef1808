/*
 * Finds or builds the color quality job for an assessment request and merges the request's
 * tolerances into it as limits attached to job conditions. CreateColorQualityAsync reuses the job
 * already stored for the batch; otherwise it picks a template and initializes and saves a new job.
 * MergeTolerancesIntoConditions turns each tolerance into a limit through AddLimit and MergeLimit.
 * These make sure a default condition exists, copy the request's non-wildcard facts onto it, and
 * find or add the evaluation condition that receives the limit. Attribute contexts and evaluations
 * are cleared repeatedly around these condition changes, and further helpers add target
 * measurements and substrates based on the job's default condition.
 */
using System.Text.Json;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Microsoft.Extensions.Primitives;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Template lookup runs in a fixed order. An explicit template ID in the request must match
    /// exactly one job, and zero or several matches throw. Without an ID, the template oid stored
    /// in the assessment settings is tried, then the repository's get-or-create default template.
    /// If none of these yields a template, a ProductionAssessmentException is thrown.
    /// </summary>
    private async Task<ColorQuality> GetColorQualityTemplateAsync(IAssessmentRequest request, CancellationToken ct = default)
    {
        var oid = request.TemplateSelection.ColorQualityTemplateId;
        if (!string.IsNullOrEmpty(oid))
        {
            var template = await colorQualityAssessmentJobInternalService.FindColorQualityJobsAsync(oid, ct);
            if (template.Count == 0)
            {
                throw new Exception($"Could not find ColorQuality template for given ID '{oid}'.");
            }

            if (template.Count > 1)
            {
                throw new Exception($"More than one ColorQuality template for ID '{oid}' found.");
            }

            // The matched job's Oid is used to load the full template entity from the repository.
            var colorQuality = await colorQualityRepository.GetSingleAsync(template.Single().Oid, ct).ConfigureAwait(false);

            return colorQuality!;
        }

        // Last used color quality template
        var settings = await assessmentSettingsService.GetSettingsAsync(ct).ConfigureAwait(false);
        // The stored oid may no longer resolve; a null result falls through to the default
        // template.
        var colorQualityFromSettings = await this.colorQualityRepository.GetSingleAsync(settings.ColorQualityTemplateOid, ct);

        if (colorQualityFromSettings != null)
        {
            return colorQualityFromSettings;
        }

        logger.DebugFormat("Cannot retrieve color quality template with Oid {0}.", settings.ColorQualityTemplateOid);

        // Default color quality template
        var defaultColorQuality = await colorQualityRepository.GetOrCreateDefaultTemplateAsync(ct);
        if (defaultColorQuality != null)
        {
            return defaultColorQuality;
        }

        logger.DebugFormat("Cannot retrieve default color quality template.");

        throw new ProductionAssessmentException("Cannot retrieve ColorQuality template");
    }

    /// <summary>
    /// Reuses the job already stored for the request's batch, so several samples of one batch share
    /// a job. A measured request for a sample that already has a physical measurement throws
    /// DuplicateNameException. A predicted duplicate is only logged, and the existing job is
    /// returned either way.
    /// </summary>
    private async Task<ColorQuality> CreateColorQualityAsync(IAssessmentRequest request, CancellationToken ct = default)
    {
        var colorQualityJob = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(request.Identifier.BatchId, ct);

        // job/batch already exists
        if (colorQualityJob != null)
        {
            var existingPhysicalMeasurement = this.colorQualityAccessor.TryGetPhysical(colorQualityJob, request.Identifier);
            var existingPredictedMeasurement = this.colorQualityAccessor.TryGetPredicted(colorQualityJob, request.Identifier);
            if (existingPhysicalMeasurement != null && request.AssessmentType == AssessmentTypeEnum.Measured)
            {
                logger.ErrorFormat("Sequence with measured sample '{0}' already exists.", request.Identifier.SampleId!);
                throw new DuplicateNameException(request.Identifier.SampleId!);
            }

            if (existingPredictedMeasurement != null && request.AssessmentType != AssessmentTypeEnum.Measured)
            {
                logger.InfoFormat("Sequence with predicted sample '{0}' already exists.", request.Identifier.SampleId!);
            }

            return colorQualityJob;
        }

        // Only reached when no job exists for the batch yet.
        var template = await GetColorQualityTemplateAsync(request, ct);

        // create from template, but set batch id
        colorQualityJob = this.colorQualityAssessmentJobInternalService.CreateColorQualityFromTemplate(template, request.Identifier.BatchId);
        // Over-black measurement is mandatory unless the physical sample is measured over white
        // only; for example, OnlyOverWhiteMeasurement = false sets it to true.
        colorQualityJob.Settings.TemplateData.OverBlackMeasurementMandatory = !request.PhysicalSample.OnlyOverWhiteMeasurement;

        // A template that already has a default condition keeps it; otherwise a wildcard default
        // condition is added using the request's default illuminant/observer before the job is
        // initialized and saved.
        AddDefaultConditionIfRequired(colorQualityJob, IlluminantObserverMapper.MapIlluminantObserverEnum(request.Evaluation.DefaultIlluminantObserver));

        // The new job is initialized and saved under the ProductionAssessment group type.
        await colorQualityAssessmentJobInternalService.InitializeAndSaveColorQualityJobAsync(colorQualityJob, request, AssessmentGroupTypeEnum.ProductionAssessment, ct);

        return colorQualityJob;
    }

    /// <summary>
    /// A null tolerance list leaves the job unchanged. Each tolerance is handled on its own: any
    /// exception is caught and logged, and the loop continues with the next tolerance, so one bad
    /// tolerance does not stop the rest.
    /// </summary>
    private void MergeTolerancesIntoConditions(ColorQuality job, IAssessmentRequest request)
    {
        // if validation is switched off, there are no tolerances to use
        if (request.Evaluation.Tolerances == null)
        {
            logger.Debug("Request does not have any tolerances set.");
            return;
        }

        job.ClearAttributeContexts();
        job.DeleteEvaluations();

        // The counter starts at -1 and is incremented first, so the first tolerance gets sort
        // order 0. Skipped tolerances still use up a position: with tolerances A (no limits) and
        // B, B gets sort order 1.
        var sortOrderCounter = -1;
        foreach (var rt in request.Evaluation.Tolerances)
        {
            try
            {
                sortOrderCounter++;

                // No limit
                if (rt.Limits.Count == 0)
                {
                    continue;
                }

                var attributeType = AttributeType.GetAttributeType(rt.ToleranceAttributeOid);
                if (attributeType == null)
                {
                    // The catch below handles this exception, so an unknown attribute only skips
                    // this tolerance.
                    throw new Exception($"Could not find attribute '{rt.ToleranceAttributeOid}'.");
                }

                // Attributes that have no tolerance-limit identifier are warned about and skipped
                // instead of failing.
                var limitIdentifier = LimitIdentifier.FromAttributeType(attributeType);
                if (limitIdentifier == null)
                {
                    logger.WarnFormat("Could not find a tolerance limit for attribute '{0}'.", attributeType);
                    continue;
                }

                AddLimit(job, request, limitIdentifier, sortOrderCounter, rt);
            }
            catch (Exception ex)
            {
                logger.Error("Could not create limit.", ex);
            }
        }

        // Clearing again after the loop leaves no contexts or evaluations built during the merges.
        job.ClearAttributeContexts();
        job.DeleteEvaluations();
    }

    private void AddLimit(
        ColorQuality job, IAssessmentRequest request, LimitIdentifier limitIdentifier, int sortOrderCounter, IAssessmentTolerance assessmentTolerance
    )
    {
        // The limit is built from the job's limit template with the given sort order. A null
        // result means no limit could be created; it is logged at info level and nothing is
        // merged.
        var jobLimit = this.jobLimitCreationService.CreateLimit(job.Settings.LimitTemplate, limitIdentifier, sortOrderCounter, assessmentTolerance);
        if (jobLimit == null)
        {
            logger.InfoFormat("Could not add limit '{0}'.", limitIdentifier.DisplayName);
            return;
        }

        MergeLimit(job, request, assessmentTolerance, jobLimit);
    }

    /// <summary>
    /// Merges one limit into the job in several steps. It ensures a default condition exists,
    /// applies the request's facts to it, and builds the evaluation condition for this tolerance.
    /// It then finds or adds the matching condition, binds the limit to the request's target and
    /// adds it unless an equal limit is already present.
    /// </summary>
    private void MergeLimit(ColorQuality job, IAssessmentRequest request, IAssessmentTolerance assessmentTolerance, JobLimit jobLimit)
    {
        // This facts condition is used only to copy the request's non-wildcard facts onto the
        // default condition.
        var factsConditionFromRequest = CreateFactsCondition(request.Evaluation.DefaultIlluminantObserver, request.Evaluation.FilterCondition);

        var illuminantObserver1 = IlluminantObserverMapper.MapIlluminantObserverEnum(assessmentTolerance.IlluminantObserver1);
        var illuminantObserver2 = IlluminantObserverMapper.MapIlluminantObserverEnum(assessmentTolerance.IlluminantObserver2);

        // The first illuminant/observer of the tolerance is used only when the job has no default
        // condition yet.
        AddDefaultConditionIfRequired(job, illuminantObserver1);
        TakeOverConditionsFromRequest(job, factsConditionFromRequest);

        // The evaluation condition built next takes its illuminant/observer from the tolerance's
        // first pair and its specular type from the tolerance's spectrum evaluation. Geometry,
        // instrument, serial number, filter and aperture come from the default condition, and its
        // display name joins illuminant and observer with a slash.
        job.DeleteEvaluations();

        // all the other conditions of the evaluation of the limit
        var evaluationConditionForLimit = this.jobConditionFactory.Create(
            illuminantObserver1.Illuminant,
            illuminantObserver1.Observer,
            job.DefaultCondition.GeometryType,
            SpectrumEvaluationMapper.MapToSpecularType(assessmentTolerance.SpectrumEvaluation),
            $"{illuminantObserver1.Illuminant}/{illuminantObserver1.Observer}",
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            FactsConditionExtension.InstrumentType(job.DefaultCondition),
            job.DefaultCondition.InstrumentSerialNumber,
            SpectrumAdjustmentMode.None,
            ColorQualitySpectrumFormat.Wildcard,
            job.DefaultCondition.FilterType(),
            new List<JobLimit>(),
            job.DefaultCondition.Aperture,
            null
        );

        // A built condition outside the default condition's facts filter throws;
        // MergeTolerancesIntoConditions catches this and skips the tolerance.
        if (job.DefaultCondition != null && !job.DefaultCondition.FitsFactsFilter(evaluationConditionForLimit))
        {
            throw new Exception("Facts condition filter of the job does not correspond to the facts condition filter of the assessment lot.");
        }

        // The first existing condition whose filter accepts the built condition receives the
        // limit. If none does, the built condition itself is added to the job and used.
        var jobCondition = job.Conditions.FirstOrDefault(i => i.FitsFilter(evaluationConditionForLimit));
        if (jobCondition == null)
        {
            logger.DebugFormat(
                "Could not find a matching condition for '{0}' / '{1}' from limit '{2}' and will create a new one.",
                evaluationConditionForLimit.FactsDisplayString(), evaluationConditionForLimit.EvaluationDisplayString(), assessmentTolerance.ToleranceAttributeOid
            );

            // To prevent exceptions if attribute contexts are inside a transaction if a new condition is added
            job.ClearAttributeContexts();
            job.DeleteEvaluations();

            job.AddNewCondition(evaluationConditionForLimit);

            jobCondition = evaluationConditionForLimit;
        }

        // Metamerism limits also store the tolerance's second illuminant in the job settings.
        SetIlluminantSecond(job.Settings, jobLimit, illuminantObserver2);
        // The target is looked up by the request's target ID; a missing target throws before the
        // limit is touched further.
        var jmTarget = this.colorQualityAccessor.FindTargetMeasurementOrDefault(job, request.Target.Id);
        if (jmTarget == null)
        {
            throw new Exception($"Could not find target on job '{request.Identifier.ToDisplayString()}'.");
        }

        // The limit is bound to the target before the duplicate check, so a limit with the same
        // attribute type for the same target on this condition is skipped and merging the same
        // tolerance twice adds it once.
        jobLimit.TargetMeasurementOid = jmTarget.Oid;

        //The limit currently attempting to be merged has already been merged
        if (jobCondition.QcColorQualityLimits.Any(i => i.TargetMeasurementOid == jmTarget.Oid
                                                       && i.AttributeTypeOid == jobLimit.AttributeTypeOid))
        {
            logger.DebugFormat(
                "Limit '{0}' already added for target '{1}'.", jobLimit.AttributeType.GetFieldName(), jmTarget.Name
            );
            return;
        }

        jobCondition.AddJobLimit(jobLimit);
    }

    /// <summary>
    /// Only MetamerismIndex1, 2 and 3 change the settings, each writing the second illuminant into
    /// its own slot. The parameters are reserialized right after each write so the stored form
    /// matches. Limits of any other attribute type leave the settings untouched.
    /// </summary>
    public void SetIlluminantSecond(JobSettings jobSettings, JobLimit jobLimit, StdIlluminantObserver stdIlluminantObserver2)
    {
        if (jobLimit.AttributeType == AttributeType.MetamerismIndex1)
        {
            jobSettings.ParametersIndexOfMetamerism.StdIlluminantEnum1 = stdIlluminantObserver2.Illuminant.Enum;
            jobSettings.SerializeParameters();
        }
        else if (jobLimit.AttributeType == AttributeType.MetamerismIndex2)
        {
            jobSettings.ParametersIndexOfMetamerism.StdIlluminantEnum2 = stdIlluminantObserver2.Illuminant.Enum;
            jobSettings.SerializeParameters();
        }
        else if (jobLimit.AttributeType == AttributeType.MetamerismIndex3)
        {
            jobSettings.ParametersIndexOfMetamerism.StdIlluminantEnum3 = stdIlluminantObserver2.Illuminant.Enum;
            jobSettings.SerializeParameters();
        }
    }

    /// <summary>
    /// Each non-wildcard fact of the request (geometry, filter, instrument type, serial number,
    /// aperture) overwrites the matching value on the default condition. If any value was copied,
    /// the condition is deleted and re-added as a new condition built from the modified one, after
    /// contexts and evaluations are cleared. If every fact is a wildcard, the job is not changed.
    /// </summary>
    private void TakeOverConditionsFromRequest(ColorQuality job, JobCondition factsConditionFromRequest)
    {
        var geometryType = factsConditionFromRequest.GetSpecularGeometryType();
        var colorQualityFilterType = factsConditionFromRequest.ColorQualityFilterType;
        var instrumentType = factsConditionFromRequest.InstrumentType;
        var instrumentSerialNumber = factsConditionFromRequest.InstrumentSerialNumber;
        var aperture = factsConditionFromRequest.Aperture;

        JobCondition defaultJobCondition = job.DefaultCondition;

        var takeOver = false;

        if (geometryType != SpecularGeometryType.Wildcard)
        {
            takeOver = true;

            defaultJobCondition.Geometry = geometryType.GetGeometryType().Code;
            // Only these two geometry types also set the specular type; other geometries keep the
            // existing one.
            if (geometryType == SpecularGeometryType.D8Sci || geometryType == SpecularGeometryType.D8Sce)
            {
                defaultJobCondition.SpecularTypeEnum = geometryType.GetSpecularType().ToColorQualitySpecularTypeEnum();
            }
        }

        if (colorQualityFilterType != ColorQualityFilterType.Wildcard)
        {
            takeOver = true;
            defaultJobCondition.ColorQualityFilterType = colorQualityFilterType;
        }

        if (instrumentType != InstrumentType.Wildcard)
        {
            takeOver = true;
            defaultJobCondition.InstrumentTypeId = instrumentType.InstrumentId;
        }

        // Wildcards for serial number and aperture are detected by the shared constant helpers
        // instead of by comparison with a wildcard value.
        if (!global::Selratia.Domain.Constants.Constants.IsInstrumentSerialNumberWildcard(instrumentSerialNumber))
        {
            takeOver = true;
            defaultJobCondition.InstrumentSerialNumber = instrumentSerialNumber!;
        }

        if (!global::Selratia.Domain.Constants.Constants.IsApertureWildcard(aperture))
        {
            takeOver = true;
            defaultJobCondition.Aperture = aperture!;
        }

        if (takeOver)
        {
            job.ClearAttributeContexts();
            job.DeleteEvaluations();

            job.DeleteCondition(defaultJobCondition);

            var jobCondition = this.jobConditionFactory.Create(defaultJobCondition);

            job.AddNewCondition(jobCondition);
        }
    }

    /// <summary>
    /// Does nothing when a default condition exists. Otherwise it adds a wildcard condition with
    /// the given illuminant/observer and no limits. If the job still reports no default condition
    /// afterwards, it throws.
    /// </summary>
    private void AddDefaultConditionIfRequired(ColorQuality job, StdIlluminantObserver stdIlluminantObserver1)
    {
        if (job.DefaultCondition != null)
        {
            return;
        }

        var defaultCondition = this.jobConditionFactory.CreateWildcard(
            stdIlluminantObserver1.Illuminant, stdIlluminantObserver1.Observer, new List<JobLimit>()
        );

        job.AddNewCondition(defaultCondition);

        if (job.DefaultCondition == null)
        {
            throw new Exception("Error with default condition.");
        }
    }

    /// <summary>
    /// Maps the request's facts filter into a job condition named "-" with no limits, no spectrum
    /// adjustment and a wildcard spectrum format. An unknown instrument ID falls back to the
    /// default instrument type through FromIdOrDefault.
    /// </summary>
    private JobCondition CreateFactsCondition(IlluminantObserverEnum illuminantObserverEnum, IAssessmentFactsCondition filterCondition)
    {
        var geometryType = this.geometryMapper.MapGeometryType(filterCondition.GeometryType);
        var instrumentType = InstrumentType.FromIdOrDefault(filterCondition.InstrumentType);
        var instrumentSerialNumber = filterCondition.InstrumentSerialNumber;
        var filterType = this.filterMapper.MapFilterTypeColorQuality(filterCondition.FilterType);
        var aperture = filterCondition.Aperture;
        var so1 = IlluminantObserverMapper.MapIlluminantObserverEnum(illuminantObserverEnum);

        return this.jobConditionFactory.Create(
            so1.Illuminant,
            so1.Observer,
            geometryType,
            "-",
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            instrumentType,
            instrumentSerialNumber,
            SpectrumAdjustmentMode.None,
            ColorQualitySpectrumFormat.Wildcard,
            filterType,
            new List<JobLimit>(),
            aperture,
            null
        );
    }

    /// <summary>
    /// Returns true only when a new target measurement was added. It returns false without adding
    /// anything when over-white data holds no non-null spectrum, when the target already has
    /// measurements and no identifier is given, or when a measurement with the same name exists.
    /// </summary>
    private bool AddMeasurementToJobTargetIfRequired(
        IAssessmentMeasurement measurement, string? identifier, JobMeasurementRecipe? optionalJobMeasurementRecipe, ColorQuality colorQuality,
        IAssessmentFactsCondition?    targetFactsCondition, IlluminantObserverEnum illuminantObserver,
        double? sampleThicknessInMm
    )
    {
        colorQuality.ClearAttributeContexts();
        colorQuality.DeleteEvaluations();

        var spectralData = measurement.SpectralData;
        if (spectralData is IAssessmentSpectralDataOverWhite sodw)
        {
            if (!sodw.SpectraOverWhite.Any(s => s is not null))
            {
                this.logger.Debug("No overwhite spectrum defined for new target measurement.");
                return false;
            }
        }

        // Without target facts the job's default condition is used; otherwise a condition is built
        // from those facts and the given illuminant/observer.
        var jobCondition = targetFactsCondition == null
            ? colorQuality.DefaultCondition
            : this.CreateFactsCondition(illuminantObserver, targetFactsCondition);

        var target = colorQuality.Target;

        var targetMeasurementsEmpty = target.Measurements.Count == 0;

        // Only the first target measurement may lack an identifier.
        if (!targetMeasurementsEmpty && string.IsNullOrWhiteSpace(identifier))
        {
            this.logger.Debug("There is no identifier and there is already at least one target available. Continue.");
            return false;
        }

        if (target.Measurements.Any(i => i.Name == identifier))
        {
            this.logger.DebugFormat("There is already a target with identifier '{0}'. Continue.", identifier);
            return false;
        }

        // The new ID is the largest existing ID plus one, but at least 1; an empty target starts
        // at 0. For example, IDs 3 and 5 give 6, while a single ID of -4 gives Math.Max(-3, 1) =
        // 1.
        var maxRefId = targetMeasurementsEmpty ? 0 : Math.Max(target.Measurements.Select(i => i.Id).Max() + 1, 1);

        // The measurement is created as a physical target measurement under the chosen condition,
        // with the sample thickness, the identifier as its name and the computed ID.
        var jobMeasurement = this.CreateJobMeasurement(MeasurementClassification.TargetPhysical, jobCondition, sampleThicknessInMm, identifier, maxRefId, measurement);

        // The recipe is optional and may be null here.
        jobMeasurement.SetJobMeasurementRecipe(optionalJobMeasurementRecipe);

        target.AddMeasurement(jobMeasurement, jobCondition);

        return true;
    }

    /// <summary>
    /// Converts the target sample substrate of the colormatch template into a color quality
    /// substrate under the job's default condition and job type. The substrate's measurement is
    /// then classified as Substrate whatever the factory set.
    /// </summary>
    private JobSubstrate CreateJobSubstrate(Selratia.Domain.DbEntities.JobAggregate.Result colormatchTemplate, ColorQuality colorQuality)
    {
        var jobCondition = colorQuality.DefaultCondition;

        var jobSubstrate = this.jobSubstrateFactory.CreateSubstrate(
            colormatchTemplate.TargetSample.Substrate!.ToCQSubstrate(), jobCondition, colorQuality.JobTypeEnum
        );
        jobSubstrate.Measurement.Classification = MeasurementClassification.Substrate;

        return jobSubstrate;
    }
}
