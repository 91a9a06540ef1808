using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public partial class ColorQuality
{
    /// <summary>
    /// Repairs the condition link of an evaluation whose condition Oid is not one of the job's
    /// conditions while the job gets new Oids: the one live condition with the same evaluation
    /// settings (illuminant, observer, angles, gloss and Saunderson handling, ...) is taken, and its
    /// Oid is also recorded for the evaluation's old condition Oid so further evaluations of that
    /// condition resolve directly. Without exactly one such condition the exception from
    /// <paramref name="createException"/> is thrown.
    /// </summary>
    private void TryFixEvaluation(Dictionary<Guid, Guid> oldNewConditionOidDictionary,
                                  IEvaluation evaluation,
                                  out Guid newValue,
                                  Func<Exception> createException)
    {
        List<JobCondition> matchingConditions = Conditions
            .Where(c => c != null && c.TrackingState != TrackingState.Deleted)
            .Where(c => c.FitsEvaluationFilter(evaluation) && evaluation.FitsEvaluationFilter(c))
            .ToList();

        if (matchingConditions.Count != 1)
        {
            throw createException();
        }

        newValue = matchingConditions[0].Oid;
        oldNewConditionOidDictionary[evaluation.ConditionOid] = newValue;
    }
}
