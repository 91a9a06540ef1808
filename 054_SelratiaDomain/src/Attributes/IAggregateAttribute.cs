/*
 * Public view of an attribute computed over a collection context, plus an internal interface for
 * dirtying it and assigning that context.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Domain.Attributes;

public interface IAggregateAttribute : IAttributeCore
{
    CollectionAttributeContext? Collection { get; }
}

internal interface IAggregateAttributeInternal
{
    void TriggerSetDirty();
    CollectionAttributeContext CollectionAttributeContextInternal { [param: NotNull] set; }
}
