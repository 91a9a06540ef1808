/*
 * Decides, for each serialized member, its JSON name, its order and whether it is skipped, from
 * the member's custom attributes and the SerializationContext given to the constructor. Newtonsoft
 * calls CreateProperty for each member. CreateProperty finds the matching public property or,
 * failing that, an instance field on the declaring type, and passes that member's attributes to
 * ApplyAttribute. ApplyAttribute applies aliases and order and always skips MetaInfoReference and
 * NonSerialized members. It then hands each attribute to a per-context handler that can only
 * switch Ignored on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Selratia.Services.Serialization;

public class ColibriContractResolver : DefaultContractResolver
{
    /// <summary>
    /// Fixed for the resolver's lifetime; it selects both the alias rule and the handler used in
    /// ApplyAttribute.
    /// </summary>
    private readonly SerializationContext serializationContext;

    public ColibriContractResolver(SerializationContext serializationContext)
    {
        this.serializationContext = serializationContext;
    }

    /// <summary>
    /// Returns the base property list unchanged, copied into a new List.
    /// </summary>
    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
    {
        IList<JsonProperty> jProps = base.CreateProperties(type, memberSerialization);
        return jProps.ToList();
    }

    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);

        if (member.DeclaringType == null) throw new Exception("Unexpected Fatal Error: DeclaringType was null");

        // Attributes are read from the public instance property with the member's name on the
        // declaring type; if there is none, a public or non-public instance field is tried, and if
        // neither exists the base property is returned without ApplyAttribute.
        PropertyInfo pi = member.DeclaringType.GetProperty(member.Name, BindingFlags.Instance | BindingFlags.Public);
        if (pi != null)
        {
            ApplyAttribute(jsonProperty, pi.GetCustomAttributes());
        }
        else
        {
            var fi = member.DeclaringType.GetField(member.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (fi == null) return jsonProperty;
            ApplyAttribute(jsonProperty, fi.GetCustomAttributes());
        }

        return jsonProperty;
    }

    protected virtual void ApplyAttribute(JsonProperty jsonProperty, IEnumerable<Attribute> attributes)
    {
        // Clears whatever ignore flag the base resolver chose, so for members that reach here only
        // the attribute rules below decide whether they are skipped.
        jsonProperty.Ignored = false;

        foreach (Attribute attribute in attributes)
        {
            if (attribute == null) continue;

            // Aliases rename the JSON property in every context except FileExport, which keeps the
            // member name.
            if (attribute is IHasPropertyAlias propAliasInfo && propAliasInfo.PropertyAlias != null &&
                serializationContext != SerializationContext.FileExport)
            {
                jsonProperty.PropertyName = propAliasInfo.PropertyAlias;
            }

            // -1 means no order was given, so the property keeps Newtonsoft's default ordering.
            if (attribute is IHasSerializationOrder serializationOrderAttr && serializationOrderAttr.SerializationOrder != -1)
            {
                jsonProperty.Order = serializationOrderAttr.SerializationOrder;
            }

            // Always ignore Obsolete MetaInfoReferenceAttribute properties - Redundant references that caused infinite cycles
            if (attribute is MetaInfoReferenceAttribute)
            {
                jsonProperty.Ignored = true;
                // Leaving the loop here means attributes after this one are not looked at, so
                // their aliases, orders and context rules never apply.
                break;
            }

            // Always ignore NonSerialized properties
            if (attribute is System.NonSerializedAttribute)
            {
                jsonProperty.Ignored = true;
                break;
            }
            
            // Runs once per attribute. The handlers only ever set Ignored to true, so once any
            // attribute ignores the member it stays ignored. An unknown identifier throws here,
            // but only for members that have at least one attribute reaching this switch.
            switch (serializationContext.Identifier)
            {
                case SerializationContext.SerializationContextEnum.BlobDeblob:
                    HandleBlobDeblob(jsonProperty, attribute);
                    break;
                case SerializationContext.SerializationContextEnum.BlobDeblobEntity:
                    HandleBlobDeblobEntity(jsonProperty, attribute);
                    break;
                case SerializationContext.SerializationContextEnum.WebApi:
                    HandleWebApi(jsonProperty, attribute);
                    break;
                case SerializationContext.SerializationContextEnum.FileExport:
                case SerializationContext.SerializationContextEnum.ClipboardExport:
                    HandleClipboardExportAndFileExport(jsonProperty, attribute);
                    break;
                case SerializationContext.SerializationContextEnum.ServiceBus:
                    HandleServiceBus(jsonProperty, attribute);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(serializationContext.Identifier), serializationContext.Identifier, "Unknown SerializationContext!");
            }
        }
    }

    /// <summary>
    /// Blob/deblob drops blobbed entities, tracking meta info and transient members, and keeps
    /// reverse navigation properties.
    /// </summary>
    private static void HandleBlobDeblob(JsonProperty jsonProperty, Attribute attr)
    {
        if (attr is BlobbedEntityAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is MetaInfoTrackingAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is TransientAttribute)
        {
            jsonProperty.Ignored = true;
        }
    }

    /// <summary>
    /// Same as HandleBlobDeblob, and additionally drops reverse navigation properties.
    /// </summary>
    private static void HandleBlobDeblobEntity(JsonProperty jsonProperty, Attribute attr)
    {
        if (attr is BlobbedEntityAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is MetaInfoTrackingAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is TransientAttribute)
        {
            jsonProperty.Ignored = true;
        }
        // ReverseNavigationPropertyAttribute are potential cycle references, so should not be serialized in BlobDeblob
        else if (attr is ReverseNavigationPropertyAttribute)
        {
            jsonProperty.Ignored = true;
        }
    }

    /// <summary>
    /// Web API drops deblobbed entities and transient members; blobbed entities, tracking meta info
    /// and reverse navigation properties are kept.
    /// </summary>
    private static void HandleWebApi(JsonProperty jsonProperty, Attribute attr)
    {
        if (attr is DeblobbedEntityAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is TransientAttribute)
        {
            jsonProperty.Ignored = true;
        }
    }

    /// <summary>
    /// Used for both FileExport and ClipboardExport, and drops the same four attribute kinds as
    /// HandleBlobDeblobEntity.
    /// </summary>
    private static void HandleClipboardExportAndFileExport(JsonProperty jsonProperty, Attribute attr)
    {
        if (attr is BlobbedEntityAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is MetaInfoTrackingAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is TransientAttribute)
        {
            jsonProperty.Ignored = true;
        }
        // ReverseNavigationPropertyAttribute are potential cycle references, so should not be serialized in ClipboardExport
        else if (attr is ReverseNavigationPropertyAttribute)
        {
            jsonProperty.Ignored = true;
        }
    }
    
    /// <summary>
    /// Service bus drops only blobbed entities and transient members; tracking meta info and
    /// reverse navigation properties are serialized.
    /// </summary>
    private static void HandleServiceBus(JsonProperty jsonProperty, Attribute attr)
    {
        if (attr is BlobbedEntityAttribute)
        {
            jsonProperty.Ignored = true;
        }
        else if (attr is TransientAttribute)
        {
            jsonProperty.Ignored = true;
        }
    }
}
