/*
 * Renames the PassFailDecision column to KeyAttributeForJobResult in four tables of the eval
 * schema, and records the EF Core model that results. In three of those tables Up first drops the
 * existing KeyAttributeForJobResult column and then renames, so the values that were in
 * PassFailDecision end up under the new name. The template limit configuration table has no such
 * column, so it is only renamed. Down reverses the renames and re-adds a non-null bit column,
 * defaulting to false, in the same three tables. BuildTargetModel describes every entity, owned
 * type and table as they stand after Up, and changes nothing in the database itself.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selvera.Evaluation.Infrastructure.DbContext;

namespace Selvera.Evaluation.Infrastructure.Migrations;

/// <summary>
/// Binds the migration to EvaluationDbContext. The Migration attribute gives the identifier that EF
/// Core sorts migrations by, and the one it writes to the migrations history table once Up has run.
/// </summary>
[DbContext(typeof(EvaluationDbContext))]
[Migration("20260807124535_RenamePassFailDecisionToKeyAttributeForJobResult")]
public class RenamePassFailDecisionToKeyAttributeForJobResult : Migration
{
    /// <summary>
    /// Up works table by table, and within each table the drop has to come before the rename,
    /// because SQL Server will not rename a column to a name another column in the same table
    /// already has. Take one JobToleranceLimits row holding PassFailDecision = 1 and
    /// KeyAttributeForJobResult = 0. The drop removes the 0, and the rename leaves a single column,
    /// KeyAttributeForJobResult = 1.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Whatever TargetColorToleranceLimits held in KeyAttributeForJobResult is discarded at
        // this step. Nothing copies those values anywhere before the column goes.
        migrationBuilder.DropColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "TargetColorToleranceLimits");

        // With the name now free, the PassFailDecision column is only renamed. It keeps its type,
        // nullability and data, and ends up matching the KeyAttributeForJobResult bit property
        // mapped for TargetColor tolerances in BuildTargetModel.
        migrationBuilder.RenameColumn(
            name: "PassFailDecision",
            schema: "eval",
            table: "TargetColorToleranceLimits",
            newName: "KeyAttributeForJobResult");

        // The same drop-then-rename pair runs for the job tolerance history table. This keeps
        // archived tolerance rows in step with the live JobToleranceLimits table, so both expose
        // the same column name.
        migrationBuilder.DropColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "JobToleranceLimitsHistory");

        // After this rename, JobToleranceLimitsHistory rows keep their earlier pass/fail values,
        // now under the new column name.
        migrationBuilder.RenameColumn(
            name: "PassFailDecision",
            schema: "eval",
            table: "JobToleranceLimitsHistory",
            newName: "KeyAttributeForJobResult");

        // JobToleranceLimits backs the Tolerances collection owned by Job. After this pair, the
        // job-level and target-level tolerance tables carry identically named columns, both mapped
        // from the one ToleranceLimits type.
        migrationBuilder.DropColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "JobToleranceLimits");

        // This is the last drop-then-rename pair. From here on each of the three tolerance tables
        // has exactly one KeyAttributeForJobResult column, and none of them has a PassFailDecision
        // column.
        migrationBuilder.RenameColumn(
            name: "PassFailDecision",
            schema: "eval",
            table: "JobToleranceLimits",
            newName: "KeyAttributeForJobResult");

        // TemplateIlluminantLimitConfigurations is renamed without a drop first. Up therefore
        // depends on that table having no KeyAttributeForJobResult column of its own; if it had
        // one, SQL Server would reject the rename and the migration would stop at this step.
        migrationBuilder.RenameColumn(
            name: "PassFailDecision",
            schema: "eval",
            table: "TemplateIlluminantLimitConfigurations",
            newName: "KeyAttributeForJobResult");
    }

    /// <summary>
    /// Down walks the tables in the reverse order of Up. Within each table it renames before it
    /// adds, because the added column takes the name the rename has just freed. Continuing the
    /// worked row: KeyAttributeForJobResult = 1 goes back to PassFailDecision = 1, and a new
    /// KeyAttributeForJobResult column is added holding 0. The values Up dropped are therefore not
    /// brought back.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The template configuration table only gets a rename, mirroring Up, which dropped nothing
        // there. Its data returns to PassFailDecision unchanged.
        migrationBuilder.RenameColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "TemplateIlluminantLimitConfigurations",
            newName: "PassFailDecision");

        // PassFailDecision comes back first for the live job tolerances. This frees the
        // KeyAttributeForJobResult name for the AddColumn call right after it.
        migrationBuilder.RenameColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "JobToleranceLimits",
            newName: "PassFailDecision");

        // Recreates the column Up dropped as a non-nullable bit. The default of false lets SQL
        // Server give existing rows a value, which a NOT NULL column added to a table that already
        // has rows needs.
        migrationBuilder.AddColumn<bool>(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "JobToleranceLimits",
            type: "bit",
            nullable: false,
            defaultValue: false);

        // The history table follows the same order: it renames back first and then re-adds, so
        // archived rows regain their PassFailDecision values under the old name.
        migrationBuilder.RenameColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "JobToleranceLimitsHistory",
            newName: "PassFailDecision");

        // Every existing history row receives false in the re-added column, whatever it held
        // before Up ran.
        migrationBuilder.AddColumn<bool>(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "JobToleranceLimitsHistory",
            type: "bit",
            nullable: false,
            defaultValue: false);

        // TargetColorToleranceLimits is handled last, which mirrors Up, where it was handled
        // first.
        migrationBuilder.RenameColumn(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "TargetColorToleranceLimits",
            newName: "PassFailDecision");

        // Adding this column completes the reversal. All four tables are back to their column
        // names from before Up, and the three re-added bit columns start at false.
        migrationBuilder.AddColumn<bool>(
            name: "KeyAttributeForJobResult",
            schema: "eval",
            table: "TargetColorToleranceLimits",
            type: "bit",
            nullable: false,
            defaultValue: false);
    }

    /// <summary>
    /// Describes the whole model after this migration: entities, owned types, column types and
    /// lengths, keys, indexes and relationships. It issues no SQL; only Up and Down change the
    /// schema. Each owned type below maps to its own table, with a foreign key back to its owner.
    /// The KeyAttributeForJobResult bit property appears in the mappings of all four tables that Up
    /// renamed.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        #pragma warning disable 612, 618
        // eval is the schema for any table that names none. 128 is SQL Server's limit on
        // identifier length, which EF Core respects when it shortens long names for keys, indexes
        // and constraints.
        modelBuilder
            .HasDefaultSchema("eval")
            .HasAnnotation("ProductVersion", "9.0.18")
            .HasAnnotation("Relational:MaxIdentifierLength", 128);

        // Makes identity columns the SQL Server value-generation strategy for integer keys. Every
        // key mapped below is a Guid, so Guid keys marked ValueGeneratedOnAdd get their values
        // when an entity is first added rather than from an identity column.
        SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

        // Imported color records. A string property without IsRequired maps to a nullable nvarchar
        // column. A HasMaxLength value sets the column size, so SQL Server rejects a longer value
        // when the row is saved.
        modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
        {
            b.Property<Guid>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("uniqueidentifier");

            b.Property<string>("Aperture")
                .HasMaxLength(250)
                .HasColumnType("nvarchar(250)");

            b.Property<string>("Area")
                .HasMaxLength(250)
                .HasColumnType("nvarchar(250)");

            // BandpassCorrected, like Status further down, is a bool?. It therefore maps to a
            // nullable bit, unlike the non-nullable bool properties elsewhere in the model.
            b.Property<bool?>("BandpassCorrected")
                .HasColumnType("bit");

            b.Property<string>("ColorMeasurementType")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<string>("Comment")
                .HasMaxLength(2000)
                .HasColumnType("nvarchar(2000)");

            b.Property<DateTime>("CreationDate")
                .HasColumnType("datetime2");

            b.Property<Guid>("ExternalColorId")
                .HasColumnType("uniqueidentifier");

            b.Property<Guid>("FileId")
                .HasColumnType("uniqueidentifier");

            // FileName, Name, SourceFormat and Spectra are the only required strings on
            // ImportedColor. Their columns are NOT NULL, and saving a null into any of them fails
            // in the database.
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

            // Spectra is a required text column capped at 2000 characters. SpectralStart and
            // SpectralStep right below it are plain non-nullable ints.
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

            // StandardId is a Guid? with no relationship configured, so it is just a nullable
            // column and no foreign key constraint backs it.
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

            b.HasKey("Id");

            b.ToTable("ImportedColors", "eval");

            // Each imported color owns a collection of coordinate rows stored in
            // ImportedColorCoordinates. Every row has its own Guid key plus an ImportedColorId
            // foreign key back to its owner, and the index on that column serves loading all
            // coordinates of one color.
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

                // IlluminantObserver is a required string here, capped at 20 characters. The
                // tolerance tables further down give their IlluminantObserver 50 characters, and
                // templates store it as an int.
                b1.Property<string>("IlluminantObserver")
                    .IsRequired()
                    .HasMaxLength(20)
                    .HasColumnType("nvarchar(20)");

                b1.Property<Guid>("ImportedColorId")
                    .HasColumnType("uniqueidentifier");

                b1.Property<double>("L")
                    .HasColumnType("float");

                // RgbR, RgbG and RgbB are non-nullable ints. The L, A, B, C, H and X, Y, Z values
                // are non-nullable floats, so a coordinate row cannot leave any of them empty.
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

                b1.WithOwner()
                    .HasForeignKey("ImportedColorId");
            });

            b.Navigation("ColorCoordinates");
        });

        // Archived snapshots of jobs. The unique index on JobId and Version below allows only one
        // history row per version of a job, so the database rejects a second write of the same
        // version.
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

            // CustomProperties is nvarchar(max) with no length cap and no IsRequired, so it may be
            // null or arbitrarily long.
            b.Property<string>("CustomProperties")
                .HasColumnType("nvarchar(max)");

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

            b.Property<int>("Version")
                .HasColumnType("int");

            b.HasKey("Id");

            b.HasIndex("JobId", "Version")
                .IsUnique();

            b.ToTable("JobsHistory", "eval");

            // Target snapshots keep color coordinates, spectra and tolerances as nvarchar(max)
            // text instead of owned child rows. A history target is therefore a single row in
            // JobTargetsHistory, while its live counterpart spreads over TargetColors,
            // TargetMeasurements and TargetColorToleranceLimits.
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

                b1.Property<Guid?>("StandardId")
                    .HasColumnType("uniqueidentifier");

                b1.Property<DateTime>("TargetCreationDate")
                    .HasColumnType("datetime2");

                b1.Property<Guid>("TargetId")
                    .HasColumnType("uniqueidentifier");

                b1.Property<DateTime>("TargetModificationDate")
                    .HasColumnType("datetime2");

                // Tolerances on a history target is a required text column. Job-level tolerance
                // history, by contrast, is stored as separate rows in the next owned collection.
                b1.Property<string>("Tolerances")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                b1.HasKey("Id");

                b1.HasIndex("JobHistoryId");

                b1.ToTable("JobTargetsHistory", "eval");

                b1.WithOwner()
                    .HasForeignKey("JobHistoryId");
            });

            // Job tolerance snapshots are separate rows in JobToleranceLimitsHistory. Their
            // columns match the live JobToleranceLimits table, including the
            // KeyAttributeForJobResult bit that Up produced by renaming.
            b.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceLimitHistory", "Tolerances", b1 =>
            {
                b1.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b1.Property<string>("IlluminantObserver")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b1.Property<int?>("InnerLimitPercentOfLimit")
                    .HasColumnType("int");

                b1.Property<Guid>("JobHistoryId")
                    .HasColumnType("uniqueidentifier");

                // This bit property is the renamed column. The model declares it non-nullable,
                // consistent with the NOT NULL bit that Down re-adds.
                b1.Property<bool>("KeyAttributeForJobResult")
                    .HasColumnType("bit");

                b1.Property<int?>("LimitValue")
                    .HasColumnType("int");

                b1.Property<double?>("LowerInner")
                    .HasColumnType("float");

                b1.Property<double?>("LowerOuter")
                    .HasColumnType("float");

                b1.Property<bool>("ManualEditInnerLimitValues")
                    .HasColumnType("bit");

                b1.Property<Guid>("ParentAttributeTypeOid")
                    .HasColumnType("uniqueidentifier");

                b1.Property<Guid>("ToleranceType")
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

            // The live Job keys its one-to-one owned rows on JobId. The history versions instead
            // have their own Guid key, and the unique index on JobHistoryId still limits each
            // history row to at most one measurement control.
            b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobMeasurementControlHistory", "MeasurementControl", b1 =>
            {
                b1.Property<Guid>("Id")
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

                b1.HasIndex("JobHistoryId")
                    .IsUnique();

                b1.ToTable("JobMeasurementControlsHistory", "eval");

                b1.WithOwner()
                    .HasForeignKey("JobHistoryId");
            });

            // Measurement settings history follows the same pattern: its own Id key, and a unique
            // JobHistoryId index that allows one row per job history entry.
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

                b1.Property<int?>("RequiredAverageNumber")
                    .HasColumnType("int");

                b1.HasKey("Id");

                b1.HasIndex("JobHistoryId")
                    .IsUnique();

                b1.ToTable("JobMeasurementSettingsHistory", "eval");

                b1.WithOwner()
                    .HasForeignKey("JobHistoryId");
            });

            // Widget definitions are a collection, so JobHistoryId is indexed but not unique.
            // WidgetType is a string here, whereas the live job and template widget tables store
            // it as an int.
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

            // Saving settings history also has at most one row per history entry, enforced by the
            // unique index on JobHistoryId.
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

            // These calls register the owned navigations on JobHistory, linking each property name
            // to the owned type configured above it.
            b.Navigation("MeasurementControl");

            b.Navigation("MeasurementSettings");

            b.Navigation("PreviewWidgetDefinitions");

            b.Navigation("SavingSettings");

            b.Navigation("Targets");

            b.Navigation("Tolerances");
        });

        // The live job entity. JobLimitsOverrideTargetLimits has a database default of false, and
        // ValueGeneratedOnAdd makes EF Core leave it out of an insert when the property holds the
        // CLR default false, so the database default fills the column instead.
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

            b.Property<bool>("JobLimitsOverrideTargetLimits")
                .ValueGeneratedOnAdd()
                .HasDefaultValue(false)
                .HasColumnType("bit");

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

            // PassFailStrategy is a required string on Job. The template pass/fail settings
            // further down store the same setting as an int.
            b.Property<string>("PassFailStrategy")
                .IsRequired()
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.HasKey("Id");

            b.ToTable("Jobs", "eval");

            // Job tolerances use the shared ToleranceLimits type. TargetColor owns the same type
            // too, and each owner maps it to its own table with its own foreign key, here JobId
            // into JobToleranceLimits.
            b.OwnsMany("Selvera.Evaluation.Domain.Models.ToleranceLimits", "Tolerances", b1 =>
            {
                b1.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b1.Property<string>("IlluminantObserver")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b1.Property<int?>("InnerLimitPercentOfLimit")
                    .HasColumnType("int");

                b1.Property<Guid>("JobId")
                    .HasColumnType("uniqueidentifier");

                // This is the renamed column for live job tolerances. Up created it under this
                // name by renaming PassFailDecision after dropping the earlier column.
                b1.Property<bool>("KeyAttributeForJobResult")
                    .HasColumnType("bit");

                b1.Property<int?>("LimitValue")
                    .HasColumnType("int");

                b1.Property<double?>("LowerInner")
                    .HasColumnType("float");

                b1.Property<double?>("LowerOuter")
                    .HasColumnType("float");

                b1.Property<bool>("ManualEditInnerLimitValues")
                    .HasColumnType("bit");

                b1.Property<Guid>("ParentAttributeTypeOid")
                    .HasColumnType("uniqueidentifier");

                b1.Property<Guid>("ToleranceType")
                    .HasColumnType("uniqueidentifier");

                b1.Property<double>("UpperInner")
                    .HasColumnType("float");

                b1.Property<double>("UpperOuter")
                    .HasColumnType("float");

                b1.HasKey("Id");

                b1.HasIndex("JobId");

                b1.ToTable("JobToleranceLimits", "eval");

                b1.WithOwner()
                    .HasForeignKey("JobId");
            });

            // One-to-one owned settings use JobId as both primary key and foreign key, so each of
            // these tables can hold at most one row per job.
            b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementControl", "MeasurementControl", b1 =>
            {
                b1.Property<Guid>("JobId")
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

            // Live widget definitions have their own Guid key and a non-unique JobId index, so a
            // job can have many of them. DisplayIndex is a plain int with no uniqueness rule in
            // the model.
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

            // Saving settings share the JobId key pattern. All four path and name schema strings
            // are required, with length limits of 255 or 2048.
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

            b.Navigation("MeasurementControl");

            b.Navigation("MeasurementSettings");

            b.Navigation("PreviewWidgetDefinitions");

            b.Navigation("SavingSettings");

            b.Navigation("Tolerances");
        });

        // TargetColor is an entity in its own right, not an owned type. Its required relationship
        // to Job cascades on delete, so deleting a job in the database also removes its target
        // colors.
        modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TargetColorAggregate.TargetColor", b =>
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

            b.HasIndex("JobId");

            b.ToTable("TargetColors", "eval");

            b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                .WithMany("Targets")
                .HasForeignKey("JobId")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // Target tolerances map the same ToleranceLimits type as job tolerances. Here they go
            // into TargetColorToleranceLimits, with TargetColorId as the foreign key back to the
            // owning target.
            b.OwnsMany("Selvera.Evaluation.Domain.Models.ToleranceLimits", "Tolerances", b1 =>
            {
                b1.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b1.Property<string>("IlluminantObserver")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                b1.Property<int?>("InnerLimitPercentOfLimit")
                    .HasColumnType("int");

                b1.Property<bool>("KeyAttributeForJobResult")
                    .HasColumnType("bit");

                b1.Property<int?>("LimitValue")
                    .HasColumnType("int");

                b1.Property<double?>("LowerInner")
                    .HasColumnType("float");

                b1.Property<double?>("LowerOuter")
                    .HasColumnType("float");

                b1.Property<bool>("ManualEditInnerLimitValues")
                    .HasColumnType("bit");

                b1.Property<Guid>("ParentAttributeTypeOid")
                    .HasColumnType("uniqueidentifier");

                b1.Property<Guid>("TargetColorId")
                    .HasColumnType("uniqueidentifier");

                b1.Property<Guid>("ToleranceType")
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

            // Each target has one measurement row keyed on TargetColorId. Only
            // ReflectanceSpectrumOverBlack may be null; the two coordinate strings and the
            // over-white spectrum are required.
            b.OwnsOne("Selvera.Evaluation.Domain.Models.TargetColorAggregate.TargetMeasurement", "Measurement", b1 =>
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

            // Marking Measurement as required means EF Core expects a TargetColor to come with its
            // TargetMeasurements row, not merely allow one.
            b.Navigation("Measurement")
                .IsRequired();

            b.Navigation("Tolerances");
        });

        // Templates. The index named IX_Templates_Name makes template names unique. Several values
        // that Job stores as nvarchar(50) strings, such as GeometryType, MeasuringMode and
        // PassFailStrategy, are int columns in the template tables.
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

            // IsDefaultTemplate uses the same database-default arrangement as
            // JobLimitsOverrideTargetLimits on Job: a false property is left out of the insert,
            // and SQL Server supplies false.
            b.Property<bool>("IsDefaultTemplate")
                .ValueGeneratedOnAdd()
                .HasDefaultValue(false)
                .HasColumnType("bit");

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

            b.Property<string>("TemplateStatus")
                .IsRequired()
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<string>("User")
                .IsRequired()
                .HasMaxLength(255)
                .HasColumnType("nvarchar(255)");

            b.HasKey("Id");

            b.HasIndex("Name")
                .IsUnique()
                .HasDatabaseName("IX_Templates_Name");

            b.ToTable("Templates", "eval");

            // Ownership nests two levels here: a template owns illuminant limits, and each
            // illuminant limit owns its own limit configurations. IlluminantObserver on these rows
            // is an int.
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

                // Limit configurations point back to their illuminant limit through
                // TemplateIlluminantLimitId. They carry the KeyAttributeForJobResult bit that Up
                // renamed without a drop. Their inner-limit flag is named
                // ManualEditedInnerLimitValues, where the tolerance tables use
                // ManualEditInnerLimitValues.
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

                    // Parameters is an optional string of up to 2000 characters. Unlike the other
                    // tolerance-like mappings, these rows also record creation and modification
                    // times.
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

                // This navigation is declared inside the illuminant-limit builder because
                // LimitConfigurations belongs to TemplateIlluminantLimit, not to Template.
                b1.Navigation("LimitConfigurations");
            });

            // Template measurement control is keyed on TemplateId, like the live job's version.
            // GeometryType and MeasuringMode are ints here, where Job uses strings.
            b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
            {
                b1.Property<Guid>("TemplateId")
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

            // Template pass/fail settings store PassFailStrategy as an int.
            // JobLimitsOverrideTargetLimits is a plain bit here, without the database default it
            // has on Job.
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

            // Template widget definitions mirror the live job's: their own Guid key, a non-unique
            // TemplateId index, and an int WidgetType.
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

            // Template saving settings use the same required strings and length limits as the job
            // and job-history saving settings.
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

            // Registers the six owned navigations on Template, linking each to the owned mapping
            // above it.
            b.Navigation("IlluminantLimits");

            b.Navigation("MeasurementControl");

            b.Navigation("MeasurementSettings");

            b.Navigation("PassFailSettings");

            b.Navigation("PreviewWidgetDefinitions");

            b.Navigation("SavingSettings");
        });

        // The Job entity appears a second time only to declare its Targets navigation. That
        // navigation is backed by the relationship configured in the TargetColor block through
        // WithMany("Targets"), so it is declared after that block.
        modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
        {
            b.Navigation("Targets");
        });
        #pragma warning restore 612, 618
    }
}
