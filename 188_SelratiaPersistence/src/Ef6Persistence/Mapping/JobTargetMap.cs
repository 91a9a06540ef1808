using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobTargetMap : EntityTypeConfiguration<JobTarget>
    {
		/// <summary>
		/// The basic constructor of JobTarget
		/// </summary>
		/// <param name="dbSchema">Scheme name</param>
		public JobTargetMap(string dbSchema)
        {

			// Table Mapping
			ToTable("JobSequence", dbSchema);

            // This relation is also declared from the image side; the cascade here deletes a
            // target's images when the target row is deleted.
            HasMany(j => j.Images)
				.WithRequired(i => i.JobTarget)
				.HasForeignKey(i => i.JobTargetOid)
				.WillCascadeOnDelete();

		}
    }
}
