/*
 * Adds a required PropertyData text column to the bd.Skus and bd.AbstractBrands tables on SQL
 * Server and carries it through the two schema-bound views built on those tables. Up and Down use
 * the same order. The DropViewQuery statements run first, UniversalSearch before SubBrandAndParent
 * because UniversalSearch reads from it. Then the columns change, and CREATE VIEW rebuilds
 * SubBrandAndParent before UniversalSearch. Down rebuilds both views without PropertyData.
 * BuildTargetModel records the entity model as it stands after Up and issues no SQL.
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
    /// The attributes tie the migration to BrandAndDesignDbContext and give it the identifier EF
    /// Core keeps in its history table. Migrations are applied in identifier order, so this one
    /// runs after FolderOidOnlyOnBrand.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210507211343_AddCustomProperties")]
    public class AddCustomProperties : Migration
    {
        /// <summary>
        /// All the work sits inside the SQL Server check, so on any other provider Up does nothing
        /// and neither column is added.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if(migrationBuilder.IsSqlServer())
            {
                // Both views are declared WITH SCHEMABINDING, and SQL Server refuses schema
                // changes to tables a bound view references. The view statements therefore have to
                // run before the columns are added.
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));

                // Existing rows receive the empty-string default, which is what allows a NOT NULL
                // column to be added to a table that already holds data.
                migrationBuilder.AddColumn<string>(
                    name: "PropertyData",
                    table: "Skus",
                    schema: "bd",
                    maxLength: 5000,
                    nullable: false,
                    defaultValue: "");

                migrationBuilder.AddColumn<string>(
                    name: "PropertyData",
                    table: "AbstractBrands",
                    schema: "bd",
                    maxLength: 5000,
                    nullable: false,
                    defaultValue: "");

                // Self-join that lets each row report its parent's folder and modified time. For a
                // top-level row (ParentBrandOid null), the LEFT JOIN finds no b, so ModifiedAt and
                // FolderOid fall back to the row's own values and ParentBrandOid becomes its own
                // Oid. For sub-brand Y with ParentBrandOid X, b is row X, so Y shows X's
                // ModifiedAt and FolderOid wherever those are not null. Only one parent level is
                // looked up.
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
	                    sb.Discriminator,
						sb.PropertyData
                    FROM [bd].[AbstractBrands] sb LEFT JOIN [bd].[AbstractBrands] b ON sb.ParentBrandOid = b.Oid 
                GO
                ");

                // Stacks brand rows and SKU rows into one result. UNION ALL needs both branches to
                // have the same columns in the same order, and it keeps duplicates. SKU rows get
                // the literal 'Sku' as Discriminator and take three columns from
                // SubBrandAndParent. Example: a SKU whose BrandOid is top-level brand X matches
                // row X and every sub-brand of X, and all of them carry ParentBrandOid X. A SKU
                // with no matching row gets null in all three columns.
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
        /// Reverses Up under the same SQL Server check and in the same order, since the schema
        /// binding also blocks dropping PropertyData while the views reference it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));

                // Dropping the column discards its contents; running Up again restores the column
                // only with empty strings.
                migrationBuilder.DropColumn(
                    name: "PropertyData",
                    table: "Skus",
                    schema: "bd");

                migrationBuilder.DropColumn(
                    name: "PropertyData",
                    table: "AbstractBrands",
                    schema: "bd");

                // Same view text as in Up minus PropertyData, so the views match the tables after
                // the drop.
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

                // PropertyData leaves both branches of the UNION ALL together, keeping their
                // column counts equal.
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
        /// Records the model EF Core expects once this migration is applied. Nothing here runs
        /// against the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // Brand and SubBrand, declared below with HasBaseType, share the AbstractBrands table
            // with this entity. The Discriminator column tells them apart with the values
            // AbstractBrand, Brand and SubBrand.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(100);

                    b.Property<DateTime>("CreatedAt");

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

                    // Marked required to match the NOT NULL column that Up adds; Sku carries the
                    // same entry.
                    b.Property<string>("PropertyData")
                        .IsRequired()
                        .HasMaxLength(5000);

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
                        .HasMaxLength(5000);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(1000);

                    b.Property<string>("Id")
                        .HasMaxLength(100);

                    b.Property<string>("ImageOids")
                        .IsRequired()
                        .HasMaxLength(5000);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(100);

                    b.Property<string>("PropertyData")
                        .IsRequired()
                        .HasMaxLength(5000);

                    b.Property<string>("StandardOids")
                        .IsRequired()
                        .HasMaxLength(5000);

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

                    // Names are unique within a folder. Rows with a null FolderOid fall outside
                    // the filtered index, so two rows named A with null FolderOid may coexist,
                    // while two rows named A in folder F collide.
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
