using Selratia.ColorHub.Domain.IngredientAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// Uses conventions only.
/// </summary>
public class IngredientConfigurator : BaseContextConfiguration<Ingredient>
{
    public IngredientConfigurator(EntityTypeBuilder<Ingredient> builder) : base(builder)
    {
    }
}
