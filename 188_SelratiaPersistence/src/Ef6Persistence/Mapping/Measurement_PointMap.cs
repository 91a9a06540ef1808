/*
 * Configures how Entity Framework 6 stores Measurement_Point in a Measurement_Point table of the
 * given schema. Each property gets an underscore-style column name, change-tracking members are
 * excluded, and every point must belong to exactly one artwork sample.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class Measurement_PointMap : EntityTypeConfiguration<Measurement_Point>
    {
		/// <summary>
		/// The basic constructor of Measurement_Point
		/// </summary>
		/// <param name="dbSchema">Scheme name</param>
		public Measurement_PointMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);

            // Table & Column Mappings
            ToTable("Measurement_Point", dbSchema);
            Property(t => t.Oid).HasColumnName("Measurement_Point_OID");
            // Property and column names differ here, so this line ties ArtworkSampleOid to the
            // Artwork_Sample_OID column that the relation below uses as its foreign key.
            Property(t => t.ArtworkSampleOid).HasColumnName("Artwork_Sample_OID");
            Property(t => t.Type).HasColumnName("Type");
            Property(t => t.Shape).HasColumnName("Shape");
            Property(t => t.XCoord).HasColumnName("X_Coord");
            Property(t => t.YCoord).HasColumnName("Y_Coord");
            Property(t => t.Width).HasColumnName("Width");
            Property(t => t.Height).HasColumnName("Height");

			// Properties not Mapped
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

			// Relations
            HasRequired(t => t.ArtworkSample)
                .WithMany(t => t.MeasurementPoint)
                .HasForeignKey(d => d.ArtworkSampleOid);
        }
    }
}
