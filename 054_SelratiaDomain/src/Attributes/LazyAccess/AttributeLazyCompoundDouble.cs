/*
 * Lazy accessor for attributes whose value is a double compound. It reads the inner double and
 * maps a missing compound to NaN.
 */
using System;
using Selratia.Domain.Attributes.Clusters;

namespace Selratia.Domain.Attributes.LazyAccess;

public class AttributeLazyCompoundDouble<TAttribute> : AttributeLazyCompoundStruct<TAttribute, AttrResultCompoundDouble, double>
    where TAttribute : AttributeCore<AttrResultCompoundDouble>
{
    public AttributeLazyCompoundDouble ( Func<AttributeContext> attributeContextGetter,
                                          Action modelBaseSetModifiedAction,
                                          Func<bool> isModelBaseTrackingStateDeletedFunction )
        : base ( attributeContextGetter, modelBaseSetModifiedAction, isModelBaseTrackingStateDeletedFunction )
    {
    }

    /// <summary>
    /// If the attribute's Value is null, the result is NaN rather than an exception.
    /// </summary>
    protected override double GetValue ( TAttribute attribute )
        => attribute.Value?.Value ?? double.NaN;
}
