/*
 * Immutable record of one job attribute setting: the attribute type, whether it is visible, and an
 * optional parameter object. Create looks up the attribute type by Oid and checks the parameter
 * against that type's ParameterType. When a parameter type is configured, a parameter of that type
 * is required; otherwise, none is allowed.
 */
using System;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants.Attributes;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobAttributeConfiguration
{
    /// <summary>
    /// Json.NET deserializes through this constructor, which skips the checks in Create.
    /// </summary>
    [JsonConstructor]
    private JobAttributeConfiguration(Guid attributeTypeOid,
        bool visible, IAttributeParameters? parameters)
    {
        AttributeTypeOid = attributeTypeOid;
        Visible = visible;
        Parameters = parameters;
    }

    public static JobAttributeConfiguration Create(Guid attributeTypeOid, bool visible,
        IAttributeParameters? parameters = null)
    {
        var attributeType = AttributeType.GetAttributeType(attributeTypeOid);
        var attributeParameterType = attributeType.ParameterType;

        if (attributeParameterType is not null)
        {
            if (parameters is null)
                throw new ArgumentException(
                    $"Expected parameter {attributeType.DisplayName} does not require a parameter.");

            // IsInstanceOfType also accepts derived types and implementations of the configured
            // type.
            if (!attributeParameterType.IsInstanceOfType(parameters))
                throw new ArgumentException(
                    $"Parameter argument {nameof(parameters)} was not of type {attributeParameterType} as configured in {nameof(AttributeType)}");
        }
        else
        {
            if (parameters is not null)
                throw new ArgumentException(
                    $"Attribute ({attributeType.DisplayName}) does not require a parameter, but we found parameter '{parameters.GetType().Name}'.");
        }


        return new JobAttributeConfiguration(attributeTypeOid, visible, parameters);
    }

    /// <summary>
    /// Private setters mean the values change only through this class after creation.
    /// </summary>
    public Guid AttributeTypeOid { get; private set; }
    public bool Visible { get; private set; }

    public IAttributeParameters? Parameters { get; private set; }
}
