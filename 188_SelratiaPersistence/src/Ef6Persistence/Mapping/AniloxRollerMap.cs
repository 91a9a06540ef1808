/*
 * Maps the AniloxRoller entity onto the AniloxRoller table in the given schema, limits its string
 * lengths, and lets it own any number of thickness definitions. Unlike the neighbouring maps, it
 * sets no column order.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using System.Data.Entity.ModelConfiguration;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class AniloxRollerMap : EntityTypeConfiguration<AniloxRoller>
	{
		public AniloxRollerMap(string dbSchema)
		{
			// Primary Key
			HasKey(ar => ar.Oid);
			
			Property(ar => ar.Oid).HasColumnName("Oid");
			Property(ar => ar.Id).HasColumnName("Id").HasMaxLength(250);
			Property(ar => ar.Name).HasColumnName("Name").HasMaxLength(500);
			Property(ar => ar.PrintingPressId).HasColumnName("PrintingPressId").HasMaxLength(500);
			Property(ar => ar.PrintUnitNumber).HasColumnName("PrintUnitNumber");
			Property(ar => ar.LinesUnitEnum).HasColumnName("LinesUnitEnum");
			Property(ar => ar.Lines).HasColumnName("Lines");
			Property(ar => ar.VolumeUnitEnum).HasColumnName("VolumeUnitEnum");
			Property(ar => ar.Volume).HasColumnName("Volume");
			Property(ar => ar.Supplier).HasColumnName("Supplier").HasMaxLength(1000);
			Property(ar => ar.SupplierId).HasColumnName("SupplierId").HasMaxLength(250);
			Property(t => t.CreationDate).HasColumnName("CreationDate");
			Property(t => t.ModificationDate).HasColumnName("ModificationDate");
			// SelratiaUser goes to the ColibriUser column, here with a 2000-character limit rather
			// than the 255 used by AbsorbencyDefinition.
			Property(t => t.SelratiaUser).HasColumnName("ColibriUser").HasMaxLength(2000);

			ToTable("AniloxRoller", dbSchema);

            // The relationship is optional, so a thickness definition may have a null
            // AniloxRollerOid and exist without a roller.
            HasMany(ar => ar.ThicknessDefinitions).WithOptional(td => td.AniloxRoller).HasForeignKey(td => td.AniloxRollerOid);
			
			Ignore(ar => ar.TrackingState);
			Ignore(ar => ar.ModifiedProperties);
			// LinesUnit and VolumeUnit are not mapped, so only the LinesUnitEnum and
			// VolumeUnitEnum values are stored.
			Ignore(ar => ar.LinesUnit);
			Ignore(ar => ar.VolumeUnit);
		}
	}
}
