/*
 * Lazy accessor for attributes whose value is a nullable boolean compound. It derives from
 * AttributeLazyCompound directly, because bool? cannot satisfy the struct constraint of
 * AttributeLazyCompoundStruct.
 */
using System;
using Selratia.Domain.Attributes.Clusters;

namespace Selratia.Domain.Attributes.LazyAccess;

public class AttributeLazyCompoundNullableBool<TAttribute> : AttributeLazyCompound<TAttribute, AttrResultCompoundNullableBoolean, bool?>
    where TAttribute : AttributeCore<AttrResultCompoundNullableBoolean>
{
    public AttributeLazyCompoundNullableBool ( Func<AttributeContext> attributeContextGetter,
                                          Action modelBaseSetModifiedAction,
                                          Func<bool> isModelBaseTrackingStateDeletedFunction )
        : base ( attributeContextGetter, modelBaseSetModifiedAction, isModelBaseTrackingStateDeletedFunction )
    {
    }

    /// <summary>
    /// A null compound and a compound holding null both give null.
    /// </summary>
    protected override bool? GetValue ( TAttribute attribute )
        => attribute.Value?.Value;
}
