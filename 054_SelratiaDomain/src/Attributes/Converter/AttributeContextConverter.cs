/*
 * Newtonsoft JSON converter that writes an attribute context as a flat JSON object, one property
 * per visible attribute followed by Oid. Reading is not supported.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.Attributes.Converter;

internal class AttributeContextConverter : JsonConverter
{
    public override void WriteJson ( JsonWriter writer, object? value, JsonSerializer serializer )
    {
        if ( value is AttributeContext attributeContext )
        {
            SerializeAttributeContext ( writer, attributeContext, serializer );
        }
        else
        {
            // Only AttributeContext instances are accepted. A null or any other value throws.
            throw new Exception ( "Fatal error: AttributeContextConverter was used to serialize a class which is not of type AttributeContext" );
        }
    }

    private static void SerializeAttributeContext ( JsonWriter writer, AttributeContext attributeContext, JsonSerializer serializer )
    {
        writer.WriteStartObject ();
        // A visibility provider set in AttributeConversionMetaData takes precedence over the
        // context's own visible-attribute list. The context's list is used only when the provider
        // is null.
        var visibleAttributes = AttributeConversionMetaData.CurrentAttributeVisibilityProvider?.GetVisibleAttributes ( attributeContext ) ??
                                attributeContext.GetVisibleAttributes ();

        foreach ( var attribute in visibleAttributes )
        {
            // Every visible attribute must implement IAttributeCoreInternal, because its untyped
            // value and relative name come from that interface.
            if ( attribute is not IAttributeCoreInternal attributeImpl )
            {
                throw new Exception ( "Fatal Error: Could not cast IAttributeCore to IAttributeCoreInternal!" );
            }

            var value = attributeImpl.ValueAsObject;
            // Null values and nested attribute contexts are skipped, so they do not appear in the
            // output at all.
            if ( value is null or IAttributeContext )
                continue;

            // The property name is relative to the context being written, not an absolute name.
            var attrName = attributeImpl.GetRelativeName ( attributeContext );
            writer.WritePropertyName ( attrName );
            // Each value goes through the same serializer, so its settings and converters apply to
            // the attribute values too.
            JToken.FromObject ( value, serializer ).WriteTo ( writer );
        }

        // Oid is always written last, after the attributes. If an attribute's relative name is
        // also "Oid", the JSON ends up with a duplicate key.
        writer.WritePropertyName ( "Oid" );
        JToken.FromObject ( attributeContext.Oid, serializer ).WriteTo ( writer );

        writer.WriteEndObject ();
    }

    public override object ReadJson ( JsonReader reader, Type? objectType, object? existingValue, JsonSerializer serializer )
    {
        throw new NotSupportedException ();
    }

    public override bool CanConvert ( Type? objectType )
    {
        // Subclasses of AttributeContext also match this check.
        return typeof ( AttributeContext ).IsAssignableFrom ( objectType );
    }
}
