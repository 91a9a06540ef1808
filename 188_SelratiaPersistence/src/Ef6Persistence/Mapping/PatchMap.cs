/*
 * Configures how Entity Framework 6 stores a Patch entity. Rows go to the Patch table in the
 * schema passed to the constructor and are keyed by Oid. Each listed property is written to a
 * column of the same name. Four members are left out of the model, so no column is expected or
 * written for them.
 */
using System;
using ef = System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.PatchesChartAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PatchMap : ef.EntityTypeConfiguration<Patch>
    {
        public PatchMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Patch", dbSchema);

            // Column names are given as explicit strings rather than left to EF conventions, so
            // renaming a property updates the lambda while the column name stays fixed.
            Property<Guid>(t => t.Oid).HasColumnName("Oid");
            Property(t => t.Name).HasColumnName("Name");
            Property<Guid>(t => t.PatchesChartOid).HasColumnName("PatchesChartOid");
            Property<Guid>(t => t.ColorQualityId).HasColumnName("ColorQualityId");
            Property<System.Int32>(t => t.Index).HasColumnName("Index");
            Property<Guid>(t => t.SampleOid).HasColumnName("SampleOid");
            Property<System.Int32>(t => t.XCoord).HasColumnName("XCoord");
            Property<System.Int32>(t => t.YCoord).HasColumnName("YCoord");
            Property<double>(t => t.CieL).HasColumnName("CieL");
            Property<double>(t => t.CieA).HasColumnName("CieA");
            Property<double>(t => t.CieB).HasColumnName("CieB");
            Property(t => t.RecipeString).HasColumnName("RecipeString");
            Property<int>(t => t.PatchCharacterization).HasColumnName("PatchCharacterization");
            Property<bool>(t => t.IsMeasuredPatch).HasColumnName("IsMeasuredPatch");
            Property<Int32>(t => t.IntColor).HasColumnName("IntColor");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            Property(t => t.ColibriUser).HasColumnName("ColibriUser");
            Property(t => t.TimeStamp).HasColumnName("TimeStamp");

            // Ignored members are neither saved nor filled from the database when a Patch is
            // loaded.
            Ignore(t => t.ColorPreview);
            Ignore(t => t.MaxRecipeComponentAmount);
            Ignore(t => t.PatchCharacterizationString);
            Ignore(t => t.AttributeContext);
        }
    }
}
