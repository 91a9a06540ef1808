namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

/// <summary>
/// Database error numbers caught on insert and update.
/// </summary>
public enum SqlExceptions
{
	DuplicatedKeyError      = 2601, // duplicate index key => wrong indices or inserting entities without generating a new key
	/// <summary>
	/// Raised by unique constraints, distinct from a duplicated index key.
	/// </summary>
	UniqueConstraintError   = 2627,
}
