/*
 * Adds integer Height and Width columns to the bd.SkuImages table on the way up and drops them on
 * the way down. Both steps act only when the migration runs against SQL Server; on any other
 * provider, Up and Down change nothing. BuildTargetModel describes the full entity model as it
 * stands once this step has run. It is the only place here that shows the whole bd schema: brands,
 * SKUs, SKU images and standard points, all keyed by string oids.
 */
using System;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// EF orders migrations by the id string in the Migration attribute. This id sorts after the
    /// one on MoveModificationDateToSeparateTable, so this step runs after the brand modification
    /// date has moved out of AbstractBrands.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210517115452_DimensionsAddedToSkuImage")]
    public class DimensionsAddedToSkuImage : Migration
    {
        /// <summary>
        /// Both columns are NOT NULL with a default of 0. SQL Server can therefore add them to a
        /// table that already holds rows, and an image stored before this migration reads back as 0
        /// by 0.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The guard wraps every operation, so a database on another provider gets no Height or
            // Width columns. BuildTargetModel still lists them either way.
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.AddColumn<int>(
                    name: "Height",
                    schema: "bd",
                    table: "SkuImages",
                    nullable: false,
                    defaultValue: 0);

                migrationBuilder.AddColumn<int>(
                    name: "Width",
                    schema: "bd",
                    table: "SkuImages",
                    nullable: false,
                    defaultValue: 0);
            }
        }

        /// <summary>
        /// Reverses Up by dropping both columns, again only on SQL Server. Any dimensions written
        /// after Up ran are lost with them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.DropColumn(
                    name: "Height",
                    schema: "bd",
                    table: "SkuImages");

                migrationBuilder.DropColumn(
                    name: "Width",
                    schema: "bd",
                    table: "SkuImages");
            }
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Sets "bd" as the default schema, which is why every table below lands in bd. It also
            // sets identity columns as the SQL Server value-generation strategy, although every
            // key here is a string Oid.
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // AbstractBrand, Brand and SubBrand share the single AbstractBrands table. Each row's
            // Discriminator column holds "AbstractBrand", "Brand" or "SubBrand", and EF uses that
            // value to pick the CLR type when it materializes the row.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<DateTime>("CreatedAt")
                    .HasColumnType("datetime2");

                b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(1000)
                    .HasColumnType("nvarchar(1000)");

                b.Property<string>("Discriminator")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("Id")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("PropertyData")
                    .IsRequired()
                    .HasMaxLength(4000)
                    .HasColumnType("nvarchar(4000)");

                b.Property<string>("Status")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                // Oid is the primary key in every entity here, a string of at most 100 characters.
                // Id and Name only get plain, non-unique indexes, so two brands may share an Id or
                // a Name.
                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                b.ToTable("AbstractBrands");

                b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
            });

            // A SKU points at its brand through the required BrandOid string, but no foreign key
            // or relationship is declared for it here. ImageOids, StandardOids and
            // CqJobTemplateOids are each one required string column of at most 4000 characters
            // rather than a related table.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Sku", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("BrandOid")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("CqJobTemplateOids")
                    .IsRequired()
                    .HasMaxLength(4000)
                    .HasColumnType("nvarchar(4000)");

                b.Property<DateTime>("CreatedAt")
                    .HasColumnType("datetime2");

                b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(1000)
                    .HasColumnType("nvarchar(1000)");

                b.Property<string>("Id")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("ImageOids")
                    .IsRequired()
                    .HasMaxLength(4000)
                    .HasColumnType("nvarchar(4000)");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("PropertyData")
                    .IsRequired()
                    .HasMaxLength(4000)
                    .HasColumnType("nvarchar(4000)");

                b.Property<string>("StandardOids")
                    .IsRequired()
                    .HasMaxLength(4000)
                    .HasColumnType("nvarchar(4000)");

                b.Property<string>("Status")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                b.ToTable("Skus");
            });

            // SkuImage holds the picture bytes in ImageBlob as varbinary(max) and names its SKU by
            // SkuOid. Height and Width map to non-nullable int columns, matching the columns Up
            // adds.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SkuImage", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<DateTime>("CreatedAt")
                    .HasColumnType("datetime2");

                b.Property<int>("Height")
                    .HasColumnType("int");

                b.Property<byte[]>("ImageBlob")
                    .IsRequired()
                    .HasColumnType("varbinary(max)");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("SkuOid")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<int>("Width")
                    .HasColumnType("int");

                b.HasKey("Oid");

                b.ToTable("SkuImages");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.StandardPoints", b =>
            {
                b.Property<string>("Oid")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<DateTime>("CreatedAt")
                    .HasColumnType("datetime2");

                b.Property<string>("ImageOid")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<bool>("MeasureAverage")
                    .HasColumnType("bit");

                b.Property<string>("Points")
                    .IsRequired()
                    .HasMaxLength(4000)
                    .HasColumnType("nvarchar(4000)");

                b.Property<string>("SkuOid")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.Property<string>("StandardOid")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.HasKey("Oid");

                // Only one StandardPoints row may exist per combination of image, SKU and
                // standard. A second insert with the same three oids fails on this unique index.
                b.HasIndex("ImageOid", "SkuOid", "StandardOid")
                    .IsUnique();

                b.ToTable("StandardPoints");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Brand", b =>
            {
                b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                b.Property<string>("FolderOid")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                // FolderOid is required for Brand but lives in the shared AbstractBrands table.
                // The filter leaves rows with a null FolderOid out of the uniqueness check, so
                // only rows that carry a folder must have distinct names within it.
                b.HasIndex("FolderOid", "Name")
                    .IsUnique()
                    .HasFilter("[FolderOid] IS NOT NULL");

                b.HasDiscriminator().HasValue("Brand");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SubBrand", b =>
            {
                b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                // ParentBrandOid is optional. A SubBrand row without it is treated as its own
                // top-level parent by the SubBrandAndParent view that
                // MoveModificationDateToSeparateTable creates.
                b.Property<string>("ParentBrandOid")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                b.HasDiscriminator().HasValue("SubBrand");
            });
        }
    }
}
