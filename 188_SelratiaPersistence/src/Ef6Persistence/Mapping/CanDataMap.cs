/*
 * Maps CanData to the CanData table in the given schema for Entity Framework 6. Apart from the
 * key, the length limit on Name and the required, length-limited ProductName, every setting here
 * only binds a property to a column. This class configures no navigation properties; the link from
 * CanData to binders is set up in the CanData_Binder mapping.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class CanDataMap : EntityTypeConfiguration<CanData>
    {
        public CanDataMap(string dbSchema)
        {
            // Primary Key:
            HasKey(t => t.Oid);

            // Properties:
            Property(t => t.Name)
                .HasMaxLength(100);

            // ProductName is the only required string here; Name may be null but is capped at 100
            // characters.
            Property(t => t.ProductName)
                .IsRequired()
                .HasMaxLength(100);

            // Table & Column Mappings
            ToTable("CanData", dbSchema);
            Property(t => t.Oid).HasColumnName("CanData_OID");
            Property(t => t.FormulationType).HasColumnName("FormulationType");
            // Name and ProductName were configured above, and EF merges the repeated Property
            // calls, so each keeps its length rule and also gets its column name.
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.PrefilledAmount).HasColumnName("PrefilledAmount");
            Property(t => t.TotalAmount).HasColumnName("TotalAmount");
            Property(t => t.MinimumAmount).HasColumnName("MinimumAmount");
            // ColorantSetOid, ResultOid, GroupingOid and BinderOid are mapped as plain columns,
            // and this class configures no relationship for any of them.
            Property(t => t.ColorantSetOid).HasColumnName("ColorantSet_OID");
            Property(t => t.ResultOid).HasColumnName("Result_OID");
            Property(t => t.PrefilledTolerance).HasColumnName("PrefilledTolerance");
            Property(t => t.BucketTara).HasColumnName("BucketTara");
            Property(t => t.DosageUnit).HasColumnName("DosageUnit");
            Property(t => t.ManualOnTooSmall).HasColumnName("ManualOnTooSmall");
            Property(t => t.NumberOfDecimals).HasColumnName("NumberOfDecimals");
            Property(t => t.NumberOfLabelsPerCan).HasColumnName("NumberOfLabelsPerCan");
            Property(t => t.NumberOfAdditionalLabels).HasColumnName("NumberOfAdditionalLabels");
            Property(t => t.LabelAutoPrint).HasColumnName("LabelAutoPrint");
            Property(t => t.PrefilledEditable).HasColumnName("PrefilledEditable");
            Property(t => t.PrefilledFromBalance).HasColumnName("PrefilledFromBalance");
            Property(t => t.ShowTotalPercentage).HasColumnName("ShowTotalPercentage");
            Property(t => t.ShowPrefilledPercentage).HasColumnName("ShowPrefilledPercentage");
            Property(t => t.ShowTotalAmount).HasColumnName("ShowTotalAmount");
            Property(t => t.ShowPrefilledAmount).HasColumnName("ShowPrefilledAmount");
            Property(t => t.ShowDispenseAmount).HasColumnName("ShowDispenseAmount");
            Property(t => t.ShowDispensePercentage).HasColumnName("ShowDispensePercentage");
            Property(t => t.GroupingOid).HasColumnName("Grouping_OID");
            Property(t => t.ProductName).HasColumnName("ProductName");
            Property(t => t.NumberOfDecimalsPercent).HasColumnName("NumberOfDecimalsPercent");
            Property(t => t.ShowProductionCost).HasColumnName("ShowProductionCost");
            Property(t => t.ShowRecipeCost).HasColumnName("ShowRecipeCost");
            Property(t => t.ShowDispensedCost).HasColumnName("ShowDispensedCost");
            // BinderOid is a direct column on CanData, separate from the CanData_Binder rows that
            // also pair a CanData with binders.
            Property(t => t.BinderOid).HasColumnName("Binder_OID");

            // Ignore the non-database properties
            Ignore(t => t.TrackingState);
            // Tracking state and the modified-property list are excluded, so EF neither reads nor
            // writes columns for them.
            Ignore(t => t.ModifiedProperties);
        }
    }
}
