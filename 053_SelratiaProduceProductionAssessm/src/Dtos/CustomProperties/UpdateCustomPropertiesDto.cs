/*
 * Payload for updating an assessment's custom properties, as pairs of property type id and value.
 */
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Validators;


namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties
{
    public record CustomPropertyUpdDTO(string PropertyTypeId, string Value);
    /// <summary>
    /// The primary constructor arguments only set the starting values. Both properties stay
    /// settable, so later assignments replace them.
    /// </summary>
    public class UpdateCustomPropertiesRequestDTO(AssessmentIdentifierDTO identifier, IEnumerable<CustomPropertyUpdDTO> customProperties) : IAssessmentJobIdentifier
    {
        public AssessmentIdentifierDTO Identifier { get; set; } = identifier;
        public IEnumerable<CustomPropertyUpdDTO> CustomProperties { get; set; } = customProperties;

    };
}
