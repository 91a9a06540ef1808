/*
 * Pairs an element Guid with two attribute contexts, one for the element and one for its target.
 * Both contexts are read-only through IEntityWithAttributeContext.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Interfaces.Domain;
using System;

namespace Selratia.Domain.DataContext.WidgetDataSource;

/// <inheritdoc cref="IEntityWithAttributeContext"/>
/// <summary>
///     Just merges a given entity with the attribute context.
/// </summary>
public class EntityWithAttributeContext : ModelBase, IEntityWithAttributeContext
{
	public EntityWithAttributeContext(Guid elementOid, IAttributeContext attributeContext, IAttributeContext attributeTargetContext)
	{
		Oid = elementOid;

		// The Guid is taken as given and is not checked. If either context is null, an
		// ArgumentNullException is thrown.
		ArgumentNullException.ThrowIfNull(attributeContext);
		ArgumentNullException.ThrowIfNull(attributeTargetContext);

		AttributeContext = attributeContext;
		AttributeTargetContext = attributeTargetContext;
	}

	//non-serialized
	[DoNotSerializeToUi]
	public IAttributeContext AttributeContext { get; }

	//non-serialized
	[DoNotSerializeToUi]
	public IAttributeContext AttributeTargetContext { get; }
}
