using Selratia.ColorHub.Domain.RecipeAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// Uses only the shared base configuration for recipes.
/// </summary>
public class RecipeContextConfigurator(EntityTypeBuilder<PoolRecipe> builder)
  : BaseContextConfiguration<PoolRecipe>(builder)
{
}
