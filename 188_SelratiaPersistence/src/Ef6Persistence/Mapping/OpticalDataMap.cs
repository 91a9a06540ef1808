/*
 * Configures how Entity Framework 6 stores OpticalData in an OpticalData table of the given
 * schema. Eight columns are capped at 2000 characters, each property gets an explicit column name,
 * and change-tracking members are excluded. Every row must reference one Ingredient and one
 * spectrum-conditions record through its two foreign key columns.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class OpticalDataMap : EntityTypeConfiguration<OpticalData>
    {
		/// <summary>
		/// The basic constructor of OpticalData
		/// </summary>
		/// <param name="dbSchema">Scheme name</param>
		public OpticalDataMap(string dbSchema)
        {
            // Primary Key
            HasKey(t => t.Oid);
            // Omega, Tau, Br and Param0 through Param4 share the 2000 limit; Model is not limited
            // here.
            Property(t => t.Omega)
                .HasMaxLength(2000);
            Property(t => t.Tau)
                .HasMaxLength(2000);
            Property(t => t.Br)
                .HasMaxLength(2000);
            Property(t => t.Param0)
                .HasMaxLength(2000);
            Property(t => t.Param1)
                .HasMaxLength(2000);
            Property(t => t.Param2)
                .HasMaxLength(2000);
            Property(t => t.Param3)
                .HasMaxLength(2000);
            Property(t => t.Param4)
                .HasMaxLength(2000);

            // Table & Column Mappings
            ToTable("OpticalData", dbSchema);
            Property(t => t.Oid).HasColumnName("OpticalData_OID");
            // SpectrumConditionsOid is stored as SpectrumConditions_OID, the foreign key used by
            // the SpectrumCondition relation below.
            Property(t => t.SpectrumConditionsOid).HasColumnName("SpectrumConditions_OID");
            Property(t => t.IngredientOid).HasColumnName("Ingredient_OID");
            Property(t => t.Omega).HasColumnName("Omega");
            Property(t => t.Tau).HasColumnName("Tau");
            Property(t => t.Br).HasColumnName("Br");
            Property(t => t.Model).HasColumnName("Model");
            Property(t => t.Param0).HasColumnName("Param0");
            Property(t => t.Param1).HasColumnName("Param1");
            Property(t => t.Param2).HasColumnName("Param2");
            Property(t => t.Param3).HasColumnName("Param3");
            Property(t => t.Param4).HasColumnName("Param4");

			// Properties not Mapped
            Ignore(t => t.TrackingState);
            Ignore(t => t.ModifiedProperties);

			// Relations
            HasRequired(t => t.Ingredient)
                .WithMany(t => t.OpticalDatas)
                .HasForeignKey(d => d.IngredientOid);
            // A row needs both parents; Ingredient.OpticalDatas and the spectrum condition's
            // OpticalDatas each collect the rows that refer to them.
            HasRequired(t => t.SpectrumCondition)
                .WithMany(t => t.OpticalDatas)
                .HasForeignKey(d => d.SpectrumConditionsOid);
        }
    }
}
