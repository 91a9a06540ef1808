/*
 * Adds the TemplatePreviewColumnDefinitions table to the eval schema, with one row per preview
 * column of a template, keyed to Templates so that the rows are deleted with their template. Down
 * removes the table again. BuildTargetModel records the full model as it stands once this
 * migration is applied: the Job and Template entities, plus the tables owned by Template. EF Core
 * compares the current model against this snapshot to work out what a later migration must change.
 * The Template entity is configured in two Entity calls: first its own columns, then its owned
 * types. EF Core merges both calls into one entity type.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <summary>
    /// Ties this migration to EvaluationDbContext, so only that context's migration commands pick
    /// it up. EF Core applies migrations in order of the identifier in the next attribute and
    /// records that identifier in its history table once the migration has run.
    /// </summary>
    [DbContext(typeof(Selvera.Evaluation.Infrastructure.DbContext.EvaluationDbContext))]
    [Migration("20260224105205_AddPreviewSettings")]
    public class AddPreviewSettings : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column list must stay in step with the PreviewColumnDefinitions block in
            // BuildTargetModel; if they differ, the next migration would show a spurious change.
            // Id has no database default, because Guid keys marked ValueGeneratedOnAdd are filled
            // in by EF Core on the client before insert.
            migrationBuilder.CreateTable(
                name: "TemplatePreviewColumnDefinitions",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DecimalPlaces = table.Column<int>(type: "int", nullable: true),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    TypeOid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreationDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModificationDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is on Id alone, so one template can hold any number of
                    // preview column rows, including several with the same TypeOid or
                    // DisplayOrder; nothing here enforces uniqueness of either.
                    table.PrimaryKey("PK_TemplatePreviewColumnDefinitions", x => x.Id);
                    // Cascade delete means that deleting a Templates row also removes its preview
                    // column rows in the database. Inserting a row whose TemplateId has no
                    // matching template fails with a foreign key violation.
                    table.ForeignKey(
                        name: "FK_TemplatePreviewColumnDefinitions_Templates_TemplateId",
                        column: x => x.TemplateId,
                        principalSchema: "eval",
                        principalTable: "Templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A non-unique index on the foreign key lets lookups of a template's columns, and the
            // cascade delete above, avoid scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_TemplatePreviewColumnDefinitions_TemplateId",
                schema: "eval",
                table: "TemplatePreviewColumnDefinitions",
                column: "TemplateId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its primary key, foreign key and index, so Down needs
            // no separate steps for them. Any stored preview column rows are lost.
            migrationBuilder.DropTable(
                name: "TemplatePreviewColumnDefinitions",
                schema: "eval");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The eval default schema matches the schema that every table and foreign key in Up
            // names explicitly. The 128 identifier limit is SQL Server's, and EF Core shortens the
            // key, index and constraint names it builds to fit it.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.6")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Sets SQL Server identity columns as the model-wide value strategy for integer keys;
            // every key configured below is a Guid or a Guid foreign key.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Job stands alone in this model, with no owned types or relationships to Template.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // Only the column type is configured for the CreationDate and ModificationDate
                    // pairs here and in the owned types below; nothing in the model gives them a
                    // default value.
                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // Description is required on Job but optional on Template below, so a null Job
                    // description fails on save while a null Template description is stored.
                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // This first Template block holds only the template's own columns, its key, its unique
            // index and its table.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .HasColumnType("nvarchar(max)");

                    // JobType and TemplateStatus are stored as unbounded text, while Name and User
                    // are capped at 255 characters.
                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("TemplateStatus")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("User")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    // The unique index allows no two templates to share a Name; a duplicate insert
                    // or rename fails in the database with a unique constraint error.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // Configures the same Template entity again; EF Core finds the existing type by name
            // and adds these owned types to it.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    // IlluminantLimits is an owned collection in its own table, with its own Guid
                    // key and a TemplateId foreign key back to the owner. It is loaded with its
                    // Template and has no separate set on the context.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimit", "IlluminantLimits", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<int>("IlluminantObserver")
                                .HasColumnType("int");

                            b1.Property<DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplateIlluminantLimits", "eval");

                            // WithOwner ties the owned rows to their Template through TemplateId;
                            // this is the foreign key that the index above covers.
                            b1.WithOwner()
                                .HasForeignKey("TemplateId");

                            // Limit configurations are owned by an illuminant limit, not by the
                            // template directly, which gives a chain from template to limit to
                            // configuration. Each configuration row points to its limit through
                            // TemplateIlluminantLimitId.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    // InnerLimitPercentOfLimit and LimitValue are nullable ints,
                                    // so a configuration may omit them.
                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    // LowerInner and LowerOuter are nullable, but UpperInner and
                                    // UpperOuter below are not, so every configuration row must
                                    // carry both upper values while the lower ones may be null.
                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<DateTime>("ModificationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<Guid>("ParentLimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<bool>("PassFailDecision")
                                        .HasColumnType("bit");

                                    b2.Property<Guid>("TemplateIlluminantLimitId")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<double>("UpperInner")
                                        .HasColumnType("float");

                                    b2.Property<double>("UpperOuter")
                                        .HasColumnType("float");

                                    b2.HasKey("Id");

                                    b2.HasIndex("TemplateIlluminantLimitId");

                                    b2.ToTable("TemplateIlluminantLimitConfigurations", "eval");

                                    // The owner link here is the limit's Id; rows are reached only
                                    // through their illuminant limit.
                                    b2.WithOwner()
                                        .HasForeignKey("TemplateIlluminantLimitId");
                                });

                            // Registers LimitConfigurations as the navigation on the illuminant
                            // limit, so the nested collection loads with each limit.
                            b1.Navigation("LimitConfigurations");
                        });

                    // MeasurementControl is a single owned object kept in its own table, whose
                    // primary key is also its foreign key, TemplateId. This allows at most one row
                    // per template.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            // Aperture is required, so a measurement control row cannot be saved
                            // with a null Aperture.
                            b1.Property<string>("Aperture")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<int>("GeometryType")
                                .HasColumnType("int");

                            // Both gloss subtraction values are nullable floats and may be left
                            // unset.
                            b1.Property<double?>("GlossSubtractionSample")
                                .HasColumnType("float");

                            b1.Property<double?>("GlossSubtractionTarget")
                                .HasColumnType("float");

                            b1.Property<int>("MeasuringMode")
                                .HasColumnType("int");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateMeasurementControls", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // MeasurementSettings follows the same one-row-per-template pattern, keyed and
                    // linked by TemplateId.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementSettings", "MeasurementSettings", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<bool>("Averaging")
                                .HasColumnType("bit");

                            b1.Property<bool>("OverBlackAndWhite")
                                .HasColumnType("bit");

                            // RequiredAverageNumber is nullable, unlike the Averaging flag beside
                            // it.
                            b1.Property<int?>("RequiredAverageNumber")
                                .HasColumnType("int");

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateMeasurementSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // PassFailSettings is another one-to-one owned table keyed by TemplateId.
                    // PassFailStrategy is stored as an int.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePassFailSettings", "PassFailSettings", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<bool>("JobLimitsOverrideTargetLimits")
                                .HasColumnType("bit");

                            b1.Property<int>("PassFailStrategy")
                                .HasColumnType("int");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplatePassFailSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // This block describes the table that Up creates. Its columns, key, index and
                    // owner foreign key must match Up exactly for the snapshot and the database to
                    // agree.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePreviewColumnDefinition", "PreviewColumnDefinitions", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            // DecimalPlaces is the only nullable column of a preview definition;
                            // the same nullability is declared in Up.
                            b1.Property<int?>("DecimalPlaces")
                                .HasColumnType("int");

                            b1.Property<int>("DisplayOrder")
                                .HasColumnType("int");

                            b1.Property<DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<Guid>("TypeOid")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplatePreviewColumnDefinitions", "eval");

                            // The owner foreign key here corresponds to the cascade-delete
                            // constraint created in Up.
                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // SavingSettings caps the two name schemas at 255 characters and the two path
                    // values at 2048. All four are required, so a longer or null value fails on
                    // save.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateSavingSettings", "SavingSettings", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("JobNameSchema")
                                .IsRequired()
                                .HasMaxLength(255)
                                .HasColumnType("nvarchar(255)");

                            b1.Property<string>("JobPath")
                                .IsRequired()
                                .HasMaxLength(2048)
                                .HasColumnType("nvarchar(2048)");

                            b1.Property<string>("MeasurementNameSchema")
                                .IsRequired()
                                .HasMaxLength(255)
                                .HasColumnType("nvarchar(255)");

                            b1.Property<string>("SubPathSchema")
                                .IsRequired()
                                .HasMaxLength(2048)
                                .HasColumnType("nvarchar(2048)");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateSavingSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // These Navigation calls register each owned type's property name on Template.
                    // Owned navigations are included whenever a Template is queried.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewColumnDefinitions");

                    b.Navigation("SavingSettings");
                });
#pragma warning restore 612, 618
        }
    }
}
