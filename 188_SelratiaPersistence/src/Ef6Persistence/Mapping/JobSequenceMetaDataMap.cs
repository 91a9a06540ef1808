/*
 * Configures how Entity Framework 6 stores JobSequenceMetaData: a JobSequenceMetaData table in the
 * given schema, keyed on Oid, where MetaDataBlob is the only non-key property mapped and the
 * remaining listed members are excluded.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class JobSequenceMetaDataMap : EntityTypeConfiguration<JobSequenceMetaData>
    {
	    /// <summary>
	    /// The basic constructor of JobSequenceMetaData
	    /// </summary>
	    /// <param name="dbSchema">Scheme name</param>
	    public JobSequenceMetaDataMap(string dbSchema)
        {
            // Primary Key
            HasKey(jsmdc => jsmdc.Oid);

            // Table & Column Mappings
            ToTable("JobSequenceMetaData", dbSchema);
            Property(jsmdc => jsmdc.MetaDataBlob).HasColumnName("MetaDataBlob");


			// Properties not Mapped
		    Ignore(jsmdc => jsmdc.MetaData);
		    Ignore(jsmdc => jsmdc.SpotColors);
			Ignore(jsmdc => jsmdc.ProcessColors);
		    Ignore(jsmdc => jsmdc.Breakdowns);
		    Ignore(jsmdc => jsmdc.Secondaries);
		    Ignore(jsmdc => jsmdc.Tertiaries);
		    Ignore(jsmdc => jsmdc.GrayBalances);
		}
    }
}
