/*
 * Records an EF Core migration whose Up and Down change nothing in the database, so all it
 * contributes is the target model built in BuildTargetModel. That model maps five entity types to
 * four tables in schema bd. Brand and SubBrand share the AbstractBrands table with their base
 * type, told apart by a Discriminator column. Compared with the model in RenamingIdAndOid,
 * ParentBrandOid is now an optional property of AbstractBrand instead of a required property of
 * SubBrand, and the entity types are named from the Backend.Domain namespace. A derived-type
 * property in a shared table already maps to a nullable column, so the table layout is unchanged
 * and no schema step is needed.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// EF Core applies migrations in the order of the Migration identifier, so this one runs after
    /// RenamingIdAndOid.
    /// </summary>
    [DbContext(typeof(Infrastructure.DbContext.BrandAndDesignDbContext))]
    [Migration("20210428113238_ParentBrandOidMoved")]
    public class ParentBrandOidMoved : Migration
    {
        /// <summary>
        /// Applying this migration issues no schema SQL; EF Core only adds its identifier to the
        /// migrations history table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Reverting likewise changes no table and only removes the history row.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Schema bd becomes the default for every table below, matching the schema argument
            // that RenamingIdAndOid passes to each call.
            modelBuilder.HasDefaultSchema("bd").HasAnnotation("ProductVersion", "3.1.10").HasAnnotation("Relational:MaxIdentifierLength", 128).HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
            {
                // Keys and indexed string columns are capped at 450 characters because a SQL
                // Server index key is limited to 900 bytes and nvarchar uses two bytes per
                // character; columns outside any index use 4000.
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<string>("Description").IsRequired().HasMaxLength(4000);

                b.Property<string>("Discriminator").IsRequired().HasMaxLength(4000);

                b.Property<string>("FolderOid").IsRequired().HasMaxLength(450);

                b.Property<string>("Id").HasMaxLength(450);

                b.Property<System.DateTime>("ModifiedAt");

                b.Property<string>("Name").IsRequired().HasMaxLength(450);

                // With no IsRequired, the AbstractBrands column is nullable, so a Brand row may
                // hold no parent; in the previous model the same column backed the required
                // SubBrand property.
                b.Property<string>("ParentBrandOid").HasMaxLength(4000);

                b.Property<string>("Status").IsRequired().HasMaxLength(4000);

                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                // Unique over the pair, so two brands in one folder cannot share a Name, while the
                // same Name may repeat across folders.
                b.HasIndex("FolderOid", "Name").IsUnique();

                b.ToTable("AbstractBrands");

                // All brand kinds are stored in AbstractBrands, and the Discriminator string,
                // which is AbstractBrand, Brand or SubBrand, tells EF Core which type to build
                // from a row.
                b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Sku", b =>
            {
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<string>("BrandOid").IsRequired().HasMaxLength(4000);

                b.Property<string>("CqJobTemplateOids").IsRequired().HasMaxLength(4000);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<string>("Description").IsRequired().HasMaxLength(4000);

                b.Property<string>("Id").HasMaxLength(450);

                b.Property<string>("ImageOids").IsRequired().HasMaxLength(4000);

                b.Property<string>("Name").IsRequired().HasMaxLength(450);

                b.Property<string>("StandardOids").IsRequired().HasMaxLength(4000);

                b.Property<string>("Status").IsRequired().HasMaxLength(4000);

                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                b.ToTable("Skus");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SkuImage", b =>
            {
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<byte[]>("ImageBlob").IsRequired();

                b.Property<string>("Name").IsRequired().HasMaxLength(4000);

                // Not part of any index, so it keeps the 4000 limit, unlike SkuOid in
                // StandardPoints.
                b.Property<string>("SkuOid").IsRequired().HasMaxLength(4000);

                b.HasKey("Oid");

                b.ToTable("SkuImages");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.StandardPoints", b =>
            {
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<string>("ImageOid").IsRequired().HasMaxLength(450);

                b.Property<bool>("MeasureAverage");

                b.Property<string>("Points").IsRequired().HasMaxLength(4000);

                b.Property<string>("SkuOid").IsRequired().HasMaxLength(450);

                b.Property<string>("StandardOid").IsRequired().HasMaxLength(450);

                b.HasKey("Oid");

                // Allows at most one StandardPoints row for each combination of image, SKU and
                // standard.
                b.HasIndex("ImageOid", "SkuOid", "StandardOid").IsUnique();

                b.ToTable("StandardPoints");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Brand", b =>
            {
                b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                b.HasDiscriminator().HasValue("Brand");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.SubBrand", b =>
            {
                b.HasBaseType("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand");

                b.HasDiscriminator().HasValue("SubBrand");
            });
        }
    }
}
