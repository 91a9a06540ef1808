/*
 * Bundles a sequence of entities with attribute contexts and one or more target attribute
 * contexts. Both are stored as given and exposed read-only.
 */
using Selratia.Domain.Attributes;
using Selratia.Framework.Architecture;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class MeasurementsTargetTuple
{
	/// <summary>
	/// The single-target form wraps the one context in a new list and passes it to the list
	/// constructor. The null check there therefore covers the list, not the wrapped context.
	/// </summary>
	public MeasurementsTargetTuple(IEnumerable<IEntityWithAttributeContext> entitiesWithAttributeContexts, AttributeContext targetAttributeContext) :
		this(entitiesWithAttributeContexts, new List<AttributeContext> { targetAttributeContext })

	{
	}

	public MeasurementsTargetTuple(IEnumerable<IEntityWithAttributeContext> entitiesWithAttributeContexts, IList<AttributeContext> targetAttributeContexts)
	{
		// The sequence is stored without being enumerated, so any deferred query runs only when a
		// reader enumerates EntitiesWithAttributeContexts.
		Check.ArgumentNullCheck(entitiesWithAttributeContexts, nameof(entitiesWithAttributeContexts), ".ctor");
		Check.ArgumentNullCheck(targetAttributeContexts, nameof(targetAttributeContexts), ".ctor");

		EntitiesWithAttributeContexts = entitiesWithAttributeContexts;
		TargetAttributeContexts = targetAttributeContexts;
	}

	public IEnumerable<IEntityWithAttributeContext> EntitiesWithAttributeContexts { get; }
	public IList<AttributeContext> TargetAttributeContexts { get; }
}
