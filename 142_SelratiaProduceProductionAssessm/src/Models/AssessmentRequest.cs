/*
 * Holds one assessment request as an immutable set of parts: correction options, template
 * selection, target, physical sample, evaluation and custom properties. The constructor takes
 * these parts as given, except that it builds the identifier from the batch container id, the
 * target's id, the sample id, the assessment type and the container type. HasTargetSpectra is
 * computed each time from the stored target.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentRequest : IAssessmentRequest
    {
        public AssessmentRequest(AssessmentTypeEnum assessmentType, AssessmentContainerTypeEnum assessmentContainerType, IAssessmentCorrectionOptions correctionOptions, string batchContainerId, string sampleId, string desiredContainerName, IAssessmentRequestTemplateSelection templateSelection, IAssessmentRequestTarget target, IAssessmentRequestPhysicalSample physicalSample, IAssessmentRequestEvaluation evaluation, IReadOnlyCollection<IAssessmentCustomProperty> properties)
        {
            AssessmentType = assessmentType;
            AssessmentContainerType = assessmentContainerType;
            CorrectionOptions = correctionOptions;
            DesiredContainerName = desiredContainerName;
            PhysicalSample = physicalSample;
            TemplateSelection = templateSelection;
            Evaluation = evaluation;
            // The properties are copied into a new list, and null becomes an empty list, so
            // Properties is never null. Later changes to the caller's collection do not show up
            // here.
            Properties = properties?.ToList() ?? new List<IAssessmentCustomProperty>();
            Target = target;
            // The parameter target is dereferenced here, so a null target throws during
            // construction. That rule also keeps HasTargetSpectra from failing later.
            Identifier = new AssessmentIdentifier(batchContainerId, target.Id, sampleId, assessmentType, assessmentContainerType);
        }

        public IAssessmentIdentifier Identifier { get; }
        public AssessmentTypeEnum AssessmentType { get; }
        public AssessmentContainerTypeEnum AssessmentContainerType { get; }
        public string DesiredContainerName { get; }
        public IAssessmentRequestPhysicalSample PhysicalSample { get; }
        public IAssessmentRequestTemplateSelection TemplateSelection { get; }
        public IAssessmentRequestTarget Target { get; }
        /// <summary>
        /// This is true only when Spectra is non-null, has at least one row, and that first row is
        /// non-null and non-empty. For example, new double[1][] with a null first row gives false,
        /// and any later rows are never checked.
        /// </summary>
        public bool HasTargetSpectra => Target.Spectra is { Length: > 0 } && Target.Spectra[0] is { Length: > 0 };
        public IAssessmentRequestEvaluation Evaluation { get; }
        public List<IAssessmentCustomProperty> Properties { get; }
        public IAssessmentCorrectionOptions CorrectionOptions { get; }
    }
}
