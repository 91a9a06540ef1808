/*
 * Validates a request to link a library element as a measurement. It applies the shared identifier
 * rules, requires a non-empty element id, allows only the production and reference measurement
 * element types, and requires a defined assessment kind.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.Measurement;
using FluentValidation;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators
{
	public sealed class AssociateLibraryElementAsMeasurementRequestDTOValidator : AssessmentJobIdentifierValidator<AssociateLibraryElementAsMeasurementRequestDTO>
	{
		/// <summary>
		/// WithErrorCode attaches only to the Must check. An undefined element type therefore fails
		/// IsInEnum with the library's default code and also fails Must with
		/// invalid_libraryelement_type.
		/// </summary>
		public AssociateLibraryElementAsMeasurementRequestDTOValidator()
		{
			// Check identifier
			ConfigureBaseValidationRules();

			// Check LibraryElementOid
			RuleFor(dto => dto.LibraryElementOid).NotEmpty().WithErrorCode("missing_libraryelement");

			// Check LibraryElementType
			RuleFor(dto => dto.LibraryElementType)
				.IsInEnum()
				.Must(libraryElementType => libraryElementType == LibraryElementTypeEnum.ProductionMeasurement 
					|| libraryElementType == LibraryElementTypeEnum.ReferenceMeasurement)
				.WithErrorCode("invalid_libraryelement_type");

			// Check AssessmentKind
			RuleFor(dto => dto.AssessmentKind)
				.IsInEnum()
				.WithErrorCode("invalid_assessment_type");
		}
	}
}
