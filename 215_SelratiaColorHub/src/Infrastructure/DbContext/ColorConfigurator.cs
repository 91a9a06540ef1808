using Selratia.ColorHub.Domain.ColorAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// Relies on default conventions; no extra rules.
/// </summary>
public class ColorConfigurator : BaseContextConfiguration<Color>
{
    public ColorConfigurator(EntityTypeBuilder<Color> builder) : base(builder)
    {
    }
}
