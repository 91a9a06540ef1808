using Selratia.SettingsServer.Infrastructure.Db.Models;
using Microsoft.EntityFrameworkCore;

namespace Selratia.SettingsServer.Infrastructure.Db.Context
{
    /// <summary>
    /// The settings database: the tables InitialMigration creates.
    /// </summary>
    public class SettingsContext : DbContext
    {
        public SettingsContext(DbContextOptions<SettingsContext> options) : base(options)
        {
        }

        public DbSet<CustomSettingDbEntity> CustomSettings { get; set; } = null!;

        public DbSet<PlatformSettingsDbEntity> PlatformSettings { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // One value per platform and setting id.
            modelBuilder.Entity<CustomSettingDbEntity>(b =>
            {
                b.HasKey(i => new { i.PlatformId, i.Identifier });
                b.ToTable("CustomSettings");
            });
            modelBuilder.Entity<PlatformSettingsDbEntity>().ToTable("PlatformSettings");
            modelBuilder.Entity<PbiSettingsDbEntity>().ToTable("PowerBiSettings");
        }
    }
}
