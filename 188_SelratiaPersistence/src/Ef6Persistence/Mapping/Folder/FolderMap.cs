/*
 * Maps the Folder entity onto the same Folder table in the given schema that AbstractFolderMap
 * configures, adding nothing else.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Folder
{
    public class FolderMap : EntityTypeConfiguration<Domain.DbEntities.FolderAggregate.Folder>
    {
        public FolderMap(string dbSchema)
        {
            this.ToTable("Folder", dbSchema);
        }
    }
}
