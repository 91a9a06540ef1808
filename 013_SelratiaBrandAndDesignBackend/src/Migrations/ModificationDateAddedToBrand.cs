/*
 * Adds a non-nullable ModifiedAt DateTime column to the AbstractBrands table in schema bd and
 * records the model that results. Up and Down act only when the provider is SQL Server; with any
 * other provider they issue no SQL, although the migration still counts as applied.
 * BuildTargetModel runs no SQL and lists brands, SKUs, SKU images and standard points, with
 * AbstractBrand now holding ModifiedAt beside CreatedAt.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

#nullable disable

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// By its ID this migration sorts after AddFolderId and UpdateSkuTable. On an empty database it
    /// therefore runs last of the three and finds FolderId and the renamed SKU column already in
    /// place.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210415141046_ModificationDateAddedToBrand")]
    public class ModificationDateAddedToBrand : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // Rows already present must receive a value for the NOT NULL column, and each gets
                // DateTime.MinValue, which such a brand keeps until ModifiedAt is written. No type
                // is passed, so the SQL Server provider derives the column type from DateTime.
                migrationBuilder.AddColumn<DateTime>(
                    name: "ModifiedAt",
                    schema: "bd",
                    table: "AbstractBrands",
                    nullable: false,
                    defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // Reverting drops the column together with every stored ModifiedAt; a later Up
                // restores it with DateTime.MinValue in each row.
                migrationBuilder.DropColumn(
                    name: "ModifiedAt",
                    schema: "bd",
                    table: "AbstractBrands");
            }
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The annotations choose IDENTITY as the SQL Server value generation strategy, which
            // reaches no column here because every key is a string OId. They also record SQL
            // Server's 128-character identifier limit.
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // AbstractBrand, Brand and SubBrand share the AbstractBrands table through
            // table-per-hierarchy mapping, with the Discriminator column naming each row's type.
            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand", b =>
                {
                    b.Property<string>("OId")
                        .HasMaxLength(450);

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Discriminator")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("FolderId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    // ModifiedAt is a non-nullable DateTime with no default in the model, matching
                    // the nullable: false column created by Up.
                    b.Property<DateTime>("ModifiedAt");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    // Unique indexes on Code and Name keep both values distinct across every brand
                    // kind, and the 450 cap keeps each index key at 900 bytes or less.
                    b.HasIndex("Code")
                        .IsUnique();

                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("AbstractBrands");

                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.Sku", b =>
                {
                    b.Property<string>("OId")
                        .HasMaxLength(450);

                    b.Property<string>("BrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("ImageIds")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    // QcJobTemplateIds appears under the plural name given it by UpdateSkuTable
                    // and is required in this model.
                    b.Property<string>("QcJobTemplateIds")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("StandardIds")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    b.HasIndex("Code")
                        .IsUnique();

                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("Skus");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.SkuImage", b =>
                {
                    b.Property<string>("OId")
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    // Image bytes are kept in the row itself; the column is required but has no
                    // length cap.
                    b.Property<byte[]>("ImageBlob")
                        .IsRequired();

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("SkuId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    b.ToTable("SkuImages");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.StandardPoints", b =>
                {
                    b.Property<string>("OId")
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("ImageId")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<bool>("MeasureAverage");

                    b.Property<string>("Points")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("SkuId")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("StandardId")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.HasKey("OId");

                    // The unique composite index admits one StandardPoints row per combination of
                    // ImageId, SkuId and StandardId, which is why those three columns are capped
                    // at 450.
                    b.HasIndex("ImageId", "SkuId", "StandardId")
                        .IsUnique();

                    b.ToTable("StandardPoints");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.Brand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand");

                    b.HasDiscriminator().HasValue("Brand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.SubBrand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand");

                    // ParentBrandId exists only for SubBrand. Because Brand rows share the table,
                    // the database column stays nullable and IsRequired is enforced for SubBrand
                    // entities.
                    b.Property<string>("ParentBrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
        }
    }
}
