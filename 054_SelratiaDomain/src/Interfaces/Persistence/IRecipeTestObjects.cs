/*
 * Supplies an ink Recipe asynchronously; the token defaults, so callers may omit it.
 */
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IRecipeTestObjects
{
   Task<Recipe> CreateInkRecipeAsync( CancellationToken ct = default );
}
