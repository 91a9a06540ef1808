/*
 * Moves the SQL Server identity counter of [eval].[Jobs] so that jobs inserted afterwards get a
 * JobDisplayId above every value already stored, and records the EF Core model as it stands once
 * this step has run. Up reads the highest stored JobDisplayId, or 0 when the table is empty, and
 * reseeds the identity to it. Down changes data only when JobDisplayId is not an identity column.
 * BuildTargetModel describes the tables of the eval schema: jobs, job history, target colors,
 * samples, templates and imported colors, each with its owned child tables. The DbContext and
 * Migration attributes bind the class to EvaluationDbContext and give it the identifier EF Core
 * records in its migrations history table, and migrations are applied in ascending order of that
 * identifier.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selvera.Evaluation.Infrastructure.DbContext;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20260824142829_PopulateJobDisplayId")]
    public class PopulateJobDisplayId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Runs as one batch so that @MaxId is still in scope when DBCC CHECKIDENT uses it.
            // ISNULL turns the NULL that MAX returns on an empty table into 0. RESEED sets the
            // current identity value, so once rows have been inserted, the next insert gets @MaxId
            // plus the increment. For example, if the largest stored value is 57, the counter is
            // set to 57 and the next job gets 58. The step needs Jobs to have an identity column,
            // because DBCC CHECKIDENT raises an error on a table without one, and that error stops
            // the migration.
            migrationBuilder.Sql(@"
                DECLARE @MaxId INT = (SELECT ISNULL(MAX(JobDisplayId), 0) FROM [eval].[Jobs]);
                DBCC CHECKIDENT ('[eval].[Jobs]', RESEED, @MaxId);
            ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // When JobDisplayId is not an identity column, writes 0 into it on every Jobs row,
            // since SQL Server refuses updates to an identity column. It does not touch the
            // identity counter that Up moved.
            migrationBuilder.Sql(@"
                IF COLUMNPROPERTY(OBJECT_ID('[eval].[Jobs]'), 'JobDisplayId', 'IsIdentity') = 0
                UPDATE [eval].[Jobs]
                SET [JobDisplayId] = 0;
            ");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The default schema sends every table without its own schema to eval, although each
            // ToTable call below also names eval. A MaxIdentifierLength of 128 matches SQL
            // Server's limit on identifier length, and EF Core shortens any constraint or index
            // name it builds that would be longer.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.19")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes identity the default value-generation strategy for integer key properties in
            // this SQL Server model. Every key below is a Guid or a shared owner key, so the two
            // integer display-id columns take identity only because they ask for it themselves.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // ImportedColor rows live in ImportedColors with mostly optional descriptive columns,
            // and their owned coordinate rows are configured in the second block for this entity
            // further down. JobId, FileId and ExternalColorId are non-null Guids with no index and
            // no relationship here, so the database does not check them against other tables.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // A Guid key with ValueGeneratedOnAdd and no database default gets its value
                    // from EF Core on the client. That happens when an entity whose key is still
                    // Guid.Empty is added to the context, so inserts never wait on the database
                    // for the key.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // Optional strings map to nullable nvarchar(n). SQL Server rejects a longer
                    // value with a truncation error when the change is saved. For example, a
                    // 251-character Aperture fails against the 250 limit, while null or an empty
                    // string is accepted.
                    b.Property<string>("Aperture")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    b.Property<string>("Area")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    // A nullable bool maps to a nullable bit, so BandpassCorrected has three
                    // stored states: NULL, 0 and 1. Code that reads it must handle null separately
                    // from false.
                    b.Property<bool?>("BandpassCorrected")
                        .HasColumnType("bit");

                    b.Property<string>("ColorMeasurementType")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Comment")
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    // Non-null datetime2 columns take the full DateTime range. An unset DateTime
                    // is therefore stored as its minimum value rather than rejected, and nothing
                    // in the schema fills these dates in.
                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<Guid>("ExternalColorId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<Guid>("FileId")
                        .HasColumnType("uniqueidentifier");

                    // IsRequired makes the column NOT NULL. A null FileName is sent to SQL Server
                    // and fails there on insert or update, and the 512 length limit applies on top
                    // of that.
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

                    // SourceFormat is required and has the smallest length limit in this entity,
                    // so any value longer than ten characters fails when it is saved.
                    b.Property<string>("SourceFormat")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    // Spectra is one required string of at most 2000 characters. Whatever the
                    // spectrum data holds must fit inside that single column, since this entity
                    // has no separate spectrum table.
                    b.Property<string>("Spectra")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    // SpectralStart and SpectralStep are non-null ints. A row always carries both
                    // values, with zero as the CLR default when nothing is assigned.
                    b.Property<int>("SpectralStart")
                        .HasColumnType("int");

                    b.Property<int>("SpectralStep")
                        .HasColumnType("int");

                    b.Property<string>("Specular")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // StandardId is an optional Guid with no relationship configured, so it can
                    // hold any value or NULL without a foreign key check.
                    b.Property<Guid?>("StandardId")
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

                    // Id is the primary key, and SQL Server makes it clustered by default. Rows
                    // are therefore ordered by the client-assigned Guid.
                    b.HasKey("Id");

                    b.ToTable("ImportedColors", "eval");
                });

            // JobHistory rows in JobsHistory hold archived copies of a job, with its creation and
            // modification dates under Job-prefixed names and ArchivedAtUtc, ArchivedBy and
            // ChangeType added. JobId here is a plain Guid with no relationship to Jobs, so
            // history rows stay when a job is deleted.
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

                    // nvarchar(max) without IsRequired allows NULL and has no length limit, so
                    // CustomProperties can hold text of any size.
                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    // FolderId is a non-null Guid with no relationship configured, so the database
                    // does not check it against any folder table.
                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("JobCreationDate")
                        .HasColumnType("datetime2");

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

                    // Version is a non-null int. Combined with JobId in the unique index below, it
                    // identifies one archived state of a job.
                    b.Property<int>("Version")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // The unique (JobId, Version) index rejects a second history row for the same
                    // job and version. For example, with job A at version 3 already archived,
                    // inserting another (A, 3) raises a unique-key violation, while (A, 4)
                    // succeeds. Writers must therefore choose a new version for each archive.
                    b.HasIndex("JobId", "Version")
                        .IsUnique();

                    b.ToTable("JobsHistory", "eval");
                });

            // Job rows live in Jobs, keyed by a Guid Id, with a separate integer JobDisplayId that
            // the database numbers. Owned settings and tolerances follow in a later block, and the
            // Targets relationship is configured from the TargetColor side.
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
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // ValueGeneratedOnAdd on an int tells EF Core never to send JobDisplayId on
                    // insert but to read the database-assigned value back into the entity after
                    // SaveChanges.
                    b.Property<int>("JobDisplayId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("JobDisplayId");

                    // Marks JobDisplayId as a SQL Server identity column with the default seed and
                    // increment of 1. This is the counter that Up reseeds. Property<int> returns
                    // the builder for the property already declared just above, not a second
                    // property.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("JobDisplayId"));

                    // With a database default and ValueGeneratedOnAdd, EF Core leaves out a false
                    // value on insert and lets the default fill the column, but it sends true. A
                    // job created with the flag false therefore gets the database default of
                    // false.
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

                    // Locked is a non-null bit with no default value, so every insert sends the
                    // CLR value, which is false unless it is set.
                    b.Property<bool>("Locked")
                        .HasColumnType("bit");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    // PassFailStrategy is stored on Jobs as required text of up to 50 characters,
                    // whereas Template keeps its strategy as an int inside an owned settings
                    // table.
                    b.Property<string>("PassFailStrategy")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // The Guid Id is the primary key, and the owned one-to-one tables below reuse
                    // it as their own key through JobId.
                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // TargetColor rows live in TargetColors. Each belongs to one Job through JobId, and
            // the cascade relationship is configured in a later block. Tolerances and the
            // measurement are owned and stored in their own tables.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // ColorName is required and limited to 512 characters, the same limit used for
                    // the copy kept in JobTargetsHistory.
                    b.Property<string>("ColorName")
                        .IsRequired()
                        .HasMaxLength(512)
                        .HasColumnType("nvarchar(512)");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("Notes")
                        .HasMaxLength(1024)
                        .HasColumnType("nvarchar(1024)");

                    b.Property<Guid?>("StandardId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Id");

                    // The index on JobId backs the required Job relationship. It serves both the
                    // lookup of a job's targets and the cascade delete that removes them.
                    b.HasIndex("JobId");

                    b.ToTable("TargetColors", "eval");
                });

            // Sample rows in Samples refer to a job and a target through JobId and TargetId. Both
            // columns are indexed, but no relationship is configured for either, so EF Core treats
            // them as plain columns and the database adds no foreign key checks. Measurements are
            // owned and configured in a later block.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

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

            // Template rows live in Templates. Besides the Guid key, each has a TemplateDisplayId
            // identity and a unique Name, and its owned limits and settings follow in a later
            // block.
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

                    // This works like the Jobs flag: a false value is left out on insert and
                    // filled by the database default. No index limits how many templates may carry
                    // true.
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

                    // TemplateDisplayId is a separate identity counter on Templates. Up only
                    // reseeds the one on Jobs, so this counter is left as it was.
                    b.Property<int>("TemplateDisplayId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("TemplateDisplayId");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("TemplateDisplayId"));

                    b.Property<string>("TemplateStatus")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // User is required text of up to 255 characters, and nothing in this model
                    // ties it to another table.
                    b.Property<string>("User")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    // The unique index, given the explicit name IX_Templates_Name, makes the
                    // database reject a second template with a Name equal to an existing one under
                    // the column's collation.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // A second Entity call for the same type adds to the configuration from the first call
            // instead of replacing it. This block adds only the owned coordinate collection.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // The owned collection is stored in ImportedColorCoordinates with its own Guid
                    // key and ImportedColorId as the foreign key. Owned rows are loaded together
                    // with their ImportedColor and deleted when it is deleted.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColorCoordinates", "ColorCoordinates", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // double maps to SQL Server float, an 8-byte binary floating-point
                            // type, so stored values round-trip exactly through the CLR double.
                            b1.Property<double>("A")
                                .HasColumnType("float");

                            b1.Property<double>("B")
                                .HasColumnType("float");

                            b1.Property<double>("C")
                                .HasColumnType("float");

                            b1.Property<double>("H")
                                .HasColumnType("float");

                            // IlluminantObserver is required here and limited to 20 characters,
                            // while the tolerance tables allow 50 characters for a column of the
                            // same name.
                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(20)
                                .HasColumnType("nvarchar(20)");

                            b1.Property<Guid>("ImportedColorId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double>("L")
                                .HasColumnType("float");

                            // The RGB channels are plain non-null ints, and the schema enforces no
                            // range on them, so any int value is accepted.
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

                            // A Guid key of its own lets one ImportedColor own any number of
                            // coordinate rows, unlike the one-to-one owned types that reuse their
                            // owner's key.
                            b1.HasKey("Id");

                            // The index on the owner's key speeds up loading the coordinates along
                            // with their color and the cascade delete that follows from ownership.
                            b1.HasIndex("ImportedColorId");

                            b1.ToTable("ImportedColorCoordinates", "eval");

                            // WithOwner names ImportedColorId as the ownership foreign key. EF
                            // Core creates this relationship with cascade delete, so removing the
                            // ImportedColor removes its coordinates.
                            b1.WithOwner()
                                .HasForeignKey("ImportedColorId");
                        });

                    // Declares ColorCoordinates as the owner's navigation. Owned navigations are
                    // included in queries for the owner automatically, without an Include call.
                    b.Navigation("ColorCoordinates");
                });

            // JobHistory owns six navigations, each stored in a History-suffixed table. Unlike
            // Job's owned types, the one-to-one parts here have their own Guid Id and keep the
            // link to the history row as a separate JobHistoryId column.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    // The archived measurement control is one-to-one with its history row, but it
                    // gets a separate Guid key, so the single-row limit comes from the unique
                    // index below and not from the key.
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

                            // The unique index on JobHistoryId allows at most one control row for
                            // each history row. A second insert for the same JobHistoryId fails.
                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementControlsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // The archived measurement settings follow the same pattern: their own Guid
                    // key plus a unique index on JobHistoryId, which enforces one row per history
                    // record.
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

                            // RequiredAverageNumber is a nullable int, so a settings row can leave
                            // the average count unset, whatever the value of Averaging.
                            b1.Property<int?>("RequiredAverageNumber")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementSettingsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Archived widgets are a collection with a non-unique JobHistoryId index.
                    // WidgetType is kept here as text of up to 50 characters, while the live Job
                    // and Template widget tables store it as an int.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobPreviewWidgetDefinitionHistory", "PreviewWidgetDefinitions", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // DisplayIndex is a plain int with no unique index, so the database
                            // accepts two widgets of one history row with the same index.
                            b1.Property<int>("DisplayIndex")
                                .HasColumnType("int");

                            b1.Property<Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            // Settings is required nvarchar(max) and holds the widget
                            // configuration as a single unbounded string.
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

                    // Archived saving settings are again limited to one row per history record by
                    // a unique index on JobHistoryId, with the same column lengths as the live
                    // JobSavingSettings.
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

                    // Each archived target is one flat row copying the target's color data,
                    // measurement strings and tolerances. TargetId has no relationship configured,
                    // so deleting the live TargetColor neither blocks nor changes these rows.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetHistory", "Targets", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // The over-black and over-white color coordinates are required,
                            // unbounded strings, matching the TargetMeasurements columns they
                            // copy.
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

                            b1.Property<Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("Notes")
                                .HasMaxLength(1024)
                                .HasColumnType("nvarchar(1024)");

                            // The over-black reflectance spectrum is optional while the over-white
                            // one is required. The same pattern appears in TargetMeasurements and
                            // SampleMeasurements.
                            b1.Property<string>("ReflectanceSpectrumOverBlack")
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("ReflectanceSpectrumOverWhite")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<Guid?>("StandardId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("TargetCreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<Guid>("TargetId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("TargetModificationDate")
                                .HasColumnType("datetime2");

                            // Here tolerances are one required text column per target, whereas a
                            // live TargetColor keeps them as owned rows in two separate tables.
                            b1.Property<string>("Tolerances")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobTargetsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Archived job tolerances form a three-level owned chain: JobsHistory, then
                    // JobToleranceIlluminantLimitsHistory, then
                    // JobToleranceIlluminantLimitConfigurationsHistory. Each level is deleted
                    // together with the level above it.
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

                            // Each archived tolerance owns its limit configurations through
                            // JobToleranceIlluminantLimitHistoryId. Unlike the live
                            // configurations, these rows carry no creation or modification dates.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitConfigurationHistory", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    // InnerLimitPercentOfLimit and LimitValue are nullable ints,
                                    // so a configuration may leave either one unset.
                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<Guid>("JobToleranceIlluminantLimitHistoryId")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<bool>("KeyAttributeForJobResult")
                                        .HasColumnType("bit");

                                    // LimitAttributeType and ParentLimitAttributeType are non-null
                                    // Guids with no relationship, so every configuration stores
                                    // both, with Guid.Empty when they are unset.
                                    b2.Property<Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    // The lower bounds are nullable, while UpperInner and
                                    // UpperOuter further down are non-null. Every configuration
                                    // therefore stores both upper bounds and may omit either lower
                                    // bound.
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

                            // LimitConfigurations is the navigation on the archived tolerance, and
                            // it is loaded automatically along with its owner.
                            b1.Navigation("LimitConfigurations");
                        });

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Targets");

                    b.Navigation("Tolerances");
                });

            // Job owns tolerances, measurement control, measurement settings, preview widgets and
            // saving settings. Its one-to-one parts reuse JobId as their primary key, and its
            // collections have their own Guid keys.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // ToleranceIlluminantLimit is stored for jobs in JobToleranceIlluminantLimits
                    // with foreign key JobId. TargetColor also owns the same CLR type, but in a
                    // different table, so the two sets of tolerance rows never mix.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimit", "Tolerances", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.HasKey("Id");

                            b1.HasIndex("JobId");

                            b1.ToTable("JobToleranceIlluminantLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");

                            // A job tolerance's configurations go in
                            // JobToleranceIlluminantLimitConfigurations, linked through
                            // ToleranceIlluminantLimitId, and they carry creation and modification
                            // dates that the archived copies leave out.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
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

                    // JobId is both the primary key and the ownership foreign key of
                    // JobMeasurementControls. The key alone therefore limits each job to at most
                    // one control row, with no extra index.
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

                            b1.HasKey("JobId");

                            b1.ToTable("JobMeasurementControls", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // JobMeasurementSettings shares the job's key in the same way, so it holds at
                    // most one row per job and is deleted with the job.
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

                    // Live job widgets have their own Guid key and a non-unique JobId index, so a
                    // job can have any number of them.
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

                            // WidgetType is stored as an int here, while
                            // JobPreviewWidgetDefinitionsHistory keeps it as nvarchar(50). Copying
                            // between the two tables needs a conversion in code.
                            b1.Property<int>("WidgetType")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("JobId");

                            b1.ToTable("JobPreviewWidgetDefinitions", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // JobSavingSettings uses JobId as its key, so it holds at most one row per
                    // job. All four path and name schema columns are required.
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

                    // These Navigation calls declare the owned navigations on Job, and each of
                    // them is loaded automatically whenever a Job is queried.
                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Tolerances");
                });

            // This block configures how TargetColor relates to Job and the data TargetColor owns:
            // tolerances in two tables and a single required measurement.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    // A required one-to-many relationship from Job to its Targets through the
                    // non-null JobId, with cascade delete. Deleting a Job therefore deletes its
                    // TargetColors, and ownership then removes their tolerances, configurations
                    // and measurements as well.
                    b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                        .WithMany("Targets")
                        .HasForeignKey("JobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Target tolerances reuse the ToleranceIlluminantLimit type but are stored in
                    // TargetColorToleranceIlluminantLimits with foreign key TargetColorId,
                    // separate from the job-level rows.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimit", "Tolerances", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<Guid>("TargetColorId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("TargetColorId");

                            b1.ToTable("TargetColorToleranceIlluminantLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TargetColorId");

                            // The nested configurations go in
                            // TargetColorToleranceIlluminantLimitConfigurations. Their column is
                            // also named ToleranceIlluminantLimitId, but here it points at the
                            // target tolerance table rather than the job one.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.ToleranceIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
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

                    // TargetMeasurement is stored in TargetMeasurements with TargetColorId as both
                    // key and foreign key, so a target has at most one measurement row.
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

                            // As in the other measurement tables, only the over-black spectrum may
                            // be NULL. The two coordinate strings and the over-white spectrum are
                            // required.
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

                    // Marks the owned Measurement as required, so the model treats every
                    // TargetColor as having exactly one TargetMeasurements row.
                    b.Navigation("Measurement")
                        .IsRequired();

                    b.Navigation("Tolerances");
                });

            // Sample owns its measurements, stored in SampleMeasurements, which are loaded and
            // deleted together with the sample.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
                {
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

                            b1.Property<string>("ReflectanceSpectrumOverBlack")
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("ReflectanceSpectrumOverWhite")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<Guid>("SampleId")
                                .HasColumnType("uniqueidentifier");

                            // SequenceNumber is a non-null int. Only SampleId is indexed, so the
                            // database does not enforce any ordering or uniqueness of sequence
                            // numbers within a sample.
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

            // Template owns illuminant limits with nested configurations, plus four one-to-one
            // settings tables keyed by TemplateId and a collection of preview widgets.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimit", "IlluminantLimits", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            // The template's IlluminantObserver is an int, while the job and
                            // history tolerance tables store a column of the same name as text of
                            // up to 50 characters.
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

                            // The template configurations go in
                            // TemplateIlluminantLimitConfigurations, linked through
                            // TemplateIlluminantLimitId, with the same bound columns as the job
                            // and target configurations.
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

                    // TemplateId is both the key and the foreign key of the measurement control.
                    // GeometryType and MeasuringMode are ints here but required text on the job
                    // and history tables.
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

                    // The template measurement settings share the template's key, so there is at
                    // most one row per template, with the same three columns as
                    // JobMeasurementSettings.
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

                    // The template groups JobLimitsOverrideTargetLimits and PassFailStrategy into
                    // an owned table keyed by TemplateId, whereas Jobs keeps both as its own
                    // columns, with the strategy stored there as text.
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

                    // Template widgets have their own Guid keys, a TemplateId index and an int
                    // WidgetType, matching the live job widget table rather than the history one.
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

                    // The template saving settings use TemplateId as their key and share their
                    // column lengths with JobSavingSettings, so schema strings fit in either
                    // table.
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

                    // These navigation declarations make all six owned parts load automatically
                    // with each Template.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });

            // Declares the Targets collection on Job for the relationship configured from
            // TargetColor. TargetColor is not owned, so its rows are loaded only when a query asks
            // for them, for example with Include.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Navigation("Targets");
                });
#pragma warning restore 612, 618
        }
    }
}
