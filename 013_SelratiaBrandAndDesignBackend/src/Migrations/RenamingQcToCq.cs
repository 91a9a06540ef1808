/*
 * Replaces the Skus column QcJobTemplateIds with CqJobTemplateIds. Up drops the old column and
 * adds the new one, so stored values are not carried across, and each existing Sku starts with an
 * empty string in the new column. Down does the same in the other direction, and both directions
 * act only on SQL Server. BuildTargetModel records the model with the new property name; every
 * other entity matches the snapshot in Rename.
 */
using System;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// Its identifier orders it after Rename in the migration history.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210421093410_RenamingQcToCq")]
    public class RenamingQcToCq : Migration
    {
        /// <summary>
        /// Outside SQL Server the schema is left as it is, although the migration is still recorded
        /// as applied.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // Dropping the column discards all QcJobTemplateIds values; none of them are
                // copied into the column added next.
                migrationBuilder.DropColumn(
                    name: "QcJobTemplateIds",
                    table: "Skus",
                    schema: "bd");

                // The new column is NOT NULL, so SQL Server needs a default to fill the rows
                // already in the table. Every existing Sku therefore gets an empty string.
                migrationBuilder.AddColumn<string>(
                    name: "CqJobTemplateIds",
                    table: "Skus",
                    schema: "bd",
                    nullable: false,
                    defaultValue: "");
            }
        }

        /// <summary>
        /// Mirrors Up: CqJobTemplateIds is dropped together with its values, and QcJobTemplateIds
        /// comes back holding an empty string in every row.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.DropColumn(
                    name: "CqJobTemplateIds",
                    table: "Skus",
                    schema: "bd");

                // The restored column is given nvarchar(4000) explicitly, which matches the
                // 4000-character limit that the earlier snapshots record for QcJobTemplateIds.
                migrationBuilder.AddColumn<string>(
                    name: "QcJobTemplateIds",
                    table: "Skus",
                    type: "nvarchar(4000)",
                    schema: "bd",
                    nullable: false,
                    defaultValue: "");
            }
        }

        /// <summary>
        /// This is the model after this migration, and the next migration is diffed against it.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // AbstractBrand is unchanged: the non-unique Code and Name indexes and the unique
            // FolderId and Name pair from EditUniqueValues remain.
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
                        .HasMaxLength(450);

                    b.Property<DateTime>("ModifiedAt");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(450);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    b.HasIndex("Code");

                    b.HasIndex("Name");

                    b.HasIndex("FolderId", "Name")
                        .IsUnique();

                    b.ToTable("AbstractBrands");

                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            // Sku is the only entity that differs from the previous snapshot. CqJobTemplateIds
            // takes the place of QcJobTemplateIds, with the same 4000-character limit, and is
            // listed in alphabetical position after Code.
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

                    b.Property<string>("CqJobTemplateIds")
                        .IsRequired()
                        .HasMaxLength(4000);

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

                    b.Property<string>("StandardIds")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasKey("OId");

                    b.HasIndex("Code");

                    b.HasIndex("Name");

                    b.ToTable("Skus");
                });

            // SkuImage keeps SkuId at 4000 characters and unindexed. The SkuId of StandardPoints,
            // by contrast, is capped at 450 because it is part of an index.
            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.SkuImage", b =>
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

                    // The index is unique over the three ids, so a second row for the same
                    // ImageId, SkuId and StandardId is rejected.
                    b.HasIndex("ImageId", "SkuId", "StandardId")
                        .IsUnique();

                    b.ToTable("StandardPoints");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.Brand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand");

                    b.HasDiscriminator().HasValue("Brand");
                });

            // SubBrand extends the AbstractBrands hierarchy with a required ParentBrandId and is
            // stored with the discriminator value "SubBrand".
            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.SubBrand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand");

                    b.Property<string>("ParentBrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
        }
    }
}
