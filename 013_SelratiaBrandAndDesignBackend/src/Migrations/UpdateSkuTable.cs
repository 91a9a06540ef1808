/*
 * Renames the Skus column QcJobTemplateId to QcJobTemplateIds in schema bd and renames it back on
 * revert, keeping the stored values in both directions. Up and Down run only under SQL Server;
 * with another provider they issue no SQL. BuildTargetModel records the model after the rename. In
 * it, Sku carries the required plural property, and AbstractBrand has FolderId but not yet
 * ModifiedAt.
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
    /// The ID places this migration after AddFolderId and before ModificationDateAddedToBrand, so
    /// the brand table it sees has FolderId and no ModifiedAt.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210406133438_UpdateSkuTable")]
    public class UpdateSkuTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // Only the name changes. On SQL Server the rename is carried out with sp_rename,
                // so every stored value stays in place, and the column's type, length and
                // nullability are not altered by this call.
                migrationBuilder.RenameColumn(
                    name: "QcJobTemplateId",
                    schema: "bd",
                    table: "Skus",
                    newName: "QcJobTemplateIds");
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // Down swaps name and newName from Up, so applying and then reverting leaves the
                // Skus column named as it was before.
                migrationBuilder.RenameColumn(
                    name: "QcJobTemplateIds",
                    schema: "bd",
                    table: "Skus",
                    newName: "QcJobTemplateId");
            }
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The annotations set IDENTITY as the value generation strategy, which affects no
            // column since all keys are string OIds. They also note the 128-character SQL Server
            // identifier limit.
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // All brand kinds live in AbstractBrands and are told apart by the Discriminator
            // column. FolderId is required, with the same 4000 length that AddFolderId gave the
            // column.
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

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    // Code and Name must each be unique across every brand kind, and their 450 cap
                    // keeps each index key at no more than 900 bytes.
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

                    // BrandId is a plain required string on Sku with no index or relationship in
                    // this model, hence its 4000 length.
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

                    // QcJobTemplateIds is the property the rename in Up targets; the model marks
                    // it required with a 4000 cap.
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

                    // Image bytes sit in the row itself, required and without a length cap.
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

                    // Only one StandardPoints row may exist for a given ImageId, SkuId and
                    // StandardId; inserting the same triple again violates this unique index.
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

                    // ParentBrandId belongs to SubBrand alone. Since Brand rows share the table,
                    // table-per-hierarchy mapping leaves the database column nullable, and
                    // IsRequired applies to SubBrand entities.
                    b.Property<string>("ParentBrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
        }
    }
}
