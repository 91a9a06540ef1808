/*
 * Carries a request to attach a library element, given by its type and Oid, as a measurement of
 * the assessment named by Identifier. It implements IAssessmentJobIdentifier, and AssessmentKind
 * may be null.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.Measurement;

/// <summary>
/// The constructor arguments only seed the properties, and every property has a public setter.
/// </summary>
public class AssociateLibraryElementAsMeasurementRequestDTO(AssessmentIdentifierDTO identifier, LibraryElementTypeEnum libraryElementType, AssessmentTypeEnum? assessmentKind, Guid libraryElementOid) : IAssessmentJobIdentifier
{
    public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
    public Guid LibraryElementOid { get; set; } = libraryElementOid;
    public LibraryElementTypeEnum LibraryElementType { get; set; } = libraryElementType;
    public AssessmentTypeEnum? AssessmentKind { get; set; } = assessmentKind;
}
