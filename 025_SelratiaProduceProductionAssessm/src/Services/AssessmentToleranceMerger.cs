/*
 * Combines the tolerances stored on a kept assessment request with those of a color quality job.
 * Request tolerances always come first and are kept as given. A job tolerance is added only when
 * no tolerance already in the list has the same key.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentToleranceMerger
{
    private readonly IColibriLoggerSingleton logger;
    private readonly AssessmentRequestKeeper assessmentRequestKeeper;
    
    public AssessmentToleranceMerger( IColibriLoggerSingleton logger, AssessmentRequestKeeper assessmentRequestKeeper)
    {
        this.logger = logger;
        this.assessmentRequestKeeper = assessmentRequestKeeper;
    }

    public List<IAssessmentTolerance> GetMergedTolerances(IAssessmentIdentifier identifier, IAssessmentJobProperties jobProperties)
    {
        // If the keeper has no request for this identifier, the result is just the job tolerances,
        // deduplicated.
        var assessmentRequest = assessmentRequestKeeper.Get(identifier);

        return MergeTolerances(assessmentRequest?.Evaluation.Tolerances, jobProperties.Tolerances);
    }

    public List<IAssessmentTolerance> MergeTolerances(IReadOnlyCollection<IAssessmentTolerance>? tolerancesFromRequest, IReadOnlyCollection<IAssessmentTolerance>tolerancesFromColorQualityJob)
    {
        var tolerances = new List<IAssessmentTolerance>();

        if (tolerancesFromRequest != null)
        {
            logger.Debug("Adding tolerances from request to job.");
            tolerances.AddRange(tolerancesFromRequest);
        }
        
        // The key set starts from the request tolerances, and duplicates among them are not
        // removed. Only job tolerances are filtered.
        var existingKeys = new HashSet<string>(tolerances.Select(Key));
        
        foreach (var tolerance in tolerancesFromColorQualityJob)
        {
            var key = Key(tolerance);
            // Adding each new key right away also drops later job tolerances that repeat an
            // earlier job key.
            if (!existingKeys.Contains(key))
            {
                tolerances.Add(tolerance);
                existingKeys.Add(key);
            }
        }

        return tolerances;
    }

    internal static string Key(IAssessmentTolerance i)
    {
        // For geometry-invariant attribute types, SpectrumEvaluation is left out of the key.
        // Tolerances that differ only in that value therefore count as duplicates.
        return GeometryInvariantAttributeTypes.Contains(i.ToleranceAttributeOid)
            ? $"{i.ToleranceAttributeOid}{i.IlluminantObserver1}{i.IlluminantObserver2}"
            : $"{i.ToleranceAttributeOid}{i.SpectrumEvaluation}{i.IlluminantObserver1}{i.IlluminantObserver2}";
    }
}
