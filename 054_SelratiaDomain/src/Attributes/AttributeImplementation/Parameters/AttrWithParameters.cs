/*
 * Looks up an attribute's configuration parameters in the job attribute settings inherited from
 * AttrWithJobSetting, keyed by an attribute type oid. The parameterless GetParameter finds the
 * AttributeType registered for TParam and passes its oid down to the generic overload. The
 * IAttributeCore overload maps the attribute's runtime type to an oid first. Every path ends in
 * that generic lookup.
 */
using System;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public abstract class AttrWithParameters<T, TParam> : AttrWithJobSetting<T> where TParam : class, IAttributeParameters
{
    protected TParam GetParameter(Guid attributeOid)
    {
        return GetParameter<TParam>(attributeOid);
    }

    public TParamAlt GetParameter<TParamAlt>(IAttributeCore attribute) where TParamAlt : class, IAttributeParameters
    {
        return GetParameter<TParamAlt>(AttributeType.GetAttributeTypeOid(attribute.GetType()));
    }

    public TParamAlt GetParameter<TParamAlt>(Guid attributeOid) where TParamAlt : class, IAttributeParameters
    {
        // If no settings are loaded, the result is null rather than an exception, so callers must
        // handle null.
        if (ColorQualitySettings?.JobAttributeSettings == null)
        {
            return null;
        }

        var parameter = ColorQualitySettings.JobAttributeSettings.GetParameter<TParamAlt>(attributeOid);

        // If settings exist but the lookup yields null, an exception is thrown.
        if (parameter == null)
        {
            throw new Exception($"Attribute configuration parameters not of type {typeof(T)}");
        }

        return parameter;
    }

    public TParam GetParameter()
    {
        // Throws if no AttributeType is registered for TParam.
        var attributeType = AttributeType.TryGetFromParameterType<TParam>() ??
                            throw new InvalidOperationException($"AttributeParameters '{typeof(TParam).Name}' " +
                                                                $"are not registered for a certain AttributeType!");

        return GetParameter(attributeType.AttributeOid);
    }

    /// <summary>
    /// Returns the same result as GetParameter, typed as object.
    /// </summary>
    public object GetParameterAsObject()
    {
        return GetParameter();
    }
}
