/*
 * Collects the AttributeOid of every attribute type of every DeltaAttributeType value into a set,
 * so an oid shared by several types appears once.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class ToleranceMappingService
{
    public HashSet<Guid> GetAttributeOidsWithClassicalRepresentation()
    {
        var allToleranceAttributeTypes = DeltaAttributeType.GetAllValues()
            .SelectMany(i => i.GetAttributeTypes())
            .ToArray();
        return new HashSet<Guid>(allToleranceAttributeTypes.Select(i => i.AttributeOid));

    }
}
