/*
 * Maps the PatchesChart entity to the PatchesChart table in a caller-chosen schema, with Oid as
 * the primary key. Name and OriginName get their length limits before their column names are set.
 * Both calls on the same property add to one configuration, so each of these properties keeps its
 * 2000 limit and its column name. Three members, among them the Illuminant object, are excluded;
 * only its string form is stored.
 */
using System;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using ef = System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class PatchesChartMap : ef.EntityTypeConfiguration<PatchesChart>
    {
        public PatchesChartMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Name).HasMaxLength(2000);
            // The 2000-character limit becomes the column size when EF creates the schema.
            Property(t => t.OriginName).HasMaxLength(2000);

            // Table & Column Mappings
            ToTable("PatchesChart", dbSchema);

            Property<Guid>(t => t.Oid).HasColumnName("Oid");
            Property<Guid>(t => t.ColorQualityId).HasColumnName("ColorQualityId");
            Property<Guid>(t => t.QcMeasurements_Oid).HasColumnName("QcMeasurements_Oid");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.OriginName).HasColumnName("OriginName");
            Property<Guid>(t => t.OriginPatchesChartOid).HasColumnName("OriginPatchesChartOid");
            Property<Guid>(t => t.FolderOid).HasColumnName("FolderOid");
            Property(t => t.ColorPreview).HasColumnName("ColorPreview");
            Property(t => t.Passed).HasColumnName("Passed");
            Property(t => t.State).HasColumnName("State");
            Property(t => t.IlluminantStr).HasColumnName("IlluminantStr");
            Property(t => t.Dimensions).HasColumnName("Dimensions");
            // Property and column names differ here: NumberOfRows is stored in the RowSize column,
            // so SQL written directly against the table must use RowSize.
            Property(t => t.NumberOfRows).HasColumnName("RowSize");
            Property(t => t.PatchWidth).HasColumnName("PatchWidth");
            Property(t => t.PatchHeight).HasColumnName("PatchHeight");
            Property(t => t.PatchGapX).HasColumnName("PatchGapX");
            Property(t => t.PatchGapY).HasColumnName("PatchGapY");
            Property(t => t.Index).HasColumnName("Index");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            // SelratiaUser is likewise stored under a different name, the ColibriUser column,
            // which is the user column name the other maps in this folder use.
            Property(t => t.SelratiaUser).HasColumnName("ColibriUser");
            Property(t => t.TimeStamp).HasColumnName("TimeStamp");

            // Ignore objects that are not persistent
            Ignore(t => t.Observer);
            // Only IlluminantStr above is persisted, so EF does not restore the Illuminant value
            // or the Observer when a chart is loaded.
            Ignore(t => t.Illuminant);
            Ignore(t => t.AttributeContext);
        }
    }
}
