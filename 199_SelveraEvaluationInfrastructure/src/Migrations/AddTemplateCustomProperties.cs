/*
 * Adds a nullable free-text column to Templates for custom properties and one to the illuminant
 * limit configuration table for parameters. Up adds both columns and Down drops them. Running Down
 * after Up gives the tables their earlier shape but loses whatever was stored in the two columns.
 * BuildTargetModel describes the whole Job and Template model as it stands once Up has run. That
 * includes the Template aggregate's owned collections and single owned parts, each mapped to its
 * own table in the eval schema.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Selvera.Evaluation.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20260311110019_AddTemplateCustomProperties")]
    public class AddTemplateCustomProperties : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so the column can be added to a table that already holds
            // rows: existing templates simply get NULL. nvarchar(max) puts no length cap on the
            // stored text.
            migrationBuilder.AddColumn<string>(
                name: "CustomProperties",
                schema: "eval",
                table: "Templates",
                type: "nvarchar(max)",
                nullable: true);

            // This column goes on the nested configuration table, not on Templates. It is also
            // nullable, so existing configuration rows stay valid with NULL.
            migrationBuilder.AddColumn<string>(
                name: "Parameters",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any custom properties saved since Up ran. Nothing here
            // copies them elsewhere first.
            migrationBuilder.DropColumn(
                name: "CustomProperties",
                schema: "eval",
                table: "Templates");

            // Reverses the second step of Up. The order of the two drops does not matter, since
            // the columns sit on different tables and neither refers to the other.
            migrationBuilder.DropColumn(
                name: "Parameters",
                schema: "eval",
                table: "TemplateIlluminantLimitConfigurations");
        }

        /// <summary>
        /// Describes the full model after Up. Entity types are named by strings rather than CLR
        /// types, so this description does not depend on the domain classes keeping their current
        /// shape.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // eval becomes the default schema for anything that names none, and every ToTable
            // below also names eval explicitly. The 128 identifier limit keeps names EF derives,
            // such as index and key names, within what SQL Server accepts.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.6")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes SQL Server identity columns the default value generation for integer keys.
            // Every key in this model is a Guid.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Job has no relationships to Template or any other entity in this model.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // ValueGeneratedOnAdd lets EF supply a new Guid on insert when Id is still at
                    // its default value; an Id set by the caller is kept.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // IsRequired maps to a NOT NULL column, so saving a Job whose Description is
                    // null fails at the database.
                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // Only Template's own scalar columns are configured here. Its owned parts follow in a
            // second block for the same entity name, and EF merges both blocks into one entity
            // type.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // Matches the column Up adds. It has no IsRequired, so it stays nullable just
                    // as the migration creates it.
                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("Description")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    // Capped at 255 characters through nvarchar(255), so longer names are rejected
                    // by the column.
                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("TemplateStatus")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    // User has the same 255-character, NOT NULL rule as Name.
                    b.Property<string>("User")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    // Unique index: a second template with an existing Name fails on insert with a
                    // constraint error. Name is nvarchar(255) rather than max, which is what lets
                    // SQL Server use it as an index key.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    // Owned collection. Each illuminant limit has its own Guid key and its own
                    // table, and it is tied to exactly one template through TemplateId. It is only
                    // reached and saved through its template.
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

                            // Index on the owner's foreign key, which is the column every load of
                            // a template's limits joins on.
                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplateIlluminantLimits", "eval");

                            // Ties each limit row to its template. Owned entities go with their
                            // owner, so removing a template removes its limits.
                            b1.WithOwner()
                                .HasForeignKey("TemplateId");

                            // Second level of ownership: configurations belong to a limit, not
                            // directly to a template, so they are reached only through
                            // Template.IlluminantLimits and then LimitConfigurations.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    // The lower bounds are nullable floats, while UpperInner and
                                    // UpperOuter further down are not, so every configuration row
                                    // must hold both upper bounds.
                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<DateTime>("ModificationDate")
                                        .HasColumnType("datetime2");

                                    // This is the column Up adds, kept nullable to match.
                                    b2.Property<string>("Parameters")
                                        .HasColumnType("nvarchar(max)");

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

                                    // The foreign key points back to the owning limit's Id and is
                                    // indexed just above for the same join.
                                    b2.WithOwner()
                                        .HasForeignKey("TemplateIlluminantLimitId");
                                });

                            // Registers LimitConfigurations as the limit's navigation, so EF loads
                            // and saves configurations through it.
                            b1.Navigation("LimitConfigurations");
                        });

                    // One-to-one owned part. TemplateId is both primary key and foreign key, so
                    // each template has at most one measurement-control row, and that row shares
                    // the template's key. It still gets a table of its own instead of being folded
                    // into Templates.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            // Aperture is NOT NULL, so a template saved with a measurement control
                            // must give it an aperture.
                            b1.Property<string>("Aperture")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<int>("GeometryType")
                                .HasColumnType("int");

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

                    // Same shared-key pattern as MeasurementControl: one row per template, keyed
                    // by TemplateId.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementSettings", "MeasurementSettings", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<bool>("Averaging")
                                .HasColumnType("bit");

                            b1.Property<bool>("OverBlackAndWhite")
                                .HasColumnType("bit");

                            // Nullable, unlike the Averaging and other flag columns beside it, so
                            // a row can hold no required count.
                            b1.Property<int?>("RequiredAverageNumber")
                                .HasColumnType("int");

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateMeasurementSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // Same shared-key, one-row-per-template pattern, in TemplatePassFailSettings.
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

                    // Owned collection keyed by its own Guid, like IlluminantLimits. Display order
                    // lives in DisplayOrder, since table rows carry no order of their own.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePreviewColumnDefinition", "PreviewColumnDefinitions", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            // DecimalPlaces is nullable, so a column definition can leave it
                            // unset.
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

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // Same owned-collection pattern. DisplayIndex holds position, and Settings is
                    // required, unbounded text.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePreviewWidgetDefinition", "PreviewWidgetDefinitions", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<int>("DisplayIndex")
                                .HasColumnType("int");

                            b1.Property<DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("Settings")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<int>("WidgetType")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplatePreviewWidgetDefinitions", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // Shared-key one-to-one part. Both path columns allow up to 2048 characters,
                    // and both name-schema columns allow 255; all four are NOT NULL.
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

                            // TemplateId is the key here too, so a template has at most one
                            // saving-settings row.
                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateSavingSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // These seven calls register every owned navigation on Template: the three
                    // collections and the four single parts configured above.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewColumnDefinitions");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });
#pragma warning restore 612, 618
        }
    }
}
