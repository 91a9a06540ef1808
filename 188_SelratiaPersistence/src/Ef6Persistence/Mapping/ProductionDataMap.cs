/*
 * Maps ProductionData to the ProductionData table, where several column names differ from the
 * property names. The key Oid is stored as ProductionData_OID, and the Guid foreign keys end in
 * _OID. Each record is tied to a required Folder and an optional CanData row through Guid foreign
 * keys. The change-tracking members are left out of the model.
 */
using System;
using ef = System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ProductionDataMap : ef.EntityTypeConfiguration<ProductionData>
    {
        public ProductionDataMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.Customer).HasMaxLength(300);
            // Customer and OrderNumber are capped at 300 characters and ColibriUser at 50; these
            // limits become the column sizes when EF creates the schema.
            Property(t => t.OrderNumber).HasMaxLength(300);
            Property(t => t.ColibriUser).HasMaxLength(50);

            // Table & Column Mappings
            ToTable("ProductionData", dbSchema);
            // Strings such as ProductionData_OID and Folder_OID must match the table's columns
            // exactly, since EF builds its SQL from them and not from the property names.
            Property<Guid>(t => t.Oid).HasColumnName("ProductionData_OID");
            Property<Guid>(t => t.FolderOid).HasColumnName("Folder_OID");
            Property<Guid>(t => t.CanDataOid).HasColumnName("CanData_OID");
            Property<double>(t => t.TotalAmount).HasColumnName("TotalAmount");
            Property<Guid>(t => t.MachineOid).HasColumnName("Machine_OID");
            Property<Guid>(t => t.ResultOid).HasColumnName("Result_OID");
            Property<Int32>(t => t.ResultSequence).HasColumnName("ResultSequence");
            Property(t => t.Customer).HasColumnName("Customer");
            Property<Int32>(t => t.State).HasColumnName("State");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.DueDate).HasColumnName("DueDate");
            Property(t => t.ProducedDate).HasColumnName("ProducedDate");
            Property<double>(t => t.CanAmount).HasColumnName("CanAmount");
            Property(t => t.OrderNumber).HasColumnName("OrderNumber");
            Property<Int32>(t => t.NumberOfCans).HasColumnName("NumberOfCans");
            Property<Int32>(t => t.NumberProducedCans).HasColumnName("NumberProducedCans");
            Property(t => t.PartialDispensedInfo).HasColumnName("PartialDispensedInfo");
            Property(t => t.ColibriUser).HasColumnName("ColibriUser");

            // Ignore objects that are not persistent
            Ignore(t => t.TrackingState);
            // TrackingState and ModifiedProperties get no column, so their values are not saved or
            // loaded with a record.
            Ignore(t => t.ModifiedProperties);

            // Relationships
            HasOptional(t => t.CanData)
                .WithMany(t => t.ProductionDatas)
                .HasForeignKey(d => d.CanDataOid);
            // Folder is required, so EF expects every production record to reference a Folder
            // through FolderOid. Folder.ProductionDatas is the collection side of this
            // relationship.
            HasRequired(t => t.Folder)
                .WithMany(t => t.ProductionDatas)
                .HasForeignKey(t => t.FolderOid);
        }
    }
}
