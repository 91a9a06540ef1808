/*
 * Maps Breakdown rows to the Sample table in the schema given by the caller, names two of its
 * columns, and requires each breakdown to point at a fulltone sample.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample;

public class BreakdownMap : EntityTypeConfiguration<Selratia.Domain.DbEntities.SampleAggregate.Breakdown>
{
	public BreakdownMap(string dbSchema)
	{
		base.ToTable("Sample", dbSchema);
		base.Property((Breakdown t) => t.BreakdownLevel).HasColumnName("BreakdownLevel");
		base.Property((Breakdown t) => t.FulltoneSampleOid).HasColumnName("Fulltone_Sample_OID");
		// The foreign key is the FulltoneSampleOid property, stored in Fulltone_Sample_OID, and
		// the referenced sample lists these rows in its Breakdowns collection.
		base.HasRequired((Breakdown t) => t.FulltoneSample).WithMany((Selratia.Domain.DbEntities.SampleAggregate.Sample t) => t.Breakdowns).HasForeignKey((Breakdown d) => d.FulltoneSampleOid);
	}
}
