/*
 * Gives a typed attribute a collection context that only the internal interface can set. The
 * context is exposed read-only through IAggregateAttribute and to subclasses, and an internal hook
 * lets callers mark the attribute dirty.
 */
using Selratia.Domain.Abstractions;
using Newtonsoft.Json;

namespace Selratia.Domain.Attributes;

public abstract class AggregateAttribute<T> : AttributeCore<T>, IAggregateAttribute, IAggregateAttributeInternal
{
    private CollectionAttributeContext collectionAttributeContext;

    [DoNotSerializeToUi]
    CollectionAttributeContext IAggregateAttribute.Collection => this.collectionAttributeContext;

    [DoNotSerializeToUi]
    CollectionAttributeContext IAggregateAttributeInternal.CollectionAttributeContextInternal
    {
        set => this.collectionAttributeContext = value;
    }

    [DoNotSerializeToUi]
    protected CollectionAttributeContext AttributeCollectionContext => this.collectionAttributeContext;


    /// <summary>
    /// Calls the base SetDirty, which raises a Value change only when the attribute was not already
    /// dirty.
    /// </summary>
    void IAggregateAttributeInternal.TriggerSetDirty() => base.SetDirty();
}
