/*
 * Maps the ImportedColor aggregate onto relational tables for Entity Framework Core, which calls
 * Configure while building its model. Scalar columns get length limits and required flags. Several
 * enum and list properties are turned into strings by the project's converter classes. The
 * ColorCoordinates collection is stored as owned rows in a separate table that points back to its
 * parent color.
 */
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Infrastructure.DbContext.Converters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selvera.Evaluation.Infrastructure.DbContext.Configurators;

public class ImportedColorEntityTypeConfigurator : IEntityTypeConfiguration<ImportedColor>
{
    public void Configure(EntityTypeBuilder<ImportedColor> builder)
    {
        builder.ToTable("ImportedColors");

        builder.HasKey(c => c.Id);

        // ExternalColorId must always be present, while StandardId below is explicitly allowed to
        // be null.
        builder.Property(c => c.ExternalColorId)
            .HasMaxLength(255)
            .IsRequired();

        builder.Property(c => c.StandardId)
            .HasMaxLength(255)
            .IsRequired(false);

        builder.Property(c => c.Name)
            .HasMaxLength(512)
            .IsRequired();

        builder.Property(c => c.Comment)
            .HasMaxLength(2000);

        builder.Property(c => c.SourceFormat)
            .HasConversion<string>(new GenericJsonValueConverter<SourceFormatEnum>())
            .HasMaxLength(10);

        // The whole list of spectral readings goes into a single string column of at most 2000
        // characters instead of a child table.
        builder.Property(c => c.Spectra)
            .HasConversion<string>(new GenericJsonValueConverter<List<ImportedSpectralReading>>())
            .HasMaxLength(2000)
            .IsRequired();

        builder.OwnsMany(c => c.ColorCoordinates, ownedBuilder =>
        {
            ownedBuilder.ToTable("ImportedColorCoordinates");
            // ImportedColorId is a shadow foreign key linking each coordinate row to its color,
            // and the shadow Guid Id generated on insert gives every row its own key, so one color
            // can own many rows.
            ownedBuilder.WithOwner().HasForeignKey("ImportedColorId");

            ownedBuilder.Property<Guid>("Id")
                .ValueGeneratedOnAdd();
            ownedBuilder.HasKey("Id");

            // With no converter argument, EF's built-in conversion to a string store type is used.
            ownedBuilder.Property(c => c.IlluminantObserver)
                .HasConversion<string>()
                .HasMaxLength(20)
                .IsRequired();
        });

        // The optional enum properties from here on use the null-handling converter, each capped
        // at 50 characters.
        builder.Property(c => c.Specular)
            .HasConversion(new GenericJsonNullValueConverter<QtxSpecularTypeEnum>())
            .HasMaxLength(50);

        builder.Property(c => c.UVContent)
            .HasConversion(new GenericJsonNullValueConverter<QtxUVContentEnum>())
            .HasMaxLength(50);

        builder.Property(c => c.UVCutoff)
            .HasConversion(new GenericJsonNullValueConverter<QtxUVCutoffEnum>())
            .HasMaxLength(50);

        builder.Property(c => c.GeometryType)
            .HasConversion(new GenericJsonNullValueConverter<CxfGeometryTypeEnum>())
            .HasMaxLength(50);

        builder.Property(c => c.FilterType)
            .HasConversion(new GenericJsonNullValueConverter<CxfFilterTypeEnum>())
            .HasMaxLength(50);

        // The remaining text properties need no conversion, and with no IsRequired call their
        // nullability follows the property type.
        builder.Property(c => c.InstrumentType)
            .HasMaxLength(250);

        builder.Property(c => c.InstrumentSerialNumber)
            .HasMaxLength(250);

        builder.Property(c => c.MeasurementDeviceParams)
            .HasMaxLength(500);

        builder.Property(c => c.Aperture)
            .HasMaxLength(250);

        builder.Property(c => c.Viewing)
            .HasMaxLength(250);

        builder.Property(c => c.Geometry)
            .HasMaxLength(50);

        builder.Property(c => c.UvFilter)
            .HasMaxLength(50);
    }
}
