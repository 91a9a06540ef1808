/*
 * Base class for aggregate roots; the id-only constructor stamps both dates with the current UTC
 * time.
 */
namespace Selvera.Evaluation.Domain.Models;

public abstract class AggregateRoot<TKey>(TKey id, DateTime creationDate, DateTime modificationDate) : DomainEntity<TKey>(id, creationDate, modificationDate) where TKey : struct
{
	protected AggregateRoot(TKey id) : this(id, DateTime.UtcNow, DateTime.UtcNow)
	{
	}
}
