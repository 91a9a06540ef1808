/*
 * Maps ColibriCollection to its table in the given schema, fixing name, length limit and position
 * for each of its seven stored columns and dropping the two tracking members from the model.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.Collection;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    internal class ColibriCollectionMap : EntityTypeConfiguration<ColibriCollection>
    {
        public ColibriCollectionMap(string dbSchema)
        {
            // Primary Key
            this.HasKey(t => t.Oid);

            // 2. Table Name ve Field Name
            this.ToTable("ColibriCollection", dbSchema);
            
            // HasColumnOrder gives each column a position, 0 for Oid through 6 for Memo, which EF
            // uses when it generates the table; a new column would take the next free number, here
            // 7.
            this.Property(t => t.Oid)
                .HasColumnName("Oid")
                .HasColumnOrder(0);
            
            // Name, ColibriUser and Memo carry length limits of 255, 255 and 2000; EF validation
            // rejects a longer string on save, for example a 256-character Name.
            this.Property(t => t.Name)
                .HasColumnName("Name")
                .HasMaxLength(255)
                .HasColumnOrder(1);
            
            this.Property(t => t.FolderOid)
                .HasColumnName("FolderOid")
                .HasColumnOrder(2);
            
            this.Property(t => t.CreationDate)
                .HasColumnName("CreationDate")
                .HasColumnOrder(3);
            
            this.Property(t => t.ModificationDate)
                .HasColumnName("ModificationDate")
                .HasColumnOrder(4);
            
            this.Property(t => t.ColibriUser)
                .HasColumnName("ColibriUser")
                .HasMaxLength(255)
                .HasColumnOrder(5);
            
            this.Property(t => t.Memo)
                .HasColumnName("Memo")
                .HasMaxLength(2000)
                .HasColumnOrder(6);

            this.Ignore(t => t.TrackingState);
            this.Ignore(t => t.ModifiedProperties);


        }
    }
}
