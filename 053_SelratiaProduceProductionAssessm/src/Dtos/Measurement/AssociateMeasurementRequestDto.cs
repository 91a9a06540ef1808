/*
 * Carries a request to attach one averaged measurement to the assessment named by Identifier, with
 * an optional assessment kind.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Services.Concerns.Abstractions.DTOs;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.Measurement;

public class AssociateMeasurementRequestDTO(AssessmentIdentifierDTO identifier, AssessmentTypeEnum? assessmentKind,AveragedMeasurementDTO measurement) : IAssessmentJobIdentifier
{
    public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
    /// <summary>
    /// Unlike the library-element request, the measurement values travel inline here rather than as
    /// an element Oid.
    /// </summary>
    public AveragedMeasurementDTO Measurement { get; set; } = measurement;
    public AssessmentTypeEnum? AssessmentKind { get; set; } = assessmentKind;
}
