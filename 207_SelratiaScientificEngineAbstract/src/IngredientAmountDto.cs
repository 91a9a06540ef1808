/*
 * Pairs an ingredient identifier with a numeric amount in an immutable record.
 */
using System;

namespace Selratia.ScientificEngine.Abstractions
{
	public record IngredientAmountDto( Guid ingredient_id, double amount ) ;
}
