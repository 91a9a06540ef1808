/*
 * Carries one assessment attribute: its identifier, display label, and the list of its values.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Mapper;

public record ProductionAssessmentAttributeDto(
	Guid AttributeOid,
	string Label,
	List<ProductionAssessmentAttributeValueDto> AttributeValues
);
