/*
 * Holds one named custom property as a string attribute. The constructor stores the type id and
 * the value, and that fixed value serves as both the initial and the calculated value. Name
 * reports the type id, so each instance is identified by its property type.
 */
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Attributes.AttributeImplementation.CustomProperties;

public class AttrCustomProperty : ValueAttributeCore<string>, IGenericAttribute {
    public AttrCustomProperty( string propertyTypeId, string propertyValue ) {
        // Both arguments pass through Check.ArgumentNullCheck before they are stored.
        Check.ArgumentNullCheck( propertyTypeId, nameof(propertyTypeId), ".ctor" );
        Check.ArgumentNullCheck( propertyValue, nameof(propertyValue), ".ctor" );
        PropertyTypeId = propertyTypeId;
        PropertyValue = propertyValue;
    }

    public string PropertyTypeId { get; }
    public string PropertyValue { get; }

    protected override string CalculateValue() {
        return PropertyValue;
    }

    protected override string InitialValue => PropertyValue;
    public override string Name => PropertyTypeId;
}
