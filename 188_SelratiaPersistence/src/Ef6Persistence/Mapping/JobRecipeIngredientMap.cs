/*
 * Configures how Entity Framework 6 stores JobRecipeIngredient in the JobRecipeIngredient table of
 * the given schema, keyed by Oid, with columns named after their properties and ordered 0 to 23.
 * Each ingredient belongs to exactly one JobMeasurementRecipe through the required
 * JobMeasurementRecipeOid foreign key, which matches the Ingredients collection configured in
 * JobMeasurementRecipeMap. Change-tracking properties are excluded from the model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping;

/// <summary>
/// Mapping for the <see cref="JobRecipeIngredient"/> aggregate/entity.
/// </summary>
[SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Private class")]
public class JobRecipeIngredientMap : EntityTypeConfiguration<JobRecipeIngredient>
{
    public JobRecipeIngredientMap(String dbSchema)
    {
        ToTable("JobRecipeIngredient", dbSchema);

        HasKey(jri => jri.Oid);

        Property(jri => jri.Oid).HasColumnName("Oid").HasColumnOrder(0);
        // Because the relationship to the recipe is required, this column cannot be null, so an
        // ingredient cannot be saved without its parent recipe.
        Property(jri => jri.JobMeasurementRecipeOid).HasColumnName("JobMeasurementRecipeOid").HasColumnOrder(1);
        Property(jri => jri.IngredientOid).HasColumnName("IngredientOid").HasColumnOrder(2);
        // Length limits are set per string column: IngredientName and ColorIndex allow 255,
        // ProductCode allows 500, and ColorPreview, LotNo and Comment allow 100.
        Property(jri => jri.IngredientName).HasColumnName("IngredientName").HasMaxLength(255).HasColumnOrder(3);
        Property(jri => jri.ColorPreview).HasColumnName("ColorPreview").HasMaxLength(100).HasColumnOrder(4);
        Property(jri => jri.ColorIndex).HasColumnName("ColorIndex").HasMaxLength(255).HasColumnOrder(5);
        // Explicit type arguments pin Property to its value-type overload, while the calls without
        // them leave the overload to inference from the property's type.
        Property<IngredientType>(jri => jri.IngredientType).HasColumnName("IngredientType").HasColumnOrder(6);
        Property<ColorGroup>(jri => jri.IngredientColorGroup).HasColumnName("IngredientColorGroup").HasColumnOrder(7);
        Property<Int32>(jri => jri.Sequence).HasColumnName("Sequence").HasColumnOrder(8);
        Property<EXPERTSYSTEM_RATING>(jri => jri.ExpertRating).HasColumnName("ExpertRating").HasColumnOrder(9);
        Property<Double>(jri => jri.IngredientBindConc).HasColumnName("IngredientBindConc").HasColumnOrder(10);
        Property<Double>(jri => jri.IngredientConc).HasColumnName("IngredientConc").HasColumnOrder(11);
        Property<Double>(jri => jri.IngredientDensity).HasColumnName("IngredientDensity").HasColumnOrder(12);
        Property<Double>(jri => jri.Viscosity).HasColumnName("Viscosity").HasColumnOrder(13);
        Property<VISCOSITY_UNIT>(jri => jri.ViscosityUnit).HasColumnName("ViscosityUnit").HasColumnOrder(14);
        Property<Double>(jri => jri.SolvConc).HasColumnName("SolvConc").HasColumnOrder(15);
        Property<Double>(jri => jri.InkConc).HasColumnName("InkConc").HasColumnOrder(16);
        Property<Double>(jri => jri.InkPasteConc).HasColumnName("InkPasteConc").HasColumnOrder(17);
        Property<Boolean>(jri => jri.IsFixed).HasColumnName("IsFixed").HasColumnOrder(18);
        Property(jri => jri.IngredientPrice).HasColumnName("IngredientPrice").HasColumnOrder(19);
        Property(jri => jri.ProductCode).HasColumnName("ProductCode").HasMaxLength(500).HasColumnOrder(20);
        Property(jri => jri.LotNo).HasColumnName("LotNo").HasMaxLength(100).HasColumnOrder(21);
        Property(jri => jri.Comment).HasColumnName("Comment").HasMaxLength(100).HasColumnOrder(22);
        // This is the last mapped column. Any public property added to the entity later gets a
        // column by convention, with no set position, unless it is configured here or ignored.
        Property<Double>(jri => jri.GravimetricContent).HasColumnName("GravimetricContent").HasColumnOrder(23);

        // Relationship to aggregate
        HasRequired(jri => jri.JobMeasurementRecipe).WithMany(jmr => jmr.Ingredients).HasForeignKey(jri => jri.JobMeasurementRecipeOid);

        // Ignore transient, non-persisted properties
        Ignore(jri => jri.TrackingState);
        // TrackingState and ModifiedProperties hold in-memory change-tracking data and are never
        // written to or read from the table.
        Ignore(jri => jri.ModifiedProperties);
    }
}
