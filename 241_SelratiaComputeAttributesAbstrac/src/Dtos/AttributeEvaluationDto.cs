/*
 * Carries the result of an evaluation: the read-only collection of computed attributes that an
 * attribute calculator returns.
 */
using Selratia.Compute.Attributes.Abstractions.Interfaces;

namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class AttributeEvaluationDto
    {
        public AttributeEvaluationDto(IReadOnlyCollection<IAttributeCore> attributes)
        {
            Attributes = attributes;
        }

        public IReadOnlyCollection<IAttributeCore> Attributes { get; }
    }
}
