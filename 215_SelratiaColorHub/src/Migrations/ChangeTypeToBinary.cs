/*
 * Changes the Json column of pos.DealerPackageVersions from a nullable string column to a nullable
 * binary column, and records the full entity model that results. Up drops the column and
 * re-creates it as byte[], and Down does the same in reverse, back to string, so either direction
 * discards whatever the column held and leaves NULL in every existing row. Both directions drop
 * before they add, because the old and new columns share one name. BuildTargetModel runs no SQL:
 * through the ModelBuilder API it describes every entity, key, index and relationship as they
 * stand after Up, with Json already typed byte[] and mapped to varbinary(max).
 */
#nullable disable

using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to PosDbContext, so EF Core only applies it for
    /// that context. The Migration attribute gives the identifier that EF Core orders migrations by
    /// and records in its history table once Up has run.
    /// </summary>
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Selratia.ColorHub.Infrastructure.DbContext.PosDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20211004162724_ChangeTypeToBinary")]
    public class ChangeTypeToBinary : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Applies the type change as two separate schema operations rather than an in-place ALTER,
        /// so no conversion of existing values is attempted.
        /// </summary>
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // The old string column has to go first, since a table cannot hold two columns named
            // Json; any text stored in it is lost here. The returned operation builder is not
            // needed, hence the discard.
            _ = migrationBuilder.DropColumn(name: "Json", table: "DealerPackageVersions", schema: "pos");

            // nullable: true lets the column be added to a table that already has rows without
            // supplying a default; every existing row gets NULL, and new values arrive as raw
            // bytes.
            _ = migrationBuilder.AddColumn<byte[]>(name: "Json", table: "DealerPackageVersions", schema: "pos", nullable: true);
        }

        /// <summary>
        /// Undoes Up by the same drop-then-add pattern, so after a rollback the column is
        /// string-typed again, but the binary contents are discarded, not turned back into text.
        /// </summary>
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Must precede the AddColumn below for the same reason as in Up: the binary column
            // still occupies the name Json.
            _ = migrationBuilder.DropColumn(name: "Json", table: "DealerPackageVersions", schema: "pos");

            // Re-creates the string form as nullable, so rows that existed before the rollback end
            // up with NULL rather than their former values.
            _ = migrationBuilder.AddColumn<string>(name: "Json", table: "DealerPackageVersions", schema: "pos", nullable: true);
        }

        /// <summary>
        /// Describes the model after this migration as data, for EF Core to read as the migration's
        /// target model; nothing here touches the database, and editing it does not change the SQL
        /// that Up or Down emit.
        /// </summary>
        protected override void BuildTargetModel(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            // Every table below lands in the pos schema, matching the schema argument passed in Up
            // and Down; the annotations carry SQL Server's 128-character identifier limit and
            // identity columns as the default value-generation strategy.
            _ = modelBuilder
                .HasDefaultSchema("pos")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // Can rows are keyed by a Guid and also carry SourceId, a second Guid held unique by
            // the index below.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Can", b =>
            {
                // ValueGeneratedOnAdd means EF Core supplies the Guid when a new entity is added
                // with an empty key, so callers need not set Id themselves.
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                // Min, max, nominal and prefilled amounts are all stored as SQL float, which maps
                // to a C# double.
                _ = b.Property<double>("MaxAmount")
              .HasColumnType("float");

                _ = b.Property<double>("MinAmount")
              .HasColumnType("float");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<double>("NominalAmount")
              .HasColumnType("float");

                _ = b.Property<double>("PrefilledAmount")
              .HasColumnType("float");

                _ = b.Property<System.Guid>("SourceId")
              .HasColumnType("uniqueidentifier");

                // Unit is persisted as a plain int; nothing in this model constrains which values
                // it may take.
                _ = b.Property<int>("Unit")
              .HasColumnType("int");

                _ = b.HasKey("Id");

                // SourceId is a non-nullable Guid, so this unique index needs no NULL filter: any
                // two Can rows with the same SourceId are rejected.
                _ = b.HasIndex("SourceId")
              .IsUnique();

                _ = b.ToTable("Cans");
            });

            // CanAlias has no surrogate key; its identity is the pair of CanId and ProductAliasId.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanAlias", b =>
            {
                _ = b.Property<System.Guid>("CanId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("ProductAliasId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("DealerPackageId")
              .HasColumnType("uniqueidentifier");

                // Id is an ordinary column here, not the key, and carries no ValueGeneratedOnAdd,
                // so its value comes from whatever the application sets.
                _ = b.Property<System.Guid>("Id")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                // The composite key allows one alias row per (CanId, ProductAliasId) pair; adding
                // the same pair twice violates the primary key.
                _ = b.HasKey("CanId", "ProductAliasId");

                _ = b.ToTable("CanAliases");
            });

            // CanComponent belongs optionally to a Can: CanId is a nullable Guid, so a component
            // row may exist with no owning can.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanComponent", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid?>("CanId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("IngredientId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                // PercentageOfPrefilled is stored as a float with no range limit in the schema.
                _ = b.Property<double>("PercentageOfPrefilled")
              .HasColumnType("float");

                _ = b.HasKey("Id");

                // Index on the foreign-key column used by the Can relationship configured near the
                // end of this method.
                _ = b.HasIndex("CanId");

                _ = b.ToTable("CanComponent");
            });

            // Collection rows have a generated Guid key and an optional, unique name.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Collection", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                // Name is capped at 450 characters, unlike the nvarchar(max) names elsewhere,
                // because SQL Server cannot use a max-length column as an index key and 450
                // two-byte characters fit its 900-byte key limit.
                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(450)");

                _ = b.HasKey("Id");

                // The filter exempts NULL from the uniqueness rule: two collections with a NULL
                // Name may coexist, while two named "A" are rejected.
                _ = b.HasIndex("Name")
              .IsUnique()
              .HasFilter("[Name] IS NOT NULL");

                _ = b.ToTable("Collection");
            });

            // CollectionAlias is keyed by the pair of CollectionId and DealerPackageId;
            // ProductAliasId and Id are ordinary columns outside the key.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CollectionAlias", b =>
            {
                _ = b.Property<System.Guid>("CollectionId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("DealerPackageId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("Id")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<System.Guid>("ProductAliasId")
              .HasColumnType("uniqueidentifier");

                // At most one alias per collection within each dealer package; no foreign keys
                // back these Guid columns in this model.
                _ = b.HasKey("CollectionId", "DealerPackageId");

                _ = b.ToTable("CollectionAliases");
            });

            // ColorAssignment records one result per product and target colour pair, keyed on both
            // Guids.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorAssignment", b =>
            {
                _ = b.Property<System.Guid>("ProductId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("TargetColorId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                // Three colour-difference values and two metamerism values are stored as
                // independent floats; the schema does not relate them to each other.
                _ = b.Property<double>("DeltaE2000")
              .HasColumnType("float");

                _ = b.Property<double>("DeltaE76")
              .HasColumnType("float");

                _ = b.Property<double>("DeltaECMC")
              .HasColumnType("float");

                _ = b.Property<System.Guid>("Id")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<double>("Metamerism")
              .HasColumnType("float");

                _ = b.Property<double>("Metamerism2")
              .HasColumnType("float");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                // RecipeId is a plain Guid column with no relationship or index declared for it
                // here.
                _ = b.Property<System.Guid>("RecipeId")
              .HasColumnType("uniqueidentifier");

                // A second assignment for the same (ProductId, TargetColorId) pair violates the
                // key rather than adding a row.
                _ = b.HasKey("ProductId", "TargetColorId");

                _ = b.ToTable("ColorAssignments");
            });

            // ColorCoordinate rows can hang off a PosColor, a PoolRecipe, or neither, since both
            // owner ids are nullable.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorCoordinate", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                // C, H and the three Ciel/Ciea/Cieb values are stored as five separate floats; the
                // schema does not derive any of them from the others.
                _ = b.Property<double>("C")
              .HasColumnType("float");

                _ = b.Property<double>("Ciea")
              .HasColumnType("float");

                _ = b.Property<double>("Cieb")
              .HasColumnType("float");

                _ = b.Property<double>("Ciel")
              .HasColumnType("float");

                _ = b.Property<System.Guid?>("ColorId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<double>("H")
              .HasColumnType("float");

                // IlluminantObserver is stored as a plain int; this model declares no relationship
                // from it to the IlluminantObservers table.
                _ = b.Property<int>("IlluminantObserver")
              .HasColumnType("int");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid?>("PoolRecipeId")
              .HasColumnType("uniqueidentifier");

                _ = b.HasKey("Id");

                // These two indexes support the optional relationships to PosColor and PoolRecipe
                // configured at the end of this method.
                _ = b.HasIndex("ColorId");

                _ = b.HasIndex("PoolRecipeId");

                _ = b.ToTable("ColorCoordinates");
            });

            // DealerPackage rows have a generated Guid key and an optional, unique name.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.DealerPackage", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(450)");

                _ = b.HasKey("Id");

                // Same NULL-exempt uniqueness as Collection.Name: several unnamed packages are
                // allowed, a repeated name is not.
                _ = b.HasIndex("Name")
              .IsUnique()
              .HasFilter("[Name] IS NOT NULL");

                _ = b.ToTable("DealerPackages");
            });

            // DealerPackageVersion is the entity whose Json column Up and Down rewrite.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.DealerPackageVersion", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("DealerPackageId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Description")
              .HasColumnType("nvarchar(max)");

                // Matches the column created in Up: byte[] mapped to varbinary(max), nullable by
                // default because byte[] is a reference type.
                _ = b.Property<byte[]>("Json")
              .HasColumnType("varbinary(max)");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                // Version is a bounded string so it can take part in the unique index below.
                _ = b.Property<string>("Version")
              .HasColumnType("nvarchar(450)");

                _ = b.HasKey("Id");

                // Within one DealerPackageId each non-NULL Version appears once: package P with
                // versions "1" and "2" is fine, a second "1" for P is rejected, and any number of
                // NULL versions are allowed.
                _ = b.HasIndex("DealerPackageId", "Version")
              .IsUnique()
              .HasFilter("[Version] IS NOT NULL");

                _ = b.ToTable("DealerPackageVersions");
            });

            // DefaultVersion holds a Guid per dealer package; its Version is a Guid, unlike the
            // string Version of DealerPackageVersion, and no relationship links the two in this
            // model.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.DefaultVersion", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("DealerPackageId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("Version")
              .HasColumnType("uniqueidentifier");

                _ = b.HasKey("Id");

                // Unique on DealerPackageId, so each dealer package has at most one DefaultVersion
                // row.
                _ = b.HasIndex("DealerPackageId")
              .IsUnique();

                _ = b.ToTable("DefaultVersions");
            });

            // IlluminantObserver rows store only an int value besides the key and timestamps.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.IlluminantObserver", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<int>("IlluminantObserverEnum")
              .HasColumnType("int");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.HasKey("Id");

                _ = b.ToTable("IlluminantObservers");
            });

            // Ingredient rows carry descriptive strings, a density, an int group and a SourceId
            // held unique below.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Ingredient", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<double>("Density")
              .HasColumnType("float");

                _ = b.Property<int>("Group")
              .HasColumnType("int");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<string>("PreviewRgb")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<string>("Sku")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<System.Guid>("SourceId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Type")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("Id");

                // Non-nullable Guid again, so no filter is needed and every SourceId appears at
                // most once among ingredients.
                _ = b.HasIndex("SourceId")
              .IsUnique();

                _ = b.ToTable("Ingredients");
            });

            // IngredientAlias is keyed by the pair of IngredientId and ProductAliasId; Id is a
            // plain, caller-supplied column.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.IngredientAlias", b =>
            {
                _ = b.Property<System.Guid>("IngredientId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("ProductAliasId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("Id")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("IngredientId", "ProductAliasId");

                _ = b.ToTable("IngredientAliases");
            });

            // PoolRecipe is mapped to the Recipes table, so the entity name and the table name
            // differ.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PoolRecipe", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<int>("MeasGeometryTypeEnum")
              .HasColumnType("int");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<double>("Opacity")
              .HasColumnType("float");

                _ = b.Property<string>("PreviewRgb")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<int>("Quality")
              .HasColumnType("int");

                _ = b.Property<System.Guid>("SourceId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("SourceName")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<int>("SourceSequence")
              .HasColumnType("int");

                // SpectralData is kept as unbounded text; the schema does not define its format.
                _ = b.Property<string>("SpectralData")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<double>("Thickness")
              .HasColumnType("float");

                _ = b.Property<int>("Unit")
              .HasColumnType("int");

                _ = b.HasKey("Id");

                // A source can contribute several recipes, but each (SourceId, SourceSequence)
                // pair once: sequences 1 and 2 for the same source are allowed, two rows with
                // sequence 1 are not.
                _ = b.HasIndex("SourceId", "SourceSequence")
              .IsUnique();

                _ = b.ToTable("Recipes");
            });

            // PosColor is mapped to the Colors table and owns ColorCoordinate rows through the
            // Components navigation configured below.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.PosColor", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<int>("MeasGeometryType")
              .HasColumnType("int");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("PreviewRgb")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<string>("SpectralData")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("Id");

                _ = b.ToTable("Colors");
            });

            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Product", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                // Cans is stored as a single nvarchar(max) string on the product, not as a
                // relationship to the Cans table.
                _ = b.Property<string>("Cans")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(450)");

                _ = b.Property<System.Guid>("SourceId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("TemplateName")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("Id");

                // Product names follow the same NULL-exempt unique rule as collections and dealer
                // packages.
                _ = b.HasIndex("Name")
              .IsUnique()
              .HasFilter("[Name] IS NOT NULL");

                _ = b.ToTable("Products");
            });

            // ProductAlias is keyed by the pair of DealerPackageId and ProductId, so a product has
            // at most one alias per dealer package.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductAlias", b =>
            {
                _ = b.Property<System.Guid>("DealerPackageId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("ProductId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("Id")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("DealerPackageId", "ProductId");

                _ = b.ToTable("ProductAliases");
            });

            // ProductIngredient is a pure join entity between products and ingredients: its only
            // columns are the two foreign keys that form its key.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductIngredient", b =>
            {
                _ = b.Property<System.Guid>("IngredientId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("ProductId")
              .HasColumnType("uniqueidentifier");

                // Because the composite key leads with IngredientId, it already serves lookups by
                // ingredient, so only ProductId needs a separate index.
                _ = b.HasKey("IngredientId", "ProductId");

                _ = b.HasIndex("ProductId");

                _ = b.ToTable("ProductIngredient");
            });

            // RecipeComponent rows belong optionally to a PoolRecipe; Sequence is an int with no
            // uniqueness rule in this model.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeComponent", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<double>("Amount")
              .HasColumnType("float");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("IngredientId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid?>("PoolRecipeId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<int>("Sequence")
              .HasColumnType("int");

                _ = b.HasKey("Id");

                _ = b.HasIndex("PoolRecipeId");

                _ = b.ToTable("RecipeComponent");
            });

            // RecipeProperty stores free-form label and value strings, optionally attached to a
            // PoolRecipe.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeProperty", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Label")
              .HasColumnType("nvarchar(max)");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid?>("PoolRecipeId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Value")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("Id");

                _ = b.HasIndex("PoolRecipeId");

                _ = b.ToTable("RecipeProperty");
            });

            // Rows pair a generated Guid with a ResourceId and an Expiration time; no index is
            // declared on either column.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.SecretUrlIdentifier", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("Expiration")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("ResourceId")
              .HasColumnType("uniqueidentifier");

                _ = b.HasKey("Id");

                _ = b.ToTable("SecretUrlIdentifier");
            });

            // Setting rows are name/value string pairs, with at most one row per non-NULL name.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Setting", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(450)");

                _ = b.Property<string>("Value")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("Id");

                // Same filtered unique index pattern as the other Name columns, so a NULL name is
                // exempt from the check.
                _ = b.HasIndex("Name")
              .IsUnique()
              .HasFilter("[Name] IS NOT NULL");

                _ = b.ToTable("Settings");
            });

            // Shade is keyed by the pair of ColorId and CollectionId, placing each colour at most
            // once in each collection.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Shade", b =>
            {
                _ = b.Property<System.Guid>("ColorId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("CollectionId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.Guid>("Id")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                // The database default of 0 fills Status when the insert leaves it out, and
                // ValueGeneratedOnAdd tells EF Core a value may come from the database on insert.
                _ = b.Property<int>("Status")
              .ValueGeneratedOnAdd()
              .HasColumnType("int")
              .HasDefaultValue(0);

                _ = b.HasKey("ColorId", "CollectionId");

                // The key leads with ColorId, so the foreign key to Collection needs this index of
                // its own.
                _ = b.HasIndex("CollectionId");

                _ = b.ToTable("Shades");
            });

            // ShadeAlias, unlike the other alias entities, has its own generated Guid key and
            // declares no index.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ShadeAlias", b =>
            {
                _ = b.Property<System.Guid>("Id")
              .ValueGeneratedOnAdd()
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("CollectionAliasId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.Guid>("ColorId")
              .HasColumnType("uniqueidentifier");

                _ = b.Property<System.DateTime>("CreationDate")
              .HasColumnType("datetime2");

                _ = b.Property<System.DateTime>("ModificationDate")
              .HasColumnType("datetime2");

                _ = b.Property<string>("Name")
              .HasColumnType("nvarchar(max)");

                _ = b.HasKey("Id");

                _ = b.ToTable("ShadeAliases");
            });

            // Relationships are configured in a second pass after every entity type has been
            // declared, so each HasOne below can refer to any entity by name.
            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.CanComponent", b =>
            {
                // Optional one-to-many from Can to its Components collection; there is no
                // navigation back from CanComponent, and the nullable CanId lets a component exist
                // without a can. No OnDelete is given, so EF Core's default for optional
                // relationships applies.
                _ = b.HasOne("Selratia.ColorHub.Domain.Can", null)
              .WithMany("Components")
              .HasForeignKey("CanId");
            });

            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ColorCoordinate", b =>
            {
                // ColorCoordinate reaches its PosColor through the Color navigation, and PosColor
                // lists its coordinates as Components; the nullable ColorId keeps this optional.
                _ = b.HasOne("Selratia.ColorHub.Domain.PosColor", "Color")
              .WithMany("Components")
              .HasForeignKey("ColorId");

                // A coordinate can also belong to a PoolRecipe through its Coordinates collection,
                // again optional and with no navigation back.
                _ = b.HasOne("Selratia.ColorHub.Domain.PoolRecipe", null)
              .WithMany("Coordinates")
              .HasForeignKey("PoolRecipeId");
            });

            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.ProductIngredient", b =>
            {
                // Each join row must name an ingredient; deleting the Ingredient cascades to its
                // ProductIngredient rows. Ingredient exposes no collection of them, hence the
                // empty WithMany.
                _ = b.HasOne("Selratia.ColorHub.Domain.Ingredient", "Ingredient")
              .WithMany()
              .HasForeignKey("IngredientId")
              .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
              .IsRequired();

                // Deleting a Product likewise cascades to its join rows, which the product exposes
                // as InternalIngredients; together with the rule above, removing either side never
                // leaves a dangling link.
                _ = b.HasOne("Selratia.ColorHub.Domain.Product", "Product")
              .WithMany("InternalIngredients")
              .HasForeignKey("ProductId")
              .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
              .IsRequired();
            });

            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeComponent", b =>
            {
                // Optional link from RecipeComponent to PoolRecipe.Components through the nullable
                // PoolRecipeId indexed earlier.
                _ = b.HasOne("Selratia.ColorHub.Domain.PoolRecipe", null)
              .WithMany("Components")
              .HasForeignKey("PoolRecipeId");
            });

            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.RecipeProperty", b =>
            {
                // Optional link from RecipeProperty to PoolRecipe.Properties, set up the same way
                // as components.
                _ = b.HasOne("Selratia.ColorHub.Domain.PoolRecipe", null)
              .WithMany("Properties")
              .HasForeignKey("PoolRecipeId");
            });

            _ = modelBuilder.Entity("Selratia.ColorHub.Domain.Shade", b =>
            {
                // A Shade must belong to a Collection; deleting the Collection deletes its Shades
                // through cascade, and the CollectionId index supports that lookup.
                _ = b.HasOne("Selratia.ColorHub.Domain.Collection", null)
              .WithMany("Shades")
              .HasForeignKey("CollectionId")
              .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
              .IsRequired();
            });
        }
    }
}
