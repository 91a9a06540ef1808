/*
 * Widens the Name column of the pos.Collection table from 50 to 255 Unicode characters and
 * describes the whole entity model that results. The migrations runner calls Up to move a database
 * forward and Down to move it back. Each makes one AlterColumn call on the same column, keeps it
 * NOT NULL, and passes the old type so the provider can build the ALTER statement.
 * BuildTargetModel rebuilds the model as it stands after Up, in three passes. First come each
 * entity's columns, keys, indexes and table or view, then the relationships between entities, then
 * the navigations those relationships created, and each pass relies on the one before.
 */
using System;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using Selratia.ColorHub.Infrastructure.DbContext;

#nullable disable

namespace Selratia.ColorHub.Migrations;

/// <summary>
/// DbContext binds this migration to PosDbContext, so migration commands run for that context find
/// it and ignore it for any other. The Migration id is the value written to the migrations history
/// table once Up succeeds. Migrations are ordered by these ids, so the string must stay unchanged
/// once a database has recorded it.
/// </summary>
[DbContext(typeof(PosDbContext))]
[Migration("20250515152835_UpdateCollectionNameMaxLength")]
public class UpdateCollectionNameMaxLength : Migration {

  /// <inheritdoc />
  protected override void Up(MigrationBuilder migrationBuilder) {

    // Raises the limit from 50 to 255 characters. An nvarchar character takes 2 bytes, so the
    // largest stored name grows from 100 to 510 bytes, still under 900 bytes, the smallest SQL
    // Server index key limit; that matters because Name has a unique index in the model below.
    // Widening keeps every existing value, since each already fits in 50 characters. The old*
    // arguments describe the column as it is now, and nullable false keeps the NOT NULL rule on
    // both sides. Table "Collection" and schema "pos" must match this entity's ToTable call
    // further down.
    migrationBuilder.AlterColumn<string>(
      name: "Name",
      table: "Collection",
      type: "nvarchar(255)",
      maxLength: 255,
      nullable: false,
      schema: "pos",
      oldClrType: typeof(string),
      oldType: "nvarchar(50)",
      oldMaxLength: 50);

  }

  /// <inheritdoc />
  protected override void Down(MigrationBuilder migrationBuilder) {

    // Narrows the column back to nvarchar(50), the exact reverse of Up, with the old* arguments
    // now describing the 255-character column that Up left. SQL Server rejects the ALTER if any
    // stored name is longer than 50 characters. For example, a 60-character name saved after Up
    // makes Down fail until that row is shortened or removed. Because Name is unique, shortening
    // two long names to the same first 50 characters would also break the index.
    migrationBuilder.AlterColumn<string>(
      name: "Name",
      table: "Collection",
      type: "nvarchar(50)",
      maxLength: 50,
      nullable: false,
      schema: "pos",
      oldClrType: typeof(string),
      oldType: "nvarchar(255)",
      oldMaxLength: 255);
  }

