/*
 * Maps the JobHistory snapshot entity onto relational tables for Entity Framework Core. EF Core
 * calls Configure while building the model. It places scalar fields in the JobsHistory table,
 * stores enums by name, and turns dictionaries and lists into JSON text columns. Owned value
 * objects and collections go into separate history tables that point back to their parent through
 * a JobHistoryId column that exists only in the model, not on the classes. Every JsonSerializer
 * call here shares the static JsonOptions, so values are written and read back with the same
 * settings.
 */
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Infrastructure.DbContext.Converters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Collections.Generic;
using System.Text.Json;

namespace Selvera.Evaluation.Infrastructure.DbContext.Configurators;

public class JobHistoryEntityTypeConfigurator : IEntityTypeConfiguration<JobHistory>
{
    /// <summary>
    /// Property names stay case-sensitive and output is compact; because every JSON column here is
    /// both written and parsed with this one instance, a change to it also changes how rows already
    /// stored are read.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNameCaseInsensitive = false,
        WriteIndented = false
    };
    
    public void Configure(EntityTypeBuilder<JobHistory> builder)
    {
        builder.ToTable("JobsHistory");

        builder.HasKey(h => h.Id);

        // Allows at most one history row per JobId and Version pair; saving a second snapshot with
        // the same pair is rejected by the database.
        builder.HasIndex(h => new { h.JobId, h.Version })
               .IsUnique();

        builder.Property(h => h.ArchivedBy).HasMaxLength(255);
        builder.Property(h => h.ChangeType).HasMaxLength(50);
        builder.Property(h => h.JobName).HasMaxLength(255);
        builder.Property(h => h.CreatedBy).HasMaxLength(255);
        builder.Property(h => h.LastModifiedBy).HasMaxLength(255);

        // HasConversion<string> stores the enum member name rather than its number, so renaming a
        // member leaves existing rows holding a name that no longer matches; the 50-character
        // limit bounds those names.
        builder.Property(h => h.JobType)
               .HasMaxLength(50)
               .HasConversion<string>()
               .IsRequired();

        builder.Property(h => h.JobStatus)
               .HasMaxLength(50)
               .HasConversion<string>()
               .IsRequired();

        builder.Property(h => h.PassFailStrategy)
               .HasMaxLength(50)
               .HasConversion<string>()
               .IsRequired();

        // Stored as JSON object text such as {"k":"v"}; the column may be null, and the
        // null-forgiving operator only silences the compiler, because stored text "null" still
        // deserializes to null.
        builder.Property(h => h.CustomProperties)
               .HasConversion(
                   v => JsonSerializer.Serialize(v, JsonOptions),
                   v => JsonSerializer.Deserialize<Dictionary<string, string>>(v, JsonOptions)!
               )
               .IsRequired(false);

        builder.OwnsOne(h => h.MeasurementControl, mc =>
        {
            mc.ToTable("JobMeasurementControlsHistory");
            // JobHistoryId is a shadow foreign key that EF Core creates and fills from the owning
            // history row.
            mc.WithOwner().HasForeignKey("JobHistoryId");
            mc.HasKey(x => x.Id);
            mc.Property(x => x.GeometryType)
              .HasMaxLength(50)
              .HasConversion<string>();
            mc.Property(x => x.MeasuringMode)
              .HasMaxLength(50)
              .HasConversion<string>();
            mc.Property(x => x.Aperture)
              .HasMaxLength(JobMeasurementControl.MaxApertureLength);
        });
        
        // Lets a history row exist without a matching measurement control row; the same applies to
        // the two settings navigations below.
        builder.Navigation(h => h.MeasurementControl).IsRequired(false);

        builder.OwnsOne(h => h.MeasurementSettings, ms =>
        {
            ms.ToTable("JobMeasurementSettingsHistory");
            ms.WithOwner().HasForeignKey("JobHistoryId");
            ms.HasKey(x => x.Id);
        });
        
        builder.Navigation(h => h.MeasurementSettings).IsRequired(false);

        builder.OwnsOne(h => h.SavingSettings, ss =>
        {
            ss.ToTable("JobSavingSettingsHistory");
            ss.WithOwner().HasForeignKey("JobHistoryId");
            ss.HasKey(x => x.Id);

            ss.Property(x => x.JobPath)
              .HasMaxLength(JobSavingSettings.MaxPathLength);
            ss.Property(x => x.SubPathSchema)
              .HasMaxLength(JobSavingSettings.MaxPathLength);
            ss.Property(x => x.JobNameSchema)
              .HasMaxLength(JobSavingSettings.MaxNameLength);
            ss.Property(x => x.MeasurementNameSchema)
              .HasMaxLength(JobSavingSettings.MaxNameLength);
        });
        
        builder.Navigation(h => h.SavingSettings).IsRequired(false);

        // Job-level tolerances get their own table, with their limit configurations nested in a
        // further table one level down.
        builder.OwnsMany(h => h.Tolerances, t =>
        {
            t.HasKey(x => x.Id);

            t.ToTable("JobToleranceIlluminantLimitsHistory");
            t.WithOwner().HasForeignKey("JobHistoryId");

            t.Property(x => x.IlluminantObserver)
             .HasMaxLength(50)
             .HasConversion<string>();

            // No WithOwner call here, so the name of the key column pointing back to the tolerance
            // row is chosen by EF Core conventions.
            t.OwnsMany(x => x.LimitConfigurations, lc =>
            {
                lc.HasKey(x => x.Id);

                lc.ToTable("JobToleranceIlluminantLimitConfigurationsHistory");

                // The limit applies to the whole JSON text, not to the number of entries; for
                // example {"a":1.5,"b":2} counts as 15 characters.
                lc.Property(x => x.Parameters)
                  .HasMaxLength(ToleranceIlluminantLimitConfiguration.MaxParametersLength)
                  .HasConversion(
                      p => JsonSerializer.Serialize(p, JsonOptions),
                      p => JsonSerializer.Deserialize<Dictionary<string, double>>(p, JsonOptions)!
                  );
            });
        });

        builder.OwnsMany(h => h.PreviewWidgetDefinitions, w =>
        {
            w.ToTable("JobPreviewWidgetDefinitionsHistory");
            w.WithOwner().HasForeignKey("JobHistoryId");
            w.HasKey(x => x.Id);
            w.Property(x => x.WidgetType)
              .HasMaxLength(50)
              .HasConversion<string>();
        });

        // Each snapshot target becomes a row in JobTargetsHistory, while its measured lists and
        // tolerances are stored as text columns on that row.
        builder.OwnsMany(h => h.Targets, t =>
        {
            t.ToTable("JobTargetsHistory");
            t.WithOwner().HasForeignKey("JobHistoryId");

            t.HasKey(x => x.Id);

            t.Property(x => x.ExternalColorId)
                .HasMaxLength(255)
                .IsRequired(false);
            t.Property(x => x.ColorName).HasMaxLength(512);
            t.Property(x => x.Notes).HasMaxLength(1024);

            t.Property(x => x.CustomProperties)
              .HasConversion(
                  v => JsonSerializer.Serialize(v, JsonOptions),
                  v => JsonSerializer.Deserialize<Dictionary<string, string>>(v, JsonOptions)!
              )
              .IsRequired(false);

            // The spectrum over white is mandatory, while the spectrum over black may be absent;
            // both use the shared converter from SpectrumListConversion.
            t.Property(x => x.ReflectanceSpectrumOverWhite)
             .HasConversion(SpectrumListConversion.CreateConverter())
             .IsRequired(true);
            t.Property(x => x.ReflectanceSpectrumOverBlack)
             .HasConversion(SpectrumListConversion.CreateConverter())
             .IsRequired(false);

            t.Property(x => x.InstrumentType)
              .HasMaxLength(255)
              .IsRequired(false);

            t.Property(x => x.SerialNumber)
              .HasMaxLength(255)
              .IsRequired(false);
            
            t.Property(x => x.Gloss)
              .IsRequired(false);

            t.Property(x => x.SurfaceTemperature)
              .IsRequired(false);

            t.Property(x => x.AmbientTemperature)
              .IsRequired(false);

            t.Property(x => x.Viewing)
              .HasMaxLength(250)
              .IsRequired(false);
            
            t.Property(x => x.MeasurementDeviceParams)
              .HasMaxLength(500)
              .IsRequired(false);

            // Stored as JSON array text; because the column is required, a target with no
            // coordinates should hold an empty list, which is written as "[]".
            t.Property(x => x.ColorCoordinatesOverWhite)
             .HasConversion(v => JsonSerializer.Serialize(v, JsonOptions),
                            v => JsonSerializer.Deserialize<List<ColorCoordinates>>(v, JsonOptions)!)
             .IsRequired(true);

            t.Property(x => x.ColorCoordinatesOverBlack)
             .HasConversion(v => JsonSerializer.Serialize(v, JsonOptions),
                            v => JsonSerializer.Deserialize<List<ColorCoordinates>>(v, JsonOptions)!)
             .IsRequired(true);

            // Unlike the job-level Tolerances above, a target's tolerances are not given their own
            // table; the whole list is written as one JSON array column.
            t.Property(x => x.Tolerances)
             .HasConversion(v => JsonSerializer.Serialize(v, JsonOptions),
                            v => JsonSerializer.Deserialize<List<ToleranceIlluminantLimit>>(v, JsonOptions)!)
             .IsRequired(true);
        });
    }
}
