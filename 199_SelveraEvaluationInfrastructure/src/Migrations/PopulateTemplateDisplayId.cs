/*
 * Moves the identity seed of eval.Templates.TemplateDisplayId to the highest display id already
 * stored, so the next template inserted continues right after it. Down runs the same reseed. Both
 * run inside the migration's transaction. BuildTargetModel only builds metadata and sends no SQL.
 * It describes the model as it stands once this migration is applied: six root entities in the
 * eval schema (imported colors, job history, jobs, target colors, samples and templates), each
 * with owned child tables for settings, tolerance limits, measurements and widget layouts.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to EvaluationDbContext, so only migrations run
    /// for that context pick it up. The Migration attribute on the next line gives the id EF sorts
    /// migrations by. EF writes that id to the migrations history table once Up succeeds. Changing
    /// the id makes EF treat this as a new migration and run Up again.
    /// </summary>
    [DbContext(typeof(DbContext.EvaluationDbContext))]
    [Migration("20260824090958_PopulateTemplateDisplayId")]
    public class PopulateTemplateDisplayId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The DECLARE and the DBCC statement must stay in one Sql call, because @MaxId only
            // exists within the batch that declares it. Setting suppressTransaction to false keeps
            // the batch inside the transaction EF opens for this migration. A failure therefore
            // rolls back together with the history entry, and the migration stays pending.
            migrationBuilder.Sql(@"
                DECLARE @MaxId INT = (SELECT ISNULL(MAX(TemplateDisplayId), 0) FROM [eval].[Templates]);
                DBCC CHECKIDENT ('[eval].[Templates]', RESEED, @MaxId);
            ", suppressTransaction: false);
        }

        /// <summary>
        /// The reseed depends only on the current maximum, so running it again gives the same seed
        /// as long as no rows were inserted in between. With a maximum of 7, the seed is 7 after Up
        /// and still 7 after Down. Down also removes this migration's history entry, so a later
        /// update runs Up once more.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back re-applies Up's reseed to the current maximum; no row data is changed.
            Up(migrationBuilder);
        }

        /// <summary>
        /// Builds the metadata model for this point in the migration history: every entity, column
        /// type, length, key, index and ownership. Editing this method alters no table. Entity
        /// types are named by string rather than by CLR type, so this model can still be built
        /// after the domain classes change shape.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The default schema applies to any object given no schema of its own. Each ToTable
            // call below also names eval explicitly, so the two agree. MaxIdentifierLength 128 is
            // SQL Server's limit on identifier length. EF shortens any constraint or index name it
            // builds that would exceed it.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.19")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes SQL Server IDENTITY, with seed 1 and increment 1, the default way of
            // generating values for integer keys by convention. Every key in this model is a Guid,
            // so the one identity column is TemplateDisplayId, which sets the same seed and
            // increment itself.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            // ImportedColor is a standalone root. It has no relationship to the other roots, and
            // its only child table is ImportedColorCoordinates, owned further down. Its property
            // block lists columns alphabetically after the key; that order says nothing about
            // meaning.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // ValueGeneratedOnAdd on a Guid key means EF assigns a new Guid when the
                    // entity is added while Id still holds Guid.Empty. An Id set beforehand is
                    // kept and inserted as it is.
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // A string property without IsRequired maps to a nullable nvarchar column.
                    // HasMaxLength sets the column size, here 250 characters. EF sends longer text
                    // as it is, so SQL Server rejects the save with a truncation error instead of
                    // shortening the value.
                    b.Property<string>("Aperture")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    b.Property<string>("Area")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    // A bool? maps to a nullable bit, so the column holds three states: null,
                    // false or true. Status further down follows the same pattern.
                    b.Property<bool?>("BandpassCorrected")
                        .HasColumnType("bit");

                    // ColorMeasurementType, FilterType, Geometry, GeometryType, ReflectanceState,
                    // SampleType, Specular and the UV columns are all optional strings of at most
                    // 50 characters. Longer values fail at save time, as described above.
                    b.Property<string>("ColorMeasurementType")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Comment")
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    // CreationDate and ModificationDate are non-nullable datetime2 with no default
                    // value in this model. Whatever the entity holds is written. An unset DateTime
                    // stores DateTime.MinValue, which datetime2 accepts, unlike the older datetime
                    // type.
                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // ExternalColorId, FileId and JobId are non-nullable Guids. No index and no
                    // foreign key is declared for any of them on this table. An unset value is
                    // stored as Guid.Empty and is not rejected.
                    b.Property<System.Guid>("ExternalColorId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.Guid>("FileId")
                        .HasColumnType("uniqueidentifier");

                    // IsRequired makes FileName NOT NULL, so saving an ImportedColor whose
                    // FileName is null fails in the database. Name, SourceFormat and Spectra below
                    // are required in the same way.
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

                    b.Property<System.Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    // MeasurementDeviceParams is an optional string capped at 500 characters.
                    // Nothing in the model gives its text any structure.
                    b.Property<string>("MeasurementDeviceParams")
                        .HasMaxLength(500)
                        .HasColumnType("nvarchar(500)");

                    b.Property<System.DateTime>("ModificationDate")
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

                    // SourceFormat is required but capped at only 10 characters. It is the
                    // narrowest required string column on this table.
                    b.Property<string>("SourceFormat")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    // Spectra is required text of at most 2000 characters, stored next to the two
                    // plain int columns SpectralStart and SpectralStep. The database keeps no link
                    // between these three values beyond their sharing a row.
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

                    // StandardId is a nullable Guid, so an imported color may have none. No
                    // foreign key is declared for it.
                    b.Property<System.Guid?>("StandardId")
                        .HasColumnType("uniqueidentifier");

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

                    // The primary key is Id alone, and ImportedColors carries no other index on
                    // its own columns.
                    b.HasKey("Id");

                    b.ToTable("ImportedColors", "eval");
                });

            // JobHistory copies a job's scalar columns into one flat row and adds ArchivedAtUtc,
            // ArchivedBy, ChangeType and Version. Its owned tables copy the job's settings,
            // targets and tolerances. JobId here is a plain Guid with no relationship to Jobs in
            // this model, so deleting a job does not cascade into its history rows.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // datetime2 keeps no time zone, so nothing in the column itself marks
                    // ArchivedAtUtc as UTC. Only the writer decides that.
                    b.Property<System.DateTime>("ArchivedAtUtc")
                        .HasColumnType("datetime2");

                    // ArchivedBy, CreatedBy and LastModifiedBy are required strings of at most 255
                    // characters. A null value makes the insert fail.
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

                    // CustomProperties is nvarchar(max): it has no length limit and may be null,
                    // but SQL Server cannot use a max column as an index key.
                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<System.Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // JobCreationDate and JobModificationDate hold the job's own timestamps at
                    // archive time. The row's creation is recorded separately in ArchivedAtUtc.
                    b.Property<System.DateTime>("JobCreationDate")
                        .HasColumnType("datetime2");

                    b.Property<System.Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    // Unlike Job.JobLimitsOverrideTargetLimits, this copy has no database default.
                    // EF always writes the value the history entity holds.
                    b.Property<bool>("JobLimitsOverrideTargetLimits")
                        .HasColumnType("bit");

                    b.Property<System.DateTime>("JobModificationDate")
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

                    // Version is a plain int with no identity and no default. It gets its value
                    // only from the code that writes the history row.
                    b.Property<int>("Version")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // A unique index on (JobId, Version) lets each version of a job be archived
                    // only once. A second row with, for example, JobId J and Version 3 fails with
                    // a unique key violation. Because JobId is the leading column, the index also
                    // serves lookups by JobId alone.
                    b.HasIndex("JobId", "Version")
                        .IsUnique();

                    b.ToTable("JobsHistory", "eval");
                });

            // Job is the live root. Its scalar columns match the ones copied into JobHistory, and
            // Job is the principal of TargetColor through the relationship configured further
            // down.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<System.Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // The false default combined with ValueGeneratedOnAdd means EF leaves the
                    // column out of the INSERT while the property still holds false, the CLR
                    // default. The database default then writes false. A true value is sent
                    // explicitly. For example, a new job with the flag false ends up with 0 either
                    // way, and one with true stores 1.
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

                    // Locked is a non-nullable bit with no database default, so the entity's
                    // value, false unless set, is always written.
                    b.Property<bool>("Locked")
                        .HasColumnType("bit");

                    b.Property<System.DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    // PassFailStrategy is stored on Job as text of up to 50 characters. Template
                    // keeps the same setting as an int inside its PassFailSettings table.
                    b.Property<string>("PassFailStrategy")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // TargetColor is its own root table, not an owned type. It is tied to Job through
            // JobId by the required relationship configured further down, and it owns its
            // tolerances and measurement.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // ColorName is required and capped at 512 characters, the same size as
                    // ImportedColor.Name and the history copy in JobTargetsHistory.
                    b.Property<string>("ColorName")
                        .IsRequired()
                        .HasMaxLength(512)
                        .HasColumnType("nvarchar(512)");

                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<System.Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("Notes")
                        .HasMaxLength(1024)
                        .HasColumnType("nvarchar(1024)");

                    // StandardId is optional. As on ImportedColor, no foreign key is declared for
                    // it.
                    b.Property<System.Guid?>("StandardId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Id");

                    // The index on JobId speeds up loading a job's targets and the cascade delete
                    // from Jobs.
                    b.HasIndex("JobId");

                    b.ToTable("TargetColors", "eval");
                });

            // A Sample row holds only its key, timestamps, JobId and TargetId. Its readings live
            // in the owned SampleMeasurements table. Both Guids are indexed for lookups by job or
            // by target. No relationship to Jobs or TargetColors is declared for them in this
            // model, so no cascade reaches samples.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<System.Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<System.Guid>("TargetId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Id");

                    b.HasIndex("JobId");

                    b.HasIndex("TargetId");

                    b.ToTable("Samples", "eval");
                });

            // Template is a standalone root that owns limits, measurement settings, pass/fail
            // settings, widget definitions and saving settings. Beside its Guid key, it carries
            // the integer TemplateDisplayId that Up reseeds.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("Description")
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)");

                    // IsDefaultTemplate behaves like Job.JobLimitsOverrideTargetLimits. While
                    // false, it is left out of the INSERT and the database default false applies.
                    // True is written explicitly.
                    b.Property<bool>("IsDefaultTemplate")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    // JobType is a required string of up to 50 characters, the same size as
                    // JobType on Job and JobHistory.
                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<System.DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // TemplateDisplayId is an IDENTITY(1,1) column that SQL Server fills on
                    // insert. EF reads the value back into the entity after SaveChanges. Leave it
                    // at 0 on new templates: a non-zero value is sent in the INSERT, and SQL
                    // Server refuses it while IDENTITY_INSERT is off. This is the seed that Up
                    // moves to the current maximum.
                    b.Property<int>("TemplateDisplayId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("TemplateDisplayId")
                        .UseIdentityColumn(1L, 1);

                    b.Property<string>("TemplateStatus")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // User is a required string of up to 255 characters. It is the only per-row
                    // user column on Templates.
                    b.Property<string>("User")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    // The unique index IX_Templates_Name lets no two templates share a Name.
                    // Inserting or renaming to a name that already exists fails with a unique key
                    // violation. The index also serves lookups by name.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // A second Entity call with the same name adds to the ImportedColor type already
            // defined above instead of creating a new one. Ownerships are grouped here, after all
            // the scalar property blocks.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // ImportedColorCoordinates lives in its own table with its own Guid key and
                    // the foreign key ImportedColorId. One imported color can have any number of
                    // coordinate rows, including none. No uniqueness is declared on
                    // ImportedColorId or IlluminantObserver.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColorCoordinates", "ColorCoordinates", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // A, B, C, H, L, X, Y and Z are non-nullable double values stored as
                            // SQL Server float, an 8-byte floating point. Every coordinate row
                            // must carry all eight.
                            b1.Property<double>("A")
                                .HasColumnType("float");

                            b1.Property<double>("B")
                                .HasColumnType("float");

                            b1.Property<double>("C")
                                .HasColumnType("float");

                            b1.Property<double>("H")
                                .HasColumnType("float");

                            // IlluminantObserver is text of up to 20 characters here. The
                            // tolerance tables give it 50 characters, and TemplateIlluminantLimits
                            // stores it as an int.
                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(20)
                                .HasColumnType("nvarchar(20)");

                            b1.Property<System.Guid>("ImportedColorId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double>("L")
                                .HasColumnType("float");

                            // RgbR, RgbG and RgbB are plain ints. The column type sets no range,
                            // so values outside 0 to 255 are not rejected by the database.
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

                            // WithOwner ties each row to its ImportedColor through
                            // ImportedColorId. Owned rows belong to their owner: removing the
                            // owner, or a coordinate from the collection, deletes the row instead
                            // of leaving it orphaned.
                            b1.WithOwner()
                                .HasForeignKey("ImportedColorId");
                        });

                    // Registering ColorCoordinates as a navigation makes it part of the owner. EF
                    // loads owned navigations whenever the owner is queried, so reading an
                    // ImportedColor also reads its coordinate rows.
                    b.Navigation("ColorCoordinates");
                });

            // JobHistory owns copies of the job's settings, targets and tolerances. Unlike the
            // live Job side, each owned history table uses its own Guid Id as primary key, with
            // JobHistoryId as the foreign key.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    // The one-to-one shape of MeasurementControl history is kept by a unique index
                    // on JobHistoryId, not by a shared key. A second control row for the same
                    // history row fails with a unique key violation.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementControlHistory", "MeasurementControl", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // Aperture is required and capped at 200 characters. GeometryType and
                            // MeasuringMode are stored as text of up to 50 characters here and on
                            // Job, whereas Template stores both as int.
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

                            // The two gloss subtraction values are nullable floats, so either can
                            // be absent independently of the other.
                            b1.Property<double?>("GlossSubtractionSample")
                                .HasColumnType("float");

                            b1.Property<double?>("GlossSubtractionTarget")
                                .HasColumnType("float");

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("MeasuringMode")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementControlsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // The settings history follows the same pattern: its own Id, a unique
                    // JobHistoryId and the three settings columns. RequiredAverageNumber is the
                    // only nullable one.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementSettingsHistory", "MeasurementSettings", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<bool>("Averaging")
                                .HasColumnType("bit");

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<bool>("OverBlackAndWhite")
                                .HasColumnType("bit");

                            b1.Property<int?>("RequiredAverageNumber")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementSettingsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Widget definition history stores WidgetType as text of up to 50 characters,
                    // while the live Job and Template tables store it as int. DisplayIndex has no
                    // uniqueness constraint, so two widgets of one history row may share an index.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobPreviewWidgetDefinitionHistory", "PreviewWidgetDefinitions", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<int>("DisplayIndex")
                                .HasColumnType("int");

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            // Settings is required nvarchar(max) text. A widget definition without
                            // settings cannot be saved.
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

                    // The saving settings history mirrors JobSavingSettings column for column.
                    // JobPath and SubPathSchema allow 2048 characters, and the two name schemas
                    // allow 255.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobSavingSettingsHistory", "SavingSettings", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.Guid>("JobHistoryId")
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

                    // JobTargetHistory flattens a TargetColor and its TargetMeasurement into one
                    // row. The row carries the original TargetId and the target's two timestamps.
                    // The target's tolerances are kept as a single required text column, not as
                    // the child limit tables the live TargetColor uses.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetHistory", "Targets", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // Both color coordinate columns are required nvarchar(max) text,
                            // matching the live TargetMeasurement and SampleMeasurement.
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

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("Notes")
                                .HasMaxLength(1024)
                                .HasColumnType("nvarchar(1024)");

                            // ReflectanceSpectrumOverBlack may be null while the over-white
                            // spectrum is required. The same split appears in TargetMeasurements
                            // and SampleMeasurements.
                            b1.Property<string>("ReflectanceSpectrumOverBlack")
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("ReflectanceSpectrumOverWhite")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<System.Guid?>("StandardId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("TargetCreationDate")
                                .HasColumnType("datetime2");

                            // TargetId is a plain Guid with no foreign key, so these rows stay
                            // valid after the target itself is deleted.
                            b1.Property<System.Guid>("TargetId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("TargetModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("Tolerances")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobTargetsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // History tolerances use two levels: limit rows per JobHistory, each keyed by
                    // its own Id, and configuration rows per limit. Unlike the live tables, they
                    // carry no creation or modification dates.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitHistory", "Tolerances", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobToleranceIlluminantLimitsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");

                            // Each configuration row points at its parent limit through
                            // JobToleranceIlluminantLimitHistoryId, not at JobHistory. Reaching a
                            // history row's configurations therefore goes through
                            // JobToleranceIlluminantLimitsHistory, and the index on this foreign
                            // key supports that join.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitConfigurationHistory", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<System.Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<System.Guid>("JobToleranceIlluminantLimitHistoryId")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<bool>("KeyAttributeForJobResult")
                                        .HasColumnType("bit");

                                    // LimitAttributeType and ParentLimitAttributeType are
                                    // non-nullable Guids. An unset value is stored as Guid.Empty
                                    // rather than NULL.
                                    b2.Property<System.Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    // LowerInner and LowerOuter are nullable floats, while
                                    // UpperInner and UpperOuter below are not. A configuration
                                    // must always carry both upper values, and the lower ones are
                                    // optional. The same rule holds in the Job, TargetColor and
                                    // Template configuration tables.
                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<string>("Parameters")
                                        .HasMaxLength(2000)
                                        .HasColumnType("nvarchar(2000)");

                                    b2.Property<System.Guid>("ParentLimitAttributeType")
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

                    // The six owned navigations are registered here. EF includes all of them
                    // whenever a JobHistory is queried, so one history row pulls from several
                    // tables, including the nested limit configurations.
                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Targets");

                    b.Navigation("Tolerances");
                });

            // Job's owned types share Job's Guid in two ways. The one-to-one owned types use JobId
            // itself as their primary key. The collections keep their own Id with JobId as the
            // foreign key.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // Job-level tolerances go to JobToleranceIlluminantLimits, one row per limit
                    // linked by JobId. The same CLR type is owned again by TargetColor further
                    // down, mapped to a different table.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimit", "Tolerances", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<System.Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.HasKey("Id");

                            b1.HasIndex("JobId");

                            b1.ToTable("JobToleranceIlluminantLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");

                            // The CLR class ToleranceIlluminantLimitConfiguration is owned here
                            // under Job tolerances and again under TargetColor tolerances, each
                            // time with its own table. Adding or changing a property on that class
                            // changes the shape of both JobToleranceIlluminantLimitConfigurations
                            // and TargetColorToleranceIlluminantLimitConfigurations.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<System.Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<bool>("KeyAttributeForJobResult")
                                        .HasColumnType("bit");

                                    b2.Property<System.Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<System.DateTime>("ModificationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<string>("Parameters")
                                        .HasMaxLength(2000)
                                        .HasColumnType("nvarchar(2000)");

                                    b2.Property<System.Guid>("ParentLimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.Guid>("ToleranceIlluminantLimitId")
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

                    // MeasurementControl uses JobId as both primary key and foreign key, so the
                    // primary key itself allows at most one control row per job. This differs from
                    // the history copy, which has a separate Id and a unique index.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<System.Guid>("JobId")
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

                            b1.HasKey("JobId");

                            b1.ToTable("JobMeasurementControls", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // MeasurementSettings follows the same shared-key pattern:
                    // JobMeasurementSettings has one row per job, keyed by JobId.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementSettings", "MeasurementSettings", b1 =>
                        {
                            b1.Property<System.Guid>("JobId")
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

                    // Preview widget definitions form a collection with their own Guid key. Here
                    // WidgetType is an int, whereas the history copy stores it as text.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.JobPreviewWidgetDefinition", "PreviewWidgetDefinitions", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<int>("DisplayIndex")
                                .HasColumnType("int");

                            b1.Property<System.Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("ModificationDate")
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

                    // SavingSettings is a one-to-one owned type keyed by JobId. It has the same
                    // four required text columns and lengths as its template and history
                    // counterparts.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobSavingSettings", "SavingSettings", b1 =>
                        {
                            b1.Property<System.Guid>("JobId")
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

                    // These navigation registrations make the five owned parts load with every Job
                    // query. The Targets collection is registered separately at the end, once the
                    // TargetColor relationship exists.
                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    // TargetColor is a separate entity, not owned, so its link to Job is an
                    // ordinary required one-to-many relationship through JobId. Cascade means
                    // deleting a Job row deletes its TargetColors, and with them their owned
                    // tolerance and measurement rows. IsRequired means no TargetColor can exist
                    // without a job.
                    b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                        .WithMany("Targets")
                        .HasForeignKey("JobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Target-level tolerances reuse the ToleranceIlluminantLimit type, stored in
                    // TargetColorToleranceIlluminantLimits and linked through TargetColorId
                    // instead of JobId.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimit", "Tolerances", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<System.DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<System.Guid>("TargetColorId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("TargetColorId");

                            b1.ToTable("TargetColorToleranceIlluminantLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TargetColorId");

                            // The foreign key column is again named ToleranceIlluminantLimitId, as
                            // in the Job version. Here it refers to
                            // TargetColorToleranceIlluminantLimits, not to
                            // JobToleranceIlluminantLimits.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<System.Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<bool>("KeyAttributeForJobResult")
                                        .HasColumnType("bit");

                                    b2.Property<System.Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<System.DateTime>("ModificationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<string>("Parameters")
                                        .HasMaxLength(2000)
                                        .HasColumnType("nvarchar(2000)");

                                    b2.Property<System.Guid>("ParentLimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.Guid>("ToleranceIlluminantLimitId")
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

                    // TargetMeasurement is a one-to-one owned type keyed by TargetColorId.
                    // TargetMeasurements therefore holds at most one row per target color.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.TargetMeasurement", "Measurement", b1 =>
                        {
                            b1.Property<System.Guid>("TargetColorId")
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

                    // Marking Measurement as required makes the model treat every TargetColor as
                    // having exactly one TargetMeasurement. It is the only owned navigation in
                    // this model set as required.
                    b.Navigation("Measurement")
                        .IsRequired();

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
                {
                    // Sample measurements form a collection with their own Guid key and the
                    // foreign key SampleId. Each row holds the same four coordinate and spectrum
                    // text columns as TargetMeasurement.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.SampleAggregate.SampleMeasurement", "Measurements", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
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

                            b1.Property<System.Guid>("SampleId")
                                .HasColumnType("uniqueidentifier");

                            // SequenceNumber is a plain int. No uniqueness is declared on it per
                            // sample, and rows come back in no guaranteed order unless a query
                            // orders by it.
                            b1.Property<int>("SequenceNumber")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("SampleId");

                            b1.ToTable("SampleMeasurements", "eval");

                            b1.WithOwner()
                                .HasForeignKey("SampleId");
                        });

                    b.Navigation("Measurements");
                });

            // Template stores several settings as int where Job stores text: IlluminantObserver,
            // GeometryType, MeasuringMode, WidgetType and PassFailStrategy. Values copied between
            // the two sides cross that difference.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    // Template limits form a two-level owned collection, like the job tolerances,
                    // but each level has its own Template-specific CLR type and table.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimit", "IlluminantLimits", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<int>("IlluminantObserver")
                                .HasColumnType("int");

                            b1.Property<System.DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<System.Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplateIlluminantLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");

                            // Configuration rows link to their limit row through
                            // TemplateIlluminantLimitId. They carry the same nullable lower and
                            // required upper values as the other configuration tables.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<System.Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<bool>("KeyAttributeForJobResult")
                                        .HasColumnType("bit");

                                    b2.Property<System.Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<System.DateTime>("ModificationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<string>("Parameters")
                                        .HasMaxLength(2000)
                                        .HasColumnType("nvarchar(2000)");

                                    b2.Property<System.Guid>("ParentLimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.Guid>("TemplateIlluminantLimitId")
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

                    // The one-to-one owned types below use TemplateId as primary key, so each
                    // template has at most one row in each of these tables.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<System.Guid>("TemplateId")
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
                            b1.Property<System.Guid>("TemplateId")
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

                    // PassFailSettings exists only on Template. Job keeps
                    // JobLimitsOverrideTargetLimits and PassFailStrategy as columns of its own
                    // table instead. Here the override flag has no database default, and the
                    // strategy is an int.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePassFailSettings", "PassFailSettings", b1 =>
                        {
                            b1.Property<System.Guid>("TemplateId")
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

                    // Template widget definitions store WidgetType as int, like the Job ones, and
                    // have their own Guid key linked through TemplateId.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePreviewWidgetDefinition", "PreviewWidgetDefinitions", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<int>("DisplayIndex")
                                .HasColumnType("int");

                            b1.Property<System.DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("Settings")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<System.Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<int>("WidgetType")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplatePreviewWidgetDefinitions", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // The saving settings are the same four required strings as on Job, with the
                    // same lengths, keyed by TemplateId.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateSavingSettings", "SavingSettings", b1 =>
                        {
                            b1.Property<System.Guid>("TemplateId")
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

                    // Registering the six owned navigations makes each Template query load all of
                    // its owned tables, including the nested limit configurations.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });

            // The Targets collection on Job only exists once the WithMany("Targets") call in the
            // TargetColor block has defined the relationship. This final block registers that
            // navigation on the Job side, completing the one-to-many link.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Navigation("Targets");
                });
#pragma warning restore 612, 618
        }
    }
}