  /// <inheritdoc />
  protected override void BuildTargetModel(ModelBuilder modelBuilder) {
    // Tables or views mapped without a schema go to pos; every ToTable and ToView below names pos
    // explicitly as well, so the two agree. MaxIdentifierLength 128 matches SQL Server's limit on
    // identifier length and caps the names EF builds for keys, indexes and foreign keys.
    // ProductVersion records the EF Core version this model description was written against.
    _ = modelBuilder
        .HasDefaultSchema("pos")
        .HasAnnotation("ProductVersion", "9.0.4")
        .HasAnnotation("Relational:MaxIdentifierLength", 128);

    // Makes SQL Server IDENTITY the model-wide strategy for generated integer keys. Every primary
    // key in this model is made of Guid columns, so no key column here becomes an IDENTITY column.
    _ = modelBuilder.UseIdentityColumns();

    // One row per pairing of a product with a target color. The composite key on ProductId and
    // TargetColorId rejects a second row for the same pair with a key violation. Neither key
    // column, nor RecipeId, takes part in a declared relationship, so the database checks none of
    // them against another table. Unlike most blocks below, these Property calls are not prefixed
    // with a discard, which changes nothing in what they configure.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.AssignmentAggregate.ColorAssignment", b => {

                                                                                         // Key columns are listed first and the remaining
                                                                                         // columns follow in alphabetical order, the same
                                                                                         // layout the other entity blocks use; the order of
                                                                                         // these calls does not set the key, HasKey does.
                                                                                         b.Property<Guid>("ProductId")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                         // TargetColorId is a plain Guid column. No
                                                                                         // relationship to the Colors table is declared, so a
                                                                                         // value that names no color is still accepted.
                                                                                         b.Property<Guid>("TargetColorId")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                         // DateTime maps to datetime2, which stores no time
                                                                                         // zone offset, and both date columns are
                                                                                         // non-nullable with no database default. Each insert
                                                                                         // therefore writes whatever value the entity holds,
                                                                                         // and every writer must use the same clock
                                                                                         // convention, UTC or local time, for comparisons to
                                                                                         // make sense.
                                                                                         b.Property<DateTime>("CreationDate")
                                                                                             .HasColumnType("datetime2");

                                                                                         // The three DeltaE columns and both Metamerism
                                                                                         // columns are non-nullable doubles. SQL Server float
                                                                                         // is 8-byte double precision, so values round-trip
                                                                                         // to .NET double without loss, and no row can be
                                                                                         // saved without a value in each.
                                                                                         b.Property<double>("DeltaE2000")
                                                                                             .HasColumnType("float");

                                                                                         b.Property<double>("DeltaE76")
                                                                                             .HasColumnType("float");

                                                                                         b.Property<double>("DeltaECMC")
                                                                                             .HasColumnType("float");

                                                                                         // Id is neither part of the key nor marked
                                                                                         // ValueGeneratedOnAdd, so EF never supplies a value.
                                                                                         // The column receives exactly what the entity holds
                                                                                         // at save, and nothing makes it unique.
                                                                                         b.Property<Guid>("Id")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                         b.Property<double>("Metamerism")
                                                                                             .HasColumnType("float");

                                                                                         b.Property<double>("Metamerism2")
                                                                                             .HasColumnType("float");

                                                                                         b.Property<DateTime>("ModificationDate")
                                                                                             .HasColumnType("datetime2");

                                                                                         // RecipeId is required but has no declared
                                                                                         // relationship to the Recipes table, so the database
                                                                                         // does not check that it names an existing recipe.
                                                                                         b.Property<Guid>("RecipeId")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                         // The key's first column is ProductId, so its index
                                                                                         // also serves lookups by ProductId alone. Searches
                                                                                         // by TargetColorId alone cannot seek on it, and no
                                                                                         // separate index on that column is declared.
                                                                                         b.HasKey("ProductId",
                                                                                                  "TargetColorId");

                                                                                         // The table is the plural ColorAssignments in pos;
                                                                                         // raw SQL and views have to use this name, not the
                                                                                         // entity name.
                                                                                         _ = b.ToTable("ColorAssignments",
                                                                                                       "pos");
                                                                                       });

    // Brands form a tree. ParentBrandId is a nullable self-reference, configured in the
    // relationship section below, and a null parent marks a top-level brand. Description, Name and
    // Sku are required, so an insert with a null in any of them fails. A brand owns its items and
    // custom properties through cascading relationships, so deleting it reaches into those tables.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.Brand", b => {

                                                                                  // ValueGeneratedOnAdd on a Guid key lets EF create
                                                                                  // the Id when a brand is added with the key still
                                                                                  // unset. On SQL Server those generated Guids are
                                                                                  // sequential, which keeps inserts near the end of
                                                                                  // the primary key index.
                                                                                  _ = b.Property<Guid>("Id")
                                                                                       .ValueGeneratedOnAdd()
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  _ = b.Property<DateTime>("CreationDate")
                                                                                       .HasColumnType("datetime2");

                                                                                  // Required text capped at 2000 characters, up to
                                                                                  // 4000 bytes as nvarchar. SQL Server rejects a
                                                                                  // longer value on save instead of cutting it off.
                                                                                  _ = b.Property<string>("Description")
                                                                                       .IsRequired()
                                                                                       .HasMaxLength(2000)
                                                                                       .HasColumnType("nvarchar(2000)");

                                                                                  _ = b.Property<DateTime>("ModificationDate")
                                                                                       .HasColumnType("datetime2");

                                                                                  // Name and Sku are both required and capped at 255
                                                                                  // characters. Neither has a unique index, so two
                                                                                  // brands may share a name or a SKU.
                                                                                  _ = b.Property<string>("Name")
                                                                                       .IsRequired()
                                                                                       .HasMaxLength(255)
                                                                                       .HasColumnType("nvarchar(255)");

                                                                                  // Nullable because the root of a brand tree has no
                                                                                  // parent. The foreign key on this column is declared
                                                                                  // in the relationship section, not here.
                                                                                  _ = b.Property<Guid?>("ParentBrandId")
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  _ = b.Property<string>("Sku")
                                                                                       .IsRequired()
                                                                                       .HasMaxLength(255)
                                                                                       .HasColumnType("nvarchar(255)");

                                                                                  // SourceId is required but has neither an index nor
                                                                                  // a relationship for Brand. In contrast, Can and
                                                                                  // Ingredient put a unique index on their SourceId.
                                                                                  _ = b.Property<Guid>("SourceId")
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  // On SQL Server the primary key is clustered by
                                                                                  // default, so Brand rows are stored in Id order.
                                                                                  _ = b.HasKey("Id");

                                                                                  // Adds a separate non-unique index on Id next to the
                                                                                  // index the primary key already has. BrandItem and
                                                                                  // BrandItemMeasurementPoint declare the same kind of
                                                                                  // index.
                                                                                  _ = b.HasIndex("Id");

                                                                                  // Index on the parent foreign key. It serves loading
                                                                                  // a parent's SubBrands and the database's check for
                                                                                  // children when a parent row is deleted.
                                                                                  _ = b.HasIndex("ParentBrandId");

                                                                                  // Plural table name Brands in the pos schema.
                                                                                  _ = b.ToTable("Brands",
                                                                                                "pos");
                                                                                });

    // Text name/value rows owned by one brand through the required BrandId. Deleting the brand
    // deletes its rows through the cascade declared below. PropertyTypeId is a short string, not a
    // Guid, and takes part in no relationship, so any value of up to 20 characters passes the
    // database.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandCustomProperty", b => {

                                                                                                       _ = b.Property<Guid>("Id")
                                                                                                            .ValueGeneratedOnAdd()
                                                                                                            .HasColumnType("uniqueidentifier");

                                                                                                       // Non-nullable, so every custom property must belong
                                                                                                       // to a brand; saving one with an unknown BrandId
                                                                                                       // fails on the foreign key declared below.
                                                                                                       _ = b.Property<Guid>("BrandId")
                                                                                                            .HasColumnType("uniqueidentifier");

                                                                                                       _ = b.Property<DateTime>("CreationDate")
                                                                                                            .HasColumnType("datetime2");

                                                                                                       _ = b.Property<DateTime>("ModificationDate")
                                                                                                            .HasColumnType("datetime2");

                                                                                                       // Capped at 20 characters, 40 bytes as nvarchar,
                                                                                                       // which keeps the index on this column small. A
                                                                                                       // longer type id fails on save.
                                                                                                       _ = b.Property<string>("PropertyTypeId")
                                                                                                            .IsRequired()
                                                                                                            .HasMaxLength(20)
                                                                                                            .HasColumnType("nvarchar(20)");

                                                                                                       // Value is required and limited to 255 characters
                                                                                                       // whatever the property type. No per-type format is
                                                                                                       // enforced in the database.
                                                                                                       _ = b.Property<string>("Value")
                                                                                                            .IsRequired()
                                                                                                            .HasMaxLength(255)
                                                                                                            .HasColumnType("nvarchar(255)");

                                                                                                       _ = b.HasKey("Id");

                                                                                                       // Index on the foreign key. It serves loading a
                                                                                                       // brand's CustomProperties and finding the rows the
                                                                                                       // cascade removes when that brand is deleted.
                                                                                                       _ = b.HasIndex("BrandId");

                                                                                                       // Non-unique, so one brand may hold several rows
                                                                                                       // with the same PropertyTypeId; this index serves
                                                                                                       // filtering by type across all brands.
                                                                                                       _ = b.HasIndex("PropertyTypeId");

                                                                                                       _ = b.ToTable("BrandCustomProperties",
                                                                                                                     "pos");
                                                                                                     });

    // An item under a brand. The required BrandId cascades, so removing a brand removes its items
    // and, through further cascades, their custom properties, images and measurement points.
    // Shades reference items with NoAction, so the database refuses any such delete while a shade
    // still points at an item in that chain.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItem", b => {

                                                                                     _ = b.Property<Guid>("Id")
                                                                                          .ValueGeneratedOnAdd()
                                                                                          .HasColumnType("uniqueidentifier");

                                                                                     // Non-nullable: an item cannot exist without a
                                                                                     // brand, and its brand must already exist when the
                                                                                     // item is saved.
                                                                                     _ = b.Property<Guid>("BrandId")
                                                                                          .HasColumnType("uniqueidentifier");

                                                                                     _ = b.Property<DateTime>("CreationDate")
                                                                                          .HasColumnType("datetime2");

                                                                                     // Description is required here with the same
                                                                                     // 2000-character cap as Brand. Shade's Description
                                                                                     // is optional, so the two cannot be copied into each
                                                                                     // other without care for null.
                                                                                     _ = b.Property<string>("Description")
                                                                                          .IsRequired()
                                                                                          .HasMaxLength(2000)
                                                                                          .HasColumnType("nvarchar(2000)");

                                                                                     _ = b.Property<DateTime>("ModificationDate")
                                                                                          .HasColumnType("datetime2");

                                                                                     _ = b.Property<string>("Name")
                                                                                          .IsRequired()
                                                                                          .HasMaxLength(255)
                                                                                          .HasColumnType("nvarchar(255)");

                                                                                     // Sku is required but not unique, so the database
                                                                                     // allows two items with the same SKU, even under the
                                                                                     // same brand.
                                                                                     _ = b.Property<string>("Sku")
                                                                                          .IsRequired()
                                                                                          .HasMaxLength(255)
                                                                                          .HasColumnType("nvarchar(255)");

                                                                                     // Required SourceId with no index or relationship,
                                                                                     // as on Brand.
                                                                                     _ = b.Property<Guid>("SourceId")
                                                                                          .HasColumnType("uniqueidentifier");

                                                                                     _ = b.HasKey("Id");

                                                                                     // Index on the foreign key, used to load a brand's
                                                                                     // BrandItems and by the cascade delete from Brands.
                                                                                     _ = b.HasIndex("BrandId");

                                                                                     // Another non-unique index on Id alongside the
                                                                                     // primary key, as on Brand.
                                                                                     _ = b.HasIndex("Id");

                                                                                     // Plural table name BrandItems in pos.
                                                                                     _ = b.ToTable("BrandItems",
                                                                                                   "pos");
                                                                                   });

    // Same shape as BrandCustomProperty but owned by a brand item. Deleting the item cascades to
    // these rows, and deleting the item's brand reaches them through two cascades.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemCustomProperty", b => {

                                                                                                       _ = b.Property<Guid>("Id")
                                                                                                            .ValueGeneratedOnAdd()
                                                                                                            .HasColumnType("uniqueidentifier");

                                                                                                       // Required owner key. A row cannot outlive its item,
                                                                                                       // and an insert naming a missing item fails on the
                                                                                                       // foreign key.
                                                                                                       _ = b.Property<Guid>("BrandItemId")
                                                                                                            .HasColumnType("uniqueidentifier");

                                                                                                       _ = b.Property<DateTime>("CreationDate")
                                                                                                            .HasColumnType("datetime2");

                                                                                                       _ = b.Property<DateTime>("ModificationDate")
                                                                                                            .HasColumnType("datetime2");

                                                                                                       // Same 20-character string type id as on brand
                                                                                                       // properties; the two tables share the format but
                                                                                                       // not a lookup table.
                                                                                                       _ = b.Property<string>("PropertyTypeId")
                                                                                                            .IsRequired()
                                                                                                            .HasMaxLength(20)
                                                                                                            .HasColumnType("nvarchar(20)");

                                                                                                       _ = b.Property<string>("Value")
                                                                                                            .IsRequired()
                                                                                                            .HasMaxLength(255)
                                                                                                            .HasColumnType("nvarchar(255)");

                                                                                                       _ = b.HasKey("Id");

                                                                                                       // Index on the owner key, used by the cascade and by
                                                                                                       // loading an item's CustomProperties.
                                                                                                       _ = b.HasIndex("BrandItemId");

                                                                                                       // Non-unique index for filtering by type, so an item
                                                                                                       // may hold repeated types.
                                                                                                       _ = b.HasIndex("PropertyTypeId");

                                                                                                       _ = b.ToTable("BrandItemCustomProperties",
                                                                                                                     "pos");
                                                                                                     });

    // Keeps the image bytes in the row itself. Loading an image entity reads the whole blob unless
    // the query selects only other columns. Each image belongs to one brand item and is removed
    // with it, and its measurement points are removed in turn.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemImage", b => {

                                                                                           _ = b.Property<Guid>("Id")
                                                                                                .ValueGeneratedOnAdd()
                                                                                                .HasColumnType("uniqueidentifier");

                                                                                           _ = b.Property<Guid>("BrandItemId")
                                                                                                .HasColumnType("uniqueidentifier");

                                                                                           _ = b.Property<DateTime>("CreationDate")
                                                                                                .HasColumnType("datetime2");

                                                                                           // Width and Height are non-nullable ints with no
                                                                                           // range check, so the database accepts zero or
                                                                                           // negative sizes as given.
                                                                                           _ = b.Property<int>("Height")
                                                                                                .HasColumnType("int");

                                                                                           // Required varbinary(max), which holds up to 2 GB
                                                                                           // per value on SQL Server. A null byte array fails
                                                                                           // on save, but a zero-length array is a valid
                                                                                           // non-null value.
                                                                                           _ = b.Property<byte[]>("ImageBlob")
                                                                                                .IsRequired()
                                                                                                .HasColumnType("varbinary(max)");

                                                                                           _ = b.Property<DateTime>("ModificationDate")
                                                                                                .HasColumnType("datetime2");

                                                                                           // Required but nvarchar(max). SQL Server cannot use
                                                                                           // a max column as an index key, and no index is
                                                                                           // declared on it.
                                                                                           _ = b.Property<string>("Name")
                                                                                                .IsRequired()
                                                                                                .HasColumnType("nvarchar(max)");

                                                                                           _ = b.Property<Guid>("SourceId")
                                                                                                .HasColumnType("uniqueidentifier");

                                                                                           // Type is stored as a plain int with no value
                                                                                           // conversion or check constraint, so any int value
                                                                                           // is accepted.
                                                                                           _ = b.Property<int>("Type")
                                                                                                .HasColumnType("int");

                                                                                           _ = b.Property<int>("Width")
                                                                                                .HasColumnType("int");

                                                                                           _ = b.HasKey("Id");

                                                                                           // Index on the owner key, used to load an item's
                                                                                           // BrandItemImages and by the cascade from
                                                                                           // BrandItems.
                                                                                           _ = b.HasIndex("BrandItemId");

                                                                                           _ = b.ToTable("BrandItemImages",
                                                                                                         "pos");
                                                                                         });

    // A point placed on an image, stored as two doubles with no range check. Each row belongs to
    // one image and is deleted with it. ShadeId refers to a shade only by value: no relationship
    // is declared, so deleting a shade leaves these rows untouched and a missing shade is not
    // detected by the database.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemMeasurementPoint", b => {

                                                                                                      _ = b.Property<Guid>("Id")
                                                                                                           .ValueGeneratedOnAdd()
                                                                                                           .HasColumnType("uniqueidentifier");

                                                                                                      // Required owner key; the foreign key and its
                                                                                                      // cascade are declared in the relationship section.
                                                                                                      _ = b.Property<Guid>("BrandItemImageId")
                                                                                                           .HasColumnType("uniqueidentifier");

                                                                                                      // Comment and Label have no IsRequired, so null is
                                                                                                      // stored as NULL; each is capped at 255 characters.
                                                                                                      _ = b.Property<string>("Comment")
                                                                                                           .HasMaxLength(255)
                                                                                                           .HasColumnType("nvarchar(255)");

                                                                                                      _ = b.Property<DateTime>("CreationDate")
                                                                                                           .HasColumnType("datetime2");

                                                                                                      _ = b.Property<string>("Label")
                                                                                                           .HasMaxLength(255)
                                                                                                           .HasColumnType("nvarchar(255)");

                                                                                                      // bool maps to SQL Server bit, storing false as 0
                                                                                                      // and true as 1; the column is non-nullable.
                                                                                                      _ = b.Property<bool>("MeasureAverage")
                                                                                                           .HasColumnType("bit");

                                                                                                      _ = b.Property<DateTime>("ModificationDate")
                                                                                                           .HasColumnType("datetime2");

                                                                                                      // PointX and PointY are required doubles stored as
                                                                                                      // float; the database does not limit them to the
                                                                                                      // image's Width and Height.
                                                                                                      _ = b.Property<double>("PointX")
                                                                                                           .HasColumnType("float");

                                                                                                      _ = b.Property<double>("PointY")
                                                                                                           .HasColumnType("float");

                                                                                                      // Required Guid with no relationship or index, so
                                                                                                      // searches by shade scan the table.
                                                                                                      _ = b.Property<Guid>("ShadeId")
                                                                                                           .HasColumnType("uniqueidentifier");

                                                                                                      // Non-nullable int with no unique index, so two
                                                                                                      // points on one image may carry the same SortOrder.
                                                                                                      _ = b.Property<int>("SortOrder")
                                                                                                           .HasColumnType("int");

                                                                                                      _ = b.HasKey("Id");

                                                                                                      // Index on the owner key, used by loading an image's
                                                                                                      // MeasurementPoints and by the cascade from
                                                                                                      // BrandItemImages.
                                                                                                      _ = b.HasIndex("BrandItemImageId");

                                                                                                      // Another non-unique index on Id next to the primary
                                                                                                      // key.
                                                                                                      _ = b.HasIndex("Id");

                                                                                                      _ = b.ToTable("BrandItemMeasurementPoints",
                                                                                                                    "pos");
                                                                                                    });

    // The unique index on SourceId lets each source value appear in only one can; saving a second
    // can with the same SourceId fails with a unique-key violation. Components are stored in
    // CanComponent rows that are deleted together with their can.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanAggregate.Can", b => {

                                                                          _ = b.Property<Guid>("Id")
                                                                               .ValueGeneratedOnAdd()
                                                                               .HasColumnType("uniqueidentifier");

                                                                          _ = b.Property<DateTime>("CreationDate")
                                                                               .HasColumnType("datetime2");

                                                                          // MaxAmount, MinAmount, NominalAmount and
                                                                          // PrefilledAmount are required doubles. No check
                                                                          // constraint ties them together, so the database
                                                                          // accepts a MinAmount larger than MaxAmount.
                                                                          _ = b.Property<double>("MaxAmount")
                                                                               .HasColumnType("float");

                                                                          _ = b.Property<double>("MinAmount")
                                                                               .HasColumnType("float");

                                                                          _ = b.Property<DateTime>("ModificationDate")
                                                                               .HasColumnType("datetime2");

                                                                          // Can names are capped at 100 characters, shorter
                                                                          // than the 255 used by most names in this model, and
                                                                          // are not unique.
                                                                          _ = b.Property<string>("Name")
                                                                               .IsRequired()
                                                                               .HasMaxLength(100)
                                                                               .HasColumnType("nvarchar(100)");

                                                                          _ = b.Property<double>("NominalAmount")
                                                                               .HasColumnType("float");

                                                                          _ = b.Property<double>("PrefilledAmount")
                                                                               .HasColumnType("float");

                                                                          _ = b.Property<Guid>("SourceId")
                                                                               .HasColumnType("uniqueidentifier");

                                                                          // Unit is a plain int with no conversion or range
                                                                          // check.
                                                                          _ = b.Property<int>("Unit")
                                                                               .HasColumnType("int");

                                                                          _ = b.HasKey("Id");

                                                                          // Unique over SourceId only. With nonclustered
                                                                          // unique indexes SQL Server also enforces this
                                                                          // against existing rows, so adding a duplicate
                                                                          // directly in SQL fails the same way.
                                                                          _ = b.HasIndex("SourceId")
                                                                               .IsUnique();

                                                                          _ = b.ToTable("Cans",
                                                                                        "pos");
                                                                        });

    // One ingredient share of a can. The required CanId cascades from Cans, while IngredientId has
    // no relationship. No rule makes the PercentageOfPrefilled values of one can add up to any
    // total.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanAggregate.CanComponent", b => {

                                                                                   _ = b.Property<Guid>("Id")
                                                                                        .ValueGeneratedOnAdd()
                                                                                        .HasColumnType("uniqueidentifier");

                                                                                   _ = b.Property<Guid>("CanId")
                                                                                        .HasColumnType("uniqueidentifier");

                                                                                   _ = b.Property<DateTime>("CreationDate")
                                                                                        .HasColumnType("datetime2");

                                                                                   // IngredientId is required but not checked against
                                                                                   // Ingredients, so deleting an ingredient leaves
                                                                                   // these rows in place.
                                                                                   _ = b.Property<Guid>("IngredientId")
                                                                                        .HasColumnType("uniqueidentifier");

                                                                                   _ = b.Property<DateTime>("ModificationDate")
                                                                                        .HasColumnType("datetime2");

                                                                                   // Non-nullable double with no range check, so the
                                                                                   // database accepts values below zero or above any
                                                                                   // total.
                                                                                   _ = b.Property<double>("PercentageOfPrefilled")
                                                                                        .HasColumnType("float");

                                                                                   _ = b.HasKey("Id");

                                                                                   // Index on the owner key, used by loading a can's
                                                                                   // Components and by the cascade delete.
                                                                                   _ = b.HasIndex("CanId");

                                                                                   // The table name is singular, CanComponent, while
                                                                                   // its parent table is the plural Cans; SQL that
                                                                                   // joins them must spell both as given.
                                                                                   _ = b.ToTable("CanComponent",
                                                                                                 "pos");
                                                                                 });

    // The entity whose Name column Up and Down alter; this block shows the 255-character state
    // reached after Up. Because of the unique index on Name, two collections cannot share a name.
    // Uniqueness follows the column's collation, so under a case-insensitive collation names that
    // differ only by case also collide.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CollectionAggregate.Collection", b => {

                                                                                       _ = b.Property<Guid>("Id")
                                                                                            .ValueGeneratedOnAdd()
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       _ = b.Property<DateTime>("CreationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       _ = b.Property<DateTime>("ModificationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       // From this state on, a 255-character name is
                                                                                       // accepted; the same save against the 50-character
                                                                                       // column before Up fails with a truncation error.
                                                                                       _ = b.Property<string>("Name")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(255)
                                                                                            .HasColumnType("nvarchar(255)");

                                                                                       _ = b.HasKey("Id");

                                                                                       // Saving a second collection with an existing name
                                                                                       // throws when SaveChanges runs, not when the entity
                                                                                       // is added.
                                                                                       _ = b.HasIndex("Name")
                                                                                            .IsUnique();

                                                                                       // Singular table name Collection, the same name that
                                                                                       // Up and Down pass to AlterColumn.
                                                                                       _ = b.ToTable("Collection",
                                                                                                     "pos");
                                                                                     });

    // Most columns here are optional: Aperture, Contrast, Gloss60, both instrument strings,
    // PreviewRgb and SpectralData all accept NULL. Cutoff, MeasGeometryType and SourceId are
    // required. Coordinates live in ColorCoordinates and point back through a nullable ColorId, so
    // a color with no coordinates is valid.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorAggregate.Color", b => {

                                                                              _ = b.Property<Guid>("Id")
                                                                                   .ValueGeneratedOnAdd()
                                                                                   .HasColumnType("uniqueidentifier");

                                                                              // Capped at 50 characters, as are the two instrument
                                                                              // columns; longer values fail on save.
                                                                              _ = b.Property<string>("Aperture")
                                                                                   .HasMaxLength(50)
                                                                                   .HasColumnType("nvarchar(50)");

                                                                              // Contrast and Gloss60 are nullable doubles, so NULL
                                                                              // and 0 are different stored values.
                                                                              _ = b.Property<double?>("Contrast")
                                                                                   .HasColumnType("float");

                                                                              _ = b.Property<DateTime>("CreationDate")
                                                                                   .HasColumnType("datetime2");

                                                                              // HasDefaultValue(0) gives the column a database
                                                                              // default. ValueGeneratedOnAdd lets EF leave Cutoff
                                                                              // out of an INSERT while the property still holds
                                                                              // the CLR default, which is also 0. An unset Cutoff
                                                                              // is therefore stored as 0 either way, while a set
                                                                              // value such as 5 is sent and stored as 5.
                                                                              _ = b.Property<int>("Cutoff")
                                                                                   .ValueGeneratedOnAdd()
                                                                                   .HasColumnType("int")
                                                                                   .HasDefaultValue(0);

                                                                              _ = b.Property<double?>("Gloss60")
                                                                                   .HasColumnType("float");

                                                                              // Optional 50-character text, like InstrumentType
                                                                              // below.
                                                                              _ = b.Property<string>("InstrumentSerialNumber")
                                                                                   .HasMaxLength(50)
                                                                                   .HasColumnType("nvarchar(50)");

                                                                              _ = b.Property<string>("InstrumentType")
                                                                                   .HasMaxLength(50)
                                                                                   .HasColumnType("nvarchar(50)");

                                                                              // Required int with no default, so an unset value is
                                                                              // written as 0.
                                                                              _ = b.Property<int>("MeasGeometryType")
                                                                                   .HasColumnType("int");

                                                                              _ = b.Property<DateTime>("ModificationDate")
                                                                                   .HasColumnType("datetime2");

                                                                              // Optional here, while Ingredient and PoolRecipe
                                                                              // both require their PreviewRgb.
                                                                              _ = b.Property<string>("PreviewRgb")
                                                                                   .HasMaxLength(255)
                                                                                   .HasColumnType("nvarchar(255)");

                                                                              _ = b.Property<Guid>("SourceId")
                                                                                   .HasColumnType("uniqueidentifier");

                                                                              // Text capped at 2000 characters; a longer value
                                                                              // fails on save instead of being truncated.
                                                                              _ = b.Property<string>("SpectralData")
                                                                                   .HasMaxLength(2000)
                                                                                   .HasColumnType("nvarchar(2000)");

                                                                              _ = b.HasKey("Id");

                                                                              _ = b.ToTable("Colors",
                                                                                            "pos");
                                                                            });

    // Stores no CreationDate or ModificationDate, unlike most entities here. ColorId is nullable,
    // so a coordinate may exist without a color. IlluminantObserver is an int column with no
    // relationship to the IlluminantObservers table despite the shared name, so its values are not
    // checked against that table.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorAggregate.ColorCoordinate", b => {

                                                                                       _ = b.Property<Guid>("Id")
                                                                                            .ValueGeneratedOnAdd()
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       // C, Ciea, Cieb, Ciel and H are all required
                                                                                       // doubles, so each coordinate row holds all five
                                                                                       // values.
                                                                                       _ = b.Property<double>("C")
                                                                                            .HasColumnType("float");

                                                                                       _ = b.Property<double>("Ciea")
                                                                                            .HasColumnType("float");

                                                                                       _ = b.Property<double>("Cieb")
                                                                                            .HasColumnType("float");

                                                                                       _ = b.Property<double>("Ciel")
                                                                                            .HasColumnType("float");

                                                                                       // Nullable foreign key, configured as optional in
                                                                                       // the relationship section; a NULL here detaches the
                                                                                       // coordinate from every color.
                                                                                       _ = b.Property<Guid?>("ColorId")
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       _ = b.Property<double>("H")
                                                                                            .HasColumnType("float");

                                                                                       // No unique index spans ColorId and this column, so
                                                                                       // one color may have several coordinates with the
                                                                                       // same IlluminantObserver value.
                                                                                       _ = b.Property<int>("IlluminantObserver")
                                                                                            .HasColumnType("int");

                                                                                       _ = b.HasKey("Id");

                                                                                       // Index on the foreign key, used to load a color's
                                                                                       // Coordinates and by the database's check for
                                                                                       // children when a color is deleted.
                                                                                       _ = b.HasIndex("ColorId");

                                                                                       _ = b.ToTable("ColorCoordinates",
                                                                                                     "pos");
                                                                                     });

    // Holds one int per row in IlluminantObserverEnum. There is no unique index, so the same value
    // may appear in several rows, and no relationship in this model references this table.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserver", b => {

                                                                                          _ = b.Property<Guid>("Id")
                                                                                               .ValueGeneratedOnAdd()
                                                                                               .HasColumnType("uniqueidentifier");

                                                                                          _ = b.Property<DateTime>("CreationDate")
                                                                                               .HasColumnType("datetime2");

                                                                                          // Required int with no range check or default, so an
                                                                                          // unset value is stored as 0.
                                                                                          _ = b.Property<int>("IlluminantObserverEnum")
                                                                                               .HasColumnType("int");

                                                                                          _ = b.Property<DateTime>("ModificationDate")
                                                                                               .HasColumnType("datetime2");

                                                                                          _ = b.HasKey("Id");

                                                                                          _ = b.ToTable("IlluminantObservers",
                                                                                                        "pos");
                                                                                        });

    // The unique index on SourceId works as it does for Cans. ProductIngredient references
    // ingredients by key with cascade, so deleting an ingredient removes its links to products.
    // CanComponent and RecipeComponent hold IngredientId values with no relationship, so their
    // rows remain.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.IngredientAggregate.Ingredient", b => {

                                                                                       _ = b.Property<Guid>("Id")
                                                                                            .ValueGeneratedOnAdd()
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       _ = b.Property<DateTime>("CreationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       // Non-nullable double with no range check; zero is
                                                                                       // accepted by the database.
                                                                                       _ = b.Property<double>("Density")
                                                                                            .HasColumnType("float");

                                                                                       // GROUP is a reserved word in SQL. EF brackets every
                                                                                       // column name, but hand-written SQL against this
                                                                                       // table must write [Group].
                                                                                       _ = b.Property<int>("Group")
                                                                                            .HasColumnType("int");

                                                                                       _ = b.Property<DateTime>("ModificationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       // Name, PreviewRgb and Sku are all required
                                                                                       // 255-character strings, and none has its own index.
                                                                                       _ = b.Property<string>("Name")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(255)
                                                                                            .HasColumnType("nvarchar(255)");

                                                                                       _ = b.Property<string>("PreviewRgb")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(255)
                                                                                            .HasColumnType("nvarchar(255)");

                                                                                       _ = b.Property<string>("Sku")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(255)
                                                                                            .HasColumnType("nvarchar(255)");

                                                                                       _ = b.Property<Guid>("SourceId")
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       _ = b.Property<int>("Type")
                                                                                            .HasColumnType("int");

                                                                                       _ = b.HasKey("Id");

                                                                                       // Only SourceId is unique; two ingredients may share
                                                                                       // a Name or Sku.
                                                                                       _ = b.HasIndex("SourceId")
                                                                                            .IsUnique();

                                                                                       _ = b.ToTable("Ingredients",
                                                                                                     "pos");
                                                                                     });

    // The composite key on CanId and ProductAliasId allows at most one row per pair. None of
    // CanId, ProductAliasId or DealerPackageId takes part in a declared relationship, so the
    // database checks no references for this table.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.CanAlias", b => {

                                                                                  _ = b.Property<Guid>("CanId")
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  _ = b.Property<Guid>("ProductAliasId")
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  _ = b.Property<DateTime>("CreationDate")
                                                                                       .HasColumnType("datetime2");

                                                                                  // Required but unindexed; finding all can aliases of
                                                                                  // one package scans the table.
                                                                                  _ = b.Property<Guid>("DealerPackageId")
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  // Stored but neither key nor generated, so EF writes
                                                                                  // whatever the entity holds.
                                                                                  _ = b.Property<Guid>("Id")
                                                                                       .HasColumnType("uniqueidentifier");

                                                                                  _ = b.Property<DateTime>("ModificationDate")
                                                                                       .HasColumnType("datetime2");

                                                                                  // Alias names are capped at 100 characters, matching
                                                                                  // Can.Name rather than the 255 used by other alias
                                                                                  // tables.
                                                                                  _ = b.Property<string>("Name")
                                                                                       .IsRequired()
                                                                                       .HasMaxLength(100)
                                                                                       .HasColumnType("nvarchar(100)");

                                                                                  // ProductAliasId is the key's second column, so
                                                                                  // lookups by ProductAliasId alone cannot seek on
                                                                                  // this key.
                                                                                  _ = b.HasKey("CanId",
                                                                                               "ProductAliasId");

                                                                                  _ = b.ToTable("CanAliases",
                                                                                                "pos");
                                                                                });

    // Unlike CanAlias, IngredientAlias and ProductAlias, this table is keyed by a generated Id.
    // Several rows may therefore share the same CollectionId, DealerPackageId and ProductAliasId.
    // None of those three columns has a declared relationship or index.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.CollectionAlias", b => {

                                                                                         _ = b.Property<Guid>("Id")
                                                                                              .ValueGeneratedOnAdd()
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         // CollectionId is not checked against the Collection
                                                                                         // table, so deleting a collection leaves its aliases
                                                                                         // behind.
                                                                                         _ = b.Property<Guid>("CollectionId")
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         _ = b.Property<DateTime>("CreationDate")
                                                                                              .HasColumnType("datetime2");

                                                                                         _ = b.Property<Guid>("DealerPackageId")
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         _ = b.Property<DateTime>("ModificationDate")
                                                                                              .HasColumnType("datetime2");

                                                                                         // Required 255-character name; nothing makes it
                                                                                         // unique within a collection or package.
                                                                                         _ = b.Property<string>("Name")
                                                                                              .IsRequired()
                                                                                              .HasMaxLength(255)
                                                                                              .HasColumnType("nvarchar(255)");

                                                                                         _ = b.Property<Guid>("ProductAliasId")
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         // Primary key on the generated Id alone, so
                                                                                         // uniqueness of any business combination is not
                                                                                         // enforced here.
                                                                                         _ = b.HasKey("Id");

                                                                                         _ = b.ToTable("CollectionAliases",
                                                                                                       "pos");
                                                                                       });

    // Name is unique and capped at 50 characters. Packages are linked to shade property types
    // through the DealerPackageShadePropertyType join table, whose rows are deleted with the
    // package. Other tables that hold a DealerPackageId declare no relationship to this one, so
    // their rows stay.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.DealerPackage", b => {

                                                                                       _ = b.Property<Guid>("Id")
                                                                                            .ValueGeneratedOnAdd()
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       _ = b.Property<DateTime>("CreationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       _ = b.Property<DateTime>("ModificationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       // At 50 characters, 100 bytes as nvarchar, the
                                                                                       // unique key on this column stays small; a longer
                                                                                       // name fails on save.
                                                                                       _ = b.Property<string>("Name")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(50)
                                                                                            .HasColumnType("nvarchar(50)");

                                                                                       _ = b.HasKey("Id");

                                                                                       // Saving a second package with an existing Name
                                                                                       // fails with a unique-key violation under the
                                                                                       // column's collation.
                                                                                       _ = b.HasIndex("Name")
                                                                                            .IsUnique();

                                                                                       _ = b.ToTable("DealerPackages",
                                                                                                     "pos");
                                                                                     });

    // The unique index on DealerPackageId plus Version stops a package from holding the same
    // version string twice, while different packages may reuse one. DealerPackageId has no
    // declared relationship, so versions of a deleted package remain.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.DealerPackageVersion", b => {

                                                                                              _ = b.Property<Guid>("Id")
                                                                                                   .ValueGeneratedOnAdd()
                                                                                                   .HasColumnType("uniqueidentifier");

                                                                                              _ = b.Property<DateTime>("CreationDate")
                                                                                                   .HasColumnType("datetime2");

                                                                                              _ = b.Property<Guid>("DealerPackageId")
                                                                                                   .HasColumnType("uniqueidentifier");

                                                                                              // Description and URL are optional and capped at
                                                                                              // 2000 characters each.
                                                                                              _ = b.Property<string>("Description")
                                                                                                   .HasMaxLength(2000)
                                                                                                   .HasColumnType("nvarchar(2000)");

                                                                                              // Optional varbinary(max): Json is stored as bytes,
                                                                                              // not text, so SQL string functions cannot read it
                                                                                              // directly.
                                                                                              _ = b.Property<byte[]>("Json")
                                                                                                   .HasColumnType("varbinary(max)");

                                                                                              _ = b.Property<DateTime>("ModificationDate")
                                                                                                   .HasColumnType("datetime2");

                                                                                              // Plain text column with no format check on its
                                                                                              // contents.
                                                                                              _ = b.Property<string>("URL")
                                                                                                   .HasMaxLength(2000)
                                                                                                   .HasColumnType("nvarchar(2000)");

                                                                                              // Capped at 450 characters, at most 900 bytes as
                                                                                              // nvarchar. Together with the 16-byte
                                                                                              // DealerPackageId in the unique index below, each
                                                                                              // index key is at most 916 bytes.
                                                                                              _ = b.Property<string>("Version")
                                                                                                   .IsRequired()
                                                                                                   .HasMaxLength(450)
                                                                                                   .HasColumnType("nvarchar(450)");

                                                                                              _ = b.HasKey("Id");

                                                                                              // Composite unique index. A new row with an existing
                                                                                              // package and version pair fails on save, while the
                                                                                              // same version string under another package is
                                                                                              // allowed.
                                                                                              _ = b.HasIndex("DealerPackageId",
                                                                                                            "Version")
                                                                                                   .IsUnique();

                                                                                              _ = b.ToTable("DealerPackageVersions",
                                                                                                            "pos");
                                                                                            });

    // The unique index on DealerPackageId allows at most one row per package, so a second default
    // for the same package fails on save.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.DefaultVersion", b => {

                                                                                        _ = b.Property<Guid>("Id")
                                                                                             .ValueGeneratedOnAdd()
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                        _ = b.Property<DateTime>("CreationDate")
                                                                                             .HasColumnType("datetime2");

                                                                                        _ = b.Property<Guid>("DealerPackageId")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                        _ = b.Property<DateTime>("ModificationDate")
                                                                                             .HasColumnType("datetime2");

                                                                                        // Version is a Guid here, unlike the string Version
                                                                                        // on DealerPackageVersion. No relationship is
                                                                                        // declared, so the database does not check that it
                                                                                        // names an existing version row.
                                                                                        _ = b.Property<Guid>("Version")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                        _ = b.HasKey("Id");

                                                                                        // Unique over DealerPackageId alone. Changing a
                                                                                        // package's default means updating its existing row,
                                                                                        // or deleting that row before inserting a new one.
                                                                                        _ = b.HasIndex("DealerPackageId")
                                                                                             .IsUnique();

                                                                                        _ = b.ToTable("DefaultVersions",
                                                                                                      "pos");
                                                                                      });

    // The composite key on IngredientId and ProductAliasId allows one row per pair. Neither column
    // has a declared relationship, so deleting an ingredient does not remove its aliases.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.IngredientAlias", b => {

                                                                                         _ = b.Property<Guid>("IngredientId")
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         _ = b.Property<Guid>("ProductAliasId")
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         _ = b.Property<DateTime>("CreationDate")
                                                                                              .HasColumnType("datetime2");

                                                                                         // Stored but neither key nor generated.
                                                                                         _ = b.Property<Guid>("Id")
                                                                                              .HasColumnType("uniqueidentifier");

                                                                                         _ = b.Property<DateTime>("ModificationDate")
                                                                                              .HasColumnType("datetime2");

                                                                                         _ = b.Property<string>("Name")
                                                                                              .IsRequired()
                                                                                              .HasMaxLength(255)
                                                                                              .HasColumnType("nvarchar(255)");

                                                                                         // IngredientId leads the key, so lookups by
                                                                                         // ingredient use it while lookups by ProductAliasId
                                                                                         // alone cannot.
                                                                                         _ = b.HasKey("IngredientId",
                                                                                                      "ProductAliasId");

                                                                                         _ = b.ToTable("IngredientAliases",
                                                                                                       "pos");
                                                                                       });

    // The composite key allows one row per DealerPackageId and ProductId pair. CanAlias,
    // IngredientAlias, CollectionAlias and the view below carry ProductAliasId values, but no
    // relationship to this table is declared and no alternate key on Id exists for a single Guid
    // to reference.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.ProductAlias", b => {

                                                                                      _ = b.Property<Guid>("DealerPackageId")
                                                                                           .HasColumnType("uniqueidentifier");

                                                                                      _ = b.Property<Guid>("ProductId")
                                                                                           .HasColumnType("uniqueidentifier");

                                                                                      _ = b.Property<DateTime>("CreationDate")
                                                                                           .HasColumnType("datetime2");

                                                                                      // Stored but neither key nor generated; nothing
                                                                                      // makes it unique.
                                                                                      _ = b.Property<Guid>("Id")
                                                                                           .HasColumnType("uniqueidentifier");

                                                                                      _ = b.Property<DateTime>("ModificationDate")
                                                                                           .HasColumnType("datetime2");

                                                                                      _ = b.Property<string>("Name")
                                                                                           .IsRequired()
                                                                                           .HasMaxLength(255)
                                                                                           .HasColumnType("nvarchar(255)");

                                                                                      // DealerPackageId leads, so the key also serves
                                                                                      // listing all product aliases of one package.
                                                                                      _ = b.HasKey("DealerPackageId",
                                                                                                   "ProductId");

                                                                                      _ = b.ToTable("ProductAliases",
                                                                                                    "pos");
                                                                                    });

    // The required ShadePropertyTypeId cascades, so removing a shade property type removes every
    // shade alias of that type. ColorId and CollectionAliasId are plain required columns without
    // relationships.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.ShadeAlias", b => {

                                                                                    _ = b.Property<Guid>("Id")
                                                                                         .ValueGeneratedOnAdd()
                                                                                         .HasColumnType("uniqueidentifier");

                                                                                    _ = b.Property<Guid>("CollectionAliasId")
                                                                                         .HasColumnType("uniqueidentifier");

                                                                                    // Required but not checked against Colors; deleting
                                                                                    // a color leaves these aliases in place.
                                                                                    _ = b.Property<Guid>("ColorId")
                                                                                         .HasColumnType("uniqueidentifier");

                                                                                    _ = b.Property<DateTime>("CreationDate")
                                                                                         .HasColumnType("datetime2");

                                                                                    _ = b.Property<DateTime>("ModificationDate")
                                                                                         .HasColumnType("datetime2");

                                                                                    _ = b.Property<string>("Name")
                                                                                         .IsRequired()
                                                                                         .HasMaxLength(255)
                                                                                         .HasColumnType("nvarchar(255)");

                                                                                    // Required foreign key, with its cascade declared in
                                                                                    // the relationship section.
                                                                                    _ = b.Property<Guid>("ShadePropertyTypeId")
                                                                                         .HasColumnType("uniqueidentifier");

                                                                                    _ = b.HasKey("Id");

                                                                                    // Index on the foreign key. It serves the cascade
                                                                                    // delete and the load of an alias's
                                                                                    // ShadePropertyType.
                                                                                    _ = b.HasIndex("ShadePropertyTypeId");

                                                                                    _ = b.ToTable("ShadeAliases",
                                                                                                  "pos");
                                                                                  });

    // Maps onto the ShadeAliasPerAssignments view. With no HasKey the type is keyless, so EF can
    // query it but cannot track, insert, update or delete through it.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.ShadeAliasInCollections", b => {
                                                                                                   // Only ColorId is a non-nullable value type; all
                                                                                                   // other columns accept NULL. A view row with NULL in
                                                                                                   // ColorId fails when EF materializes it.
                                                                                                   _ = b.Property<Guid?>("CollectionAliasId")
                                                                                                        .HasColumnType("uniqueidentifier");

                                                                                                   _ = b.Property<Guid>("ColorId")
                                                                                                        .HasColumnType("uniqueidentifier");

                                                                                                   _ = b.Property<Guid?>("DealerPackageId")
                                                                                                        .HasColumnType("uniqueidentifier");

                                                                                                   _ = b.Property<double?>("DeltaE2000")
                                                                                                        .HasColumnType("float");

                                                                                                   _ = b.Property<double?>("DeltaE76")
                                                                                                        .HasColumnType("float");

                                                                                                   _ = b.Property<Guid?>("ProductAliasId")
                                                                                                        .HasColumnType("uniqueidentifier");

                                                                                                   // ProductAliasName, ShadeAliasName and ShadeName are
                                                                                                   // optional and capped at 255 characters, matching
                                                                                                   // the source name columns.
                                                                                                   _ = b.Property<string>("ProductAliasName")
                                                                                                        .HasMaxLength(255)
                                                                                                        .HasColumnType("nvarchar(255)");

                                                                                                   _ = b.Property<Guid?>("ProductId")
                                                                                                        .HasColumnType("uniqueidentifier");

                                                                                                   _ = b.Property<Guid?>("ShadeAliasId")
                                                                                                        .HasColumnType("uniqueidentifier");

                                                                                                   _ = b.Property<string>("ShadeAliasName")
                                                                                                        .HasMaxLength(255)
                                                                                                        .HasColumnType("nvarchar(255)");

                                                                                                   _ = b.Property<string>("ShadeName")
                                                                                                        .HasMaxLength(255)
                                                                                                        .HasColumnType("nvarchar(255)");

                                                                                                   // ToTable(null) removes any table mapping, so
                                                                                                   // migrations neither create nor alter anything for
                                                                                                   // this type. The view must already exist in the
                                                                                                   // database under the name below before queries run.
                                                                                                   _ = b.ToTable((string?)null);

                                                                                                   // Queries go to pos.ShadeAliasPerAssignments, a name
                                                                                                   // unlike the entity's. If the view's columns change,
                                                                                                   // this mapping must change with them, because
                                                                                                   // migrations will not detect the difference.
                                                                                                   _ = b.ToView("ShadeAliasPerAssignments",
                                                                                                                "pos");
                                                                                                 });

    // Key is a required string of up to 100 characters and unique. ShadeAlias rows and package
    // join rows reference this table with cascade, so deleting a type also deletes its shade
    // aliases and its package links.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.ShadePropertyType", b => {

                                                                                           _ = b.Property<Guid>("Id")
                                                                                                .ValueGeneratedOnAdd()
                                                                                                .HasColumnType("uniqueidentifier");

                                                                                           _ = b.Property<DateTime>("CreationDate")
                                                                                                .HasColumnType("datetime2");

                                                                                           // Key is capped at 100 characters, 200 bytes as
                                                                                           // nvarchar, which keeps the unique index key small.
                                                                                           _ = b.Property<string>("Key")
                                                                                                .IsRequired()
                                                                                                .HasMaxLength(100)
                                                                                                .HasColumnType("nvarchar(100)");

                                                                                           _ = b.Property<DateTime>("ModificationDate")
                                                                                                .HasColumnType("datetime2");

                                                                                           _ = b.HasKey("Id");

                                                                                           // A duplicate Key fails on save, compared under the
                                                                                           // column's collation.
                                                                                           _ = b.HasIndex("Key")
                                                                                                .IsUnique();

                                                                                           _ = b.ToTable("ShadePropertyTypes",
                                                                                                         "pos");
                                                                                         });

    // Keyed by a generated Id. DealerPackageId and ShadeId are required, but neither has a
    // relationship or index, so the same package and shade pair may appear in several rows.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.SingleShadeAlias", b => {

                                                                                          _ = b.Property<Guid>("Id")
                                                                                               .ValueGeneratedOnAdd()
                                                                                               .HasColumnType("uniqueidentifier");

                                                                                          _ = b.Property<DateTime>("CreationDate")
                                                                                               .HasColumnType("datetime2");

                                                                                          _ = b.Property<Guid>("DealerPackageId")
                                                                                               .HasColumnType("uniqueidentifier");

                                                                                          _ = b.Property<DateTime>("ModificationDate")
                                                                                               .HasColumnType("datetime2");

                                                                                          _ = b.Property<string>("Name")
                                                                                               .IsRequired()
                                                                                               .HasMaxLength(255)
                                                                                               .HasColumnType("nvarchar(255)");

                                                                                          // Required but not checked against Shades; deleting
                                                                                          // a shade leaves these rows in place.
                                                                                          _ = b.Property<Guid>("ShadeId")
                                                                                               .HasColumnType("uniqueidentifier");

                                                                                          // The primary key is the only index on this table.
                                                                                          _ = b.HasKey("Id");

                                                                                          _ = b.ToTable("SingleShadeAliases",
                                                                                                        "pos");
                                                                                        });

    // Name is unique and capped at 50 characters. Ingredients are linked through
    // ProductIngredient, whose rows are deleted with the product. TemplateName is required, and
    // SourceId has no index here.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductAggregate.Product", b => {

                                                                                 _ = b.Property<Guid>("Id")
                                                                                      .ValueGeneratedOnAdd()
                                                                                      .HasColumnType("uniqueidentifier");

                                                                                 // Cans is an optional string of up to 2000
                                                                                 // characters, not a relationship to the Cans table,
                                                                                 // so the database checks nothing inside it.
                                                                                 _ = b.Property<string>("Cans")
                                                                                      .HasMaxLength(2000)
                                                                                      .HasColumnType("nvarchar(2000)");

                                                                                 _ = b.Property<DateTime>("CreationDate")
                                                                                      .HasColumnType("datetime2");

                                                                                 _ = b.Property<DateTime>("ModificationDate")
                                                                                      .HasColumnType("datetime2");

                                                                                 // Capped at 50 characters; a longer product name
                                                                                 // fails on save before the uniqueness check matters.
                                                                                 _ = b.Property<string>("Name")
                                                                                      .IsRequired()
                                                                                      .HasMaxLength(50)
                                                                                      .HasColumnType("nvarchar(50)");

                                                                                 _ = b.Property<Guid>("SourceId")
                                                                                      .HasColumnType("uniqueidentifier");

                                                                                 // Required 255-character text with no index.
                                                                                 _ = b.Property<string>("TemplateName")
                                                                                      .IsRequired()
                                                                                      .HasMaxLength(255)
                                                                                      .HasColumnType("nvarchar(255)");

                                                                                 _ = b.HasKey("Id");

                                                                                 // A second product with an existing Name fails with
                                                                                 // a unique-key violation.
                                                                                 _ = b.HasIndex("Name")
                                                                                      .IsUnique();

                                                                                 _ = b.ToTable("Products",
                                                                                               "pos");
                                                                               });

    // Join rows between products and ingredients that hold only the two key columns, with no dates
    // or Id. The Product and Ingredient navigations on this type are configured in the
    // relationship section.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductAggregate.ProductIngredient", b => {

                                                                                           _ = b.Property<Guid>("IngredientId")
                                                                                                .HasColumnType("uniqueidentifier");

                                                                                           _ = b.Property<Guid>("ProductId")
                                                                                                .HasColumnType("uniqueidentifier");

                                                                                           // The composite key forbids linking the same
                                                                                           // ingredient to the same product twice.
                                                                                           _ = b.HasKey("IngredientId",
                                                                                                        "ProductId");

                                                                                           // The key leads with IngredientId, so this separate
                                                                                           // index serves lookups by ProductId, such as loading
                                                                                           // a product's InternalIngredients.
                                                                                           _ = b.HasIndex("ProductId");

                                                                                           // Singular table name ProductIngredient.
                                                                                           _ = b.ToTable("ProductIngredient",
                                                                                                         "pos");
                                                                                         });

    // Mapped to the Recipes table, whose name differs from the entity's. The unique index on
    // SourceId plus SourceSequence lets one source hold several recipes, but only one per
    // SourceSequence value. Components, color coordinates and properties belong to a recipe and
    // are deleted with it.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.PoolRecipe", b => {

                                                                                   _ = b.Property<Guid>("Id")
                                                                                        .ValueGeneratedOnAdd()
                                                                                        .HasColumnType("uniqueidentifier");

                                                                                   // Contrast and Opacity are nullable doubles, unlike
                                                                                   // the required Thickness below.
                                                                                   _ = b.Property<double?>("Contrast")
                                                                                        .HasColumnType("float");

                                                                                   _ = b.Property<DateTime>("CreationDate")
                                                                                        .HasColumnType("datetime2");

                                                                                   _ = b.Property<DateTime>("ModificationDate")
                                                                                        .HasColumnType("datetime2");

                                                                                   _ = b.Property<double?>("Opacity")
                                                                                        .HasColumnType("float");

                                                                                   // Required here, while Color.PreviewRgb is optional.
                                                                                   _ = b.Property<string>("PreviewRgb")
                                                                                        .IsRequired()
                                                                                        .HasMaxLength(255)
                                                                                        .HasColumnType("nvarchar(255)");

                                                                                   // Quality is a required int with no range check.
                                                                                   _ = b.Property<int>("Quality")
                                                                                        .HasColumnType("int");

                                                                                   // Required Guid with no relationship or index.
                                                                                   _ = b.Property<Guid>("SampleSourceId")
                                                                                        .HasColumnType("uniqueidentifier");

                                                                                   _ = b.Property<string>("Sku")
                                                                                        .IsRequired()
                                                                                        .HasMaxLength(255)
                                                                                        .HasColumnType("nvarchar(255)");

                                                                                   _ = b.Property<Guid>("SourceId")
                                                                                        .HasColumnType("uniqueidentifier");

                                                                                   // Optional 255-character text; NULL is allowed.
                                                                                   _ = b.Property<string>("SourceName")
                                                                                        .HasMaxLength(255)
                                                                                        .HasColumnType("nvarchar(255)");

                                                                                   // Non-nullable int with no default, so an unset
                                                                                   // sequence is stored as 0 and collides under the
                                                                                   // unique index with any other row of the same source
                                                                                   // that also left it at 0.
                                                                                   _ = b.Property<int>("SourceSequence")
                                                                                        .HasColumnType("int");

                                                                                   // Required here with a 2000-character cap, while
                                                                                   // Color.SpectralData is optional.
                                                                                   _ = b.Property<string>("SpectralData")
                                                                                        .IsRequired()
                                                                                        .HasMaxLength(2000)
                                                                                        .HasColumnType("nvarchar(2000)");

                                                                                   // Required double with no range check.
                                                                                   _ = b.Property<double>("Thickness")
                                                                                        .HasColumnType("float");

                                                                                   _ = b.Property<int>("Unit")
                                                                                        .HasColumnType("int");

                                                                                   _ = b.HasKey("Id");

                                                                                   // Composite unique index. Source A with sequences 1
                                                                                   // and 2 is accepted, but a second row for source A
                                                                                   // with sequence 1 fails on save.
                                                                                   _ = b.HasIndex("SourceId",
                                                                                                  "SourceSequence")
                                                                                        .IsUnique();

                                                                                   // Table name Recipes, not PoolRecipes; raw SQL must
                                                                                   // use Recipes.
                                                                                   _ = b.ToTable("Recipes",
                                                                                                 "pos");
                                                                                 });

    // Same five coordinate doubles as ColorCoordinate. Here the parent key PoolRecipeId is
    // required and cascades, whereas ColorCoordinate's ColorId is optional and does not cascade.
    // No creation or modification dates are stored.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.RecipeColorCoordinate", b => {

                                                                                               _ = b.Property<Guid>("Id")
                                                                                                    .ValueGeneratedOnAdd()
                                                                                                    .HasColumnType("uniqueidentifier");

                                                                                               _ = b.Property<double>("C")
                                                                                                    .HasColumnType("float");

                                                                                               _ = b.Property<double>("Ciea")
                                                                                                    .HasColumnType("float");

                                                                                               _ = b.Property<double>("Cieb")
                                                                                                    .HasColumnType("float");

                                                                                               _ = b.Property<double>("Ciel")
                                                                                                    .HasColumnType("float");

                                                                                               _ = b.Property<double>("H")
                                                                                                    .HasColumnType("float");

                                                                                               // Int with no relationship to the
                                                                                               // IlluminantObservers table.
                                                                                               _ = b.Property<int>("IlluminantObserver")
                                                                                                    .HasColumnType("int");

                                                                                               // Required owner key; a coordinate cannot exist
                                                                                               // without its recipe.
                                                                                               _ = b.Property<Guid>("PoolRecipeId")
                                                                                                    .HasColumnType("uniqueidentifier");

                                                                                               _ = b.HasKey("Id");

                                                                                               // Index on the owner key, used to load a recipe's
                                                                                               // Coordinates and by the cascade.
                                                                                               _ = b.HasIndex("PoolRecipeId");

                                                                                               _ = b.ToTable("RecipeColorCoordinates",
                                                                                                             "pos");
                                                                                             });

    // One ingredient line of a recipe. Sequence has no unique index, so two components of one
    // recipe may share a sequence number. IngredientId is required but has no relationship.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.RecipeComponent", b => {

                                                                                        _ = b.Property<Guid>("Id")
                                                                                             .ValueGeneratedOnAdd()
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                        // Required double with no range check; zero and
                                                                                        // negative amounts are accepted.
                                                                                        _ = b.Property<double>("Amount")
                                                                                             .HasColumnType("float");

                                                                                        _ = b.Property<DateTime>("CreationDate")
                                                                                             .HasColumnType("datetime2");

                                                                                        _ = b.Property<Guid>("IngredientId")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                        _ = b.Property<DateTime>("ModificationDate")
                                                                                             .HasColumnType("datetime2");

                                                                                        _ = b.Property<Guid>("PoolRecipeId")
                                                                                             .HasColumnType("uniqueidentifier");

                                                                                        // Non-nullable int; an unset value is stored as 0.
                                                                                        _ = b.Property<int>("Sequence")
                                                                                             .HasColumnType("int");

                                                                                        _ = b.HasKey("Id");

                                                                                        // Index on the owner key, used to load a recipe's
                                                                                        // Components and by the cascade.
                                                                                        _ = b.HasIndex("PoolRecipeId");

                                                                                        // Singular table name RecipeComponent, next to the
                                                                                        // plural Recipes.
                                                                                        _ = b.ToTable("RecipeComponent",
                                                                                                      "pos");
                                                                                      });

    // Same name/value layout as the other custom property tables, here owned by a recipe through
    // PoolRecipeId and deleted with it.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.RecipeProperty", b => {

                                                                                       _ = b.Property<Guid>("Id")
                                                                                            .ValueGeneratedOnAdd()
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       _ = b.Property<DateTime>("CreationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       _ = b.Property<DateTime>("ModificationDate")
                                                                                            .HasColumnType("datetime2");

                                                                                       _ = b.Property<Guid>("PoolRecipeId")
                                                                                            .HasColumnType("uniqueidentifier");

                                                                                       // Same 20-character string type id as the other
                                                                                       // property tables.
                                                                                       _ = b.Property<string>("PropertyTypeId")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(20)
                                                                                            .HasColumnType("nvarchar(20)");

                                                                                       _ = b.Property<string>("Value")
                                                                                            .IsRequired()
                                                                                            .HasMaxLength(255)
                                                                                            .HasColumnType("nvarchar(255)");

                                                                                       _ = b.HasKey("Id");

                                                                                       // Index on the owner key for loading a recipe's
                                                                                       // Properties and for the cascade.
                                                                                       _ = b.HasIndex("PoolRecipeId");

                                                                                       _ = b.HasIndex("PropertyTypeId");

                                                                                       // Singular table name RecipeProperty.
                                                                                       _ = b.ToTable("RecipeProperty",
                                                                                                     "pos");
                                                                                     });

    // Stores settings as name/value rows. The unique index on Name allows at most one row per name
    // under the column's collation, so a second insert of an existing name fails and an update of
    // the existing row is needed instead.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Settings.Setting", b => {

                                                                         _ = b.Property<Guid>("Id")
                                                                              .ValueGeneratedOnAdd()
                                                                              .HasColumnType("uniqueidentifier");

                                                                         _ = b.Property<DateTime>("CreationDate")
                                                                              .HasColumnType("datetime2");

                                                                         _ = b.Property<DateTime>("ModificationDate")
                                                                              .HasColumnType("datetime2");

                                                                         _ = b.Property<string>("Name")
                                                                              .IsRequired()
                                                                              .HasMaxLength(255)
                                                                              .HasColumnType("nvarchar(255)");

                                                                         // Value is required and capped at 2000 characters,
                                                                         // so a setting can be blank but never NULL.
                                                                         _ = b.Property<string>("Value")
                                                                              .IsRequired()
                                                                              .HasMaxLength(2000)
                                                                              .HasColumnType("nvarchar(2000)");

                                                                         _ = b.HasKey("Id");

                                                                         // The index also makes lookups of a single setting
                                                                         // by name a seek rather than a scan.
                                                                         _ = b.HasIndex("Name")
                                                                              .IsUnique();

                                                                         _ = b.ToTable("Settings",
                                                                                       "pos");
                                                                       });

    // ColorId is required and has no relationship. BrandItemId and CollectionId are optional, with
    // NoAction relationships below, so a shade may belong to an item, a collection, both or
    // neither. The database blocks deleting an item or collection that a shade still references.
    // Custom properties and tolerances are deleted with their shade.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.Shade", b => {

                                                                             _ = b.Property<Guid>("Id")
                                                                                  .ValueGeneratedOnAdd()
                                                                                  .HasColumnType("uniqueidentifier");

                                                                             // Nullable, so a shade need not belong to a brand
                                                                             // item.
                                                                             _ = b.Property<Guid?>("BrandItemId")
                                                                                  .HasColumnType("uniqueidentifier");

                                                                             _ = b.Property<Guid?>("CollectionId")
                                                                                  .HasColumnType("uniqueidentifier");

                                                                             // Required, but no relationship to Colors is
                                                                             // declared, so the database does not check the
                                                                             // value.
                                                                             _ = b.Property<Guid>("ColorId")
                                                                                  .HasColumnType("uniqueidentifier");

                                                                             _ = b.Property<DateTime>("CreationDate")
                                                                                  .HasColumnType("datetime2");

                                                                             // Optional here, unlike the required Description on
                                                                             // Brand and BrandItem.
                                                                             _ = b.Property<string>("Description")
                                                                                  .HasMaxLength(2000)
                                                                                  .HasColumnType("nvarchar(2000)");

                                                                             _ = b.Property<DateTime>("ModificationDate")
                                                                                  .HasColumnType("datetime2");

                                                                             _ = b.Property<string>("Name")
                                                                                  .IsRequired()
                                                                                  .HasMaxLength(255)
                                                                                  .HasColumnType("nvarchar(255)");

                                                                             // OffsetA, OffsetB, OffsetGloss and OffsetL are
                                                                             // required doubles with no default; an unset offset
                                                                             // is written as 0.
                                                                             _ = b.Property<double>("OffsetA")
                                                                                  .HasColumnType("float");

                                                                             _ = b.Property<double>("OffsetB")
                                                                                  .HasColumnType("float");

                                                                             _ = b.Property<double>("OffsetGloss")
                                                                                  .HasColumnType("float");

                                                                             _ = b.Property<double>("OffsetL")
                                                                                  .HasColumnType("float");

                                                                             // Required 255-character text with no unique index.
                                                                             _ = b.Property<string>("Sku")
                                                                                  .IsRequired()
                                                                                  .HasMaxLength(255)
                                                                                  .HasColumnType("nvarchar(255)");

                                                                             // Same pattern as Color.Cutoff: a database default
                                                                             // of 0 plus ValueGeneratedOnAdd. A Status left at 0
                                                                             // is stored as 0, and any other value is stored as
                                                                             // given.
                                                                             _ = b.Property<int>("Status")
                                                                                  .ValueGeneratedOnAdd()
                                                                                  .HasColumnType("int")
                                                                                  .HasDefaultValue(0);

                                                                             _ = b.HasKey("Id");

                                                                             // Index on the optional foreign key, which lets the
                                                                             // database find referencing shades when a brand item
                                                                             // delete is checked.
                                                                             _ = b.HasIndex("BrandItemId");

                                                                             _ = b.HasIndex("CollectionId");

                                                                             _ = b.ToTable("Shades",
                                                                                           "pos");
                                                                           });

    // Same name/value layout as the other custom property tables, owned by one shade and deleted
    // with it.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.ShadeCustomProperty", b => {

                                                                                            _ = b.Property<Guid>("Id")
                                                                                                 .ValueGeneratedOnAdd()
                                                                                                 .HasColumnType("uniqueidentifier");

                                                                                            _ = b.Property<DateTime>("CreationDate")
                                                                                                 .HasColumnType("datetime2");

                                                                                            _ = b.Property<DateTime>("ModificationDate")
                                                                                                 .HasColumnType("datetime2");

                                                                                            _ = b.Property<string>("PropertyTypeId")
                                                                                                 .IsRequired()
                                                                                                 .HasMaxLength(20)
                                                                                                 .HasColumnType("nvarchar(20)");

                                                                                            // Required owner key with a cascading relationship
                                                                                            // declared below.
                                                                                            _ = b.Property<Guid>("ShadeId")
                                                                                                 .HasColumnType("uniqueidentifier");

                                                                                            _ = b.Property<string>("Value")
                                                                                                 .IsRequired()
                                                                                                 .HasMaxLength(255)
                                                                                                 .HasColumnType("nvarchar(255)");

                                                                                            _ = b.HasKey("Id");

                                                                                            // Index on the owner key for loading a shade's
                                                                                            // CustomProperties and for the cascade.
                                                                                            _ = b.HasIndex("ShadeId");

                                                                                            _ = b.ToTable("ShadeCustomProperties",
                                                                                                          "pos");
                                                                                          });

    // Each row belongs to one shade and is deleted with it. ToleranceTypeId is required but has no
    // relationship. No unique index spans ShadeId, ToleranceTypeId and IlluminantObserver, so
    // duplicate tolerances for the same combination are accepted.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.ShadeTolerance", b => {

                                                                                      _ = b.Property<Guid>("Id")
                                                                                           .ValueGeneratedOnAdd()
                                                                                           .HasColumnType("uniqueidentifier");

                                                                                      _ = b.Property<DateTime>("CreationDate")
                                                                                           .HasColumnType("datetime2");

                                                                                      // Int with no relationship to the
                                                                                      // IlluminantObservers table.
                                                                                      _ = b.Property<int>("IlluminantObserver")
                                                                                           .HasColumnType("int");

                                                                                      // The two lower tolerances are nullable doubles, so
                                                                                      // a missing lower bound is stored as NULL rather
                                                                                      // than 0.
                                                                                      _ = b.Property<double?>("LowerInnerTolerance")
                                                                                           .HasColumnType("float");

                                                                                      _ = b.Property<double?>("LowerOuterTolerance")
                                                                                           .HasColumnType("float");

                                                                                      _ = b.Property<DateTime>("ModificationDate")
                                                                                           .HasColumnType("datetime2");

                                                                                      _ = b.Property<Guid>("ShadeId")
                                                                                           .HasColumnType("uniqueidentifier");

                                                                                      _ = b.Property<Guid>("ToleranceTypeId")
                                                                                           .HasColumnType("uniqueidentifier");

                                                                                      // The two upper tolerances are required doubles. No
                                                                                      // check keeps them at or above the lower values.
                                                                                      _ = b.Property<double>("UpperInnerTolerance")
                                                                                           .HasColumnType("float");

                                                                                      _ = b.Property<double>("UpperOuterTolerance")
                                                                                           .HasColumnType("float");

                                                                                      _ = b.HasKey("Id");

                                                                                      // Index on the owner key for loading a shade's
                                                                                      // Tolerances and for the cascade.
                                                                                      _ = b.HasIndex("ShadeId");

                                                                                      _ = b.ToTable("ShadeTolerances",
                                                                                                    "pos");
                                                                                    });

    // Stores an Id, a ResourceId and an Expiration per row. Expiration is plain data with no index
    // or default, so the database does not act on it, and comparing it with the current time is
    // left to queries. ResourceId has no relationship, so it can name any resource or none.
    _ = modelBuilder.Entity("Selratia.ColorHub.DomainEx.SecretUrlIdentifier", b => {

                                                                              _ = b.Property<Guid>("Id")
                                                                                   .ValueGeneratedOnAdd()
                                                                                   .HasColumnType("uniqueidentifier");

                                                                              _ = b.Property<DateTime>("CreationDate")
                                                                                   .HasColumnType("datetime2");

                                                                              // datetime2 keeps no time zone, so expiry checks
                                                                              // compare correctly only if writers and readers use
                                                                              // the same clock convention.
                                                                              _ = b.Property<DateTime>("Expiration")
                                                                                   .HasColumnType("datetime2");

                                                                              _ = b.Property<DateTime>("ModificationDate")
                                                                                   .HasColumnType("datetime2");

                                                                              // Required Guid with no index; lookups by resource
                                                                              // scan the table.
                                                                              _ = b.Property<Guid>("ResourceId")
                                                                                   .HasColumnType("uniqueidentifier");

                                                                              _ = b.HasKey("Id");

                                                                              _ = b.ToTable("SecretUrlIdentifier",
                                                                                            "pos");
                                                                            });

    // Join table for a many-to-many between DealerPackage and ShadePropertyType, named by string
    // with no class of its own. Each row pairs one package with one shade property type, and both
    // sides cascade, so deleting either end removes its pairings.
    _ = modelBuilder.Entity("DealerPackageShadePropertyType", b => {

                                                                   _ = b.Property<Guid>("DealerPackagesId")
                                                                        .HasColumnType("uniqueidentifier");

                                                                   _ = b.Property<Guid>("ShadePropertyTypesId")
                                                                        .HasColumnType("uniqueidentifier");

                                                                   // The composite key forbids the same package and
                                                                   // type pair twice.
                                                                   _ = b.HasKey("DealerPackagesId",
                                                                                "ShadePropertyTypesId");

                                                                   // The key leads with DealerPackagesId, so this index
                                                                   // serves lookups by type alone and the cascade from
                                                                   // ShadePropertyTypes.
                                                                   _ = b.HasIndex("ShadePropertyTypesId");

                                                                   // The table name equals the join entity's name, in
                                                                   // schema pos.
                                                                   _ = b.ToTable("DealerPackageShadePropertyType",
                                                                                 "pos");
                                                                 });

    // Relationships start here, after every entity type above has been declared. Calling Entity
    // again with the same name reopens that type instead of creating a second one. A brand may
    // point at a parent brand. With no IsRequired and no OnDelete, ParentBrandId may be NULL and
    // the relationship uses EF's default for optional links, which does not cascade in the
    // database.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.Brand", b => {
                                                                                  // The null navigation argument means Brand has no
                                                                                  // property pointing to its parent; only the
                                                                                  // SubBrands collection on the parent exists.
                                                                                  _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.Brand",
                                                                                               null)
                                                                                       .WithMany("SubBrands")
                                                                                       .HasForeignKey("ParentBrandId");
                                                                                });

    // Required and cascading: a brand's custom properties are deleted with it, both by EF for
    // tracked rows and by the database for the rest.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandCustomProperty", b => {
                                                                                                 _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.Brand",
                                                                                                              null)
                                                                                                      .WithMany("CustomProperties")
                                                                                                      .HasForeignKey("BrandId")
                                                                                                      .IsRequired()
                                                                                                      .OnDelete(DeleteBehavior.Cascade);
                                                                                               });

    // Required and cascading from Brands to BrandItems, the first step of the chain that continues
    // through images to measurement points.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItem", b => {
                                                                                      _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.Brand",
                                                                                                   null)
                                                                                           .WithMany("BrandItems")
                                                                                           .HasForeignKey("BrandId")
                                                                                           .IsRequired()
                                                                                           .OnDelete(DeleteBehavior.Cascade);
                                                                                    });

    // Item custom properties cascade from their item, so a brand delete reaches them through two
    // cascades.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemCustomProperty", b => {
                                                                                                       _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItem",
                                                                                                                    null)
                                                                                                            .WithMany("CustomProperties")
                                                                                                            .HasForeignKey("BrandItemId")
                                                                                                            .IsRequired()
                                                                                                            .OnDelete(DeleteBehavior.Cascade);
                                                                                                     });

    // Images cascade from their item.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemImage", b => {
                                                                                           _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItem",
                                                                                                        null)
                                                                                                .WithMany("BrandItemImages")
                                                                                                .HasForeignKey("BrandItemId")
                                                                                                .IsRequired()
                                                                                                .OnDelete(DeleteBehavior.Cascade);
                                                                                         });

    // Last step of the cascade chain. For example, deleting one brand with 2 items, each holding 3
    // images of 4 points, removes 2 items, 6 images and 24 points, 32 rows, plus both kinds of
    // custom properties. A shade referencing any of those items stops the whole delete.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemMeasurementPoint", b => {
                                                                                                      _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemImage",
                                                                                                                   null)
                                                                                                           .WithMany("MeasurementPoints")
                                                                                                           .HasForeignKey("BrandItemImageId")
                                                                                                           .IsRequired()
                                                                                                           .OnDelete(DeleteBehavior.Cascade);
                                                                                                    });

    // Components cascade from their can.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanAggregate.CanComponent", b => {
                                                                                   _ = b.HasOne("Selratia.ColorHub.Domain.CanAggregate.Can",
                                                                                                null)
                                                                                        .WithMany("Components")
                                                                                        .HasForeignKey("CanId")
                                                                                        .IsRequired()
                                                                                        .OnDelete(DeleteBehavior.Cascade);
                                                                                 });

    // Optional link with a named navigation on both ends. With no OnDelete it uses EF's default
    // for optional links: when a color is deleted, EF sets ColorId to NULL on coordinates it is
    // tracking. The database does not cascade, so untracked coordinates make the delete fail.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorAggregate.ColorCoordinate", b => {
                                                                                       _ = b.HasOne("Selratia.ColorHub.Domain.ColorAggregate.Color",
                                                                                                    "Color")
                                                                                            .WithMany("Coordinates")
                                                                                            .HasForeignKey("ColorId");

                                                                                       // Configures the Color navigation that HasOne
                                                                                       // created above, so it must follow that call.
                                                                                       _ = b.Navigation("Color");
                                                                                     });

    // WithMany() without a name means ShadePropertyType has no collection of its aliases; only
    // ShadeAlias can navigate to its type. Deleting a type cascades to its aliases.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PackageAggregate.ShadeAlias", b => {
                                                                                    _ = b.HasOne("Selratia.ColorHub.Domain.PackageAggregate.ShadePropertyType",
                                                                                                 "ShadePropertyType")
                                                                                         .WithMany()
                                                                                         .HasForeignKey("ShadePropertyTypeId")
                                                                                         .IsRequired()
                                                                                         .OnDelete(DeleteBehavior.Cascade);

                                                                                    // Configures the ShadePropertyType navigation
                                                                                    // created just above.
                                                                                    _ = b.Navigation("ShadePropertyType");
                                                                                  });

    // Both ends of the join are required and cascade, so deleting a product or an ingredient
    // removes only the join rows, never the entity on the other side. Ingredient has no collection
    // back to the join rows.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductAggregate.ProductIngredient", b => {
                                                                                           _ = b.HasOne("Selratia.ColorHub.Domain.IngredientAggregate.Ingredient",
                                                                                                        "Ingredient")
                                                                                                .WithMany()
                                                                                                .HasForeignKey("IngredientId")
                                                                                                .IsRequired()
                                                                                                .OnDelete(DeleteBehavior.Cascade);

                                                                                           // Product exposes the join rows as
                                                                                           // InternalIngredients, the navigation also
                                                                                           // configured in the last section.
                                                                                           _ = b.HasOne("Selratia.ColorHub.Domain.ProductAggregate.Product",
                                                                                                        "Product")
                                                                                                .WithMany("InternalIngredients")
                                                                                                .HasForeignKey("ProductId")
                                                                                                .IsRequired()
                                                                                                .OnDelete(DeleteBehavior.Cascade);

                                                                                           // Both navigations are configured after both
                                                                                           // relationships exist, since each call refers to a
                                                                                           // navigation HasOne created.
                                                                                           _ = b.Navigation("Ingredient");

                                                                                           _ = b.Navigation("Product");
                                                                                         });

    // Recipe coordinates cascade from their recipe.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.RecipeColorCoordinate", b => {
                                                                                               _ = b.HasOne("Selratia.ColorHub.Domain.RecipeAggregate.PoolRecipe",
                                                                                                            null)
                                                                                                    .WithMany("Coordinates")
                                                                                                    .HasForeignKey("PoolRecipeId")
                                                                                                    .IsRequired()
                                                                                                    .OnDelete(DeleteBehavior.Cascade);
                                                                                             });

    // Recipe components cascade from their recipe.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.RecipeComponent", b => {
                                                                                        _ = b.HasOne("Selratia.ColorHub.Domain.RecipeAggregate.PoolRecipe",
                                                                                                     null)
                                                                                             .WithMany("Components")
                                                                                             .HasForeignKey("PoolRecipeId")
                                                                                             .IsRequired()
                                                                                             .OnDelete(DeleteBehavior.Cascade);
                                                                                      });

    // Recipe properties cascade from their recipe.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.RecipeProperty", b => {
                                                                                       _ = b.HasOne("Selratia.ColorHub.Domain.RecipeAggregate.PoolRecipe",
                                                                                                    null)
                                                                                            .WithMany("Properties")
                                                                                            .HasForeignKey("PoolRecipeId")
                                                                                            .IsRequired()
                                                                                            .OnDelete(DeleteBehavior.Cascade);
                                                                                     });

    // NoAction: the database rejects deleting a brand item while a shade references it, and EF
    // does not change tracked shades. Those shades must be detached from the item or deleted
    // first.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.Shade", b => {
                                                                              _ = b.HasOne("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItem",
                                                                                           null)
                                                                                   .WithMany()
                                                                                   .HasForeignKey("BrandItemId")
                                                                                   .OnDelete(DeleteBehavior.NoAction);

                                                                              // Same NoAction rule for collections. A collection
                                                                              // still referenced by a shade cannot be deleted
                                                                              // until those shades' CollectionId is cleared.
                                                                              _ = b.HasOne("Selratia.ColorHub.Domain.CollectionAggregate.Collection",
                                                                                           null)
                                                                                   .WithMany()
                                                                                   .HasForeignKey("CollectionId")
                                                                                   .OnDelete(DeleteBehavior.NoAction);
                                                                            });

    // Shade custom properties cascade from their shade.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.ShadeCustomProperty", b => {
                                                                                            _ = b.HasOne("Selratia.ColorHub.Domain.ShadeAggregate.Shade",
                                                                                                         null)
                                                                                                 .WithMany("CustomProperties")
                                                                                                 .HasForeignKey("ShadeId")
                                                                                                 .IsRequired()
                                                                                                 .OnDelete(DeleteBehavior.Cascade);
                                                                                          });

    // Tolerances cascade from their shade.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.ShadeTolerance", b => {
                                                                                      _ = b.HasOne("Selratia.ColorHub.Domain.ShadeAggregate.Shade",
                                                                                                   null)
                                                                                           .WithMany("Tolerances")
                                                                                           .HasForeignKey("ShadeId")
                                                                                           .IsRequired()
                                                                                           .OnDelete(DeleteBehavior.Cascade);
                                                                                    });

    // Both sides of the join table are required and cascade. Deleting a package removes its rows
    // here, and deleting a shade property type does the same from the other side.
    _ = modelBuilder.Entity("DealerPackageShadePropertyType", b => {
                                                               _ = b.HasOne("Selratia.ColorHub.Domain.PackageAggregate.DealerPackage",
                                                                            null)
                                                                    .WithMany()
                                                                    .HasForeignKey("DealerPackagesId")
                                                                    .IsRequired()
                                                                    .OnDelete(DeleteBehavior.Cascade);

                                                               // Second half of the many-to-many; neither end
                                                               // declares a named navigation in this block.
                                                               _ = b.HasOne("Selratia.ColorHub.Domain.PackageAggregate.ShadePropertyType",
                                                                            null)
                                                                    .WithMany()
                                                                    .HasForeignKey("ShadePropertyTypesId")
                                                                    .IsRequired()
                                                                    .OnDelete(DeleteBehavior.Cascade);
                                                             });

    // The last pass configures the collection navigations that the relationship section created
    // with WithMany. Navigation only configures a navigation that already exists, so these calls
    // must stay after the relationships.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.Brand", b => {
                                                                                  _ = b.Navigation("BrandItems");

                                                                                  _ = b.Navigation("CustomProperties");

                                                                                  _ = b.Navigation("SubBrands");
                                                                                });

    // BrandItemImages and CustomProperties are the two collections created by the cascading
    // relationships from items.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItem", b => {
                                                                                      _ = b.Navigation("BrandItemImages");

                                                                                      _ = b.Navigation("CustomProperties");
                                                                                    });

    // MeasurementPoints was created by the relationship from BrandItemMeasurementPoint.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.BrandItemAggregate.BrandItemImage", b => {
                                                                                           _ = b.Navigation("MeasurementPoints");
                                                                                         });

    // Components was created by the relationship from CanComponent.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanAggregate.Can", b => {
                                                                          _ = b.Navigation("Components");
                                                                        });

    // Coordinates is the principal-side navigation of the optional ColorCoordinate link.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorAggregate.Color", b => {
                                                                              _ = b.Navigation("Coordinates");
                                                                            });

    // InternalIngredients holds the ProductIngredient join rows, not Ingredient entities directly.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductAggregate.Product", b => {
                                                                                 _ = b.Navigation("InternalIngredients");
                                                                               });

    // Components, Coordinates and Properties are the three cascading children of a recipe.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeAggregate.PoolRecipe", b => {
                                                                                   _ = b.Navigation("Components");

                                                                                   _ = b.Navigation("Coordinates");

                                                                                   _ = b.Navigation("Properties");
                                                                                 });

    // CustomProperties and Tolerances are the two cascading children of a shade.
    _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAggregate.Shade", b => {
                                                                             _ = b.Navigation("CustomProperties");

                                                                             _ = b.Navigation("Tolerances");
                                                                           });
  }
}
