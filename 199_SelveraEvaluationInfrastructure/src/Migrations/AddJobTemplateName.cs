/*
 * Entity Framework Core migration for SQL Server that adds a required TemplateName text column to
 * the eval.Jobs table, together with the model snapshot EF compares against when it builds the
 * next migration. Up adds the column with a default value so rows already in the table can satisfy
 * the NOT NULL constraint. Down drops the column again, discarding whatever was stored in it.
 * BuildTargetModel is never run against the database; it rebuilds the whole entity model as it
 * stands after this step. It first declares each entity's own columns, then in later passes over
 * the same entity names adds their owned types, relationships and navigations.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContextAttribute(typeof(Selvera.Evaluation.Infrastructure.DbContext.EvaluationDbContext))]
    [Migration("20260928093604_AddJobTemplateName")]
    public class AddJobTemplateName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adds the column as NOT NULL with max length 255, matching the TemplateName property
            // declared for Job further down. SQL Server rejects a NOT NULL column on a table that
            // already has rows unless a default is given, so the defaultValue argument is what
            // lets this run on a populated Jobs table. Every existing job receives the default,
            // and later inserts that omit the column get it too.
            migrationBuilder.AddColumn<string>(
                name: "TemplateName",
                schema: "eval",
                table: "Jobs",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by dropping the column. Any template names stored since Up ran are lost,
            // and nothing here moves them elsewhere first. Rolling back past this migration is
            // therefore not lossless.
            migrationBuilder.DropColumn(
                name: "TemplateName",
                schema: "eval",
                table: "Jobs");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Snapshot of the full model after this migration. EF diffs the next model change
            // against it, so editing it by hand changes what the next generated migration contains
            // without touching the database. The default schema and the explicit "eval" schema
            // passed to every ToTable call below place all tables in the same schema. 128 is the
            // SQL Server limit on identifier length, which EF uses when it shortens long generated
            // key and index names.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "10.0.12")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes IDENTITY the value-generation strategy for integer key and generated columns
            // on SQL Server. The two display-id columns below also request it explicitly.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // First pass over ImportedColor: scalar columns, key and table only. Its owned
            // coordinate rows are configured in a second Entity call with the same name further
            // down, and EF merges both calls into one entity type.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
            {
                // Guid primary key marked ValueGeneratedOnAdd, so a key value is generated when
                // the entity is added rather than by the caller. The same pattern is used for
                // every Guid Id key in this model.
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<string>("Aperture")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                b.Property<string>("Area")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                // Nullable bool mapped to a nullable bit column, so the column can hold true,
                // false or NULL.
                b.Property<bool?>("BandpassCorrected")
                    .HasColumnType("bit");

                b.Property<string>("ColorMeasurementType")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("Comment")
                    .HasMaxLength(2000)
                    .HasColumnType("nvarchar(2000)");

                // Non-nullable datetime2 columns; unlike the nullable string columns around them,
                // no row can omit CreationDate or ModificationDate.
                b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                // One of the few required columns on this entity, together with FileName, Name,
                // SourceFormat and Spectra; the rest may be NULL.
                b.Property<string>("ExternalColorId")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                // FileId and JobId are plain Guid columns here. This model gives ImportedColor no
                // relationship and no index on either, so lookups by them scan the table and the
                // database does not check that the referenced rows exist.
                b.Property<Guid>("FileId")
                    .HasColumnType("uniqueidentifier");

                b.Property<string>("FileName")
                    .IsRequired()
                    .HasMaxLength(512)
                    .HasColumnType("nvarchar(512)");

                b.Property<string>("FilterType")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("Geometry")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("GeometryType")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("InstrumentSerialNumber")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                b.Property<string>("InstrumentType")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                b.Property<Guid>("JobId")
                    .HasColumnType("uniqueidentifier");

                b.Property<string>("MeasurementDeviceParams")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)");

                b.Property<DateTime>("ModificationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(512)
                    .HasColumnType("nvarchar(512)");

                b.Property<string>("ReflectanceState")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("SampleType")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("SourceFormat")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("nvarchar(10)");

                // Required and capped at 2000 characters; a longer value makes SQL Server reject
                // the insert or update, because nvarchar(2000) cannot hold it.
                b.Property<string>("Spectra")
                    .IsRequired()
                    .HasMaxLength(2000)
                    .HasColumnType("nvarchar(2000)");

                // SpectralStart and SpectralStep are non-nullable int columns, so every imported
                // row must provide both values.
                b.Property<int>("SpectralStart")
                    .HasColumnType("int");

                b.Property<int>("SpectralStep")
                    .HasColumnType("int");

                b.Property<string>("Specular")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("StandardId")
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                // A nullable bit, like BandpassCorrected, so this status has a third NULL state
                // besides true and false.
                b.Property<bool?>("Status")
                    .HasColumnType("bit");

                b.Property<string>("UVContent")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("UVCutoff")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("UvFilter")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("Viewing")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                b.HasKey("Id");

                // Maps the entity to eval.ImportedColors; the owned coordinates get their own
                // table below.
                b.ToTable("ImportedColors", "eval");
            });

            // First pass over JobHistory: the flattened job fields that are stored on each
            // archived row. Its owned parts are configured in a second pass further down.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // ArchivedAtUtc and ArchivedBy are required columns that Job itself does not have;
                // they belong to the history row itself.
                b.Property<DateTime>("ArchivedAtUtc")
                    .HasColumnType("datetime2");

                b.Property<string>("ArchivedBy")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<string>("ChangeType")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("CreatedBy")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                // Nullable nvarchar(max) here, while the same column on Job is required, so a
                // history row may carry NULL custom properties.
                b.Property<string>("CustomProperties")
                    .HasColumnType("nvarchar(max)");

                b.Property<Guid>("FolderId")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("JobCreationDate")
                    .HasColumnType("datetime2");

                // A plain int with no identity and no generated value, unlike Job.JobDisplayId, so
                // the value must be supplied on every insert.
                b.Property<int>("JobDisplayId")
                    .HasColumnType("int");

                // JobId is a plain column with no relationship to Job in this model. The unique
                // index below makes it searchable together with Version.
                b.Property<Guid>("JobId")
                    .HasColumnType("uniqueidentifier");

                b.Property<bool>("JobLimitsOverrideTargetLimits")
                    .HasColumnType("bit");

                b.Property<DateTime>("JobModificationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("JobName")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<string>("JobStatus")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("JobType")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("LastModifiedBy")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<bool>("Locked")
                    .HasColumnType("bit");

                b.Property<string>("PassFailStrategy")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // Version only becomes meaningful together with JobId through the unique index
                // below.
                b.Property<int>("Version")
                    .HasColumnType("int");

                b.HasKey("Id");

                // Unique composite index: at most one history row can exist for a given job and
                // version. A second insert with the same pair fails at the database, and the index
                // also serves lookups by JobId alone, because JobId is its leading column.
                b.HasIndex("JobId", "Version")
                    .IsUnique();

                b.ToTable("JobsHistory", "eval");
            });

            // First pass over Job. TemplateName, added by Up, appears here with the same type,
            // length and default. Owned parts follow in a later pass, and the Targets navigation
            // is registered at the very end.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<string>("CreatedBy")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                // Required on Job, unlike the nullable CustomProperties on JobHistory, Template
                // and the target history rows.
                b.Property<string>("CustomProperties")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                b.Property<Guid>("FolderId")
                    .HasColumnType("uniqueidentifier");

                // An int display number kept beside the Guid key. The database generates it on
                // insert through IDENTITY, so it rises per insert but can skip values after failed
                // or rolled-back inserts.
                b.Property<int>("JobDisplayId")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int")
                    .HasColumnName("JobDisplayId");

                // Explicitly selects SQL Server IDENTITY for JobDisplayId. Because the value comes
                // from the database, EF reads it back after the insert and does not send it.
                SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("JobDisplayId"));

                // Database default of false combined with ValueGeneratedOnAdd. When the property
                // still holds the CLR default at insert, EF leaves the column out of the INSERT
                // and the database default applies, which gives the same false result.
                b.Property<bool>("JobLimitsOverrideTargetLimits")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bit")
                    .HasDefaultValue(false);

                b.Property<string>("JobName")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<string>("JobStatus")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("JobType")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("LastModifiedBy")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<bool>("Locked")
                    .HasColumnType("bit");

                b.Property<DateTime>("ModificationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("PassFailStrategy")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // The column added by Up. Like JobLimitsOverrideTargetLimits, it pairs
                // ValueGeneratedOnAdd with a database default. A new job that leaves TemplateName
                // at its CLR default therefore gets the column default instead of causing a NOT
                // NULL error.
                b.Property<string>("TemplateName")
                    .IsRequired()
                    .ValueGeneratedOnAdd()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)")
                    .HasDefaultValue("");

                b.HasKey("Id");

                b.ToTable("Jobs", "eval");
            });

            // First pass over TargetColor. Its link to Job is declared in a later pass through
            // JobId, and that link cascades deletes from Job.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<string>("ColorName")
                    .IsRequired()
                    .HasMaxLength(512)
                    .HasColumnType("nvarchar(512)");

                b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("CustomProperties")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("ExternalColorId")
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                // Foreign key column for the Job relationship configured further down. The
                // relationship is required, so every target must belong to a job.
                b.Property<Guid>("JobId")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("ModificationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("Notes")
                    .HasMaxLength(1024)
                    .HasColumnType("nvarchar(1024)");

                b.HasKey("Id");

                // Index on the foreign key, so loading all targets of one job and cascading a job
                // delete do not scan the whole table.
                b.HasIndex("JobId");

                b.ToTable("TargetColors", "eval");
            });

            // Samples carry JobId and TargetId as plain Guid columns. This model declares indexes
            // on both but no relationship or navigation, so deleting a job or target does not
            // cascade to samples from here.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("ExternalColorId")
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<Guid>("JobId")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("ModificationDate")
                    .HasColumnType("datetime2");

                b.Property<Guid>("TargetId")
                    .HasColumnType("uniqueidentifier");

                b.HasKey("Id");

                // The two indexes support filtering samples by job or by target; neither is
                // unique, so many samples may share a job or target.
                b.HasIndex("JobId");

                b.HasIndex("TargetId");

                b.ToTable("Samples", "eval");
            });

            // First pass over Template: scalar columns, its own identity display number and a
            // named index. Owned settings follow in a later pass.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("CustomProperties")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("Description")
                    .HasMaxLength(1000)
                    .HasColumnType("nvarchar(1000)");

                // Same default-value pattern as on Job: false is both the database default and the
                // CLR default, so inserts get false either way.
                b.Property<bool>("IsDefaultTemplate")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bit")
                    .HasDefaultValue(false);

                b.Property<string>("JobType")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<DateTime>("ModificationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                // A second IDENTITY column in this model, numbering templates independently of the
                // Guid key and of JobDisplayId.
                b.Property<int>("TemplateDisplayId")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int")
                    .HasColumnName("TemplateDisplayId");

                SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("TemplateDisplayId"));

                b.Property<string>("TemplateStatus")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("User")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.HasKey("Id");

                // Non-unique index on Name with an explicit database name. Two templates may share
                // a name; the index only speeds up lookups by name.
                RelationalIndexBuilderExtensions.HasDatabaseName(b.HasIndex(new[] { "Name" }), "IX_Templates_Name");

                b.ToTable("Templates", "eval");
            });

            // Second pass over ImportedColor, adding the owned coordinate collection. Owned rows
            // exist only through their owner, so they are loaded and deleted with it.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
            {
                // OwnsMany maps each coordinate set to its own row in a separate table, keyed by
                // its own Guid and linked back by ImportedColorId.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColorCoordinates", "ColorCoordinates", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<double>("A")
                        .HasColumnType("float");

                    b1.Property<double>("B")
                        .HasColumnType("float");

                    b1.Property<double>("C")
                        .HasColumnType("float");

                    b1.Property<double>("H")
                        .HasColumnType("float");

                    // Required and limited to 20 characters here, while other IlluminantObserver
                    // columns in this model allow 50.
                    b1.Property<string>("IlluminantObserver")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)");

                    b1.Property<Guid>("ImportedColorId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<double>("L")
                        .HasColumnType("float");

                    // The RGB channels are stored as non-nullable int, while the L, A, B, C, H and
                    // X, Y, Z values are stored as float.
                    b1.Property<int>("RgbB")
                        .HasColumnType("int");

                    b1.Property<int>("RgbG")
                        .HasColumnType("int");

                    b1.Property<int>("RgbR")
                        .HasColumnType("int");

                    b1.Property<double>("X")
                        .HasColumnType("float");

                    b1.Property<double>("Y")
                        .HasColumnType("float");

                    b1.Property<double>("Z")
                        .HasColumnType("float");

                    // Each coordinate row has its own key, so one imported color can hold any
                    // number of coordinate sets, including none.
                    b1.HasKey("Id");

                    // Index on the owner key column, used when the coordinates of one color are
                    // loaded or removed with it.
                    b1.HasIndex("ImportedColorId");

                    b1.ToTable("ImportedColorCoordinates", "eval");

                    // Declares ImportedColorId as the link back to the owning color. EF configures
                    // ownership so that removing the color removes its coordinate rows.
                    b1.WithOwner()
                        .HasForeignKey("ImportedColorId");
                });

                // Marks ColorCoordinates as a navigation of ImportedColor so the collection is
                // populated and saved through the owner.
                b.Navigation("ColorCoordinates");
            });

            // Second pass over JobHistory: owned snapshots of the job's control, settings,
            // widgets, saving options, targets and tolerances, each in its own history table keyed
            // by JobHistoryId.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
            {
                // Unlike the live Job version, this owned one has its own Guid key. It is kept to
                // one per history row by the unique index on JobHistoryId rather than by sharing
                // the owner's key.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementControlHistory", "MeasurementControl", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // Required Aperture and the string GeometryType and MeasuringMode columns
                    // match the live JobMeasurementControl mapping, so values can be copied across
                    // without conversion.
                    b1.Property<string>("Aperture")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    b1.Property<bool>("ApplyMeasurementConditionsFromTarget")
                        .HasColumnType("bit");

                    b1.Property<string>("GeometryType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.Property<double?>("GlossSubtractionSample")
                        .HasColumnType("float");

                    b1.Property<double?>("GlossSubtractionTarget")
                        .HasColumnType("float");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("MeasuringMode")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.HasKey("Id");

                    // Unique index on the owner column: a second control row for the same history
                    // row violates the index, which keeps the relationship one-to-one.
                    b1.HasIndex("JobHistoryId")
                        .IsUnique();

                    b1.ToTable("JobMeasurementControlsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // Same one-to-one pattern as MeasurementControl: own Guid key plus a unique index
                // on JobHistoryId.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementSettingsHistory", "MeasurementSettings", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<bool>("Averaging")
                        .HasColumnType("bit");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<bool>("OverBlackAndWhite")
                        .HasColumnType("bit");

                    // Nullable int, so the required average number may be absent. In the live and
                    // template mappings it is nullable too.
                    b1.Property<int?>("RequiredAverageNumber")
                        .HasColumnType("int");

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId")
                        .IsUnique();

                    b1.ToTable("JobMeasurementSettingsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // Widget definitions form a collection, so the index on JobHistoryId is not unique
                // and a history row may hold any number of them.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobPreviewWidgetDefinitionHistory", "PreviewWidgetDefinitions", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<int>("DisplayIndex")
                        .HasColumnType("int");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("Settings")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    // WidgetType is stored as a 50-character string here, while the live
                    // JobPreviewWidgetDefinition stores it as int. Copying between them needs a
                    // conversion in one direction or the other.
                    b1.Property<string>("WidgetType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId");

                    b1.ToTable("JobPreviewWidgetDefinitionsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // Saving settings history uses the same own-key plus unique-index layout as the
                // other single owned history parts.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobSavingSettingsHistory", "SavingSettings", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("JobNameSchema")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // JobPath and SubPathSchema allow up to 2048 characters, the two name schemas
                    // up to 255; values beyond these lengths are rejected by SQL Server.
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

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId")
                        .IsUnique();

                    b1.ToTable("JobSavingSettingsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // Each archived target is one row combining the TargetColor columns, its
                // measurement columns and its tolerances, so a history row does not depend on the
                // live target still existing.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetHistory", "Targets", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // The measurement payloads are unbounded nvarchar(max) strings. Their
                    // structure is not described in this model.
                    b1.Property<string>("ColorCoordinatesOverBlack")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ColorCoordinatesOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ColorName")
                        .IsRequired()
                        .HasMaxLength(512)
                        .HasColumnType("nvarchar(512)");

                    b1.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ExternalColorId")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("Notes")
                        .HasMaxLength(1024)
                        .HasColumnType("nvarchar(1024)");

                    // The only nullable spectrum column, matching the live TargetMeasurement,
                    // where ReflectanceSpectrumOverBlack may be NULL and the over-white spectrum
                    // is required.
                    b1.Property<string>("ReflectanceSpectrumOverBlack")
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ReflectanceSpectrumOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<DateTime>("TargetCreationDate")
                        .HasColumnType("datetime2");

                    // TargetId is stored as a plain column with no relationship or index, so the
                    // archived target keeps its identifier even after the live target is deleted.
                    b1.Property<Guid>("TargetId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<DateTime>("TargetModificationDate")
                        .HasColumnType("datetime2");

                    // Target tolerances are held here as one required string, unlike the live
                    // model, where they are rows in TargetColorToleranceIlluminantLimits.
                    b1.Property<string>("Tolerances")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId");

                    b1.ToTable("JobTargetsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // Job-level tolerances history: one row per illuminant entry, each owning its own
                // collection of limit configurations in a deeper nested table.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitHistory", "Tolerances", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("IlluminantObserver")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId");

                    b1.ToTable("JobToleranceIlluminantLimitsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");

                    // Nested OwnsMany: configurations belong to a tolerance entry, not directly to
                    // the history row. They are reached only through that entry and are removed
                    // along with it.
                    b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitConfigurationHistory", "LimitConfigurations", b2 =>
                    {
                        b2.Property<Guid>("Id")
                            .ValueGeneratedOnAdd()
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("InnerLimitPercentOfLimit")
                            .HasColumnType("int");

                        // The foreign key to the parent tolerance history row. It has its own
                        // property name here, where the live configuration uses
                        // ToleranceIlluminantLimitId.
                        b2.Property<Guid>("JobToleranceIlluminantLimitHistoryId")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<bool>("KeyAttributeForJobResult")
                            .HasColumnType("bit");

                        b2.Property<Guid>("LimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("LimitValue")
                            .HasColumnType("int");

                        // LowerInner and LowerOuter are nullable, while UpperInner and UpperOuter
                        // below are non-nullable, so every configuration must carry both upper
                        // bounds.
                        b2.Property<double?>("LowerInner")
                            .HasColumnType("float");

                        b2.Property<double?>("LowerOuter")
                            .HasColumnType("float");

                        b2.Property<bool>("ManualEditedInnerLimitValues")
                            .HasColumnType("bit");

                        b2.Property<string>("Parameters")
                            .HasMaxLength(2000)
                            .HasColumnType("nvarchar(2000)");

                        // ParentLimitAttributeType is a non-nullable Guid, so every configuration
                        // row stores one, just as with LimitAttributeType.
                        b2.Property<Guid>("ParentLimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<double>("UpperInner")
                            .HasColumnType("float");

                        b2.Property<double>("UpperOuter")
                            .HasColumnType("float");

                        b2.HasKey("Id");

                        b2.HasIndex("JobToleranceIlluminantLimitHistoryId");

                        b2.ToTable("JobToleranceIlluminantLimitConfigurationsHistory", "eval");

                        b2.WithOwner()
                            .HasForeignKey("JobToleranceIlluminantLimitHistoryId");
                    });

                    // Registers the nested collection as a navigation of the tolerance history
                    // entry so EF loads and saves it through that entry.
                    b1.Navigation("LimitConfigurations");
                });

                // None of the JobHistory navigations is marked required, so EF accepts a history
                // row without these owned parts.
                b.Navigation("MeasurementControl");

                b.Navigation("MeasurementSettings");

                b.Navigation("PreviewWidgetDefinitions");

                b.Navigation("SavingSettings");

                b.Navigation("Targets");

                b.Navigation("Tolerances");
            });

            // Second pass over Job, adding owned tolerances, measurement control, measurement
            // settings, preview widgets and saving settings. Three of the single owned parts are
            // required on the owner.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
            {
                // Job-level tolerances are stored in JobToleranceIlluminantLimits. The same CLR
                // type is owned again by TargetColor further down, and EF maps each ownership to
                // its own table.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimit", "Tolerances", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("IlluminantObserver")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.Property<Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b1.HasKey("Id");

                    b1.HasIndex("JobId");

                    b1.ToTable("JobToleranceIlluminantLimits", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");

                    // Configurations hang off each tolerance entry through
                    // ToleranceIlluminantLimitId and live in
                    // JobToleranceIlluminantLimitConfigurations, separate from the target-level
                    // configuration table.
                    b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                    {
                        b2.Property<Guid>("Id")
                            .ValueGeneratedOnAdd()
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("InnerLimitPercentOfLimit")
                            .HasColumnType("int");

                        b2.Property<bool>("KeyAttributeForJobResult")
                            .HasColumnType("bit");

                        b2.Property<Guid>("LimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("LimitValue")
                            .HasColumnType("int");

                        b2.Property<double?>("LowerInner")
                            .HasColumnType("float");

                        b2.Property<double?>("LowerOuter")
                            .HasColumnType("float");

                        b2.Property<bool>("ManualEditedInnerLimitValues")
                            .HasColumnType("bit");

                        b2.Property<string>("Parameters")
                            .HasMaxLength(2000)
                            .HasColumnType("nvarchar(2000)");

                        b2.Property<Guid>("ParentLimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<Guid>("ToleranceIlluminantLimitId")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<double>("UpperInner")
                            .HasColumnType("float");

                        b2.Property<double>("UpperOuter")
                            .HasColumnType("float");

                        // Own Guid key per configuration, with a non-unique index on the parent
                        // key, so one tolerance entry may hold many configurations.
                        b2.HasKey("Id");

                        b2.HasIndex("ToleranceIlluminantLimitId");

                        b2.ToTable("JobToleranceIlluminantLimitConfigurations", "eval");

                        b2.WithOwner()
                            .HasForeignKey("ToleranceIlluminantLimitId");
                    });

                    b1.Navigation("LimitConfigurations");
                });

                // Owned one-to-one part whose primary key is JobId itself. The owner's key is
                // shared instead of a separate Id, so at most one row per job can exist.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementControl", "MeasurementControl", b1 =>
                {
                    b1.Property<Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("Aperture")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    b1.Property<bool>("ApplyMeasurementConditionsFromTarget")
                        .HasColumnType("bit");

                    b1.Property<string>("GeometryType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.Property<double?>("GlossSubtractionSample")
                        .HasColumnType("float");

                    b1.Property<double?>("GlossSubtractionTarget")
                        .HasColumnType("float");

                    b1.Property<string>("MeasuringMode")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Primary key equal to the foreign key: the row is identified by its job, and
                    // EF inserts and deletes it together with the job.
                    b1.HasKey("JobId");

                    b1.ToTable("JobMeasurementControls", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");
                });

                // Same shared-key layout as MeasurementControl, in table JobMeasurementSettings.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementSettings", "MeasurementSettings", b1 =>
                {
                    b1.Property<Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<bool>("Averaging")
                        .HasColumnType("bit");

                    b1.Property<bool>("OverBlackAndWhite")
                        .HasColumnType("bit");

                    b1.Property<int?>("RequiredAverageNumber")
                        .HasColumnType("int");

                    b1.HasKey("JobId");

                    b1.ToTable("JobMeasurementSettings", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");
                });

                // Preview widgets form a collection with their own keys and timestamps. Unlike the
                // history copy, WidgetType is stored as int here.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.JobPreviewWidgetDefinition", "PreviewWidgetDefinitions", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b1.Property<int>("DisplayIndex")
                        .HasColumnType("int");

                    b1.Property<Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b1.Property<string>("Settings")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<int>("WidgetType")
                        .HasColumnType("int");

                    // Own Guid key with a non-unique index on JobId, so a job may have any number
                    // of widget definitions, including none.
                    b1.HasKey("Id");

                    b1.HasIndex("JobId");

                    b1.ToTable("JobPreviewWidgetDefinitions", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");
                });

                // Saving settings also share the job key as their primary key, giving exactly one
                // row per job when present.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobSavingSettings", "SavingSettings", b1 =>
                {
                    b1.Property<Guid>("JobId")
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

                    b1.HasKey("JobId");

                    b1.ToTable("JobSavingSettings", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");
                });

                // Marked required: EF treats a job without measurement control, measurement
                // settings or saving settings as incomplete when saving and expects the row to
                // exist when loading.
                b.Navigation("MeasurementControl")
                    .IsRequired();

                b.Navigation("MeasurementSettings")
                    .IsRequired();

                // The collections PreviewWidgetDefinitions and Tolerances are not marked required
                // and may be empty.
                b.Navigation("PreviewWidgetDefinitions");

                b.Navigation("SavingSettings")
                    .IsRequired();

                b.Navigation("Tolerances");
            });

            // Second pass over TargetColor: links it to Job and adds its owned tolerances and
            // measurement.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
            {
                // TargetColor has no navigation back to Job, shown by the null argument, while Job
                // exposes the collection as Targets. The relationship is required and cascades
                // deletes, so deleting a job deletes its target colors, and through ownership
                // their tolerances and measurements.
                b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                    .WithMany("Targets")
                    .HasForeignKey("JobId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                // The same ToleranceIlluminantLimit type as on Job, but owned by a target and
                // stored in TargetColorToleranceIlluminantLimits with TargetColorId as the link.
                // Job-level and target-level limits never share rows.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimit", "Tolerances", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("IlluminantObserver")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.Property<Guid>("TargetColorId")
                        .HasColumnType("uniqueidentifier");

                    b1.HasKey("Id");

                    b1.HasIndex("TargetColorId");

                    b1.ToTable("TargetColorToleranceIlluminantLimits", "eval");

                    b1.WithOwner()
                        .HasForeignKey("TargetColorId");

                    // Target-level configurations, stored in their own table and keyed to the
                    // target's tolerance entry through ToleranceIlluminantLimitId.
                    b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                    {
                        b2.Property<Guid>("Id")
                            .ValueGeneratedOnAdd()
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("InnerLimitPercentOfLimit")
                            .HasColumnType("int");

                        b2.Property<bool>("KeyAttributeForJobResult")
                            .HasColumnType("bit");

                        b2.Property<Guid>("LimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("LimitValue")
                            .HasColumnType("int");

                        b2.Property<double?>("LowerInner")
                            .HasColumnType("float");

                        b2.Property<double?>("LowerOuter")
                            .HasColumnType("float");

                        b2.Property<bool>("ManualEditedInnerLimitValues")
                            .HasColumnType("bit");

                        b2.Property<string>("Parameters")
                            .HasMaxLength(2000)
                            .HasColumnType("nvarchar(2000)");

                        b2.Property<Guid>("ParentLimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<Guid>("ToleranceIlluminantLimitId")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<double>("UpperInner")
                            .HasColumnType("float");

                        b2.Property<double>("UpperOuter")
                            .HasColumnType("float");

                        b2.HasKey("Id");

                        b2.HasIndex("ToleranceIlluminantLimitId");

                        b2.ToTable("TargetColorToleranceIlluminantLimitConfigurations", "eval");

                        b2.WithOwner()
                            .HasForeignKey("ToleranceIlluminantLimitId");
                    });

                    b1.Navigation("LimitConfigurations");
                });

                // One measurement per target, sharing the target's key as its primary key in
                // TargetMeasurements.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.TargetMeasurement", "Measurement", b1 =>
                {
                    b1.Property<Guid>("TargetColorId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("ColorCoordinatesOverBlack")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ColorCoordinatesOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ReflectanceSpectrumOverBlack")
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ReflectanceSpectrumOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.HasKey("TargetColorId");

                    b1.ToTable("TargetMeasurements", "eval");

                    b1.WithOwner()
                        .HasForeignKey("TargetColorId");
                });

                // Required: EF expects every target color to carry its measurement, which holds
                // the required over-white spectrum and coordinates.
                b.Navigation("Measurement")
                    .IsRequired();

                b.Navigation("Tolerances");
            });

            // Second pass over Sample, adding its owned measurement collection, which in turn owns
            // per-attribute results.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
            {
                // Each sample owns many measurement rows linked by SampleId. Removing a sample
                // removes its measurements and their attribute results.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.SampleAggregate.SampleMeasurement", "Measurements", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("ColorCoordinatesOverBlack")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ColorCoordinatesOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    // Defaults to false both in the database and in the CLR, so new measurements
                    // start included unless the code sets Excluded.
                    b1.Property<bool>("Excluded")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    // Database default "None", applied when the property holds its CLR default at
                    // insert, so a new measurement that leaves PassFailStatus unset still
                    // satisfies the required column.
                    b1.Property<string>("PassFailStatus")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)")
                        .HasDefaultValue("None");

                    b1.Property<string>("ReflectanceSpectrumOverBlack")
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ReflectanceSpectrumOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<Guid>("SampleId")
                        .HasColumnType("uniqueidentifier");

                    // SequenceNumber has no index or uniqueness rule here, so two measurements of
                    // the same sample may share a number.
                    b1.Property<int>("SequenceNumber")
                        .HasColumnType("int");

                    b1.HasKey("Id");

                    b1.HasIndex("SampleId");

                    b1.ToTable("SampleMeasurements", "eval");

                    b1.WithOwner()
                        .HasForeignKey("SampleId");

                    // Attribute results owned by each measurement, stored in
                    // SampleMeasurementAttributeResults and keyed back by SampleMeasurementId.
                    b1.OwnsMany("Selvera.Evaluation.Domain.Models.SampleAggregate.SampleMeasurementAttributeResult", "AttributeResults", b2 =>
                    {
                        b2.Property<Guid>("Id")
                            .ValueGeneratedOnAdd()
                            .HasColumnType("uniqueidentifier");

                        b2.Property<Guid>("AttributeTypeOid")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<string>("IlluminantObserver")
                            .IsRequired()
                            .HasMaxLength(50)
                            .HasColumnType("nvarchar(50)");

                        // Index is a non-nullable int, and Value is a nullable float, so a result
                        // row may exist without a value.
                        b2.Property<int>("Index")
                            .HasColumnType("int");

                        b2.Property<Guid>("SampleMeasurementId")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<double?>("Value")
                            .HasColumnType("float");

                        b2.HasKey("Id");

                        // Unique composite index: a measurement can hold only one result per
                        // attribute type and illuminant observer. Adding a duplicate pair fails at
                        // the database. Index is not part of the index, so it does not separate
                        // such rows.
                        b2.HasIndex("SampleMeasurementId", "AttributeTypeOid", "IlluminantObserver")
                            .IsUnique();

                        b2.ToTable("SampleMeasurementAttributeResults", "eval");

                        b2.WithOwner()
                            .HasForeignKey("SampleMeasurementId");
                    });

                    b1.Navigation("AttributeResults");
                });

                b.Navigation("Measurements");
            });

            // Second pass over Template, adding its owned limits, control, settings, pass/fail
            // options, widgets and saving settings.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
            {
                b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimit", "IlluminantLimits", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // IlluminantObserver is stored as int on templates, while the job and sample
                    // tables use string columns. Values moved between them need a conversion.
                    b1.Property<int>("IlluminantObserver")
                        .HasColumnType("int");

                    b1.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b1.Property<Guid>("TemplateId")
                        .HasColumnType("uniqueidentifier");

                    b1.HasKey("Id");

                    b1.HasIndex("TemplateId");

                    b1.ToTable("TemplateIlluminantLimits", "eval");

                    b1.WithOwner()
                        .HasForeignKey("TemplateId");

                    // Template limit configurations add creation and modification timestamps that
                    // the job-level configurations lack, and link through
                    // TemplateIlluminantLimitId.
                    b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                    {
                        b2.Property<Guid>("Id")
                            .ValueGeneratedOnAdd()
                            .HasColumnType("uniqueidentifier");

                        b2.Property<DateTime>("CreationDate")
                            .HasColumnType("datetime2");

                        b2.Property<int?>("InnerLimitPercentOfLimit")
                            .HasColumnType("int");

                        b2.Property<bool>("KeyAttributeForJobResult")
                            .HasColumnType("bit");

                        b2.Property<Guid>("LimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<int?>("LimitValue")
                            .HasColumnType("int");

                        b2.Property<double?>("LowerInner")
                            .HasColumnType("float");

                        b2.Property<double?>("LowerOuter")
                            .HasColumnType("float");

                        b2.Property<bool>("ManualEditedInnerLimitValues")
                            .HasColumnType("bit");

                        b2.Property<DateTime>("ModificationDate")
                            .HasColumnType("datetime2");

                        b2.Property<string>("Parameters")
                            .HasMaxLength(2000)
                            .HasColumnType("nvarchar(2000)");

                        b2.Property<Guid>("ParentLimitAttributeType")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<Guid>("TemplateIlluminantLimitId")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<double>("UpperInner")
                            .HasColumnType("float");

                        b2.Property<double>("UpperOuter")
                            .HasColumnType("float");

                        b2.HasKey("Id");

                        b2.HasIndex("TemplateIlluminantLimitId");

                        b2.ToTable("TemplateIlluminantLimitConfigurations", "eval");

                        b2.WithOwner()
                            .HasForeignKey("TemplateIlluminantLimitId");
                    });

                    b1.Navigation("LimitConfigurations");
                });

                // Shares the template key as its primary key. GeometryType and MeasuringMode are
                // int here, while the job tables store them as strings.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                {
                    b1.Property<Guid>("TemplateId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<string>("Aperture")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    b1.Property<bool>("ApplyMeasurementConditionsFromTarget")
                        .HasColumnType("bit");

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

                b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementSettings", "MeasurementSettings", b1 =>
                {
                    b1.Property<Guid>("TemplateId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<bool>("Averaging")
                        .HasColumnType("bit");

                    b1.Property<bool>("OverBlackAndWhite")
                        .HasColumnType("bit");

                    b1.Property<int?>("RequiredAverageNumber")
                        .HasColumnType("int");

                    b1.HasKey("TemplateId");

                    b1.ToTable("TemplateMeasurementSettings", "eval");

                    b1.WithOwner()
                        .HasForeignKey("TemplateId");
                });

                // Pass/fail options kept in their own one-row-per-template table. Job stores the
                // same two values as columns directly on eval.Jobs, and PassFailStrategy is int
                // here but a string there.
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

                // Template widgets keep their own Guid keys and timestamps, with WidgetType as int
                // like the live job widgets.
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

                // Same shared-key layout as the job saving settings, with identical column
                // lengths.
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

                // None of the Template navigations is marked required, so a template can be saved
                // or loaded without any of its owned parts.
                b.Navigation("IlluminantLimits");

                b.Navigation("MeasurementControl");

                b.Navigation("MeasurementSettings");

                b.Navigation("PassFailSettings");

                b.Navigation("PreviewWidgetDefinitions");

                b.Navigation("SavingSettings");
            });

            // Registers the Targets collection on Job last, since it only exists once the
            // TargetColor relationship above has declared it via WithMany.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
            {
                b.Navigation("Targets");
            });
        }
    }
}
