/*
 * Keeps settings as uniquely named entries, with names up to 255 characters and values up to 2000,
 * so saving a second setting with an existing name fails.
 */
using Selratia.ColorHub.Domain.Settings;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class SettingsConfigurator : BaseContextConfiguration<Setting>
{
    public SettingsConfigurator(EntityTypeBuilder<Setting> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder
            .HasIndex(setting => new
            {
                setting.Name,
            })
            .IsUnique();
        
        Builder.Property(x => x.Name)
            .HasMaxLength(255);
        
        Builder.Property(x => x.Value)
            .HasMaxLength(2000);
    }
}
