/*
 * Makes FolderOid on bd.AbstractBrands nullable on SQL Server. It keeps the unique folder-and-name
 * index in force by limiting that index to rows that have a folder. The schema-bound views
 * SubBrandAndParent and UniversalSearch block the column change, so Up and Down both run the
 * DropViewQuery statements first and recreate the views at the end with unchanged definitions. The
 * index is likewise dropped before the column is altered and recreated afterwards.
 * BuildTargetModel records the model for this migration and issues no SQL.
 */
using System;
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// Its identifier sorts before AddCustomProperties, so EF Core applies this migration first and
    /// reverts it after that one.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210507201309_FolderOidOnlyOnBrand")]
    public class FolderOidOnlyOnBrand : Migration
    {
        /// <summary>
        /// Nothing happens on providers other than SQL Server.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if(migrationBuilder.IsSqlServer())
            {
                // The view statements come before the column change because WITH SCHEMABINDING
                // makes SQL Server refuse to alter a column that a bound view references.
                // UniversalSearch is handled before SubBrandAndParent, which it selects from.
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));

                // SQL Server will not alter a column that an index depends on, so the index is
                // dropped first and rebuilt under the same name afterwards.
                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_FolderOid_Name",
                    table: "AbstractBrands",
                    schema: "bd");

                // Only nullability changes here; the length stays 100 and existing values are
                // kept.
                migrationBuilder.AlterColumn<string>(
                    name: "FolderOid",
                    table: "AbstractBrands",
                    schema: "bd",
                    maxLength: 100,
                    nullable: true,
                    oldClrType: typeof(string),
                    oldMaxLength: 100);

                // The filter leaves rows with a null FolderOid out of the uniqueness check. Two
                // rows named A with no folder may coexist, while two rows named A in folder F
                // still collide.
                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_FolderOid_Name",
                    table: "AbstractBrands",
                    columns: new[] { "FolderOid", "Name" },
                    schema: "bd",
                    unique: true,
                    filter: "[FolderOid] IS NOT NULL");

                // Same definition as before the change, but the FolderOid IIF now sees nulls.
                // Example: sub-brand Y with a null FolderOid under parent X in folder F shows F. A
                // row with no parent and no folder shows null.
                migrationBuilder.Sql(@"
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
	                    sb.Discriminator
                    FROM [bd].[AbstractBrands] sb LEFT JOIN [bd].[AbstractBrands] b ON sb.ParentBrandOid = b.Oid 
                GO
                ");

                // SKU rows read FolderOid from SubBrandAndParent, where it has already been
                // resolved through the parent brand. A SKU therefore follows its brand's parent
                // folder even when its own brand row holds no folder.
                migrationBuilder.Sql(@"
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
                        Discriminator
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
                        'Sku' as Discriminator
                    FROM [bd].[Skus] s
                GO
                ");
            }
        }

        /// <summary>
        /// Puts FolderOid back to NOT NULL under the same SQL Server check and in the same drop,
        /// alter, recreate order as Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));

                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_FolderOid_Name",
                    table: "AbstractBrands",
                    schema: "bd");

                // Precondition: every AbstractBrands row needs a FolderOid value before this runs.
                // SQL Server rejects the NOT NULL change while any null remains, and this
                // migration fills none in.
                migrationBuilder.AlterColumn<string>(
                    name: "FolderOid",
                    table: "AbstractBrands",
                    schema: "bd",
                    maxLength: 100,
                    nullable: false,
                    oldClrType: typeof(string),
                    oldMaxLength: 100,
                    oldNullable: true);

                // Recreated without a filter, so every row takes part in the folder-and-name
                // uniqueness check again.
                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_FolderOid_Name",
                    table: "AbstractBrands",
                    columns: new[] { "FolderOid", "Name" },
                    schema: "bd",
                    unique: true);

                // The views come back with the same text as in Up, SubBrandAndParent first because
                // UniversalSearch depends on it.
                migrationBuilder.Sql(@"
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
	                    sb.Discriminator
                    FROM [bd].[AbstractBrands] sb LEFT JOIN [bd].[AbstractBrands] b ON sb.ParentBrandOid = b.Oid 
                GO
                ");

                migrationBuilder.Sql(@"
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
                        Discriminator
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
                        'Sku' as Discriminator
                    FROM [bd].[Skus] s
                GO
                ");
            }
        }

        /// <summary>
        /// Records the model expected after this migration; nothing here touches the database.
        /// Compared with the AddCustomProperties model, it has no PropertyData and lower limits on
        /// the Sku list columns.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(100);

                    // Only this CreatedAt names an explicit column type, datetime2; the other
                    // entities' CreatedAt properties leave the type to the provider's default
                    // mapping.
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

                    // CqJobTemplateOids, ImageOids and StandardOids are capped at 4000 in this
                    // model, while the AddCustomProperties model lists 5000 for the same
                    // properties.
                    b.Property<string>("CqJobTemplateOids")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<DateTime>("CreatedAt");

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
                        .HasMaxLength(5000);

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

                    b.Property<DateTime>("ModifiedAt");

                    // Matches the filtered index that Up creates, keeping names unique per folder
                    // among rows that have one.
                    b.HasIndex("FolderOid", "Name")
                        .IsUnique()
                        .HasFilter("[FolderOid] IS NOT NULL");

                    b.HasDiscriminator().HasValue("Brand");
                });

            // SubBrand rows live in AbstractBrands too, with Discriminator SubBrand and an
            // optional ParentBrandOid that the SubBrandAndParent view joins back to the parent
            // row.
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
