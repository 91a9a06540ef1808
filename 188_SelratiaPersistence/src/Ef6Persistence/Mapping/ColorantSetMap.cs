/*
 * Maps the ColorantSet entity to its table for Entity Framework 6. The constructor sets the Oid
 * key, length limits on six string properties and a column name for each mapped property. Most
 * column names equal the property name, while properties ending in Oid go to columns ending in
 * _OID, such as FolderOid to Folder_OID. The two change-tracking members are left out of the
 * model.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities;
using static Selratia.Domain.Constants.OptDatGraVolMode;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
	public class ColorantSetMap : EntityTypeConfiguration<ColorantSet>
	{
		public ColorantSetMap(string dbSchema)
		{
			this.HasKey(t => t.Oid);
			this.Property(t => t.Name)
				.HasMaxLength(255);
			// Memo and Info allow up to 2000 characters; the other limited strings allow 255.
			this.Property(t => t.Memo)
				.HasMaxLength(2000);
			this.Property(t => t.Info)
				.HasMaxLength(2000);
			this.Property(t => t.SolventName)
				.HasMaxLength(255);
			this.Property(t => t.TechnicalBinderName)
				.HasMaxLength(255);
			this.ToTable("ColorantSet",dbSchema);
			this.Property(t => t.Oid).HasColumnName("ColorantSet_OID");
			this.Property(t => t.Name).HasColumnName("Name");
			this.Property(t => t.Memo).HasColumnName("Memo");
			this.Property(t => t.Info).HasColumnName("Info");
			this.Property(t => t.Status).HasColumnName("Status");
			this.Property(t => t.TranslationCode).HasColumnName("TranslationCode");
			this.Property(t => t.SortOrder).HasColumnName("SortOrder");
			this.Property(t => t.DefaultFormulationType).HasColumnName("DefaultFormulationType");
			this.Property(t => t.IsTransparent).HasColumnName("IsTransparent");
			this.Property(t => t.DefaultThickness).HasColumnName("DefaultThickness");
			this.Property(t => t.DefaultThicknessUnit).HasColumnName("DefaultThicknessUnit");
			this.Property(t => t.DefaultInkDisplayType).HasColumnName("DefaultInkDisplayType");
			this.Property(t => t.IsOpaque).HasColumnName("IsOpaque");
			this.Property(t => t.DefaultViscosityUnit).HasColumnName("DefaultViscosityUnit");
			this.Property(t => t.DefaultTiter).HasColumnName("DefaultTiter");
			this.Property(t => t.HasViscosity).HasColumnName("HasViscosity");
			this.Property(t => t.HasSolvent).HasColumnName("HasSolvent");
			// This map configures no relationship for these three Oid properties and maps each
			// only as a named column.
			this.Property(t => t.IndustryOid).HasColumnName("Industry_OID");
			this.Property(t => t.SubIndustryOid).HasColumnName("SubIndustry_OID");
			this.Property(t => t.TopcoatThickness).HasColumnName("TopcoatThickness");
			this.Property(t => t.OpticalContact).HasColumnName("OpticalContact");
			this.Property(t => t.HasTechnicalBinder).HasColumnName("HasTechnicalBinder");
			this.Property(t => t.WorkWithDefaultBlack).HasColumnName("WorkWithDefaultBlack");
			this.Property(t => t.WorkWithDefaultWhite).HasColumnName("WorkWithDefaultWhite");
			this.Property(t => t.FolderOid).HasColumnName("Folder_OID");
			this.Property(t => t.SolventName).HasColumnName("SolventName");
			this.Property(t => t.TechnicalBinderName).HasColumnName("TechnicalBinderName");
			// Setting the length limit and the column name in one chain gives the same result as
			// the separate calls used for the other strings.
			this.Property(p => p.Abbreviation).HasMaxLength(255).HasColumnName("Abbreviation");

			// The thickness range and step, unit and mode settings, and the creation and
			// modification dates are mapped by name only, with no further constraints set here.
			this.Property(t => t.MinThickness).HasColumnName("MinThickness");
			this.Property(t => t.MaxThickness).HasColumnName("MaxThickness");
			this.Property(t => t.ThicknessStep).HasColumnName("ThicknessStep");
			this.Property(t => t.GravimetricVolumetricModeEnum).HasColumnName("GravimetricVolumetricModeEnum");
			this.Property(t => t.UsDefaultThicknessUnit).HasColumnName("UsDefaultThicknessUnit");
			this.Property(t => t.DefaultViscosity).HasColumnName("DefaultViscosity");
			this.Property(t => t.InkInputType).HasColumnName("InkInputType");
			this.Property(t => t.CreationDate).HasColumnName("CreationDate");
			this.Property(t => t.ModificationDate).HasColumnName("ModificationDate");

			// Ignoring these keeps them out of the generated SQL, so their values live only on the
			// loaded object.
			this.Ignore(t => t.TrackingState);
			this.Ignore(t =>t.ModifiedProperties);
		}
	}
}
