/*
 * Adds a required Name text column to the SampleMeasurements table in the eval schema, and removes
 * it again on rollback. It then records the full entity model that the database matches once that
 * column exists. Up and Down are the two directions EF Core runs a migration in, and Down undoes
 * exactly what Up does. BuildTargetModel names every entity, owned type, table, index and
 * relationship by string, so the description does not depend on the domain classes. The column
 * that Up creates must agree with the SampleMeasurement Name mapping in that model: nvarchar(255),
 * required.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Selvera.Evaluation.Infrastructure.DbContext;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to EvaluationDbContext. The Migration attribute
    /// gives the identifier that EF Core orders migrations by and records in its history table once
    /// the migration is applied. Changing that identifier after it has run makes EF treat it as a
    /// new, unapplied migration.
    /// </summary>
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20260930094217_AddSampleMeasurementName")]
    public class AddSampleMeasurementName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is declared not nullable, so the empty-string default is what lets the
            // ALTER succeed on a table that already has rows: every existing measurement gets ""
            // as its Name. The type and maxLength both say 255, matching the SampleMeasurement
            // Name mapping further down; changing one without the other leaves the database and
            // the model disagreeing.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                schema: "eval",
                table: "SampleMeasurements",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the column outright, so every name stored in it is lost. Running
            // Up again afterwards recreates the column with "" in each row, not the earlier
            // values.
            migrationBuilder.DropColumn(
                name: "Name",
                schema: "eval",
                table: "SampleMeasurements");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "10.0.12")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes IDENTITY the default strategy for numeric keys on the SQL Server provider.
            // Every primary key in this model is a Guid, so the only identity columns are
            // JobDisplayId and TemplateDisplayId, which opt in through their own UseIdentityColumn
            // calls.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // ImportedColor is a stand-alone table, with its coordinate sets in a child table
            // configured further down. FileId and JobId are plain Guid columns; this model
            // declares no relationship and no index for them, so lookups by either column scan the
            // table.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
            {
                // For a Guid key marked ValueGeneratedOnAdd, EF Core fills in a value on the
                // client when an entity with an empty Guid is added. The key is therefore known
                // before SaveChanges and no round-trip is needed to read it back.
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // Aperture and Area, like most descriptive strings on this entity, are optional.
                // Only ExternalColorId, FileName, Name, SourceFormat and Spectra carry IsRequired
                // and so become NOT NULL columns.
                b.Property<string>("Aperture")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                b.Property<string>("Area")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                // A bool? maps to a nullable bit, so null stays distinct from false in the
                // database and in queries.
                b.Property<bool?>("BandpassCorrected")
                    .HasColumnType("bit");

                b.Property<string>("ColorMeasurementType")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b.Property<string>("Comment")
                    .HasMaxLength(2000)
                    .HasColumnType("nvarchar(2000)");

                // CreationDate and ModificationDate are non-nullable datetime2 columns. Nothing
                // marks them as generated by the database, so whatever value the entity holds at
                // save time is written, including DateTime.MinValue if it was never set.
                b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("ExternalColorId")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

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

                // This Name is required and up to 512 characters. It is a different column from
                // the 255-character Name that Up adds to SampleMeasurements.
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

                // SourceFormat is capped at 10 characters. EF Core does not check lengths before
                // saving, so a longer value reaches SQL Server and the insert fails there instead
                // of being cut short.
                b.Property<string>("SourceFormat")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("nvarchar(10)");

                // Spectra holds the spectrum as one required string of up to 2000 characters, with
                // SpectralStart and SpectralStep stored beside it as integers. The model gives the
                // string no further structure.
                b.Property<string>("Spectra")
                    .IsRequired()
                    .HasMaxLength(2000)
                    .HasColumnType("nvarchar(2000)");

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

                // The coordinate rows for this table are not configured here. They appear in a
                // later block for the same entity name, after all entity tables have been
                // described, because owned types are listed in a second pass.
                b.HasKey("Id");

                b.ToTable("ImportedColors", "eval");
            });

            // JobHistory keeps one frozen copy of a job per version. It repeats the job's scalar
            // columns, some renamed (JobCreationDate, JobModificationDate), and adds
            // ArchivedAtUtc, ArchivedBy, ChangeType and Version. Its owned parts are stored in
            // separate History tables configured further down.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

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

                // CustomProperties is optional here but required on Job, so a history row may hold
                // NULL where a live job always has a value.
                b.Property<string>("CustomProperties")
                    .HasColumnType("nvarchar(max)");

                b.Property<Guid>("FolderId")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("JobCreationDate")
                    .HasColumnType("datetime2");

                // JobDisplayId is a plain int here, not an identity column as on Job, so the
                // history table stores whatever value it is given.
                b.Property<int>("JobDisplayId")
                    .HasColumnType("int");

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

                b.Property<int>("Version")
                    .HasColumnType("int");

                b.HasKey("Id");

                // The unique (JobId, Version) index allows at most one history row per job
                // version: a second row with the same JobId and Version 3 fails at save with a
                // duplicate-key error. JobId has no declared relationship to Jobs, so deleting a
                // job does not cascade to its history rows.
                b.HasIndex("JobId", "Version")
                    .IsUnique();

                b.ToTable("JobsHistory", "eval");
            });

            // Job is the live job row. Its owned settings, widgets and tolerances are configured
            // in the second Job block, and its Targets navigation in the last block of the method.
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

                b.Property<string>("CustomProperties")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                b.Property<Guid>("FolderId")
                    .HasColumnType("uniqueidentifier");

                // JobDisplayId is an IDENTITY column. The database assigns the next integer on
                // insert and EF reads it back, so a new job's display id is only known after
                // SaveChanges. HasColumnName repeats the property name and so leaves the column
                // name unchanged.
                b.Property<int>("JobDisplayId")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int")
                    .HasColumnName("JobDisplayId");

                SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("JobDisplayId"));

                // With ValueGeneratedOnAdd and a database default, EF leaves this column out of
                // the INSERT while the property holds its CLR default. For example, a new job with
                // false gets the database default false, and a job set to true sends true.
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

                // TemplateName is required but has a database default of "". If the property is
                // null when a Job is inserted, EF omits the column and the row stores an empty
                // string instead of failing the NOT NULL check.
                b.Property<string>("TemplateName")
                    .IsRequired()
                    .ValueGeneratedOnAdd()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)")
                    .HasDefaultValue("");

                b.HasKey("Id");

                b.ToTable("Jobs", "eval");
            });

            // TargetColor rows belong to a job through JobId. The cascade relationship to Job is
            // declared in the later TargetColor block, and the index on JobId serves both that
            // relationship and lookups of a job's targets.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // ColorName is required and up to 512 characters, while ExternalColorId and Notes
                // may be NULL. The colour's measurement and tolerances are owned types stored in
                // their own tables.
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

                b.Property<Guid>("JobId")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("ModificationDate")
                    .HasColumnType("datetime2");

                b.Property<string>("Notes")
                    .HasMaxLength(1024)
                    .HasColumnType("nvarchar(1024)");

                b.HasKey("Id");

                b.HasIndex("JobId");

                b.ToTable("TargetColors", "eval");
            });

            // Each Sample carries a JobId and a TargetId, both indexed so that samples can be
            // found by job or by target without a scan. This model declares no relationship for
            // either column, so the database does not require the referenced job or target to
            // exist.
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

                b.HasIndex("JobId");

                b.HasIndex("TargetId");

                b.ToTable("Samples", "eval");
            });

            // Template rows mirror much of a job's configuration. Several of their owned parts
            // store as int what the Job tables store as nvarchar(50), as noted at the properties
            // concerned.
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

                // Same default pattern as on Job: when IsDefaultTemplate is false on insert, EF
                // omits the column and the database default false applies.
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

                // TemplateDisplayId is a second IDENTITY column, with its own counter, assigned by
                // the database on insert and read back after SaveChanges.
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

                // The index on Name gets the explicit database name IX_Templates_Name. It is not
                // unique, so two templates may share a name; the index only speeds lookups by
                // name.
                b.HasIndex("Name")
                    .HasDatabaseName("IX_Templates_Name");

                b.ToTable("Templates", "eval");
            });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
            {
                // Each coordinate set is a row in ImportedColorCoordinates with its own Guid key.
                // As an owned collection it is loaded and saved only through its ImportedColor,
                // and removing an item from ColorCoordinates deletes that row on save.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColorCoordinates", "ColorCoordinates", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // L, A, B, C, H and X, Y, Z are stored as float (double precision), and the
                    // RGB channels as plain ints with no range constraint in the model.
                    b1.Property<double>("A")
                        .HasColumnType("float");

                    b1.Property<double>("B")
                        .HasColumnType("float");

                    b1.Property<double>("C")
                        .HasColumnType("float");

                    b1.Property<double>("H")
                        .HasColumnType("float");

                    // IlluminantObserver is limited to 20 characters here, but to 50 in the
                    // tolerance and attribute-result tables, so a value that fits there may not
                    // fit here.
                    b1.Property<string>("IlluminantObserver")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("nvarchar(20)");

                    b1.Property<Guid>("ImportedColorId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<double>("L")
                        .HasColumnType("float");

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

                    b1.HasKey("Id");

                    b1.HasIndex("ImportedColorId");

                    b1.ToTable("ImportedColorCoordinates", "eval");

                    // The ImportedColorId foreign key, indexed above, points back to the owning
                    // ImportedColor. Ownership deletes these rows when their owner is deleted.
                    b1.WithOwner()
                        .HasForeignKey("ImportedColorId");
                });

                b.Navigation("ColorCoordinates");
            });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
            {
                // The single-valued history parts (MeasurementControl, MeasurementSettings,
                // SavingSettings) each have their own Guid Id plus a unique index on JobHistoryId.
                // That pairing keeps them one-to-one with their history row, whereas the live Job
                // versions share the owner's key instead.
                b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementControlHistory", "MeasurementControl", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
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

                    // GlossSubtractionSample and GlossSubtractionTarget are nullable floats, so
                    // "not set" is stored as NULL rather than as zero.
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

                    // The unique index on JobHistoryId allows at most one measurement-control row
                    // per history entry. A second insert for the same entry fails at save.
                    b1.HasIndex("JobHistoryId")
                        .IsUnique();

                    b1.ToTable("JobMeasurementControlsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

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

                    // RequiredAverageNumber is a nullable int stored next to the Averaging flag;
                    // the model ties the two together in no way.
                    b1.Property<int?>("RequiredAverageNumber")
                        .HasColumnType("int");

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId")
                        .IsUnique();

                    b1.ToTable("JobMeasurementSettingsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // WidgetType is stored here as nvarchar(50), while JobPreviewWidgetDefinition
                // stores a property of the same name as int. Neither preview widget table has a
                // uniqueness rule on DisplayIndex, so two widgets of one owner may share an index.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobPreviewWidgetDefinitionHistory", "PreviewWidgetDefinitions", b1 =>
                {
                    b1.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b1.Property<int>("DisplayIndex")
                        .HasColumnType("int");

                    b1.Property<Guid>("JobHistoryId")
                        .HasColumnType("uniqueidentifier");

                    // Settings is a required nvarchar(max) string; its content is not structured
                    // by the model.
                    b1.Property<string>("Settings")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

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

                // Same four required schema and path columns as JobSavingSettings. The path-like
                // fields allow 2048 characters and the name schemas 255, and the unique
                // JobHistoryId index keeps it one-to-one.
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

                // A history target flattens a TargetColor and its TargetMeasurement into one row:
                // the colour fields, the four measurement strings, and TargetId with the target's
                // own creation and modification dates copied in.
                b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetHistory", "Targets", b1 =>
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

                    b1.Property<string>("ReflectanceSpectrumOverBlack")
                        .HasColumnType("nvarchar(max)");

                    b1.Property<string>("ReflectanceSpectrumOverWhite")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.Property<DateTime>("TargetCreationDate")
                        .HasColumnType("datetime2");

                    b1.Property<Guid>("TargetId")
                        .HasColumnType("uniqueidentifier");

                    b1.Property<DateTime>("TargetModificationDate")
                        .HasColumnType("datetime2");

                    // Tolerances is a single required nvarchar(max) string here, whereas a live
                    // TargetColor keeps its tolerances as owned rows in two tables.
                    b1.Property<string>("Tolerances")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b1.HasKey("Id");

                    b1.HasIndex("JobHistoryId");

                    b1.ToTable("JobTargetsHistory", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobHistoryId");
                });

                // Tolerance history is two levels deep: one limit row per IlluminantObserver
                // value, each owning its LimitConfigurations rows in a third table.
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

                    // The configurations point to their parent limit row through
                    // JobToleranceIlluminantLimitHistoryId, not to JobHistory. Deleting a history
                    // entry removes its limits, and ownership removes their configurations with
                    // them.
                    b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitConfigurationHistory", "LimitConfigurations", b2 =>
                    {
                        b2.Property<Guid>("Id")
                            .ValueGeneratedOnAdd()
                            .HasColumnType("uniqueidentifier");

                        // InnerLimitPercentOfLimit, LimitValue, LowerInner and LowerOuter are
                        // nullable, while UpperInner and UpperOuter are required floats.
                        // LimitAttributeType and ParentLimitAttributeType are bare Guids with no
                        // relationship declared.
                        b2.Property<int?>("InnerLimitPercentOfLimit")
                            .HasColumnType("int");

                        b2.Property<Guid>("JobToleranceIlluminantLimitHistoryId")
                            .HasColumnType("uniqueidentifier");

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

                    b1.Navigation("LimitConfigurations");
                });

                // None of these navigations is marked IsRequired, so a history row may lack any of
                // its owned parts. Job marks its three single-valued parts as required.
                b.Navigation("MeasurementControl");

                b.Navigation("MeasurementSettings");

                b.Navigation("PreviewWidgetDefinitions");

                b.Navigation("SavingSettings");

                b.Navigation("Targets");

                b.Navigation("Tolerances");
            });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
            {
                // On Job, ToleranceIlluminantLimit is stored in JobToleranceIlluminantLimits,
                // keyed back through JobId. The same class is mapped again under TargetColor into
                // TargetColorToleranceIlluminantLimits, so each owner keeps its own rows in its
                // own table.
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

                    // The configuration class is likewise shared with TargetColor but gets a
                    // separate table per owner. Here the foreign key ToleranceIlluminantLimitId is
                    // both declared as a property and indexed.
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

                        b2.ToTable("JobToleranceIlluminantLimitConfigurations", "eval");

                        b2.WithOwner()
                            .HasForeignKey("ToleranceIlluminantLimitId");
                    });

                    b1.Navigation("LimitConfigurations");
                });

                // MeasurementControl uses JobId as its primary key as well as its foreign key.
                // That shared key permits exactly one row per job and needs no Id column of its
                // own.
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

                    // Same nullable gloss-subtraction pair as in the history table. Aperture and
                    // GeometryType are required text here but int or text in the Template version.
                    b1.Property<double?>("GlossSubtractionSample")
                        .HasColumnType("float");

                    b1.Property<double?>("GlossSubtractionTarget")
                        .HasColumnType("float");

                    b1.Property<string>("MeasuringMode")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b1.HasKey("JobId");

                    b1.ToTable("JobMeasurementControls", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");
                });

                // MeasurementSettings follows the same shared-key pattern, giving one row per job
                // keyed by JobId.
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

                // Preview widgets form a collection with their own Guid keys and a non-unique
                // JobId index. Unlike the history copy, WidgetType is an int and each row carries
                // CreationDate and ModificationDate.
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

                    b1.HasKey("Id");

                    b1.HasIndex("JobId");

                    b1.ToTable("JobPreviewWidgetDefinitions", "eval");

                    b1.WithOwner()
                        .HasForeignKey("JobId");
                });

                // SavingSettings is again keyed by JobId, so one row per job, with required name
                // schemas of up to 255 characters and paths of up to 2048.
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

                // Marking these three one-to-one dependents required means EF expects every job to
                // have a MeasurementControl, MeasurementSettings and SavingSettings row.
                // PreviewWidgetDefinitions and Tolerances are collections and may be empty.
                b.Navigation("MeasurementControl")
                    .IsRequired();

                b.Navigation("MeasurementSettings")
                    .IsRequired();

                b.Navigation("PreviewWidgetDefinitions");

                b.Navigation("SavingSettings")
                    .IsRequired();

                b.Navigation("Tolerances");
            });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
            {
                // Declares the many-to-one from TargetColor to Job on JobId, with cascade delete.
                // Deleting a Job deletes its TargetColors, and ownership takes their tolerance and
                // measurement rows with them. The null second argument means TargetColor has no
                // navigation back to Job.
                b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                    .WithMany("Targets")
                    .HasForeignKey("JobId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                // Target tolerances reuse ToleranceIlluminantLimit but are stored in
                // TargetColorToleranceIlluminantLimits, keyed back through TargetColorId, so they
                // never mix with a job's own limits.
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

                    // Their configurations go to
                    // TargetColorToleranceIlluminantLimitConfigurations, with the same columns as
                    // the job-level configuration table.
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

                // The measurement shares TargetColorId as its key, so each target has at most one.
                // Only ReflectanceSpectrumOverBlack may be NULL; both coordinate strings and the
                // over-white spectrum are required.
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

                // Required, so every TargetColor is expected to come with a TargetMeasurement row.
                b.Navigation("Measurement")
                    .IsRequired();

                b.Navigation("Tolerances");
            });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
            {
                // Sample measurements live in SampleMeasurements, the table Up alters. Each row
                // has its own Guid key and an indexed SampleId pointing back to its sample.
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

                    // Excluded defaults to false in the database. When the property is false on
                    // insert, EF omits the column and the default fills it.
                    b1.Property<bool>("Excluded")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    // This is the property behind the column that Up adds: required,
                    // nvarchar(255). Rows that existed before the migration hold "".
                    b1.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // PassFailStatus has a database default of "None". If the property is null on
                    // insert, EF omits the column and the row stores "None" instead of failing the
                    // NOT NULL check.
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

                    // SequenceNumber is a plain int with no uniqueness rule per sample in this
                    // model, so duplicate sequence numbers within one sample are accepted.
                    b1.Property<int>("SequenceNumber")
                        .HasColumnType("int");

                    b1.HasKey("Id");

                    b1.HasIndex("SampleId");

                    b1.ToTable("SampleMeasurements", "eval");

                    b1.WithOwner()
                        .HasForeignKey("SampleId");

                    // Attribute results are a third level of ownership: sample, then measurement,
                    // then result. Deleting a measurement therefore removes its results.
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

                        b2.Property<int>("Index")
                            .HasColumnType("int");

                        b2.Property<Guid>("SampleMeasurementId")
                            .HasColumnType("uniqueidentifier");

                        b2.Property<double?>("Value")
                            .HasColumnType("float");

                        b2.HasKey("Id");

                        // The unique index on (SampleMeasurementId, AttributeTypeOid,
                        // IlluminantObserver) allows one result per attribute type and illuminant
                        // per measurement. Adding a second result with the same triple fails at
                        // save whatever its Index. Value is nullable, so a result row can exist
                        // without a number.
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

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
            {
                // Template limits use their own classes and tables. IlluminantObserver is an int
                // here, where the job and target limit tables store it as nvarchar(50).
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

                    b1.WithOwner()
                        .HasForeignKey("TemplateId");

                    // Template limit configurations carry the same limit columns as the job
                    // versions, plus CreationDate and ModificationDate.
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

                // Keyed by TemplateId, so one row per template. GeometryType and MeasuringMode are
                // ints here but nvarchar(50) text in JobMeasurementControls.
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

                // PassFailSettings groups JobLimitsOverrideTargetLimits and PassFailStrategy into
                // a one-to-one table, with the strategy as an int. On Job both are columns of the
                // Jobs table, and the strategy is text.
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

                // Template widgets match the job widget shape: own Guid key, int WidgetType,
                // dates, and a non-unique TemplateId index.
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

                // Same four required string columns and lengths as JobSavingSettings, keyed by
                // TemplateId.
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

                // None of the template navigations is marked IsRequired, so a template may exist
                // without any of its one-to-one parts, unlike a Job.
                b.Navigation("IlluminantLimits");

                b.Navigation("MeasurementControl");

                b.Navigation("MeasurementSettings");

                b.Navigation("PassFailSettings");

                b.Navigation("PreviewWidgetDefinitions");

                b.Navigation("SavingSettings");
            });

            // Adds the Targets navigation to the Job side of the relationship declared in the
            // TargetColor block. It comes last because the relationship has to exist before its
            // navigation can be named.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
            {
                b.Navigation("Targets");
            });
#pragma warning restore 612, 618
        }
    }
}
