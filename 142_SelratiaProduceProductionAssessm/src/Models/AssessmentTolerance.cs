/*
 * Defines one tolerance check: the attribute type it applies to, two illuminant/observer choices,
 * how spectra are evaluated, and a set of limits.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentTolerance : IAssessmentTolerance
    {
        /// <summary>
        /// The parameter attributeTypeOid becomes ToleranceAttributeOid. The two
        /// illuminant/observer values are kept separately, with no check that they differ.
        /// </summary>
        public AssessmentTolerance(Guid attributeTypeOid, IReadOnlyCollection<IAssessmentToleranceLimit> limits, IlluminantObserverEnum illuminantObserver1, IlluminantObserverEnum illuminantObserver2, SpectrumEvaluationTypeEnum spectrumEvaluation)
        {
            ToleranceAttributeOid = attributeTypeOid;
            IlluminantObserver1 = illuminantObserver1;
            IlluminantObserver2 = illuminantObserver2;
            SpectrumEvaluation = spectrumEvaluation;
            Limits = limits;
        }

        public Guid ToleranceAttributeOid { get; }
        public IlluminantObserverEnum IlluminantObserver1 { get; }
        public IlluminantObserverEnum IlluminantObserver2 { get; }
        public SpectrumEvaluationTypeEnum SpectrumEvaluation { get; }
        /// <summary>
        /// Each limit carries its own Index. Nothing here enforces that the indices are unique,
        /// contiguous or sorted, and the collection may be null.
        /// </summary>
        public IReadOnlyCollection<IAssessmentToleranceLimit> Limits { get; }
    }
}
