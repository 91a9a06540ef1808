/*
 * Builds the fullest assessment job that a recipe result supports, checking in turn for target,
 * target measurement, physical sample and predicted measurement. It returns a smaller job type as
 * soon as one of them is missing. Model construction goes through CommonAssessmentJobService,
 * evaluations go through the sample evaluation factory, and each early exit is logged at debug
 * level. Once everything is present, the assessment type decides the final job. Known-substrate
 * recipes get empty evaluation lists, certified or known recipes get physical and predicted
 * evaluations against the target, and any other type throws.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Framework.Architecture;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class ClassicalRecipeAssessmentContainerMapper
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IColibriStatusPoco selratiaStatusPoco;
    private readonly IAssessmentSampleEvaluationFactory assessmentSampleEvaluationFactory;
    private readonly Interfaces.IProductionAssessmentFactory productionAssessmentFactory;
    private readonly CommonAssessmentJobService commonAssessmentJobService;

    public ClassicalRecipeAssessmentContainerMapper(
        IColibriLoggerSingleton logger,
        IColibriStatusPoco selratiaStatusPoco,
        IAssessmentSampleEvaluationFactory assessmentSampleEvaluationFactory,
        Interfaces.IProductionAssessmentFactory productionAssessmentFactory,
        CommonAssessmentJobService commonAssessmentJobService)
    {
        this.logger = logger;
        this.selratiaStatusPoco = selratiaStatusPoco;
        this.assessmentSampleEvaluationFactory = assessmentSampleEvaluationFactory;
        this.productionAssessmentFactory = productionAssessmentFactory;
        this.commonAssessmentJobService = commonAssessmentJobService;
    }

    /// <summary>
    /// Runs synchronously and returns the job directly. The order of the checks matters: if the
    /// default illuminant/observer pair cannot be resolved, even a complete result yields only the
    /// starter job.
    /// </summary>
    public IAssessmentJobBase ToAssessmentAsync(IAssessmentIdentifier identifier, IAssessmentJobProperties properties, Result resultSequence)
    {
        // The illuminant/observer pair is needed later for the predicted and substrate color
        // previews, so it is resolved before any sample is examined.
        var illuminantObserver = GetIlluminantObserver();
        if (!illuminantObserver.HasValue)
        {
            logger.Debug("cannot get illuminantObserver");
            return new AssessmentJobStarter(identifier, properties);
        }
        if (resultSequence.TargetSample == null)
        {
            logger.Debug("Recipe does not have a target, we return the base job.");
            return new AssessmentJobStarter(identifier, properties);
        }

        var target = commonAssessmentJobService.CreateAssessmentTarget(resultSequence.TargetSample);
        // A target without a measurement gives a dedicated job type with a freshly created status
        // and no target model attached.
        if (target.Measurement == null)
        {
            logger.Debug("Recipe has a target but no measurement.");
            return new AssessmentJobWithNoTargetMeasurement(identifier, properties, commonAssessmentJobService.CreateStatus());
        }

        var physicalSample = resultSequence.PhysicalSample;
        // A physical sample with an empty measurement list is treated the same as having no
        // physical sample.
        if (physicalSample == null || physicalSample.Measurements.Count == 0)
        {
            logger.Debug("Recipe has not have a physical, we return job with target.");
            return new AssessmentJobWithTarget(identifier, properties, target, commonAssessmentJobService.CreateStatus());
        }

        var physical = commonAssessmentJobService.CreateAssessmentPhysical(physicalSample, resultSequence.GetAmountType());
        // Physical evaluations are computed before the predicted check so that the
        // target-and-physical job below can include them.
        var sampleEvaluations = CreateAssessmentSampleEvaluation(identifier, properties, target, physical.Measurement);

        var predictedSample = resultSequence.PredictedSample;
        // SingleOrDefault throws if the predicted sample has more than one measurement. A null or
        // empty list gives null and leads to the early return below.
        var predictedMeasurement = predictedSample?.Measurements?.SingleOrDefault();

        if (predictedSample == null || predictedMeasurement == null)
        {
            logger.Debug("Recipe does not have a predicted, we return job with target and physical.");
            return new AssessmentJobWithTargetAndPhysical(identifier, properties, target, physical, sampleEvaluations, commonAssessmentJobService.CreateStatus());
        }

        var predictedMeasurementModel = commonAssessmentJobService.CreateAssessmentMeasurement(predictedMeasurement);
        // The predicted sample's SeWarning is carried into the correction info of the predicted
        // model.
        var correctionInfo = new AssessmentCorrectionInfo(predictedSample.SeWarning);
        var predicted = new AssessmentPredicted(
            predictedMeasurementModel,
            commonAssessmentJobService.CreateAssessmentRecipeComponents(predictedSample, resultSequence.GetAmountType()),
            productionAssessmentFactory.CreateColorPreview(predictedMeasurementModel, illuminantObserver.Value),
            correctionInfo);

        // Only the target's first substrate measurement is used. An empty list passes null to
        // CreateAssessmentMeasurement.
        var substrateMeasurement = commonAssessmentJobService.CreateAssessmentMeasurement(resultSequence.TargetSample.Substrate.Measurements.FirstOrDefault());
        var substrate = new AssessmentSubstrate(
            substrateMeasurement,
            productionAssessmentFactory.CreateColorPreview(substrateMeasurement, illuminantObserver.Value));

        // When job type is classical recipe.
        if (identifier.AssessmentType == AssessmentTypeEnum.RecipeKnownSubstrate)
        {
            // For known-substrate recipes both evaluation lists are empty, so the physical
            // evaluations computed earlier are dropped. The original properties are kept, and a
            // new AssessmentStatus replaces CreateStatus.
            return new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(identifier, properties, target, physical, new List<IAssessmentSampleEvaluation>(), substrate, predicted, new List<IAssessmentSampleEvaluation>(), new AssessmentStatus());
        }

        // When the assessment is done on a certified standard or has another known recipe.
        if (identifier.AssessmentType is AssessmentTypeEnum.Certified or AssessmentTypeEnum.Known)
        {
            // The predicted measurement is evaluated against the target the same way the physical
            // one was.
            var predictedSampleEvaluations = CreateAssessmentSampleEvaluation(identifier, properties, target, predicted.Measurement);
            // Properties are extended with the result's sequence and the target's MyId.
            // TargetSample is known to be non-null here, so the empty-string fallback only covers
            // a null MyId.
            var assessmentJobProperties = new AssessmentJobProperties(properties, resultSequence.Sequence, resultSequence.TargetSample?.MyId ?? "");
            return new AssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted(identifier, assessmentJobProperties, target, physical, sampleEvaluations, substrate, predicted, predictedSampleEvaluations, new AssessmentStatus());
        }

        // Other assessment types reach this only when every sample is present; incomplete results
        // of those types return earlier without an error.
        throw new ProductionAssessmentException($"Unknown assessment type '{identifier.AssessmentType}'");
    }

    public IReadOnlyCollection<IAssessmentCustomProperty> GetCustomProperties(Result result)
    {
        // Only the values of the result's custom property dictionary are passed on; the keys are
        // not used.
        return commonAssessmentJobService.CreateCustomProperties(result.CustomProperties.Values);
    }

    private List<IAssessmentSampleEvaluation> CreateAssessmentSampleEvaluation(IAssessmentIdentifier identifier, IAssessmentJobProperties jobProperties, IAssessmentTarget target, IAssessmentMeasurement sampleMeasurement)
    {
        return assessmentSampleEvaluationFactory.Create(identifier, jobProperties, target, sampleMeasurement);
    }

    /// <summary>
    /// Combines the default standard illuminant and observer from the status object. It returns
    /// null when TryFromIllAndObs finds no matching combination, which makes ToAssessmentAsync fall
    /// back to the starter job.
    /// </summary>
    private IlluminantObserverEnum? GetIlluminantObserver()
    {
        var illuminant = selratiaStatusPoco.DefaultStdIlluminant;
        var observer = selratiaStatusPoco.DefaultStdObserver;
        var illuminantObserver = Selratia.Domain.Constants.StdIlluminantObserver.TryFromIllAndObs(illuminant, observer);
        return illuminantObserver == null ? null : IlluminantObserverMapper.MapIlluminantObserverEnum(illuminantObserver);
    }
}
