/*
 * Maps DependentStandard rows to the Sample table in the schema given by the caller and requires
 * each one to reference a master standard, listed back through Dependents.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample;

public class DependentStandardMap : EntityTypeConfiguration<Selratia.Domain.DbEntities.SampleAggregate.DependentStandard>
{
	public DependentStandardMap(string dbSchema)
	{
		base.ToTable("Sample", dbSchema);
		base.HasRequired((DependentStandard t) => t.MasterSample).WithMany((MasterStandard t) => t.Dependents).Map(delegate(ForeignKeyAssociationMappingConfiguration x)
		{
			// DependentStandard has no key property for this link, so the mapping itself names the
			// Master_Sample_OID column that stores it.
			x.MapKey(new string[1] { "Master_Sample_OID" });
		});
	}
}
