/*
 * Creates two SQL Server views that give brands, sub-brands and SKUs one searchable row shape.
 * SubBrandAndParent reads AbstractBrands and fills each row's ModifiedAt, FolderOid and
 * ParentBrandOid from its parent brand when there is one. UniversalSearch stacks those rows on top
 * of the SKU rows. For each SKU it looks up the same three values in SubBrandAndParent through the
 * SKU's BrandOid. Down drops the views in reverse order. The entity snapshot stays as it was,
 * because neither view is mapped to an entity.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Services;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// Its timestamp is later than that of ParentBrandOidMovedBack, so it runs after ModifiedAt has
    /// become nullable, which the view's NULL checks rely on.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210505142512_UniversalSearchView")]
    public class UniversalSearchView : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // On other providers neither view is created, and Down likewise does nothing.
            if (migrationBuilder.IsSqlServer())
            {
                // The self LEFT JOIN pairs each row with its parent, if any. For a brand B,
                // ParentBrandOid is NULL, so no parent matches and the row keeps its own
                // ModifiedAt and FolderOid and reports its own Oid as ParentBrandOid B. For a
                // sub-brand S whose parent is B with FolderOid F1, the row shows FolderOid F1 and
                // ParentBrandOid B. S keeps its own ModifiedAt only when B's is NULL.
                // SCHEMABINDING ties the view to the AbstractBrands columns it names.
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

                // This view must be created second, because it selects from SubBrandAndParent and
                // schema binding requires that view to exist. UNION ALL keeps every row. Each SKU
                // subquery matches rows whose Oid equals the SKU's BrandOid, or whose
                // ParentBrandOid does. A SKU pointing at sub-brand S, whose parent is B, gets B as
                // ParentBrandOid and B's folder. A SKU pointing at brand B matches B and all of
                // B's sub-brands, and TOP 1 takes one of them. If nothing matches, the three
                // columns come out NULL.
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

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // The views are dropped in reverse order of creation, because SQL Server will not
                // drop SubBrandAndParent while the schema-bound UniversalSearch still references
                // it. DbService.DropViewQuery builds each drop statement.
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, view: "UniversalSearch"));
                migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, view: "SubBrandAndParent"));
            }
        }

        /// <summary>
        /// The views do not appear here, so this snapshot declares the same entities as in
        /// ParentBrandOidMovedBack. The view columns are known only to the SQL in Up.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // The views pass Discriminator through unchanged, so brand rows keep their stored type
            // value, while SKU rows get the literal 'Sku' from UniversalSearch.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Discriminator")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("FolderOid")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("Id")
                        .HasMaxLength(450);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("Oid");

                    b.HasIndex("Id");

                    b.HasIndex("Name");

                    b.HasIndex("FolderOid", "Name")
                        .IsUnique();

                    b.ToTable("AbstractBrands");

                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Sku", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(450);

                    b.Property<string>("BrandOid")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("CqJobTemplateOids")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Id")
                        .HasMaxLength(450);

                    b.Property<string>("ImageOids")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("StandardOids")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("Oid");

                    b.HasIndex("Id");

                    b.HasIndex("Name");

                    b.ToTable("Skus");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SkuImage", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<byte[]>("ImageBlob")
                        .IsRequired();

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("SkuOid")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("Oid");

                    b.ToTable("SkuImages");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.StandardPoints", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("ImageOid")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<bool>("MeasureAverage");

                    b.Property<string>("Points")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("SkuOid")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("StandardOid")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.HasKey("Oid");

                    b.HasIndex("ImageOid", "SkuOid", "StandardOid")
                        .IsUnique();

                    b.ToTable("StandardPoints");
                });

#pragma warning disable 612, 618
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Brand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                    b.Property<DateTime>("ModifiedAt");

                    b.HasDiscriminator().HasValue("Brand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SubBrand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                    // For brands this stays NULL. SubBrandAndParent replaces that NULL with the
                    // row's own Oid, so every view row has a ParentBrandOid.
                    b.Property<string>("ParentBrandOid")
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
#pragma warning restore 612, 618
        }
    }
}
