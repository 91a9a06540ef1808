/*
 * Builds each part of a color-quality assessment from a ColorQuality job: the predicted,
 * substrate, physical and target samples, the job-level properties, the correction options and the
 * tolerances. The builders read job measurements through colorQualityAccessor and convert them
 * with shared helpers such as CreateAssessmentMeasurement and CreateAssessmentColorPreview. The
 * stored request for the same identifier, read from assessmentRequestKeeper, supplies the
 * requested property type ids, tolerances, capacity and fixed ingredient SKUs. These narrow or add
 * to what the job itself holds. Custom properties are first filtered to the requested type ids,
 * then enhanced with read/write models of the raw domain values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Compute.Attributes;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Domain.Values;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.Cq.Integration;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Spectrometer.Abstractions.Constants;
using AssessmentType = Selratia.Produce.ProductionAssessment.Domain.Enums.AssessmentTypeEnum;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Only ColorFormula assessments have a real predicted sample. Every other type gets a
    /// placeholder derived from the physical sample. When the predicted sample is missing, the
    /// error is logged and an exception is thrown, so callers never receive null.
    /// </summary>
    IAssessmentPredicted CreatePredicted(IAssessmentIdentifier identifier, ColorQuality job, IAssessmentPhysical physical, ColorantSet optionalColorantSet, IAssessmentCorrectionInfo correctionInfo)
    {
        if (identifier.AssessmentType != AssessmentType.ColorFormula)
        {
            return CreateFakePredicted(physical);
        }

        var jobMeasurement = colorQualityAccessor.TryGetPredicted(job, identifier);
        if (jobMeasurement != null)
        {
            // The amount type falls back to Weight when there is no colorant set or the set
            // reports no amount type.
            return CreateAssessmentPredicted(jobMeasurement, optionalColorantSet?.GetAmountType()?.Enum ?? AmountTypeEnum.Weight, correctionInfo);
        }   
        else
        {
            logger.ErrorFormat("Could not find predicted sample for job '{0}'.", identifier.ToDisplayString());
        }
        
        throw new Exception("Could not load predicted for '" + identifier.SampleId + "'.");
    }

    /// <summary>
    /// A substrate is optional. A job without one gets a placeholder built from the facts condition
    /// instead of failing.
    /// </summary>
    IAssessmentSubstrate CreateSubstrate(ColorQuality job, IAssessmentFactsCondition factsCondition, IlluminantObserverEnum illuminantObserverEnum)
    {
        var substrateJobMeasurement = colorQualityAccessor.TryGetSubstrate(job);
        if (substrateJobMeasurement == null)
        {
            return CreateFakeSubstrate(factsCondition);
        }

        var measurement = CreateAssessmentMeasurement(substrateJobMeasurement);
        return new AssessmentSubstrate(measurement, CreateAssessmentColorPreview(measurement, illuminantObserverEnum));
    }

    /// <summary>
    /// The physical sample is mandatory, and a missing one throws. Recipe components are built only
    /// for correction jobs; other job types get an empty component list. Custom properties are
    /// filtered to the requested ids, then enhanced with read/write models whose null values become
    /// empty strings.
    /// </summary>
    IAssessmentPhysical CreatePhysical(IAssessmentIdentifier identifier, IlluminantObserverEnum illuminantObserver, AmountType amountType, ColorQuality job, HashSet<string>? requestedPropertyTypeIds)
    {
        var jobMeasurement =
            colorQualityAccessor.TryGetPhysical(job, identifier)
            ?? throw new Exception("Could not find physical for '" + identifier.SampleId + "'");

        var measurement = CreateAssessmentMeasurement(jobMeasurement);
        var recipeComponents = job.JobType.IsCorrection ? CreateAssessmentRecipeComponents(jobMeasurement, amountType.Enum) : new AssessmentRecipeComponents([]);
        var filteredCustomProperties = FilterToPropertyTypeIds(commonAssessmentJobService.CreateCustomProperties(jobMeasurement.DomainCustomProperties), requestedPropertyTypeIds);
        var assessmentProperties = new AssessmentPhysicalProperties(jobMeasurement.Thickness, EnhanceCustomProperties(filteredCustomProperties, jobMeasurement.DomainCustomProperties.Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? "")).ToList()) );
        var assessmentColorPreview = CreateAssessmentColorPreview(measurement, illuminantObserver);
        return new AssessmentPhysical(assessmentProperties, measurement, recipeComponents, assessmentColorPreview);
    }

    /// <summary>
    /// A missing thickness becomes NaN and a missing name becomes an empty string. Opacity is the
    /// contrast attribute evaluated under the job's default condition. GetOrCreate adds that
    /// evaluation and attribute to the measurement when they are absent, so this call can change
    /// the target measurement.
    /// </summary>
    IAssessmentTarget CreateTarget(JobMeasurement targetJobMeasurement, IlluminantObserverEnum illuminantObserver, ColorQuality job, HashSet<string>? requestedPropertyTypeIds)
    {
        var measurement = CreateAssessmentMeasurement(targetJobMeasurement);
        var thickness = targetJobMeasurement.Thickness ?? double.NaN;
        var opacity = targetJobMeasurement.GetOrCreateEvaluation(job.DefaultCondition).AttributeContext.GetOrCreateAttribute<AttrContrast>().Value.Value;
        var filteredCustomProperties = FilterToPropertyTypeIds(commonAssessmentJobService.CreateCustomProperties(targetJobMeasurement.DomainCustomProperties), requestedPropertyTypeIds);
        var properties = new AssessmentTargetProperties(thickness, opacity, targetJobMeasurement.Name ?? "", EnhanceCustomProperties(filteredCustomProperties, targetJobMeasurement.DomainCustomProperties.Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? "")).ToList()) );
        return CreateAssessmentTarget(measurement, illuminantObserver, properties);
    }

    IAssessmentJobProperties CreateProperties(IAssessmentIdentifier identifier, IAssessmentCorrectionOptions correctionOptions, ColorQuality job, string targetId, HashSet<string>? requestedPropertyTypeIds)
    {
        var userId = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId();
        var passedIndex = job.Settings.PassedIndex;
        // The sequence comes from the physical sample only when its JobSequence is the concrete
        // JobSequence type. Otherwise the job's last sequence number is used.
        var sequence = (colorQualityAccessor.TryGetPhysical(job, identifier)?.JobSequence as JobSequence)?.Sequence ?? job.LastSequenceNumber;
        var tolerances = GetAssessmentTolerances(identifier, job);
        var limitTemplates = CreateLimitTemplates(job);
        var defaultCondition = job.DefaultCondition;
        var customProperties = job.DomainCustomProperties;
        var overBlackMeasurementMandatory = job.Settings.TemplateData.OverBlackMeasurementMandatory;
        var filteredCustomProperties = FilterToPropertyTypeIds(commonAssessmentJobService.CreateCustomProperties(customProperties), requestedPropertyTypeIds);
        // Over-black measurement is passed as optional, which is the inverse of the template's
        // mandatory flag. The thickness is taken from the first target measurement and is null
        // when there is no target or no measurement. The illuminant/observer pair comes from the
        // condition's standard pair when it has one; otherwise it is built from the separate
        // illuminant and observer.
        return new AssessmentJobProperties(correctionOptions, EnhanceCustomProperties(filteredCustomProperties, customProperties.Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? ""))
            .ToList()), tolerances, limitTemplates, passedIndex, userId,
            
            sequence,
            CreateFilterCondition(defaultCondition),
            !overBlackMeasurementMandatory,
            job.Target?.Measurements?.FirstOrDefault()?.Thickness,
            IlluminantObserverMapper.MapIlluminantObserverEnum(defaultCondition.GetStdIlluminantObserverOrNull() ?? StdIlluminantObserver.TryFromIllAndObs(job.DefaultCondition.StdIlluminant, job.DefaultCondition.StdObserver))
            , targetId);
    }

    
    /// <summary>
    /// Returns null when no request is stored or the request lists no properties, and null means no
    /// filtering downstream. Property type ids that are null are dropped by OfType before the
    /// requested ids are sorted into job, target and physical buckets.
    /// </summary>
    RequestedPropertyTypeIdBuckets? CreateRequestedPropertyBuckets(IAssessmentIdentifier identifier, ColorQuality job, JobMeasurement? target, JobMeasurement? physical)
    {
        var requestedProperties = assessmentRequestKeeper.Get(identifier)?.Properties;
        if (requestedProperties == null)
        {
            return null;
        }

        var jobPropertyTypeIds = job.DomainCustomProperties.Select(p => p.PropertyTypeId).OfType<string>();
        var targetPropertyTypeIds = target?.DomainCustomProperties.Select(p => p.PropertyTypeId).OfType<string>() ?? [];
        var physicalPropertyTypeIds = physical?.DomainCustomProperties.Select(p => p.PropertyTypeId).OfType<string>() ?? [];

        return RequestedPropertyTypeIdBuckets.Assign(jobPropertyTypeIds, targetPropertyTypeIds, physicalPropertyTypeIds, requestedProperties);
    }

    /// <summary>
    /// A null id set returns the properties unchanged. Any non-null set, including an empty one,
    /// goes to RequestedCustomPropertyFilter.
    /// </summary>
    static IReadOnlyCollection<IAssessmentCustomProperty> FilterToPropertyTypeIds(IReadOnlyCollection<IAssessmentCustomProperty> properties, HashSet<string>? propertyTypeIds)
    {
        return propertyTypeIds != null ? RequestedCustomPropertyFilter.FilterToPropertyTypeIds(properties, propertyTypeIds) : properties;
    }

    List<IAssessmentTolerance>? GetAssessmentTolerances(IAssessmentIdentifier identifier, ColorQuality job)
    {
        var request = assessmentRequestKeeper.Get(identifier);
        var tolerancesFromJob = colorQualityAssessmentJobInternalService.CreateTolerances(job);
        // Tolerances from the stored request are merged with those built from the job. When no
        // request is stored, null is passed as the request side.
        return assessmentToleranceMerger.MergeTolerances(request?.Evaluation.Tolerances, tolerancesFromJob);
    }

    IAssessmentCorrectionOptions CreateCorrectionOptions(IAssessmentIdentifier identifier, ColorQuality job)
    {
        // These checks run before the correction check. As a result, ColorFormula and Spot
        // assessments, and jobs without target measurements, get empty options even when the job
        // is not a correction job.
        if (identifier.AssessmentType is AssessmentType.ColorFormula or AssessmentType.Spot ||
            job.Target.Measurements.Count == 0)
        {
            return CreateEmptyAssessmentCorrectionOptions();
        }

        if (!job.JobType.IsCorrection)
        {
            throw new ProductionAssessmentException("job is not of type correction");
        }

        // The request's maximum capacity and fixed SKUs are applied whichever recipe the
        // parameters come from.
        var request = assessmentRequestKeeper.Get(identifier);
        var jobMeasurementRecipe = colorQualityAccessor.TryGetPhysical(job, identifier)?.MeasurementRecipe;
        var maximumCapacity = request?.CorrectionOptions?.MaximumCapacity;
        var fixedSku = request?.CorrectionOptions?.FixedIngredientSkus;
        
        // The physical sample's recipe takes precedence over the target's recipe.
        if (jobMeasurementRecipe != null)
        { 
            return commonAssessmentJobService.CreateAssessmentCorrectionOptions(jobMeasurementRecipe.FormulationParameters.ToFormulationParameters(), jobMeasurementRecipe.CalculationParameters.ToCalculationParameters(), maximumCapacity, fixedSku);
        }

        // First cannot fail here, because an empty measurement list already returned empty options
        // above.
        var jobMeasurement = job.Target.Measurements.First();
        if (jobMeasurement.MeasurementRecipe != null)
        {
            var correctionOptions = commonAssessmentJobService.CreateAssessmentCorrectionOptions(jobMeasurement.MeasurementRecipe.FormulationParameters.ToFormulationParameters(), jobMeasurement.MeasurementRecipe.CalculationParameters.ToCalculationParameters(), maximumCapacity, fixedSku);
            return correctionOptions;
        }

        // Reached only when neither the physical sample nor the first target measurement carries a
        // recipe.
        throw new Exception("Could not create correction options");
    }

    static AssessmentCorrectionOptions CreateEmptyAssessmentCorrectionOptions()
    {
        // Uses just-in-time batch correction and match-and-correct formulation, with no capacity,
        // parameters or contrast limits set.
        return new AssessmentCorrectionOptions(BatchCorrectionTypeEnum.Jit, FormulationTypeEnum.MatchAndCorrect, null, null, null, null, new ContrastLowerLimit(null), new ContrastUpperLimit(null), null);
    }

    /// <summary>
    /// Over-black is needed only when the request allows more than an over-white measurement and
    /// the recipe has a positive target contrast. For example, a TargetContrast of 0 yields false
    /// even when OnlyOverWhiteMeasurement is false.
    /// </summary>
    private static bool NeedsOverBlackMeasurement(JobMeasurementRecipe jobMeasurementRecipe, IAssessmentRequest assessmentRequest)
    {
        return !assessmentRequest.PhysicalSample.OnlyOverWhiteMeasurement &&
               jobMeasurementRecipe.CalculationParameters.TargetContrast > 0;
    }
}
