/*
 * Maps ProductTemplate to the ProductTemplate table, keyed by Oid, and links each template to at
 * most one Folder. Template contents are stored only through the ProductTemplateDataBlob column.
 * The ProductTemplateData member, the standards count and the tracking members are left out of the
 * model.
 */
using System;
using ef = System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ProductTemplateMap : ef.EntityTypeConfiguration<ProductTemplate>
    {
        public ProductTemplateMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("ProductTemplate", dbSchema);

            //Ignores
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);
            Ignore(t => t.ProductTemplateData);
            Ignore(t => t.NumStandards);

            // Other
            Property<Guid>(t => t.Oid).HasColumnName("Oid");
            Property(t => t.Name).HasColumnName("Name");

            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.CreationDate).HasColumnName("CreationDate");
            Property(t => t.ModificationDate).HasColumnName("ModificationDate");
            Property(t => t.ColibriUser).HasColumnName("ColibriUser");
            Property(t => t.ProductTemplateDataBlob).HasColumnName("ProductTemplateDataBlob");

            // Relationships
            HasOptional(t => t.Folder)
                .WithMany(t => t.ProductTemplates)
                .HasForeignKey(d => d.FolderOid);
        }
    }
}
