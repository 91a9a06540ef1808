/*
 * Relaxes uniqueness on the Skus and AbstractBrands tables in the bd schema. Up turns the unique
 * single-column indexes on Code and Name into non-unique ones, narrows AbstractBrands.FolderId,
 * and adds a unique index on the FolderId and Name pair, so a brand name only has to be unique
 * within one folder. Down undoes those steps in reverse order. Both directions act only when the
 * provider is SQL Server. BuildTargetModel records the entity model as it stands after Up, and
 * Entity Framework compares against it when the next migration is created.
 */
using System;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// The attributes bind this migration to BrandAndDesignDbContext and give it the identifier
    /// that Entity Framework stores in its migrations history table. Migrations are applied in the
    /// sorted order of these identifiers.
    /// </summary>
    [DbContext(typeof(BrandAndDesignDbContext))]
    [Migration("20210416084353_EditUniqueValues")]
    public class EditUniqueValues : Migration
    {
        /// <summary>
        /// Entity Framework has no operation that changes an index's uniqueness in place. So each
        /// index keeps its name but is dropped and created again without the unique flag.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // On any other provider nothing changes, although the migration is still recorded as
            // applied.
            if (migrationBuilder.IsSqlServer())
            {
                // The four old indexes are dropped first because the CreateIndex calls below reuse
                // the same names, and SQL Server rejects a second index of the same name on a
                // table.
                migrationBuilder.DropIndex(
                    name: "IX_Skus_Code",
                    table: "Skus",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_Skus_Name",
                    table: "Skus",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_Code",
                    table: "AbstractBrands",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_Name",
                    table: "AbstractBrands",
                    schema: "bd");

                // FolderId is narrowed from nvarchar(4000) to a 100-character limit before it
                // becomes a key column of the unique index created last. SQL Server rejects this
                // ALTER if any stored FolderId is longer than that, rather than truncating it.
                migrationBuilder.AlterColumn<string>(
                    name: "FolderId",
                    table: "AbstractBrands",
                    schema: "bd",
                    maxLength: 100,
                    nullable: false,
                    oldClrType: typeof(string),
                    oldType: "nvarchar(4000)");

                // This index is recreated without unique: true, so two Skus may now share a Code;
                // the index still serves lookups by Code.
                migrationBuilder.CreateIndex(
                    name: "IX_Skus_Code",
                    schema: "bd",
                    table: "Skus",
                    column: "Code");

                migrationBuilder.CreateIndex(
                    name: "IX_Skus_Name",
                    schema: "bd",
                    table: "Skus",
                    column: "Name");

                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_Code",
                    schema: "bd",
                    table: "AbstractBrands",
                    column: "Code");

                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_Name",
                    schema: "bd",
                    table: "AbstractBrands",
                    column: "Name");

                // Apart from the key, this is the only unique index left on AbstractBrands. For
                // example, rows (FolderId A, Name X) and (B, X) are both allowed, but a second (A,
                // X) is rejected. Creating the index fails if the table already holds such a
                // duplicate pair.
                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_FolderId_Name",
                    schema: "bd",
                    table: "AbstractBrands",
                    columns: new[] { "FolderId", "Name" },
                    unique: true);
            }
        }

        /// <summary>
        /// Undoes Up in reverse: the composite index is removed, FolderId is widened back to
        /// nvarchar(4000), and the Code and Name indexes are rebuilt as unique.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            if (migrationBuilder.IsSqlServer())
            {
                // The non-unique indexes from Up are dropped so that their names are free for the
                // unique versions recreated at the end.
                migrationBuilder.DropIndex(
                    name: "IX_Skus_Code",
                    table: "Skus",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_Skus_Name",
                    table: "Skus",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_Code",
                    table: "AbstractBrands",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_Name",
                    table: "AbstractBrands",
                    schema: "bd");

                migrationBuilder.DropIndex(
                    name: "IX_AbstractBrands_FolderId_Name",
                    table: "AbstractBrands",
                    schema: "bd");

                migrationBuilder.AlterColumn<string>(
                    name: "FolderId",
                    table: "AbstractBrands",
                    schema: "bd",
                    type: "nvarchar(4000)",
                    nullable: false,
                    oldClrType: typeof(string),
                    oldMaxLength: 100);

                // Making Skus.Code unique again fails if two Skus created after Up share a Code.
                migrationBuilder.CreateIndex(
                    name: "IX_Skus_Code",
                    schema: "bd",
                    table: "Skus",
                    column: "Code",
                    unique: true);

                migrationBuilder.CreateIndex(
                    name: "IX_Skus_Name",
                    schema: "bd",
                    table: "Skus",
                    column: "Name",
                    unique: true);

                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_Code",
                    schema: "bd",
                    table: "AbstractBrands",
                    column: "Code",
                    unique: true);

                // This step fails on names that repeat across folders. With the (A, X) and (B, X)
                // brands from the example in Up, the downgrade stops here until one of them is
                // renamed.
                migrationBuilder.CreateIndex(
                    name: "IX_AbstractBrands_Name",
                    schema: "bd",
                    table: "AbstractBrands",
                    column: "Name",
                    unique: true);
            }
        }

        /// <summary>
        /// Snapshot of the whole model after this migration, built from entity type names given as
        /// strings rather than references to the CLR classes. Entity Framework diffs against it to
        /// work out what the next migration must change.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("bd")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // AbstractBrand is the root of a table-per-hierarchy mapping. Brand and SubBrand below
            // share the AbstractBrands table and are told apart by the Discriminator column.
            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand", b =>
                {
                    // The string key OId is capped at 450 characters, as are Code, FolderId and
                    // Name, the columns used in indexes; the other strings allow 4000.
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

                    // Rows of the base type itself store "AbstractBrand" in Discriminator, while
                    // Brand rows store "Brand" and SubBrand rows store "SubBrand".
                    b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
                });

            // Sku has no unique index in this model; Code and Name are indexed for lookup only.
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

            // SkuImage keeps its image bytes in the required ImageBlob column. Its SkuId has no
            // index or relationship declared here.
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

                    // At most one StandardPoints row may exist for each combination of ImageId,
                    // SkuId and StandardId.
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

                    // ParentBrandId is stored in the shared AbstractBrands table and is required
                    // only for the SubBrand type.
                    b.Property<string>("ParentBrandId")
                        .IsRequired()
                        .HasMaxLength(4000);

                    b.HasDiscriminator().HasValue("SubBrand");
                });
        }
    }
}
