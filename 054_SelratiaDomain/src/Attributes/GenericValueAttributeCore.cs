/*
 * Marks a value attribute as generic, so CollectionAttributeContext registers it by name only.
 */
namespace Selratia.Domain.Attributes
{
	public abstract class GenericValueAttributeCore<T> : ValueAttributeCore<T>, IGenericAttribute
	{
	}
}
