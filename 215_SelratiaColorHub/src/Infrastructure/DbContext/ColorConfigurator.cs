using Selratia.ColorHub.Domain.ColorAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ColorConfigurator : BaseContextConfiguration<Color>
{
    public ColorConfigurator(EntityTypeBuilder<Color> builder) : base(builder)
    {
    }

    /// <summary>
    /// Maps colors with their preview RGB and spectra as text columns and their coordinates in
    /// their own table; the text columns may be NULL, as the migrations left them.
    /// </summary>
    public override void Configure()
    {
        Builder.HasKey(color => color.Id);

        Builder.Property(x => x.PreviewRgb)
            .HasJsonConversion()
            .IsRequired(false)
            .HasMaxLength(255);

        Builder.Property(x => x.SpectralData)
            .HasJsonConversion()
            .IsRequired(false)
            .HasMaxLength(2000);

        Builder.Property(x => x.InstrumentType)
            .IsRequired(false)
            .HasMaxLength(50);

        Builder.Property(x => x.InstrumentSerialNumber)
            .IsRequired(false)
            .HasMaxLength(50);

        Builder.Property(x => x.Aperture)
            .IsRequired(false)
            .HasMaxLength(50);

        // Rows inserted without a cutoff get M0 from the database default.
        Builder.Property(x => x.Cutoff)
            .HasDefaultValue(Cutoff.M0);

        // Coordinates point back through an optional ColorId; no delete rule is set.
        Builder.HasMany(x => x.Coordinates)
            .WithOne(coordinate => coordinate.Color)
            .HasForeignKey("ColorId")
            .IsRequired(false);
    }
}
