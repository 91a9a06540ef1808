/*
 * Moves the SQL Server schema bd from Id-suffixed reference columns and Code columns to
 * Oid-suffixed columns and an Id column, and records the resulting model. Up drops the four
 * indexes that cover affected columns, renames the columns in place so row data is kept, and
 * rebuilds the indexes under names matching the new columns. Down drops the same indexes, drops
 * the renamed reference and Id columns, and adds the old ones back holding empty strings, or null
 * for ParentBrandId, so those values do not survive a rollback. The key columns are only renamed
 * back to OId. Both directions change nothing when the provider is not SQL Server.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    /// <summary>
    /// The identifier orders this migration before ParentBrandOidMoved.
    /// </summary>
    [DbContext(typeof(Infrastructure.DbContext.BrandAndDesignDbContext))]
    [Migration("20210423183924_RenamingIdAndOid")]
    public class RenamingIdAndOid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because of the provider guard, on any other database Up records the migration
            // without touching the schema.
            if (migrationBuilder.IsSqlServer())
            {
                // The indexes are dropped first so they can be recreated under names following the
                // IX_Table_Columns pattern; renaming a column alone would leave the old index name
                // in place.
                migrationBuilder.DropIndex("IX_StandardPoints_ImageId_SkuId_StandardId", "StandardPoints", "bd");

                // This index on Code returns below as IX_Skus_Id and is still not unique.
                migrationBuilder.DropIndex("IX_Skus_Code", "Skus", "bd");

                migrationBuilder.DropIndex("IX_AbstractBrands_Code", "AbstractBrands", "bd");

                migrationBuilder.DropIndex("IX_AbstractBrands_FolderId_Name", "AbstractBrands", "bd");
                // RenameColumn keeps each column's data and type and changes only the name, so
                // StandardPoints.ImageId becomes ImageOid with every value intact.
                migrationBuilder.RenameColumn("ImageId", "StandardPoints", "ImageOid", "bd");
                migrationBuilder.RenameColumn("SkuId", "StandardPoints", "SkuOid", "bd");

                migrationBuilder.RenameColumn("StandardId", "StandardPoints", "StandardOid", "bd");

                migrationBuilder.RenameColumn("BrandId", "Skus", "BrandOid", "bd");

                // The former Code values become the Id column that IX_Skus_Id covers below.
                migrationBuilder.RenameColumn("Code", "Skus", "Id", "bd");

                migrationBuilder.RenameColumn("CqJobTemplateIds", "Skus", "CqJobTemplateOids", "bd");

                migrationBuilder.RenameColumn("ImageIds", "Skus", "ImageOids", "bd");

                migrationBuilder.RenameColumn("StandardIds", "Skus", "StandardOids", "bd");

                migrationBuilder.RenameColumn("SkuId", "SkuImages", "SkuOid", "bd");

                migrationBuilder.RenameColumn("Code", "AbstractBrands", "Id", "bd");

                migrationBuilder.RenameColumn("FolderId", "AbstractBrands", "FolderOid", "bd");

                // ParentBrandId keeps its nullability through the rename. That fits the model's
                // SubBrand property, since Brand rows in the same table have no parent.
                migrationBuilder.RenameColumn("ParentBrandId", "AbstractBrands", "ParentBrandOid", "bd");

                // OId to Oid changes only letter case, giving each key column the spelling the
                // model uses.
                migrationBuilder.RenameColumn("OId", "StandardPoints", "Oid", "bd");

                migrationBuilder.RenameColumn("OId", "Skus", "Oid", "bd");

                migrationBuilder.RenameColumn("OId", "SkuImages", "Oid", "bd");

                migrationBuilder.RenameColumn("OId", "AbstractBrands", "Oid", "bd");

                // The final true makes this index unique, as is the one Down recreates, so rows
                // that passed the old index also pass this one.
                migrationBuilder.CreateIndex("IX_StandardPoints_ImageOid_SkuOid_StandardOid", "StandardPoints", new[] {"ImageOid", "SkuOid", "StandardOid"}, "bd", true);

                migrationBuilder.CreateIndex("IX_Skus_Id", "Skus", "Id", "bd");

                migrationBuilder.CreateIndex("IX_AbstractBrands_Id", "AbstractBrands", "Id", "bd");

                // Keeps the unique folder-and-name rule of the dropped
                // IX_AbstractBrands_FolderId_Name.
                migrationBuilder.CreateIndex("IX_AbstractBrands_FolderOid_Name", "AbstractBrands", new[] {"FolderOid", "Name"}, "bd", true);
            }
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // As in Up, other providers get no schema change.
            if (migrationBuilder.IsSqlServer())
            {
                // Indexes are dropped before their columns because SQL Server will not drop a
                // column that an index still depends on.
                migrationBuilder.DropIndex("IX_StandardPoints_ImageOid_SkuOid_StandardOid", "StandardPoints", "bd");

                migrationBuilder.DropIndex("IX_Skus_Id", "Skus", "bd");

                migrationBuilder.DropIndex("IX_AbstractBrands_Id", "AbstractBrands", "bd");

                migrationBuilder.DropIndex("IX_AbstractBrands_FolderOid_Name", "AbstractBrands", "bd");

                // The reference and Id columns are dropped rather than renamed back, so their
                // values are discarded, and the columns added below start out empty.
                migrationBuilder.DropColumn("ImageOid", "StandardPoints", "bd");

                migrationBuilder.DropColumn("SkuOid", "StandardPoints", "bd");

                migrationBuilder.DropColumn("StandardOid", "StandardPoints", "bd");

                migrationBuilder.DropColumn("BrandOid", "Skus", "bd");

                migrationBuilder.DropColumn("CqJobTemplateOids", "Skus", "bd");

                migrationBuilder.DropColumn("Id", "Skus", "bd");

                migrationBuilder.DropColumn("ImageOids", "Skus", "bd");

                migrationBuilder.DropColumn("StandardOids", "Skus", "bd");

                migrationBuilder.DropColumn("SkuOid", "SkuImages", "bd");

                migrationBuilder.DropColumn("FolderOid", "AbstractBrands", "bd");

                migrationBuilder.DropColumn("Id", "AbstractBrands", "bd");

                migrationBuilder.DropColumn("ParentBrandOid", "AbstractBrands", "bd");

                // The key columns are the exception: they are renamed back to OId, so primary key
                // values survive the rollback.
                migrationBuilder.RenameColumn("Oid", "StandardPoints", "OId", "bd");

                migrationBuilder.RenameColumn("Oid", "Skus", "OId", "bd");

                migrationBuilder.RenameColumn("Oid", "SkuImages", "OId", "bd");

                migrationBuilder.RenameColumn("Oid", "AbstractBrands", "OId", "bd");

                // Re-added as non-nullable with a default of an empty string, so every existing
                // row receives that value; a StandardPoints row that held some ImageOid ends up
                // with ImageId set to the empty string.
                migrationBuilder.AddColumn<string>("ImageId", "StandardPoints", "nvarchar(450)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("SkuId", "StandardPoints", "nvarchar(450)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("StandardId", "StandardPoints", "nvarchar(450)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("BrandId", "Skus", "nvarchar(4000)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("Code", "Skus", "nvarchar(450)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("CqJobTemplateIds", "Skus", "nvarchar(4000)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("ImageIds", "Skus", "nvarchar(4000)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("StandardIds", "Skus", "nvarchar(4000)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("SkuId", "SkuImages", "nvarchar(4000)", schema: "bd", defaultValue: "");

                migrationBuilder.AddColumn<string>("Code", "AbstractBrands", "nvarchar(450)", schema: "bd", defaultValue: "");

                // FolderId gets a max length of 100 instead of a column type, so the provider
                // derives the type from the length, nvarchar(100) on SQL Server, which is narrower
                // than the 450 used for FolderOid.
                migrationBuilder.AddColumn<string>("FolderId", "AbstractBrands", maxLength: 100, schema: "bd", defaultValue: "");

                // Only ParentBrandId is added as nullable, so existing rows get null rather than
                // an empty string.
                migrationBuilder.AddColumn<string>("ParentBrandId", "AbstractBrands", "nvarchar(4000)", schema: "bd", nullable: true);

                // Indexes are created last because every column they cover must exist by this
                // point.
                migrationBuilder.CreateIndex("IX_StandardPoints_ImageId_SkuId_StandardId", "StandardPoints", new[] {"ImageId", "SkuId", "StandardId"}, "bd", true);

                migrationBuilder.CreateIndex("IX_Skus_Code", "Skus", "Code", "bd");

                migrationBuilder.CreateIndex("IX_AbstractBrands_Code", "AbstractBrands", "Code", "bd");

                migrationBuilder.CreateIndex("IX_AbstractBrands_FolderId_Name", "AbstractBrands", new[] {"FolderId", "Name"}, "bd", true);
            }
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The model recorded for this migration has the same tables and columns as the one in
            // ParentBrandOidMoved, but its entity types are named from Abstractions.Domain.
            modelBuilder.HasDefaultSchema("bd").HasAnnotation("ProductVersion", "3.1.10").HasAnnotation("Relational:MaxIdentifierLength", 128).HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.AbstractBrand", b =>
            {
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<string>("Description").IsRequired().HasMaxLength(4000);

                b.Property<string>("Discriminator").IsRequired().HasMaxLength(4000);

                b.Property<string>("FolderOid").IsRequired().HasMaxLength(450);

                b.Property<string>("Id").HasMaxLength(450);

                b.Property<System.DateTime>("ModifiedAt");

                b.Property<string>("Name").IsRequired().HasMaxLength(450);

                b.Property<string>("Status").IsRequired().HasMaxLength(4000);

                b.HasKey("Oid");

                b.HasIndex("Id");

                b.HasIndex("Name");

                // The same unique folder-and-name rule that Up builds as
                // IX_AbstractBrands_FolderOid_Name.
                b.HasIndex("FolderOid", "Name").IsUnique();

                b.ToTable("AbstractBrands");

                b.HasDiscriminator<string>("Discriminator").HasValue("AbstractBrand");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.Sku", b =>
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

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.SkuImage", b =>
            {
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<byte[]>("ImageBlob").IsRequired();

                b.Property<string>("Name").IsRequired().HasMaxLength(4000);

                b.Property<string>("SkuOid").IsRequired().HasMaxLength(4000);

                b.HasKey("Oid");

                b.ToTable("SkuImages");
            });

            modelBuilder.Entity("Selratia.BrandAndDesign.Abstractions.Domain.StandardPoints", b =>
            {
                b.Property<string>("Oid").HasMaxLength(450);

                b.Property<System.DateTime>("CreatedAt");

                b.Property<string>("ImageOid").IsRequired().HasMaxLength(450);

                b.Property<bool>("MeasureAverage");

                b.Property<string>("Points").IsRequired().HasMaxLength(4000);

                b.Property<string>("SkuOid").IsRequired().HasMaxLength(450);

                b.Property<string>("StandardOid").IsRequired().HasMaxLength(450);

                b.HasKey("Oid");

                // Matches the unique index that Up creates over the three renamed columns.
                b.HasIndex("ImageOid", "SkuOid", "StandardOid").IsUnique();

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

                // Declared on SubBrand and required there, yet it maps to a column in the shared
                // AbstractBrands table that Brand rows leave empty, so the database column stays
                // nullable.
                b.Property<string>("ParentBrandOid").IsRequired().HasMaxLength(4000);

                b.HasDiscriminator().HasValue("SubBrand");
            });
        }
    }
}
