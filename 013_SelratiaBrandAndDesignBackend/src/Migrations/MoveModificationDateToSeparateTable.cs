/*
 * Moves brand modification times out of the ModifiedAt column of bd.AbstractBrands into a new
 * bd.BrandModificationDate table, and rebuilds the two schema-bound views that read them. Up drops
 * UniversalSearch and then SubBrandAndParent, creates and seeds the new table, drops the old
 * column, then recreates SubBrandAndParent followed by UniversalSearch. That order matters:
 * UniversalSearch selects from SubBrandAndParent, and SQL Server refuses to drop a column or view
 * that a schema-bound view still references. Down undoes the steps in the same order, putting back
 * a nullable ModifiedAt column and the earlier view definitions. Every step runs only on SQL
 * Server.
 */
using System;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// The id here sorts before the one on DimensionsAddedToSkuImage, so EF applies this migration
    /// first. Its target model accordingly has no Height or Width on SkuImage.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210514120106_MoveModificationDateToSeparateTable")]
    public class MoveModificationDateToSeparateTable : Migration
    {
        /// <summary>
        /// The raw SQL passed to Sql uses GO lines as batch boundaries. CREATE VIEW must open its
        /// own batch, which is why each view definition is a separate Sql call ending in GO.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // UniversalSearch goes first because, being WITH SCHEMABINDING, it pins
                // SubBrandAndParent. Both must be gone before the CREATE VIEW statements below and
                // before ModifiedAt is dropped, since SubBrandAndParent is bound to
                // AbstractBrands.
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));
                // BrandOid is nullable and only indexed, not a key, so the table can hold several
                // rows per brand. ModifiedAt defaults to getdate(), so an insert that gives only
                // BrandOid stamps the current server time. The seed copies each existing
                // AbstractBrands row's Oid with its CreatedAt as the starting modification time.
                // For example, a brand created at 09:00 gets one row reading 09:00, whatever its
                // old ModifiedAt held.
                migrationBuilder.Sql($@"
CREATE TABLE [bd].[BrandModificationDate]
(
    [BrandOid] [nvarchar](100) NULL,
    [ModifiedAt] [datetime] NOT NULL
) ON [PRIMARY]
GO

ALTER TABLE [bd].[BrandModificationDate] 
    ADD CONSTRAINT [DF_BrandModificationDate1_ModifiedAt] DEFAULT (getdate()) FOR [ModifiedAt]
GO

CREATE INDEX IX_BrandModificationDate_BrandOid 
    ON [bd].[BrandModificationDate] ([BrandOid]);
GO

INSERT INTO [bd].[BrandModificationDate] 
    SELECT [Oid], [CreatedAt] FROM [bd].[AbstractBrands]
GO

                ");
                
                // By this point both views are gone, so SQL Server lets the schema-bound column be
                // dropped. The seed above read CreatedAt, not this column, so the values stored in
                // ModifiedAt are discarded here.
                migrationBuilder.DropColumn(
                    name: "ModifiedAt",
                    schema: "bd",
                    table: "AbstractBrands");
                
                // For each AbstractBrands row, the self-join finds its parent, if any.
                // ParentBrandOid falls back to the row's own Oid, so top-level rows name
                // themselves. ModifiedAt is looked up in BrandModificationDate under that same
                // effective parent oid, with TOP 1 keeping the subquery scalar. FolderOid prefers
                // the parent's folder. Example: brand B1 in folder F1 and sub-brand S1 with parent
                // B1 both come out with ParentBrandOid B1, FolderOid F1 and B1's modification
                // time. With SCHEMABINDING, every table must be named with its schema, as
                // [bd].[...] is here.
                migrationBuilder.Sql($@"
                CREATE VIEW [bd].[SubBrandAndParent] 
                WITH SCHEMABINDING AS
                    SELECT 
	                    sb.Oid,
						sb.Id,
						sb.Name,
						sb.Description,
						sb.Status,
	                    sb.CreatedAt,
                        (SELECT TOP 1 bmd.ModifiedAt FROM [bd].[BrandModificationDate] bmd WHERE bmd.BrandOid = (IIF(sb.ParentBrandOid IS NULL, sb.Oid, sb.ParentBrandOid))) AS ModifiedAt,
						IIF(b.FolderOid IS NULL, sb.FolderOid, b.FolderOid) AS FolderOid,
						IIF(sb.ParentBrandOid IS NULL, sb.Oid, sb.ParentBrandOid) AS ParentBrandOid,
	                    sb.Discriminator,
						sb.PropertyData
                    FROM [bd].[AbstractBrands] sb LEFT JOIN [bd].[AbstractBrands] b ON sb.ParentBrandOid = b.Oid 
                GO
                ");

                // UniversalSearch stacks brand rows from SubBrandAndParent on top of SKU rows with
                // UNION ALL, which keeps every row without removing duplicates. A SKU takes
                // ModifiedAt, FolderOid and ParentBrandOid from a SubBrandAndParent row whose Oid
                // or ParentBrandOid equals its BrandOid, and gets the literal Discriminator 'Sku'.
                // Example: a SKU under B1 can match B1's own row or S1's row. Both give
                // ParentBrandOid B1 and B1's modification time. A SKU whose BrandOid matches no
                // row gets NULL in all three.
                migrationBuilder.Sql($@"
				CREATE VIEW [bd].[UniversalSearch] 
                WITH SCHEMABINDING AS
                    SELECT 
                        Oid, 
                        Id, 
                        Name, 
                        Description, 
                        Status, 
                        CreatedAt, 
						ModifiedAt, 
                        FolderOid, 
                        ParentBrandOid, 
                        Discriminator, 
                        PropertyData
                    FROM [bd].[SubBrandAndParent] sbp
                UNION ALL
                    SELECT  
                        Oid, 
                        Id, 
                        Name, 
                        Description, 
                        Status, 
                        CreatedAt,                         
                        (SELECT TOP 1 sbb.ModifiedAt FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS ModifiedAt, 
                        (SELECT TOP 1 sbb.FolderOid FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS FolderOid, 
                        (SELECT TOP 1 sbb.ParentBrandOid FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS ParentBrandOid, 
                        'Sku' as Discriminator,
                        PropertyData
                    FROM [bd].[Skus] s
                GO
                ");
            }
        }

        /// <summary>
        /// Down drops the views first for the same schema-binding reasons as Up. It then removes
        /// the new table and re-adds ModifiedAt before recreating views that reference it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {            
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));
                // Dropping the table discards every modification time recorded in it. None of
                // those values are copied back into AbstractBrands.
                migrationBuilder.DropTable(
                    name: "BrandModificationDate",
                    schema: "bd");
                // The restored column is nullable with no default, so every existing brand row
                // comes back with ModifiedAt NULL.
                migrationBuilder.AddColumn<DateTime>(
                    name: "ModifiedAt",
                    schema: "bd",
                    table: "AbstractBrands",
                    nullable: true);
                
                // Restores the earlier rule: a sub-brand shows its parent's ModifiedAt when the
                // parent's is non-null, otherwise its own, read directly from AbstractBrands
                // rather than from BrandModificationDate. The FolderOid and ParentBrandOid
                // fallbacks are the same as in Up.
                migrationBuilder.Sql($@"
                CREATE VIEW [bd].[SubBrandAndParent] 
                WITH SCHEMABINDING AS
                    SELECT 
	                    sb.Oid,
						sb.Id,
						sb.Name,
						sb.Description,
						sb.Status,
	                    sb.CreatedAt,
						IIF(b.ModifiedAt IS NULL, sb.ModifiedAt, b.ModifiedAt) AS ModifiedAt,
						IIF(b.FolderOid IS NULL, sb.FolderOid, b.FolderOid) AS FolderOid,
						IIF(sb.ParentBrandOid IS NULL, sb.Oid, sb.ParentBrandOid) AS ParentBrandOid,
	                    sb.Discriminator,
						sb.PropertyData
                    FROM [bd].[AbstractBrands] sb LEFT JOIN [bd].[AbstractBrands] b ON sb.ParentBrandOid = b.Oid 
                GO
                ");

                // The same union as the view created in Up, minus the alias on the first branch.
                // It has to be recreated after SubBrandAndParent because it binds to that view.
                migrationBuilder.Sql($@"
				CREATE VIEW [bd].[UniversalSearch] 
                WITH SCHEMABINDING AS
                    SELECT 
                        Oid, 
                        Id, 
                        Name, 
                        Description, 
                        Status, 
                        CreatedAt, 
                        ModifiedAt, 
                        FolderOid, 
                        ParentBrandOid, 
                        Discriminator, 
                        PropertyData
                    FROM [bd].[SubBrandAndParent]
                UNION ALL
                    SELECT  
                        Oid, 
                        Id, 
                        Name, 
                        Description, 
                        Status, 
                        CreatedAt, 
                        (SELECT TOP 1 sbb.ModifiedAt FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS ModifiedAt, 
                        (SELECT TOP 1 sbb.FolderOid FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS FolderOid, 
                        (SELECT TOP 1 sbb.ParentBrandOid FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS ParentBrandOid, 
                        'Sku' as Discriminator,
                        PropertyData
                    FROM [bd].[Skus] s
                GO
                ");
            }
        }

        /// <summary>
        /// Describes the model as it stands after this migration. AbstractBrand no longer has a
        /// ModifiedAt property, and SkuImage has no Height or Width yet. Most string properties
        /// here set only a maximum length rather than an explicit column type.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // The same single-table hierarchy as later: AbstractBrand, Brand and SubBrand share
            // AbstractBrands and are told apart by the Discriminator value.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100);

                b.Property<DateTime>("CreatedAt")
                    .HasColumnType("datetime2");

                b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(1000);

                b.Property<string>("Discriminator")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<string>("Id")
                    .HasMaxLength(100);

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<string>("PropertyData")
                    .IsRequired()
                    .HasMaxLength(4000);

                b.Property<string>("Status")
                    .IsRequired()
                    .HasMaxLength(100);

                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                b.ToTable("AbstractBrands");

                b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Sku", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100);

                b.Property<string>("BrandOid")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<string>("CqJobTemplateOids")
                    .IsRequired()
                    .HasMaxLength(4000);

                b.Property<DateTime>("CreatedAt")
                    .HasColumnType("datetime2");

                b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(1000);

                b.Property<string>("Id")
                    .HasMaxLength(100);

                b.Property<string>("ImageOids")
                    .IsRequired()
                    .HasMaxLength(4000);

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<string>("PropertyData")
                    .IsRequired()
                    .HasMaxLength(4000);

                b.Property<string>("StandardOids")
                    .IsRequired()
                    .HasMaxLength(4000);

                b.Property<string>("Status")
                    .IsRequired()
                    .HasMaxLength(100);

                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                b.ToTable("Skus");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SkuImage", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100);

                b.Property<DateTime>("CreatedAt");

                b.Property<byte[]>("ImageBlob")
                    .IsRequired();

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<string>("SkuOid")
                    .IsRequired()
                    .HasMaxLength(100);

                b.HasKey("Oid");

                b.ToTable("SkuImages");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.StandardPoints", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100);

                b.Property<DateTime>("CreatedAt");

                b.Property<string>("ImageOid")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<bool>("MeasureAverage");

                b.Property<string>("Points")
                    .IsRequired()
                    .HasMaxLength(4000);

                b.Property<string>("SkuOid")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<string>("StandardOid")
                    .IsRequired()
                    .HasMaxLength(100);

                b.HasKey("Oid");

                b.HasIndex("ImageOid", "SkuOid", "StandardOid")
                    .IsUnique();

                b.ToTable("StandardPoints");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Brand", b =>
            {
                b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                b.Property<string>("FolderOid")
                    .IsRequired()
                    .HasMaxLength(100);

                // Filtered on FolderOid IS NOT NULL, so only rows that have a folder must carry a
                // Name unique within it.
                b.HasIndex("FolderOid", "Name")
                    .IsUnique()
                    .HasFilter("[FolderOid] IS NOT NULL");

                b.HasDiscriminator().HasValue("Brand");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SubBrand", b =>
            {
                b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                b.Property<string>("ParentBrandOid")
                    .HasMaxLength(100);

                b.HasDiscriminator().HasValue("SubBrand");
            });
        }
    }
}
