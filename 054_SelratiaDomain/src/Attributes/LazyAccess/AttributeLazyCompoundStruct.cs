/*
 * Base for lazy accessors over compounds with value-type values. It leaves the value extraction to
 * subclasses and implements reading the result text, color and limit index from the attribute's
 * compound.
 */
using System;
using Selratia.Domain.Attributes.Clusters;

namespace Selratia.Domain.Attributes.LazyAccess;

public abstract class AttributeLazyCompoundStruct<TAttribute, TAttrResultCompoundStruct, TValue>
    : AttributeLazyCompound<TAttribute, TAttrResultCompoundStruct, TValue>
    where TAttribute : AttributeCore<TAttrResultCompoundStruct>
    where TAttrResultCompoundStruct : AttrResultCompound<TValue>
    where TValue : struct
{
    /// <summary>
    /// Redeclared as abstract so that each concrete struct accessor decides what a missing compound
    /// becomes, for example NaN for doubles.
    /// </summary>
    protected abstract override TValue GetValue ( TAttribute attribute );

    protected AttributeLazyCompoundStruct ( Func<AttributeContext> attributeContextGetter, Action modelBaseSetModifiedAction, Func<bool> isModelBaseTrackingStateDeletedFunction )
        : base ( attributeContextGetter, modelBaseSetModifiedAction, isModelBaseTrackingStateDeletedFunction )
    {
    }

    /// <summary>
    /// The type pattern fails when Value is null, so a missing compound gives null here and in the
    /// two accessors below.
    /// </summary>
    protected override string? GetResult ( TAttribute attribute )
        => attribute.Value is not TAttrResultCompoundStruct c ? null : c.Result;

    protected override string? GetColor ( TAttribute attribute )
        => attribute.Value is not TAttrResultCompoundStruct c ? null : c.Color;

    protected override int? GetIndex ( TAttribute attribute )
        => attribute.Value is not TAttrResultCompoundStruct c ? null : c.Index;
}
