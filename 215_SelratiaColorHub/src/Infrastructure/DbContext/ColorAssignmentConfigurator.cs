/*
 * Keys color assignments on product id plus target color id, so a product holds one assignment per
 * target color, and a second insert of the same pair breaks the key.
 */
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ColorAssignmentConfigurator : BaseContextConfiguration<ColorAssignment>
{
    public ColorAssignmentConfigurator(EntityTypeBuilder<ColorAssignment> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder.HasKey(assignment => new
        {
            assignment.ProductId,
            assignment.TargetColorId,
        });
    }
}
