/*
 * Adds a required FolderId text column to the AbstractBrands table in schema bd and records the
 * full entity model that results. Entity Framework Core calls Up when applying the migration and
 * Down when reverting it. Both first check IsSqlServer, so under another provider they issue no
 * SQL while the migration is still entered in the history as applied. BuildTargetModel sends no
 * commands and only rebuilds the model paired with this migration: the brand hierarchy, SKUs, SKU
 * images, standard points and a search view.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

#nullable disable

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// The ID in the Migration attribute is the key that orders migrations and the value stored in
    /// the history table, so changing it would make databases that already ran this migration see
    /// it as new.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210324122102_AddFolderId")]
    public class AddFolderId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // FolderId is NOT NULL, so rows already in AbstractBrands need a value when the
                // column appears, and the defaultValue gives each of them the empty string. The
                // nvarchar(4000) type matches the 4000 length declared for FolderId in the target
                // model.
                migrationBuilder.AddColumn<string>(
                    name: "FolderId",
                    schema: "bd",
                    table: "AbstractBrands",
                    type: "nvarchar(4000)",
                    nullable: false,
                    defaultValue: "");
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // Dropping the column throws away every stored FolderId; running Up again brings
                // the column back filled with empty strings, not the earlier values.
                migrationBuilder.DropColumn(
                    name: "FolderId",
                    schema: "bd",
                    table: "AbstractBrands");
            }
        }

        /// <summary>
        /// Describes the model as it stands after this migration without touching the database.
        /// String columns that form a key or take part in an index are capped at 450 characters,
        /// and every other string column at 4000.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // UseIdentityColumns makes IDENTITY the value generation strategy for numeric keys,
            // yet every key shown is a string OId, so no column here is affected. The 128
            // annotation is SQL Server's limit on identifier length.
            modelBuilder
                .HasDefaultSchema("bd")
                .UseIdentityColumns()
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "5.0.1");

            // AbstractBrand, Brand and SubBrand use table-per-hierarchy mapping: all their rows
            // sit in AbstractBrands, and the required Discriminator column tells them apart by
            // holding AbstractBrand, Brand or SubBrand.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Brand.AbstractBrand", b =>
                {
                    // An nvarchar of 450 characters takes 900 bytes, the SQL Server size limit for
                    // a clustered index key such as this primary key.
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

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    // Code and Name each carry a separate unique index, so no two rows of any
                    // brand kind may share a code or share a name; a write that repeats either one
                    // is rejected by the database.
                    b.HasIndex("Code")
                        .IsUnique();

                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("AbstractBrands");

                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Images.SkuImage", b =>
                {
                    b.Property<string>("OId")
                        .HasMaxLength(450);

                    b.Property<DateTime>("CreatedAt");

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

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Sku.Sku", b =>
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

                    // QcJobTemplateId lacks IsRequired, making it the only optional string on Sku
                    // in this model.
                    b.Property<string>("QcJobTemplateId")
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

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Standard.StandardPoints", b =>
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

                    // At most one StandardPoints row may exist for each combination of ImageId,
                    // SkuId and StandardId; a second insert with the same three values fails the
                    // unique index.
                    b.HasIndex("ImageId", "SkuId", "StandardId")
                        .IsUnique();

                    b.ToTable("StandardPoints");
                });

            // UniversalSearch is mapped with ToView, so migrations build no table for it and
            // queries read the universal-search view instead. Nothing on it is indexed, so every
            // string column takes the 4000 length.
            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.UniversalSearch.UniversalSearch", b =>
                {
                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<DateTime>("CreatedAt");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Discriminator")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("OId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.ToView("universal-search");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Brand.Brand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Brand.AbstractBrand");

                    b.HasDiscriminator().HasValue("Brand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Brand.SubBrand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Backend.BrandAndDesign.Domain.Brand.AbstractBrand");

                    // ParentBrandId belongs to SubBrand only. Because it shares the AbstractBrands
                    // table with Brand rows, table-per-hierarchy mapping makes the column nullable
                    // in the database, so IsRequired binds SubBrand entities rather than the
                    // column.
                    b.Property<string>("ParentBrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
        }
    }
}
