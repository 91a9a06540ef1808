/*
 * Configures how Entity Framework 6 stores JobMeasurementRecipe: the table lives in the schema
 * passed to the constructor, Oid is the key, and each scalar property gets a fixed column name and
 * position. The recipe owns a one-to-many set of ingredients. It is also the dependent end of a
 * required one-to-one with JobMeasurement, so in EF6 its Oid doubles as the foreign key to that
 * measurement.
 */
using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping;

/// <summary>
/// Mapping for the <see cref="JobMeasurementRecipe"/> aggregate/entity.
/// </summary>
[SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Private class")]
public class JobMeasurementRecipeMap : EntityTypeConfiguration<JobMeasurementRecipe>
{
    public JobMeasurementRecipeMap(string dbSchema)
    {
        ToTable("JobMeasurementRecipe", dbSchema);

        HasKey(jmr => jmr.Oid);

        Property(jmr => jmr.Oid).HasColumnName("Oid").HasColumnOrder(0);
        Property(jmr => jmr.ColorantSetOid).HasColumnName("ColorantSetOid").HasColumnOrder(2);
        Property(jmr => jmr.ColormatchTemplateOid).HasColumnName("ColormatchTemplateOid").HasColumnOrder(3);
        Property(jmr => jmr.IndustryGuid).HasColumnName("IndustryGuid").HasColumnOrder(4);
        Property(jmr => jmr.SubIndustryGuid).HasColumnName("SubIndustryGuid").HasColumnOrder(5);
        Property(jmr => jmr.CalculationParametersBlob).HasColumnName("CalculationParametersBlob").HasColumnOrder(6);
        Property(jmr => jmr.FormulationParametersBlob).HasColumnName("FormulationParametersBlob").HasColumnOrder(7);
        Property(jmr => jmr.CombinatoricsParametersBlob).HasColumnName("CombinatoricsParametersBlob").HasColumnOrder(8);
        Property(jmr => jmr.ExpertSystemParametersBlob).HasColumnName("ExpertSystemParametersBlob").HasColumnOrder(9);

        // This is the same association that JobRecipeIngredientMap configures from the ingredient
        // side, so both must name JobMeasurementRecipeOid as the foreign key to describe one
        // relationship.
        HasMany(jmr => jmr.Ingredients).WithRequired(jri => jri.JobMeasurementRecipe).HasForeignKey(jri => jri.JobMeasurementRecipeOid);

        // 1:1 relationship with JobMeasurement
        HasRequired(jmr => jmr.JobMeasurement).WithOptional(jm => jm.MeasurementRecipe);

        // Ignore transient, non-persisted properties
        Ignore(jmr => jmr.TrackingState);
        // Tracking and transient values stay in memory only; without these Ignore calls EF6 would
        // try to map them as columns by convention.
        Ignore(jmr => jmr.ModifiedProperties);
        Ignore(jmr => jmr.SeWarning);
        Ignore(jmr => jmr.RecipeInfo);
        Ignore(jmr => jmr.TransientInkFilmThickness);
        Ignore(jmr => jmr.TransientInkFilmThicknessMinimum);
        Ignore(jmr => jmr.TransientWarnings);
    }
}
