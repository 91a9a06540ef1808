/*
 * Maps ColorQualityReportTemplate objects to a table of the same name in the schema passed in,
 * keyed by Oid. Each page-layout, font, colour and content property gets its own column name and
 * position. Name, comment and colour values are capped at 255 characters. Properties without
 * HasMaxLength keep the default size EF uses for their type.
 */
using Selratia.Domain.Reporting;
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

namespace Selratia.Persistence.Ef6Persistence.Mapping
{
    public class ColorQualityReportTemplateMap : EntityTypeConfiguration<ColorQualityReportTemplate>
    {
        public ColorQualityReportTemplateMap(string dbSchema)
        {
            // Oid is the key but gets no explicit column mapping, so its column name and position
            // come from EF conventions rather than from this map.
            this.HasKey(t => t.Oid);

            this.ToTable("ColorQualityReportTemplate", dbSchema);

            this.Property(t => t.Name).HasColumnName("Name").HasMaxLength(255).HasColumnOrder(1);
            this.Property(t => t.Comment).HasColumnName("Comment").HasMaxLength(255).HasColumnOrder(2);
            this.Property(t => t.CreationDate).HasColumnName("CreationDate").HasColumnOrder(3);
            this.Property(t => t.ModificationDate).HasColumnName("ModificationDate").HasColumnOrder(4);
            this.Property(t => t.ColibriUser).HasColumnName("ColibriUser").HasMaxLength(255).HasColumnOrder(5);
            this.Property(t => t.ColibriUserOid).HasColumnName("ColibriUserOid").HasColumnOrder(6);
            this.Property(t => t.FolderOid).HasColumnName("FolderOid").HasColumnOrder(7);
            this.Property(t => t.FolderPath).HasColumnName("FolderPath").HasColumnOrder(8);
            // PageSize, Unit and Orientation get no length or type settings, so their storage
            // follows their .NET types by convention.
            this.Property(t => t.PageSize).HasColumnName("PageSize").HasColumnOrder(9);
            this.Property(t => t.Unit).HasColumnName("Unit").HasColumnOrder(10);
            this.Property(t => t.MarginTop).HasColumnName("MarginTop").HasColumnOrder(11);
            this.Property(t => t.MarginLeft).HasColumnName("MarginLeft").HasColumnOrder(12);
            this.Property(t => t.MarginRight).HasColumnName("MarginRight").HasColumnOrder(13);
            this.Property(t => t.MarginBottom).HasColumnName("MarginBottom").HasColumnOrder(14);
            this.Property(t => t.Orientation).HasColumnName("Orientation").HasColumnOrder(15);
            this.Property(t => t.MarginTop).HasColumnName("MarginTop").HasColumnOrder(16);
            this.Property(t => t.FontColor).HasColumnName("FontColor").HasMaxLength(255).HasColumnOrder(17);
            this.Property(t => t.Font).HasColumnName("Font").HasColumnOrder(18);
            this.Property(t => t.FontSize).HasColumnName("FontSize").HasColumnOrder(19);
            this.Property(t => t.FontStyle).HasColumnName("FontStyle").HasColumnOrder(20);
            this.Property(t => t.BackgroundColor).HasColumnName("BackgroundColor").HasMaxLength(255).HasColumnOrder(21);
            // EnableWidgetBorders and BorderColor are separate columns, so a border colour is
            // stored even when borders are turned off.
            this.Property(t => t.EnableWidgetBorders).HasColumnName("EnableWidgetBorders").HasColumnOrder(22);
            this.Property(t => t.BorderColor).HasColumnName("BorderColor").HasMaxLength(255).HasColumnOrder(23);
            this.Property(t => t.Watermark).HasColumnName("Watermark").HasColumnOrder(24);
            // Blob takes the last order number, 25, and has no size limit set here, so EF's
            // default for its type applies.
            this.Property(t => t.Blob).HasColumnName("Blob").HasColumnOrder(25);
        }
    }
}
