/*
 * Configures how Entity Framework 6 stores JobSubstrate in a JobSubstrate table of the given
 * schema, with two ordered substrate columns and a link making each JobSubstrate belong to one
 * Measurement.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobSubstrateMap : EntityTypeConfiguration<JobSubstrate>
    {
		/// <summary>
		/// The basic constructor of JobSubstrate
		/// </summary>
		/// <param name="dbSchema">Scheme name</param>
		public JobSubstrateMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Properties
            Property(t => t.SubstrateSampleTechnology)
                .HasColumnName("SubstrateSampleTechnology")
                .HasColumnOrder( 1 );
            Property(t => t.SubstrateFactor)
                .HasColumnName("SubstrateFactor")
                .HasColumnOrder(2);

			// Table Mapping
			ToTable("JobSubstrate", dbSchema);

			// Relationships
			HasRequired(jobSubstrate => jobSubstrate.Measurement)
				.WithOptional(measurement => measurement.JobSubstrate)
				.WillCascadeOnDelete();
		}
    }
}
