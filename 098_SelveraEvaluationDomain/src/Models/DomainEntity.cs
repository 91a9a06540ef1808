namespace Selvera.Evaluation.Domain.Models;

/// <summary>
/// Base for entities keyed by a value-type id, carrying creation and modification timestamps.
/// </summary>
public abstract class DomainEntity<TKey>(TKey id, DateTime creationDate, DateTime modificationDate) where TKey : struct
{
	protected DomainEntity(TKey id) : this(id, DateTime.UtcNow, DateTime.UtcNow)
	{
	}
	public TKey Id { get; private set; } = id;
	public DateTime CreationDate { get; private set; } = creationDate;
	public DateTime ModificationDate { get; set; } = modificationDate;

	/// <summary>
	/// Resets identity, creation and modification dates. Used when an aggregate root is used as a template to create another instance.
	/// </summary>
	public virtual void ResetIdentity(DateTime date)
	{
		// The id returns to default, e.g. Guid.Empty, so the copy no longer carries the template's
		// identity.
		Id = default;
		CreationDate = date;
		ModificationDate = date;
	}
}
