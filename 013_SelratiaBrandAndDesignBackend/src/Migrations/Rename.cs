/*
 * Moves the recorded migration history forward without touching the database. Up and Down are
 * empty, and BuildTargetModel repeats, entity for entity, the model that EditUniqueValues ends
 * with. Applying this migration only adds its identifier to the history table, and reverting it
 * only removes that entry.
 */
using System;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// Bound to BrandAndDesignDbContext; its identifier sorts after EditUniqueValues and before
    /// RenamingQcToCq, which fixes the order in which the three are applied.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210416135653_Rename")]
    public class Rename : Migration
    {
        /// <summary>
        /// Left empty, so it needs no provider check; on any database, running it changes nothing
        /// except the history entry.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Also empty, so rolling back past this migration leaves every table and index as
        /// EditUniqueValues left them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// The next migration is generated by comparing the model against this snapshot. What the
        /// next migration produces therefore depends on this snapshot, not on the empty Up.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // Brand, SubBrand and this base type share one AbstractBrands table, and the
            // Discriminator value set for each type tells their rows apart when read.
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

                    // FolderId has the same 450-character limit as the other indexed strings; it
                    // forms the unique pair with Name below.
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

                    // Name may repeat across folders but must be unique within any one FolderId.
                    b.HasIndex("FolderId", "Name")
                        .IsUnique();

                    b.ToTable("AbstractBrands");

                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            // At this point Sku still holds QcJobTemplateIds; RenamingQcToCq replaces that column
            // with CqJobTemplateIds.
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

                    b.HasIndex("Code");

                    b.HasIndex("Name");

                    b.ToTable("Skus");
                });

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

            // StandardPoints keeps one row per ImageId, SkuId and StandardId triple, and the
            // unique index below enforces this. Its only values that are not strings are CreatedAt
            // and the MeasureAverage flag.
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

                    b.HasIndex("ImageId", "SkuId", "StandardId")
                        .IsUnique();

                    b.ToTable("StandardPoints");
                });

            // Brand adds no columns of its own; it only sets its discriminator value.
            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.Brand", b =>
                {
                    b.HasBaseType("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand");

                    b.HasDiscriminator().HasValue("Brand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.SubBrand", b =>
                {
                    // SubBrand's ParentBrandId sits in the shared AbstractBrands table and is
                    // required only for SubBrand rows.
                    b.HasBaseType("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand");

                    b.Property<string>("ParentBrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
        }
    }
}
