/*
 * Groups the evaluation settings of a request: the default illuminant/observer, the tolerances to
 * check and a filter condition on the facts.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentRequestEvaluation : IAssessmentRequestEvaluation
    {
        public AssessmentRequestEvaluation(IlluminantObserverEnum defaultIlluminantObserver, IReadOnlyCollection<IAssessmentTolerance> tolerances, IAssessmentFactsCondition filterCondition)
        {
            DefaultIlluminantObserver = defaultIlluminantObserver;
            // The tolerances are copied into a new list and null becomes empty, so callers can
            // loop over Tolerances without a null check.
            Tolerances = tolerances?.ToList() ?? new List<IAssessmentTolerance>();
            FilterCondition = filterCondition;
        }

        public IlluminantObserverEnum DefaultIlluminantObserver { get; }
        public List<IAssessmentTolerance> Tolerances { get; }
        public IAssessmentFactsCondition FilterCondition { get; }
    }
}
