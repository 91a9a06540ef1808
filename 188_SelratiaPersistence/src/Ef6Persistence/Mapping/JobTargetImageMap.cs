/*
 * Configures how Entity Framework 6 stores JobTargetImage in a JobTargetImage table of the given
 * schema. Its points and image data are persisted as blob columns in a fixed column order, and
 * each image is tied to exactly one JobTarget through JobTargetOid.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobTargetImageMap : EntityTypeConfiguration<JobTargetImage>
    {
		/// <summary>
		/// The basic constructor of JobTargetImage
		/// </summary>
		/// <param name="dbSchema">Scheme name</param>
		public JobTargetImageMap(string dbSchema)
		{
			// Primary Key
			HasKey(t => t.Oid);
            ToTable("JobTargetImage", dbSchema);

            // Properties
            Property(qri => qri.Oid)
                .HasColumnName("Oid")
                .HasColumnOrder( 1);

            Property(qri => qri.PointsBlob)
                .HasColumnName("PointsBlob")
                .HasColumnOrder( 2);

            Property(qri => qri.ImageDataBlob)
                .HasColumnName("ImageDataBlob")
                .HasColumnOrder( 3);

            Property( qri => qri.JobTargetOid)
                .HasColumnName("JobTargetOid")
                .HasColumnOrder( 4);

            // Facade
            Ignore(qri => qri.Points);
            Ignore(qri => qri.ImageData);

            // Relationships
            HasRequired(i => i.JobTarget)
                .WithMany(i => i.Images)
                .HasForeignKey(i => i.JobTargetOid);
        }
    }
}
