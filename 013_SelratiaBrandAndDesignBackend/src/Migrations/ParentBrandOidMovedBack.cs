/*
 * Changes the ModifiedAt column of bd.AbstractBrands on SQL Server: Up makes it nullable and Down
 * makes it a required datetime2 again. BuildTargetModel records the entity model as it stands
 * after this step. In that model ModifiedAt belongs only to Brand, and Brand, SubBrand and
 * AbstractBrand rows share one table, so rows of the other types have no value for the column. On
 * other database providers, Up and Down change nothing.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// The timestamp prefix of the migration id sets where this step falls in the ordered migration
    /// history of BrandAndDesignDbContext.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210429090411_ParentBrandOidMovedBack")]
    public class ParentBrandOidMovedBack : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // On any provider other than SQL Server the migration runs nothing, yet EF still
            // records it as applied.
            if (migrationBuilder.IsSqlServer())
            {
                // The column has to accept NULL because SubBrand rows stored in the same table
                // never set ModifiedAt.
                migrationBuilder.AlterColumn<DateTime>(
                    name: "ModifiedAt",
                    schema: "bd",
                    table: "AbstractBrands",
                    nullable: true,
                    oldClrType: typeof(DateTime),
                    oldType: "datetime2");
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Going down requires that no row holds NULL in ModifiedAt, because SQL Server refuses
            // to make a column NOT NULL while nulls exist.
            if (migrationBuilder.IsSqlServer())
            {
                migrationBuilder.AlterColumn<DateTime>(
                    name: "ModifiedAt",
                    schema: "bd",
                    table: "AbstractBrands",
                    type: "datetime2",
                    nullable: false,
                    oldClrType: typeof(DateTime),
                    oldNullable: true);
            }
        }

        /// <summary>
        /// EF compares this model snapshot with the next model change to work out later migrations;
        /// it does not touch the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // A limit of 128 matches the maximum length of a SQL Server identifier.
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.AbstractBrand", b =>
                {
                    // Key and indexed strings are capped at 450 characters, which is 900 bytes as
                    // nvarchar and fits SQL Server's index key size limit. Columns that are not
                    // indexed use 4000.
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

                    // A name may repeat across folders but must be unique within one folder.
                    b.HasIndex("FolderOid", "Name")
                        .IsUnique();

                    b.ToTable("AbstractBrands");

                    // Table-per-hierarchy mapping: AbstractBrand, Brand and SubBrand rows all live
                    // in AbstractBrands, and the Discriminator string tells them apart.
                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            modelBuilder.Entity("Selratia.BrandAndDesign.Backend.Domain.Sku", b =>
                {
                    b.Property<string>("Oid")
                        .HasMaxLength(450);

                    // BrandOid is a plain string with no relationship configured, so the database
                    // enforces no foreign key to AbstractBrands.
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

                    // Allows at most one StandardPoints row for each combination of image, SKU and
                    // standard.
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

                    // ParentBrandOid is not required, so it stays NULL for rows that are not
                    // sub-brands.
                    b.Property<string>("ParentBrandOid")
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
#pragma warning restore 612, 618
        }
    }
}
