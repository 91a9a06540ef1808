/*
 * Maps Settings to the Settings table of the given schema, keyed by Oid. Every other column
 * follows Entity Framework conventions.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.Settings;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Settings
{
    public class SettingsMap: EntityTypeConfiguration<Domain.DbEntities.Settings.Settings>
    {
        public SettingsMap(string dbSchema)
        {
            this.HasKey(t => t.Oid);
            this.ToTable("Settings", dbSchema);
        }
    }
}
