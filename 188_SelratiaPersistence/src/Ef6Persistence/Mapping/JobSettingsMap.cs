/*
 * Configures how Entity Framework 6 stores JobSettings in a JobSettings table of the given schema.
 * It maps the key, layout, limit, template and index columns, excludes three members from the
 * table, and links each settings row to at most one ColorQuality.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobSettingsMap : EntityTypeConfiguration<JobSettings>
    {
		/// <summary>
		/// The basic constructor of JobSettings
		/// </summary>
		/// <param name="dbSchema">Scheme name</param>
		public JobSettingsMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);
            Property(t => t.Layout);

            // Table & Column Mappings
            ToTable("JobSettings", dbSchema);
            Property(t => t.Oid).HasColumnName("Oid");
            Property(t => t.Layout).HasColumnName("Layout");
            Property(t => t.LimitTemplateBlob).HasColumnName("LimitTemplateBlob");
            Property(t => t.PassedIndex).HasColumnName("PassedIndex");
			Property(t => t.UseJobLimits).HasColumnName("UseJobLimits");

            Property(t => t.TemplateDataBlob).HasColumnName("TemplateDataBlob");

			// Properties not Mapped
		    Ignore(t => t.LayoutSettings);
		    Ignore(t => t.LimitTemplate);
            Ignore(t => t.TemplateData);

			// Relations
			HasOptional(jobSettings => jobSettings.ColorQuality)
				.WithOptionalPrincipal(colorQuality => colorQuality.Settings)
				.WillCascadeOnDelete();
		}
    }
}
