/*
 * Maps the TargetColor entity and its owned data to tables in the "eval" schema. The colour row
 * links to its Job. Its single Measurement lives in a separate table joined by a TargetColorId
 * shadow key. Tolerances, and the limit configurations nested inside each tolerance, are stored as
 * owned collections, each in its own table. Dictionaries and ColorCoordinates lists are stored as
 * JSON text through one shared set of serializer options, while spectra use the converter from
 * SpectrumListConversion.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Infrastructure.DbContext.Converters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selvera.Evaluation.Infrastructure.DbContext.Configurators;

/// <summary>
/// EF Core calls Configure while it builds the model, so these mappings decide the table layout
/// that schema changes are generated from.
/// </summary>
public class TargetColorEntityTypeConfigurator : IEntityTypeConfiguration<TargetColor>
{
    /// <summary>
    /// Every JSON conversion in this class uses these options. Property names are matched
    /// case-sensitively on read, so renaming a serialized member stops stored JSON from mapping
    /// back onto it. Output is unindented, which keeps the text short for length-limited columns
    /// such as Parameters.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNameCaseInsensitive = false,
        WriteIndented = false
    };

    /// <summary>
    /// The JSON readers end with '!', but a column holding the text "null" still deserializes to
    /// null. The Measurement navigation is marked required only after OwnsOne has registered the
    /// owned type, and EntityType is ignored so that it does not become a mapped relationship.
    /// </summary>
    public void Configure(EntityTypeBuilder<TargetColor> builder)
    {
        // Configure the main entity

        builder.ToTable("TargetColors", "eval");
        // Id is the key that both owned tables point back to through their TargetColorId shadow
        // foreign key.
        builder.HasKey(t => t.Id);

        builder.Property(t => t.JobId)
            .IsRequired();

        // TargetColor has no navigation back to Job, so only Job.Targets exposes the relationship.
        // With cascade delete, removing a Job row also deletes its TargetColors rows.
        builder.HasOne<Job>()
            .WithMany(j => j.Targets)
            .HasForeignKey(t => t.JobId)
            .OnDelete(DeleteBehavior.Cascade);

        builder.Property(t => t.CreationDate)
            .IsRequired();

        builder.Property(t => t.ModificationDate)
            .IsRequired();

        // ExternalColorId may be null but, when set, must fit in 255 characters.
        builder.Property(t => t.ExternalColorId)
            .HasMaxLength(255)
            .IsRequired(false);

        builder.Property(t => t.ColorName)
            .HasMaxLength(512)
            .IsRequired();

        builder.Property(t => t.Notes)
            .HasMaxLength(1024)
            .IsRequired(false);

        // Configure dictionary conversion for CustomProperties
        builder.Property(t => t.CustomProperties)
            .HasConversion(
                v => JsonSerializer.Serialize(v, JsonOptions),
                v => JsonSerializer.Deserialize<Dictionary<string, string>>(v, JsonOptions)!)
            .IsRequired(false);

        // Configure Measurement as an owned type
        builder.OwnsOne(t => t.Measurement, measurement =>
        {
            // Configure the owned entity's table name
            measurement.ToTable("TargetMeasurements", "eval");

            // Configure foreign key relationship
            measurement.WithOwner().HasForeignKey("TargetColorId");

            // Configure spectrum conversions
            measurement.Property(m => m.ReflectanceSpectrumOverWhite)
                .HasConversion(SpectrumListConversion.CreateConverter())
                .IsRequired();

            // Unlike the required over-white spectrum, the over-black spectrum may be absent, so
            // measurements taken only over white still save.
            measurement.Property(m => m.ReflectanceSpectrumOverBlack)
                .HasConversion(SpectrumListConversion.CreateConverter())
                .IsRequired(false);

            // Configure string properties with constraints
            measurement.Property(m => m.InstrumentType)
                .HasMaxLength(255)
                .IsRequired(false);

            measurement.Property(m => m.SerialNumber)
                .HasMaxLength(255)
                .IsRequired(false);

            // Configure nullable double properties
            measurement.Property(m => m.Gloss)
                .IsRequired(false);

            measurement.Property(m => m.SurfaceTemperature)
                .IsRequired(false);

            measurement.Property(m => m.AmbientTemperature)
                .IsRequired(false);

            // Configure properties with appropriate constraints
            measurement.Property(m => m.Viewing)
                .HasMaxLength(250)
                .IsRequired(false);

            // The stored device-parameter text must stay within 500 characters, or the database
            // will reject the row.
            measurement.Property(m => m.MeasurementDeviceParams)
                .HasMaxLength(500)
                .IsRequired(false);

            // Configure ColorCoordinatesOverWhite as JSON
            measurement.Property<List<ColorCoordinates>>("ColorCoordinatesOverWhite")
                .HasConversion(
                    v => JsonSerializer.Serialize(v, JsonOptions),
                    v => JsonSerializer.Deserialize<List<ColorCoordinates>>(v, JsonOptions)!)
                .IsRequired();

            // Configure ColorCoordinatesOverBlack as JSON
            measurement.Property<List<ColorCoordinates>>("ColorCoordinatesOverBlack")
                .HasConversion(
                    v => JsonSerializer.Serialize(v, JsonOptions),
                    v => JsonSerializer.Deserialize<List<ColorCoordinates>>(v, JsonOptions)!)
                .IsRequired();
        });

        // Configure navigation property
        builder.Navigation(t => t.Measurement)
            .IsRequired();

        // Configure Tolerances as owned collection
        builder.OwnsMany(t => t.Tolerances, tolerances =>
        {
            // Configure primary key for the owned entity
            tolerances.Property<Guid>("Id").ValueGeneratedOnAdd();
            // The tolerance type itself has no key, so a Guid shadow Id, set when a row is added,
            // lets one target own several tolerance rows. IlluminantObserver is saved as enum text
            // up to 50 characters, so renaming an enum member breaks existing rows.
            tolerances.HasKey("Id");
            
            // Configure the owned entity's table name
            tolerances.ToTable("TargetColorToleranceIlluminantLimits", "eval");

            // Configure foreign key relationship using shadow property
            tolerances.WithOwner().HasForeignKey("TargetColorId");

            // Configure enum property with string conversion
            tolerances.Property(t => t.IlluminantObserver)
                .HasMaxLength(50)
                .HasConversion<string>();

            // Configure LimitConfigurations as nested owned collection
            tolerances.OwnsMany(t => t.LimitConfigurations, limitConfigurations =>
            {
                // Configure primary key for the nested owned entity
                limitConfigurations.Property<Guid>("Id").ValueGeneratedOnAdd();
                // The nested configurations get their own shadow Guid key. With no WithOwner call,
                // the link to the parent tolerance row uses EF Core's conventional shadow foreign
                // key. The Parameters JSON must fit within MaxParametersLength.
                limitConfigurations.HasKey("Id");
                
                // Configure the nested owned entity's table name
                limitConfigurations.ToTable("TargetColorToleranceIlluminantLimitConfigurations", "eval");

                // Configure Parameters dictionary as JSON
                limitConfigurations.Property(lc => lc.Parameters)
                    .HasMaxLength(ToleranceIlluminantLimitConfiguration.MaxParametersLength)
                    .HasConversion(
                        v => JsonSerializer.Serialize(v, JsonOptions),
                        v => JsonSerializer.Deserialize<Dictionary<string, double>>(v, JsonOptions)!);
            });
        });

        // Ignore bi-directional navigation
        builder.Ignore(t => t.EntityType);
    }
}
