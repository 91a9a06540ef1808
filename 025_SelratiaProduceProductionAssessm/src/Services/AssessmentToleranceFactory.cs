/*
 * Converts a sample's classical limits into assessment tolerances. A passed/borderline/failed job
 * limit template is built once per call. Each limit, taken in Sequence order, is expanded into job
 * limits through the job limit factory, and only entries without a breakdown level are kept. Each
 * kept entry becomes a tolerance. That tolerance holds one lower/upper bound pair for each
 * template value, plus a primary illuminant/observer and a metamerism illuminant/observer taken
 * from the limit. It also carries a spectrum evaluation type derived from the spectrum condition.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentToleranceFactory
{
    public AssessmentToleranceFactory
    (
        IJobLimitValueTemplateFactory    jobLimitValueTemplateFactory,
        IJobLimitFactory                 jobLimitFactory,
        IJobLimitTemplateFactory         jobLimitTemplateFactory,
        CommonAssessmentJobService       commonAssessmentJobService
    )
    {
        this.jobLimitValueTemplateFactory = jobLimitValueTemplateFactory;
        this.jobLimitFactory              = jobLimitFactory;
        this.jobLimitTemplateFactory      = jobLimitTemplateFactory;
        this.commonAssessmentJobService = commonAssessmentJobService;
    }

    private readonly IJobLimitValueTemplateFactory    jobLimitValueTemplateFactory;
    private readonly IJobLimitFactory                 jobLimitFactory;
    private readonly IJobLimitTemplateFactory         jobLimitTemplateFactory;
    private readonly CommonAssessmentJobService commonAssessmentJobService;

    public IReadOnlyCollection<IAssessmentTolerance> GetTolerances( SpectrumCondition spectrumCondition, IReadOnlyCollection<Limit> limits)
    {
        var tolerances = new List<IAssessmentTolerance>();

        // The template is shared by every limit in this call, and its values decide which indices
        // each tolerance gets bounds for.
        var jobLimitTemplate = jobLimitTemplateFactory.Create(jobLimitValueTemplateFactory.CreatePassedBorderlineFailed());

        // The output follows Sequence rather than input order. OrderBy is a stable sort, so limits
        // with equal Sequence keep their input order.
        var orderedLimits = limits.OrderBy(i => i.Sequence);

        foreach (var limit in orderedLimits)
        {
            var jobLimits = jobLimitFactory.CreateFromClassicalLimit(limit.ToCQLimit(), jobLimitTemplate);

            // Only job limits whose BreakdownLevel is null become tolerances. Entries with a
            // breakdown level are skipped.
            foreach (var (jobLimit, breakdownLevel) in jobLimits.Where(i => i.BreakdownLevel == null))
            {
                var toleranceAttributeOid = jobLimit.AttributeType.AttributeOid;
                var limits2               = CreateToleranceLimits(jobLimit, jobLimitTemplate);
                var fromString            = limit.GetStdIlluminantObserver();
                var illuminantObserver1   = fromString.MapIlluminantObserverEnum();
                // observer is the same as in previous assessment
                var metamerismLight = StdIlluminant.FromString(limit.MetamerismLight_2) ?? fromString?.Illuminant;
                var illuminantObserver2 = StdIlluminantObserver.TryFromIllAndObs(metamerismLight, fromString?.Observer).MapIlluminantObserverEnum();

                // This value depends only on spectrumCondition, so every tolerance produced in one
                // call gets the same spectrum evaluation.
                var spectrumEvaluation = commonAssessmentJobService.GetSpectrumEvaluationTypeEnum(spectrumCondition.GetSpecularGeometryType(),
                                                                                                  spectrumCondition.GetSpecularType());

                var assessmentTolerance = new AssessmentTolerance(toleranceAttributeOid, limits2, illuminantObserver1, illuminantObserver2, spectrumEvaluation);

              tolerances.Add(assessmentTolerance);
            }
        }
        return tolerances;
    }

    private IReadOnlyCollection<IAssessmentToleranceLimit> CreateToleranceLimits(Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimit jobLimit, Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimitTemplate jobLimitTemplate)
    {
        // One tolerance limit is created per template value, so each tolerance has exactly as many
        // limits as the template has values.
        return jobLimitTemplate.TemplateValues.Select(i => CreateAssessmentToleranceLimit(jobLimit, i)).ToList();
    }

    private static AssessmentToleranceLimit CreateAssessmentToleranceLimit(Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimit jobLimit, Selratia.Domain.DbEntities.ColorQualityAggregate.JobLimitValueTemplate i)
    {
        // The template value's Index selects which border values are read from the job limit.
        return new AssessmentToleranceLimit(
            i.Index,
            jobLimit.GetLowerBorderLimitValue(i.Index),
            jobLimit.GetUpperBorderLimitValue(i.Index));
    }
}
