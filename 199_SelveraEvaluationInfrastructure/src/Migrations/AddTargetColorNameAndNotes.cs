/*
 * Adds two columns, ColorName and Notes, to the eval.TargetColors table and can take them out
 * again. EF Core calls Up when this migration is applied and Down when it is reverted, and Down
 * undoes exactly what Up adds. BuildTargetModel describes the whole model as it stands once the
 * migration is in place: every entity, its owned types, keys, indexes and table names. EF Core
 * reads that description as this migration's target model, so it must agree with the columns Up
 * creates. The TargetColor entry, for example, lists ColorName and Notes with the same types and
 * lengths.
 */
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Selvera.Evaluation.Infrastructure.DbContext.EvaluationDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260715144237_AddTargetColorNameAndNotes")]
    public class AddTargetColorNameAndNotes : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // ColorName is NOT NULL. SQL Server refuses to add a NOT NULL column to a table that
            // already holds rows unless a default is given, so defaultValue fills every existing
            // TargetColors row with the empty string. New rows have to supply their own name.
            // maxLength 512 and the nvarchar(512) type describe the same limit and must be changed
            // together.
            migrationBuilder.AddColumn<string>(
                name: "ColorName",
                schema: "eval",
                table: "TargetColors",
                type: "nvarchar(512)",
                maxLength: 512,
                nullable: false,
                defaultValue: "");

            // Notes is nullable, so existing rows just get NULL and no default is needed. Values
            // longer than 1024 characters are rejected by the column type when saved.
            migrationBuilder.AddColumn<string>(
                name: "Notes",
                schema: "eval",
                table: "TargetColors",
                type: "nvarchar(1024)",
                maxLength: 1024,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every ColorName value stored since Up ran, so reverting
            // this migration cannot be undone by applying it again. Re-applying gives each row the
            // empty default instead of its old name.
            migrationBuilder.DropColumn(
                name: "ColorName",
                schema: "eval",
                table: "TargetColors");

            // The two drops do not depend on each other, so their order does not matter. Like
            // ColorName, any stored Notes text is lost.
            migrationBuilder.DropColumn(
                name: "Notes",
                schema: "eval",
                table: "TargetColors");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Every table below names eval explicitly, which matches this default schema. The
            // 128-character identifier limit is SQL Server's, and EF Core shortens any generated
            // key, index or constraint name that would exceed it. The ProductVersion annotation
            // records which EF Core version the model was built with.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.17")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Sets identity columns with seed 1 and increment 1 as the model-wide convention for
            // integer keys. Every key configured below is a Guid or a composite of Guids, so none
            // of them becomes an identity column through this.
            Microsoft.EntityFrameworkCore.SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            // ImportedColor is one imported measurement record: descriptive metadata in mostly
            // nullable string columns, plus the spectral data. Its owned coordinates are
            // configured in a second block for the same entity further down, and EF Core merges
            // the two blocks into one entity type.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // ValueGeneratedOnAdd on a Guid key means EF Core creates the value itself
                    // when an entity is added with an empty Id. The database does not generate it,
                    // so the column has no default.
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // Strings without IsRequired map to nullable columns. The length given in
                    // HasMaxLength and the one inside the column type state the same limit, and
                    // both need to change together.
                    b.Property<string>("Aperture")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    b.Property<string>("Area")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    // A nullable bool maps to a nullable bit, so this column can hold true, false
                    // or NULL, and the three cases stay distinct.
                    b.Property<bool?>("BandpassCorrected")
                        .HasColumnType("bit");

                    b.Property<string>("ColorMeasurementType")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Comment")
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    // Non-nullable DateTime properties become NOT NULL datetime2 columns.
                    // datetime2 covers the full DateTime range, so DateTime.MinValue can be
                    // stored, unlike with the older datetime type.
                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // ExternalColorId, FileId and JobId are plain NOT NULL Guid columns. No
                    // relationship is configured for ImportedColor in this model, so the database
                    // does not check that the ids they hold exist anywhere.
                    b.Property<System.Guid>("ExternalColorId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.Guid>("FileId")
                        .HasColumnType("uniqueidentifier");

                    // IsRequired makes FileName NOT NULL. Name, SourceFormat and Spectra are the
                    // only other required strings on this entity.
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

                    // SourceFormat allows at most 10 characters. A longer value makes the insert
                    // or update fail with a truncation error instead of being cut short.
                    b.Property<string>("SourceFormat")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    // Spectra is held as a single string limited to 2000 characters, so a spectrum
                    // whose text form is longer cannot be saved.
                    b.Property<string>("Spectra")
                        .IsRequired()
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    // SpectralStart and SpectralStep are non-nullable ints, so every row must
                    // carry both. The model places no range limit on them.
                    b.Property<int>("SpectralStart")
                        .HasColumnType("int");

                    b.Property<int>("SpectralStep")
                        .HasColumnType("int");

                    b.Property<string>("Specular")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // StandardId is the only nullable Guid here. Like the other Guid columns on
                    // this entity, it has no foreign key.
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

                    // Id alone is the primary key. No index other than the key is defined for
                    // ImportedColors.
                    b.HasKey("Id");

                    b.ToTable("ImportedColors", "eval");
                });

            // JobHistory holds a snapshot of a job's fields together with archive details: who
            // archived it, when, and the change type. Its owned settings and lists are mapped in a
            // second block below. JobId here is a plain column, not a foreign key to Jobs, so
            // history rows are not tied to whether the job still exists.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // ArchivedAtUtc is a plain datetime2 with no time-zone information. The name
                    // is the only sign of UTC; the column does not enforce it.
                    b.Property<System.DateTime>("ArchivedAtUtc")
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

                    // CustomProperties is an unbounded nvarchar(max) and nullable. The model does
                    // not define what format the text takes.
                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<System.Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.DateTime>("JobCreationDate")
                        .HasColumnType("datetime2");

                    b.Property<System.Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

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

                    // Version gives the order of snapshots for one job. Its uniqueness per job
                    // comes from the composite index below, not from the column.
                    b.Property<int>("Version")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // The unique index on (JobId, Version) lets each job have only one history row
                    // per version. For example, a second insert for the same JobId with Version 3
                    // fails, while Version 4 succeeds.
                    b.HasIndex("JobId", "Version")
                        .IsUnique();

                    b.ToTable("JobsHistory", "eval");
                });

            // JobTargetId is a link table between a job and target ids. Its composite primary key
            // (JobId, TargetId) rejects linking the same target to the same job twice. The
            // cascade-deleting relationship to Job is configured further down. TargetId has no
            // foreign key.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetId", b =>
                {
                    b.Property<System.Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.Guid>("TargetId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("JobId", "TargetId");

                    b.ToTable("JobTargetIds", "eval");
                });

            // Job is the live job record. Its owned tolerance, measurement, widget and saving
            // settings are configured in the later Job block, each in a table of its own.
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

                    // CustomProperties here, like on the other entities that have it, is a
                    // nullable nvarchar(max) with no length check.
                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<System.Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // The database default for this column is false. EF Core leaves a bool out of
                    // the INSERT when it holds the CLR default false and lets the column default
                    // apply, and sends true explicitly. Because the default is also false, a new
                    // job ends up with the same value either way: false gives false, true gives
                    // true.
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

                    b.Property<System.DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("PassFailStrategy")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Id alone is the key of Jobs. No index on FolderId or any other column is
                    // configured.
                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // TargetColor now carries the two columns that Up adds. Its tolerances and its
            // required measurement are owned types in separate tables, configured in the later
            // TargetColor block.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TargetColorAggregate.TargetColor", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // IsRequired with a length of 512 matches the NOT NULL nvarchar(512) column
                    // that Up creates. If these drift apart, the next migration EF Core builds
                    // will try to alter the column.
                    b.Property<string>("ColorName")
                        .IsRequired()
                        .HasMaxLength(512)
                        .HasColumnType("nvarchar(512)");

                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<System.DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    // Notes has no IsRequired, which agrees with the nullable column that Up adds.
                    b.Property<string>("Notes")
                        .HasMaxLength(1024)
                        .HasColumnType("nvarchar(1024)");

                    // StandardId is optional and is not a foreign key, the same as on
                    // ImportedColor.
                    b.Property<System.Guid?>("StandardId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Id");

                    b.ToTable("TargetColors", "eval");
                });

            // Template holds named settings that carry a job type and status. Its limits and
            // settings are owned types in the later Template block, one of them nested two levels
            // deep.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    b.Property<System.Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<System.DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    // Description is optional and limited to 1000 characters.
                    b.Property<string>("Description")
                        .HasMaxLength(1000)
                        .HasColumnType("nvarchar(1000)");

                    // Same pattern as JobLimitsOverrideTargetLimits on Job: a database default of
                    // false, so a template added with false or true keeps exactly that value.
                    b.Property<bool>("IsDefaultTemplate")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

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

                    b.Property<string>("TemplateStatus")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // User is a required string of up to 255 characters. It is not linked to any
                    // other table.
                    b.Property<string>("User")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    // The unique index on Name stops two templates from sharing a name, and any
                    // insert or rename that would duplicate one fails. HasDatabaseName fixes the
                    // index name as IX_Templates_Name, so renaming the property does not rename
                    // the index.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // This second ImportedColor block only adds the owned coordinates collection. The
            // properties configured above still apply.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // Each ImportedColor owns any number of coordinate rows, stored in
                    // ImportedColorCoordinates with their own Guid key. Because they are owned,
                    // they can only be reached through their ImportedColor, and they are deleted
                    // together with it.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColorCoordinates", "ColorCoordinates", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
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

                            // IlluminantObserver is limited to 20 characters here but to 50 in the
                            // tolerance tables, so a value that fits one table may fail in the
                            // other.
                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(20)
                                .HasColumnType("nvarchar(20)");

                            b1.Property<System.Guid>("ImportedColorId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double>("L")
                                .HasColumnType("float");

                            // The RGB components are plain ints with no check constraint, so the
                            // database accepts any int value in them.
                            b1.Property<int>("RgbB")
                                .HasColumnType("int");

                            b1.Property<int>("RgbG")
                                .HasColumnType("int");

                            b1.Property<int>("RgbR")
                                .HasColumnType("int");

                            // float in SQL Server is the 8-byte floating type, which matches the
                            // C# double used for these coordinates, so storing them loses no
                            // precision.
                            b1.Property<double>("X")
                                .HasColumnType("float");

                            b1.Property<double>("Y")
                                .HasColumnType("float");

                            b1.Property<double>("Z")
                                .HasColumnType("float");

                            b1.HasKey("Id");

                            // A non-unique index on the owner key is what lets one ImportedColor
                            // have many coordinate rows. It also speeds up loading them with their
                            // owner.
                            b1.HasIndex("ImportedColorId");

                            b1.ToTable("ImportedColorCoordinates", "eval");

                            // WithOwner names ImportedColorId as the column that ties each
                            // coordinate row to its owner. That column is also the one indexed
                            // above.
                            b1.WithOwner()
                                .HasForeignKey("ImportedColorId");
                        });

                    // Registers ColorCoordinates as the navigation through which the owned rows
                    // are loaded and saved.
                    b.Navigation("ColorCoordinates");
                });

            // JobHistory's owned types mirror the ones Job owns, but each has its own Guid Id key.
            // The one-to-one parts are made unique with an index on JobHistoryId instead of using
            // the owner key as their primary key, as Job's do.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    // JobMeasurementControlHistory keeps the measurement control values of one
                    // snapshot. Aperture, GeometryType and MeasuringMode are stored as strings,
                    // matching the live Job table.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementControlHistory", "MeasurementControl", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("Aperture")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("nvarchar(200)");

                            b1.Property<string>("GeometryType")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            // A NULL gloss subtraction value stays distinct from 0, because these
                            // columns are nullable floats.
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

                            // The unique index keeps at most one measurement control row per
                            // history row, which is how this one-to-one is enforced when the table
                            // has its own Id key.
                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementControlsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Settings history is one-to-one with JobHistory in the same way: its own Id
                    // key plus a unique index on JobHistoryId.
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

                            // RequiredAverageNumber is nullable, so a snapshot can record that no
                            // number was set, separately from the Averaging flag.
                            b1.Property<int?>("RequiredAverageNumber")
                                .HasColumnType("int");

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementSettingsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Widget definitions history is one-to-many. The index on JobHistoryId is not
                    // unique, and each row has its own Id. WidgetType is stored here as
                    // nvarchar(50), while Job's live widget table stores it as an int, so the two
                    // rows use different CLR types for it.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobPreviewWidgetDefinitionHistory", "PreviewWidgetDefinitions", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<int>("DisplayIndex")
                                .HasColumnType("int");

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            // Settings is a required unbounded string with no structure checked by
                            // the database.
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

                    // Saving settings history is one-to-one with JobHistory through a unique index
                    // on JobHistoryId, and its column lengths match the live Job saving settings.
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

                            // JobPath and SubPathSchema allow up to 2048 characters, while the two
                            // name schemas allow 255. The lengths are the same across the job,
                            // history and template versions of these settings.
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

                    // Target ids of a snapshot have their own Id key, not a composite key as in
                    // JobTargetIds. So the same TargetId can appear more than once for one history
                    // row without the database objecting.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetIdHistory", "TargetIds", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.Guid>("TargetId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobTargetIdsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Tolerance history rows match Job's ToleranceLimits columns. The lower bounds
                    // are nullable, while UpperInner and UpperOuter must always be present.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceLimitHistory", "Tolerances", b1 =>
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

                            b1.Property<double?>("LowerInner")
                                .HasColumnType("float");

                            b1.Property<double?>("LowerOuter")
                                .HasColumnType("float");

                            // ToleranceType is a Guid with no foreign key, so the database does
                            // not check which tolerance type it refers to.
                            b1.Property<System.Guid>("ToleranceType")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double>("UpperInner")
                                .HasColumnType("float");

                            b1.Property<double>("UpperOuter")
                                .HasColumnType("float");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobToleranceLimitsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Each owned type of JobHistory gets its navigation registered, six in total,
                    // so EF Core loads and saves them through the owner.
                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("TargetIds");

                    b.Navigation("Tolerances");
                });

            // This block gives JobTargetId a required relationship to Job over JobId, with no
            // navigation property on either side. Cascade means deleting a Job also deletes all of
            // its JobTargetIds rows, and required means a row cannot point to a missing job.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobTargetId", b =>
                {
                    b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                        .WithMany()
                        .HasForeignKey("JobId")
                        .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // ToleranceLimits is the same CLR type that TargetColor owns below. As an
                    // owned type it is mapped separately for each owner: here to
                    // JobToleranceLimits with a JobId foreign key, there to
                    // TargetColorToleranceLimits with TargetColorId.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.ToleranceLimits", "Tolerances", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<System.Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double?>("LowerInner")
                                .HasColumnType("float");

                            b1.Property<double?>("LowerOuter")
                                .HasColumnType("float");

                            b1.Property<System.Guid>("ToleranceType")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double>("UpperInner")
                                .HasColumnType("float");

                            b1.Property<double>("UpperOuter")
                                .HasColumnType("float");

                            b1.HasKey("Id");

                            // The non-unique index on JobId allows any number of tolerance rows
                            // per job.
                            b1.HasIndex("JobId");

                            b1.ToTable("JobToleranceLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // The live measurement control uses JobId as both primary key and foreign key,
                    // so each job can have at most one row and needs no separate Id. This differs
                    // from the history version, which adds an Id and a unique index.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<System.Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("Aperture")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("nvarchar(200)");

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

                    // Measurement settings are keyed by JobId in the same way, so there is exactly
                    // one settings row per job at most.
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

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

                            b1.HasKey("JobId");

                            b1.ToTable("JobMeasurementSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // Widget definitions for a live job also record creation and modification
                    // dates, which the history rows do not.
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

                            // WidgetType is an int here but a string in the history table, so
                            // copying a widget into history goes through a change of CLR type.
                            b1.Property<int>("WidgetType")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("JobId");

                            b1.ToTable("JobPreviewWidgetDefinitions", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // Saving settings share Job's key as their primary key, one row per job, with
                    // the same length limits as the history and template versions.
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

                    // Registers the five owned navigations of Job so that they are loaded and
                    // saved with it.
                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TargetColorAggregate.TargetColor", b =>
                {
                    // TargetColor's tolerances are many rows per target color in their own table,
                    // with an Id key and a non-unique index on TargetColorId.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.ToleranceLimits", "Tolerances", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasMaxLength(50)
                                .HasColumnType("nvarchar(50)");

                            b1.Property<double?>("LowerInner")
                                .HasColumnType("float");

                            b1.Property<double?>("LowerOuter")
                                .HasColumnType("float");

                            b1.Property<System.Guid>("TargetColorId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.Guid>("ToleranceType")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<double>("UpperInner")
                                .HasColumnType("float");

                            b1.Property<double>("UpperOuter")
                                .HasColumnType("float");

                            b1.HasKey("Id");

                            b1.HasIndex("TargetColorId");

                            b1.ToTable("TargetColorToleranceLimits", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TargetColorId");
                        });

                    // Each TargetColor has one measurement row keyed by TargetColorId. The two
                    // coordinate columns and the over-white spectrum are required, while
                    // ReflectanceSpectrumOverBlack is the only optional one.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TargetColorAggregate.TargetMeasurement", "Measurement", b1 =>
                        {
                            b1.Property<System.Guid>("TargetColorId")
                                .HasColumnType("uniqueidentifier");

                            // Coordinates and spectra are stored as unbounded text, so the
                            // database checks neither their size nor their format.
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

                    // IsRequired marks the measurement as a required dependent, so EF Core expects
                    // every TargetColor to carry its TargetMeasurements row and does not treat it
                    // as optional when loading or saving.
                    b.Navigation("Measurement")
                        .IsRequired();

                    // Tolerances has no IsRequired, so a target color may have an empty tolerance
                    // collection.
                    b.Navigation("Tolerances");
                });

            // Template owns a two-level tree: IlluminantLimits rows, each of which owns its own
            // LimitConfigurations rows. Deleting a template reaches both levels through ownership.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimit", "IlluminantLimits", b1 =>
                        {
                            b1.Property<System.Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<System.DateTime>("CreationDate")
                                .HasColumnType("datetime2");

                            // IlluminantObserver is an int here, while the tolerance tables store
                            // it as a string.
                            b1.Property<int>("IlluminantObserver")
                                .HasColumnType("int");

                            b1.Property<System.DateTime>("ModificationDate")
                                .HasColumnType("datetime2");

                            b1.Property<System.Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.HasKey("Id");

                            b1.HasIndex("TemplateId");

                            b1.ToTable("TemplateIlluminantLimits", "eval");

                            // Ties each illuminant limit row to its template through TemplateId.
                            // The nested configurations are tied to the limit in turn, not to the
                            // template directly.
                            b1.WithOwner()
                                .HasForeignKey("TemplateId");

                            // Configurations belong to one illuminant limit through
                            // TemplateIlluminantLimitId, so the illuminant limit is their owner
                            // and the template is two steps up.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<System.Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<System.DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    // InnerLimitPercentOfLimit and LimitValue are nullable ints,
                                    // separate from the float inner and outer bounds that follow.
                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    b2.Property<System.Guid>("LimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<int?>("LimitValue")
                                        .HasColumnType("int");

                                    b2.Property<double?>("LowerInner")
                                        .HasColumnType("float");

                                    b2.Property<double?>("LowerOuter")
                                        .HasColumnType("float");

                                    // ManualEditedInnerLimitValues is a required bit, so every
                                    // configuration row states true or false.
                                    b2.Property<bool>("ManualEditedInnerLimitValues")
                                        .HasColumnType("bit");

                                    b2.Property<System.DateTime>("ModificationDate")
                                        .HasColumnType("datetime2");

                                    // Parameters is optional text limited to 2000 characters.
                                    b2.Property<string>("Parameters")
                                        .HasMaxLength(2000)
                                        .HasColumnType("nvarchar(2000)");

                                    // ParentLimitAttributeType is a non-nullable Guid, so every
                                    // configuration row must carry one. It has no foreign key.
                                    b2.Property<System.Guid>("ParentLimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<bool>("PassFailDecision")
                                        .HasColumnType("bit");

                                    b2.Property<System.Guid>("TemplateIlluminantLimitId")
                                        .HasColumnType("uniqueidentifier");

                                    // As in the tolerance tables, the upper bounds are required
                                    // floats and the lower ones nullable.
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

                            // Registers the inner collection on the illuminant limit so that
                            // configurations load and save through it.
                            b1.Navigation("LimitConfigurations");
                        });

                    // Unlike Job's measurement control, GeometryType and MeasuringMode are ints
                    // here. The table is keyed by TemplateId, one row per template at most.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<System.Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("Aperture")
                                .IsRequired()
                                .HasMaxLength(200)
                                .HasColumnType("nvarchar(200)");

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

                    // Measurement settings for a template are one row per template keyed by
                    // TemplateId. They have the same four columns as the job version.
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

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateMeasurementSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // Pass and fail settings are their own one-to-one table for templates. On Job,
                    // JobLimitsOverrideTargetLimits is a column of Jobs and PassFailStrategy is a
                    // string, while here the strategy is an int.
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

                    // Template widget definitions match the Job ones, with an int WidgetType and
                    // creation and modification dates, and are owned through TemplateId.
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

                    // Template saving settings are keyed by TemplateId and use the same length
                    // limits as the job and history saving settings.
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

                    // Registers all six owned navigations of Template, including the collection
                    // that holds the nested limit configurations.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });
#pragma warning restore 612, 618
        }
    }
}
