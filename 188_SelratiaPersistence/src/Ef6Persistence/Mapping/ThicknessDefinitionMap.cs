/*
 * Lays out the ThicknessDefinition table in the given schema, with each stored member in its own
 * column in a fixed order. Every definition must reference a colorant set, and that set's
 * ThicknessDefinitions collection contains it. The members without the Enum suffix, the display
 * string and the tracking members are excluded, so only the Enum-suffixed variants are stored.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.SpeedUnit;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ThicknessDefinitionMap: EntityTypeConfiguration<ThicknessDefinition>
    {
        public ThicknessDefinitionMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            // The numbers 0 to 21 set the column sequence used when the table is created from this
            // model. A newly mapped property should take the next free number, 22.
            this.Property(t => t.Oid).HasColumnName("Oid").HasColumnOrder(0);
            this.Property(t => t.Id).HasColumnName("Id").HasMaxLength(250).HasColumnOrder(1);
            this.Property(t => t.Name).HasColumnName("Name").HasMaxLength(500).HasColumnOrder(2);
            this.Property(t => t.Info).HasColumnName("Info").HasColumnOrder(3);
            this.Property(t => t.AbsoluteThickness).HasColumnName("AbsoluteThickness").HasColumnOrder(4);
            this.Property(t => t.UnitEnum).HasColumnName("UnitEnum").HasColumnOrder(5);
            this.Property(t => t.PrintProcessEnum).HasColumnName("PrintProcessEnum").HasColumnOrder(6);
            this.Property(t => t.ModeEnum).HasColumnName("ModeEnum").HasColumnOrder(7);
            this.Property(t => t.ColorantSetOid).HasColumnName("ColorantSetOid").HasColumnOrder(8);
            // AniloxRollerOid is only a plain column here. No relationship or foreign key is
            // configured for it.
            this.Property(t => t.AniloxRollerOid).HasColumnName("AniloxRollerOid").HasColumnOrder(9);
            this.Property(t => t.Speed).HasColumnName("Speed").HasColumnOrder(10);
            this.Property(t => t.SpeedUnitEnum).HasColumnName("SpeedUnitEnum").HasColumnOrder(11);
            this.Property(t => t.PlateThickness).HasColumnName("PlateThickness").HasColumnOrder(12);
            this.Property(t => t.PlateThicknessUnitEnum).HasColumnName("PlateThicknessUnitEnum").HasColumnOrder(13);
            this.Property(t => t.PlateInfo).HasColumnName("PlateInfo").HasMaxLength(500).HasColumnOrder(14);
            this.Property(t => t.TapeInfo).HasColumnName("TapeInfo").HasMaxLength(500).HasColumnOrder(15);
            this.Property(t => t.CreationDate).HasColumnName("CreationDate").HasColumnOrder(16);
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate").HasColumnOrder(17);
            // The ColibriUser property is stored in a column named SelratiaUser, so the property
            // name and the column name differ.
            this.Property(t => t.ColibriUser).HasColumnName("SelratiaUser").HasMaxLength(2000).HasColumnOrder(18);
            this.Property(t => t.RelativeThickness).HasColumnName("RelativeThickness").HasColumnOrder(19);
            this.Property(t => t.LastAutomaticCalibrationDate).HasColumnName("LastAutomaticCalibrationDate").HasColumnOrder(20);
            this.Property(t => t.StateEnum).HasColumnName("StateEnum").HasColumnOrder(21);
            // ToTable returns this same configuration, so the chained HasRequired still applies to
            // ThicknessDefinition. Because the link is required, ColorantSetOid is a non-nullable
            // foreign key, and a definition cannot be saved without a colorant set.
            this.ToTable("ThicknessDefinition", dbSchema)
                .HasRequired(t => t.ColorantSet).WithMany(cs => cs.ThicknessDefinitions).HasForeignKey(td => td.ColorantSetOid);

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);
            // These members have no columns, so loading fills only the Enum-suffixed properties
            // mapped above.
            this.Ignore(t => t.Unit);
            this.Ignore(t => t.PrintProcess);
            this.Ignore(t => t.Mode);
            this.Ignore(t => t.PlateThicknessUnit);
            this.Ignore(t => t.SpeedUnit);
            this.Ignore(t => t.SpeedDisplayString);
        }
    }
}
