namespace Selratia.Domain.Abstractions;

/// <summary>
/// Names, in a <see cref="MigrationAttribute.DefaultValueFactory"/>, that a factor property added to
/// <typeparamref name="TEntity"/> takes its value for older rows from the entity's own data.
/// </summary>
public class DefaultFactorGetter<TEntity>
{
}
