/*
 * Renames the batch part of the evaluation schema between the names Sample and Batch, in either
 * direction, and rewrites the stored pass/fail strategy names to match. Up and Down share one
 * private Rename routine, called with the arguments swapped. That routine drops the two foreign
 * keys, renames the tables, key columns, gloss subtraction columns, primary keys and indexes, and
 * then recreates the keys under the new names. Plain SQL updates rewrite the strategy text in the
 * jobs and job history tables. BuildTargetModel records the complete entity model that holds once
 * Up has run, with Batch naming throughout.
 */
#nullable disable

using System;
using Selvera.Evaluation.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20261027171733_RenameSampleToBatch")]
    public class RenameSampleToBatch : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The schema rename runs before the strategy updates, but neither depends on the
            // other. Rename never touches the Jobs or JobsHistory tables, so the UPDATE statements
            // below find the same rows whichever runs first.
            Rename(migrationBuilder, "Sample", "Batch");

            // PassFailStrategy is stored as text in Jobs (nvarchar(50) in the target model), so
            // the enum member names themselves have to be rewritten. Only exact matches change,
            // and rows holding any other value are left alone. Running the statement a second time
            // changes nothing, because no row still holds the old name.
            migrationBuilder.Sql("UPDATE [eval].[Jobs] SET [PassFailStrategy] = 'ConsiderAllBatches' WHERE [PassFailStrategy] = 'ConsiderAllSamples'");
            // The new name OnlyConsiderLastBatch is 21 characters, well inside the 50-character
            // column, so the update cannot fail on length.
            migrationBuilder.Sql("UPDATE [eval].[Jobs] SET [PassFailStrategy] = 'OnlyConsiderLastBatch' WHERE [PassFailStrategy] = 'OnlyConsiderLastSample'");
            // JobsHistory keeps its own text copy of the strategy for every archived version, so
            // those rows need the same rewrite. Otherwise history entries would keep names that no
            // longer match the renamed values in Jobs.
            migrationBuilder.Sql("UPDATE [eval].[JobsHistory] SET [PassFailStrategy] = 'ConsiderAllBatches' WHERE [PassFailStrategy] = 'ConsiderAllSamples'");
            // The same last-batch rewrite is applied to the history rows. The two history
            // statements mirror the two Jobs statements above, one per strategy value.
            migrationBuilder.Sql("UPDATE [eval].[JobsHistory] SET [PassFailStrategy] = 'OnlyConsiderLastBatch' WHERE [PassFailStrategy] = 'OnlyConsiderLastSample'");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses the four data updates, in mirror order, before the schema is renamed
            // back. Each statement maps one Batch-based value back to its Sample-based name, and
            // rows with other values stay unchanged.
            migrationBuilder.Sql("UPDATE [eval].[JobsHistory] SET [PassFailStrategy] = 'OnlyConsiderLastSample' WHERE [PassFailStrategy] = 'OnlyConsiderLastBatch'");
            migrationBuilder.Sql("UPDATE [eval].[JobsHistory] SET [PassFailStrategy] = 'ConsiderAllSamples' WHERE [PassFailStrategy] = 'ConsiderAllBatches'");
            migrationBuilder.Sql("UPDATE [eval].[Jobs] SET [PassFailStrategy] = 'OnlyConsiderLastSample' WHERE [PassFailStrategy] = 'OnlyConsiderLastBatch'");
            migrationBuilder.Sql("UPDATE [eval].[Jobs] SET [PassFailStrategy] = 'ConsiderAllSamples' WHERE [PassFailStrategy] = 'ConsiderAllBatches'");

            // Passing Batch and Sample reverses every rename made in Up, because Plural gives
            // Batches and Samples for the plural names. Example: the table Batches becomes Samples
            // again, and FK_BatchMeasurements_Batches_BatchId is dropped and recreated as
            // FK_SampleMeasurements_Samples_SampleId.
            Rename(migrationBuilder, "Batch", "Sample");
        }

        // Plural forms handle the irregular "Batch" → "Batches"; other names take a plain +s.
        private static string Plural(string name) => name == "Batch" ? "Batches" : name + "s";

        /// <summary>
        /// Applies every schema rename for one direction, where from is the current name and to is
        /// the wanted one. The steps must run in this order. Each operation names tables by
        /// whatever name is valid at that point: foreign keys are dropped against the old table
        /// names, while column and index renames already use the new table names from step 2.
        /// Reordering them would point operations at tables that no longer exist under that name.
        /// </summary>
        private static void Rename(MigrationBuilder migrationBuilder, string from, string to)
        {
            // For Up, from is Sample and to is Batch, so fromPlural is Samples and toPlural is
            // Batches. The plural names are used only for the parent table and for names built
            // from it: its primary key, its indexes and the foreign key that points at it.
            var fromPlural = Plural(from);
            var toPlural = Plural(to);

            // step 1: drop the FKs which still reference the old names.
            migrationBuilder.DropForeignKey(
                name: $"FK_{from}MeasurementAttributeResults_{from}Measurements_{from}MeasurementId",
                table: $"{from}MeasurementAttributeResults",
                schema: "eval");

            // This drops the link from measurements to their parent row. With Sample as from, the
            // constraint name is FK_SampleMeasurements_Samples_SampleId, removed from table
            // SampleMeasurements. Both keys are dropped rather than renamed because their names
            // embed the table and column names that are about to change, and step 7 rebuilds them
            // under the new names.
            migrationBuilder.DropForeignKey(
                name: $"FK_{from}Measurements_{fromPlural}_{from}Id",
                table: $"{from}Measurements",
                schema: "eval");

            // step 2: rename eval tables including child ones.
            migrationBuilder.RenameTable(name: fromPlural, schema: "eval", newName: toPlural, newSchema: "eval");
            // The measurement child table is renamed next: SampleMeasurements becomes
            // BatchMeasurements on the way up. From here on, every operation on this table has to
            // use the to name.
            migrationBuilder.RenameTable(name: $"{from}Measurements", schema: "eval", newName: $"{to}Measurements", newSchema: "eval");
            // The innermost child table is renamed last: SampleMeasurementAttributeResults becomes
            // BatchMeasurementAttributeResults. The schema stays eval in all three table renames.
            migrationBuilder.RenameTable(name: $"{from}MeasurementAttributeResults", schema: "eval", newName: $"{to}MeasurementAttributeResults", newSchema: "eval");

            // step 3: rename the foreign key columns.
            migrationBuilder.RenameColumn(name: $"{from}Id", table: $"{to}Measurements", schema: "eval", newName: $"{to}Id");
            // The table argument already uses the to name, because step 2 has renamed the table.
            // With Sample as from, this turns SampleMeasurementId into BatchMeasurementId inside
            // BatchMeasurementAttributeResults, which is the column the unique index in step 6 and
            // the key in step 7 refer to.
            migrationBuilder.RenameColumn(name: $"{from}MeasurementId", table: $"{to}MeasurementAttributeResults", schema: "eval", newName: $"{to}MeasurementId");

            // step 4: gloss subtraction columns on the template, the job and the job history.
            foreach (var table in new[] { "TemplateMeasurementControls", "JobMeasurementControlsHistory", "JobMeasurementControls" })
                migrationBuilder.RenameColumn(
                    name: $"GlossSubtraction{from}",
                    table: table,
                    schema: "eval",
                    newName: $"GlossSubtraction{to}");

            // step 5: rename the primary keys.
            migrationBuilder.Sql($"EXEC sp_rename N'[eval].[PK_{fromPlural}]', N'PK_{toPlural}', N'OBJECT'");
            // sp_rename with object type OBJECT renames a constraint. The old name is
            // schema-qualified, while the new name is a bare name, as sp_rename expects. Example:
            // [eval].[PK_SampleMeasurements] becomes PK_BatchMeasurements. The rename has to match
            // exactly, because the recreated foreign keys in step 7 point at these tables.
            migrationBuilder.Sql($"EXEC sp_rename N'[eval].[PK_{from}Measurements]', N'PK_{to}Measurements', N'OBJECT'");
            // The primary key of the attribute results table is renamed the same way, from
            // PK_{from}MeasurementAttributeResults to PK_{to}MeasurementAttributeResults.
            migrationBuilder.Sql($"EXEC sp_rename N'[eval].[PK_{from}MeasurementAttributeResults]', N'PK_{to}MeasurementAttributeResults', N'OBJECT'");

            // step 6: rename the indexes.
            migrationBuilder.RenameIndex(
                name: $"IX_{fromPlural}_JobId",
                schema: "eval",
                table: toPlural,
                newName: $"IX_{toPlural}_JobId");

            // Indexes on the parent table are looked up in the already renamed table toPlural.
            // Example going up: IX_Samples_TargetId becomes IX_Batches_TargetId, the default index
            // name for the TargetId index declared on Batch in the target model.
            migrationBuilder.RenameIndex(
                name: $"IX_{fromPlural}_TargetId",
                schema: "eval",
                table: toPlural,
                newName: $"IX_{toPlural}_TargetId");

            // The index on the parent key column of the measurement table follows the column
            // renamed in step 3: IX_SampleMeasurements_SampleId becomes
            // IX_BatchMeasurements_BatchId.
            migrationBuilder.RenameIndex(
                name: $"IX_{from}Measurements_{from}Id",
                schema: "eval",
                table: $"{to}Measurements",
                newName: $"IX_{to}Measurements_{to}Id");

            // This renames the composite unique index over measurement, attribute type and
            // illuminant/observer. After the rename,
            // IX_BatchMeasurementAttributeResults_BatchMeasurementId_AttributeTypeOid_IlluminantObserver
            // is 90 characters and the Sample form is 92. Both fit under the 128-character
            // identifier limit recorded in the target model.
            migrationBuilder.RenameIndex(
                name: $"IX_{from}MeasurementAttributeResults_{from}MeasurementId_AttributeTypeOid_IlluminantObserver",
                schema: "eval",
                table: $"{to}MeasurementAttributeResults",
                newName: $"IX_{to}MeasurementAttributeResults_{to}MeasurementId_AttributeTypeOid_IlluminantObserver");

            // step 7: restore the FKs.
            migrationBuilder.AddForeignKey(
                name: $"FK_{to}Measurements_{toPlural}_{to}Id",
                table: $"{to}Measurements",
                column: $"{to}Id",
                principalTable: toPlural,
                schema: "eval",
                principalSchema: "eval",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Both recreated keys use cascade delete. Deleting a parent row removes its
            // measurements, and deleting a measurement removes its attribute results. Because Down
            // uses the same routine, the keys are also created with cascade when the Sample names
            // are restored.
            migrationBuilder.AddForeignKey(
                name: $"FK_{to}MeasurementAttributeResults_{to}Measurements_{to}MeasurementId",
                table: $"{to}MeasurementAttributeResults",
                column: $"{to}MeasurementId",
                principalTable: $"{to}Measurements",
                schema: "eval",
                principalSchema: "eval",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            #pragma warning disable 612, 618
            // The default schema eval applies to every table below, and each ToTable call also
            // names eval explicitly. The 128-character maximum identifier length is the limit EF
            // Core applies when it builds constraint and index names.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "10.0.13")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // This makes identity columns the model's strategy for generated integer values. In
            // this model, only JobDisplayId and TemplateDisplayId use it; every entity key is a
            // Guid.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // The parent entity of the renamed group maps to table Batches. Its two single-column
            // indexes get the default names IX_Batches_JobId and IX_Batches_TargetId, which are
            // the names step 6 of Rename produces. The measurement collection for this entity is
            // configured further down, in the second Batch block.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.BatchAggregate.Batch", b =>
                {
                    // Guid keys marked ValueGeneratedOnAdd are given a value by EF Core when the
                    // entity is added, not by the database, so the column has no default in the
                    // database.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    // ExternalColorId is optional here, up to 255 characters. On ImportedColor the
                    // same property name is required.
                    b.Property<string>("ExternalColorId")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // JobId and TargetId are plain indexed Guid columns. This model declares no
                    // navigation or relationship for them.
                    b.Property<Guid>("JobId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<Guid>("TargetId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Id");

                    b.HasIndex("JobId");

                    b.HasIndex("TargetId");

                    b.ToTable("Batches", "eval");
                });

            // An imported color maps to one ImportedColors row that holds the instrument metadata
            // and raw spectral data. Its coordinate rows live in a separate owned table,
            // configured further down.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<double?>("AmbientTemperature")
                        .HasColumnType("float");

                    b.Property<string>("Aperture")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    b.Property<string>("Area")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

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

                    // ExternalColorId, FileName, Name, SourceFormat and Spectra are the required
                    // text columns of an imported color. Every other text column here accepts
                    // null.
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

                    b.Property<double?>("Gloss")
                        .HasColumnType("float");

                    b.Property<string>("InstrumentSerialNumber")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    b.Property<string>("InstrumentType")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    // Unlike Batch and TargetColor, ImportedColor declares no index on JobId in
                    // this model.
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

                    // SourceFormat is limited to 10 characters, the smallest text limit on this
                    // entity. A longer value is rejected when it is saved.
                    b.Property<string>("SourceFormat")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    // The spectrum is stored as one string of at most 2000 characters.
                    // SpectralStart and SpectralStep are separate integer columns next to it.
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

                    b.Property<double?>("SurfaceTemperature")
                        .HasColumnType("float");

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
                });

            // A JobHistory row is a flattened snapshot of one job version. It copies the job's
            // scalar fields under Job-prefixed names where they would clash, and adds who archived
            // it, when, and which kind of change it was.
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

                    // CustomProperties is optional on history rows, while the live Job requires
                    // it.
                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("JobCreationDate")
                        .HasColumnType("datetime2");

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

                    // This is the text column that the history UPDATE statements in Up and Down
                    // rewrite. It is required and limited to 50 characters.
                    b.Property<string>("PassFailStrategy")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("Version")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // The unique index on JobId plus Version allows one snapshot per job version.
                    // Inserting a second snapshot with the same pair fails in the database.
                    b.HasIndex("JobId", "Version")
                        .IsUnique();

                    b.ToTable("JobsHistory", "eval");
                });

            // The live job maps to table Jobs. Its Guid Id is the key, and JobDisplayId is a
            // separate number assigned by the database.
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

                    // JobDisplayId is mapped to an explicitly named column. The next line turns it
                    // into an identity column, so the database assigns ascending numbers on insert
                    // and EF Core reads them back.
                    b.Property<int>("JobDisplayId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("JobDisplayId");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("JobDisplayId"));

                    // With ValueGeneratedOnAdd and a database default of false, EF Core leaves
                    // this column out of an insert when the value is the CLR default. The database
                    // default then stores false, which gives the same result.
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

                    // This is the strategy text rewritten by the Jobs UPDATE statements in Up and
                    // Down. Values are stored as names, not numbers.
                    b.Property<string>("PassFailStrategy")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // TemplateName is required but has a database default of an empty string, so
                    // an insert that leaves it out stores "" rather than failing.
                    b.Property<string>("TemplateName")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)")
                        .HasDefaultValue("");

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // TargetColor maps to TargetColors. The JobId index here supports the cascading
            // relationship to Job, which is declared in the later TargetColor block.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // A target color must have a name of up to 512 characters. Notes, up to 1024
                    // characters, and ExternalColorId are optional.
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

            // A template is keyed by a Guid Id and also numbered through the identity column
            // TemplateDisplayId, in the same way as Job.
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

                    // IsDefaultTemplate behaves like JobLimitsOverrideTargetLimits on Job: it has
                    // a database default of false, used when an insert leaves the value out.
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

                    // The Name index gets the explicit database name IX_Templates_Name. It is not
                    // unique, so the database accepts two templates with the same name.
                    b.HasIndex("Name")
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // This second Batch block adds the owned measurement collection. Owned entities belong
            // to their owner, so EF Core deletes them with it. That matches the cascade keys that
            // Rename recreates.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.BatchAggregate.Batch", b =>
                {
                    // Measurements map to BatchMeasurements. The owner key column is BatchId,
                    // indexed as IX_BatchMeasurements_BatchId, which is exactly the table, column
                    // and index that Rename produces going up.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.BatchAggregate.BatchMeasurement", "Measurements", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            b1.Property<Guid>("BatchId")
                                .HasColumnType("uniqueidentifier");

                            // Both color coordinate columns are required nvarchar(max) text. The
                            // over-white reflectance spectrum is also required, while the
                            // over-black spectrum may be null.
                            b1.Property<string>("ColorCoordinatesOverBlack")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("ColorCoordinatesOverWhite")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            // Excluded defaults to false in the database. PassFailStatus defaults
                            // to the text None when an insert leaves it out.
                            b1.Property<bool>("Excluded")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("bit")
                                .HasDefaultValue(false);

                            b1.Property<string>("MeasurementDeviceParams")
                                .HasMaxLength(500)
                                .HasColumnType("nvarchar(500)");

                            b1.Property<string>("Name")
                                .IsRequired()
                                .HasMaxLength(255)
                                .HasColumnType("nvarchar(255)");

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

                            // SequenceNumber is a plain integer with no index or uniqueness
                            // constraint, so the database does not stop two measurements of one
                            // batch from sharing a number.
                            b1.Property<int>("SequenceNumber")
                                .HasColumnType("int");

                            b1.Property<string>("Viewing")
                                .HasMaxLength(250)
                                .HasColumnType("nvarchar(250)");

                            b1.HasKey("Id");

                            b1.HasIndex("BatchId");

                            b1.ToTable("BatchMeasurements", "eval");

                            // BatchId is the owner foreign key. Its name matches the constraint
                            // FK_BatchMeasurements_Batches_BatchId, created with cascade in step
                            // 7.
                            b1.WithOwner()
                                .HasForeignKey("BatchId");

                            // Attribute results are owned one level deeper, by each measurement.
                            // They map to BatchMeasurementAttributeResults, and their owner key
                            // column is BatchMeasurementId.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.BatchAggregate.BatchMeasurementAttributeResult", "AttributeResults", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<Guid>("AttributeTypeOid")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<Guid>("BatchMeasurementId")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<string>("IlluminantObserver")
                                        .IsRequired()
                                        .HasMaxLength(50)
                                        .HasColumnType("nvarchar(50)");

                                    b2.Property<int>("Index")
                                        .HasColumnType("int");

                                    // Value is a nullable double, so a result row can exist
                                    // without a number. Index is a required integer.
                                    b2.Property<double?>("Value")
                                        .HasColumnType("float");

                                    b2.HasKey("Id");

                                    // A measurement can hold only one result for each pair of
                                    // attribute type and illuminant/observer. A duplicate pair is
                                    // rejected by this unique index, which is the index step 6
                                    // renames.
                                    b2.HasIndex("BatchMeasurementId", "AttributeTypeOid", "IlluminantObserver")
                                        .IsUnique();

                                    b2.ToTable("BatchMeasurementAttributeResults", "eval");

                                    b2.WithOwner()
                                        .HasForeignKey("BatchMeasurementId");
                                });

                            b1.Navigation("AttributeResults");
                        });

                    b.Navigation("Measurements");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // Each imported color owns a collection of coordinate rows. A row holds L, A,
                    // B, C, H and X, Y, Z as doubles, plus integer RGB channels, for one
                    // illuminant/observer.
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

                            // The illuminant/observer text is limited to 20 characters here, while
                            // the other owned tables in this model allow 50.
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

                            b1.WithOwner()
                                .HasForeignKey("ImportedColorId");
                        });

                    b.Navigation("ColorCoordinates");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    // Unlike the live job's owned types, which use JobId as their key, each
                    // history owned type has its own Guid Id plus a JobHistoryId foreign key. The
                    // unique index on JobHistoryId keeps these OwnsOne relations at one row per
                    // history entry.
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

                            // The history copy of the gloss subtraction column, in
                            // JobMeasurementControlsHistory, is one of the three columns renamed
                            // by step 4 of Rename.
                            b1.Property<double?>("GlossSubtractionBatch")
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

                    // History measurement settings keep the same three fields as the live
                    // settings. RequiredAverageNumber can be null.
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

                    // History widget definitions store WidgetType as text of up to 50 characters.
                    // The live job and template tables store it as an int.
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

                    // The history saving settings copy the four naming and path fields. The path
                    // fields allow 2048 characters, and the name schemas 255.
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

                    // Each history target is a self-contained copy of one target color at archive
                    // time. It keeps the source TargetId and the target's own creation and
                    // modification dates, and stores its measurement and tolerances inline as text
                    // rather than in owned child tables.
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

                            b1.Property<string>("MeasurementDeviceParams")
                                .HasMaxLength(500)
                                .HasColumnType("nvarchar(500)");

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

                            // Tolerances on a history target is a required nvarchar(max) column,
                            // in contrast to the owned tolerance tables used by the live
                            // TargetColor.
                            b1.Property<string>("Tolerances")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("Viewing")
                                .HasMaxLength(250)
                                .HasColumnType("nvarchar(250)");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobTargetsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // The job-level tolerances are stored in history in two levels. There is one
                    // row per illuminant/observer, and each row owns its limit configuration rows
                    // through JobToleranceIlluminantLimitHistoryId.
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

                            // UpperInner and UpperOuter are required doubles, while LowerInner,
                            // LowerOuter, LimitValue and InnerLimitPercentOfLimit may be null.
                            // Parameters is optional text of up to 2000 characters.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobToleranceIlluminantLimitConfigurationHistory", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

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

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Targets");

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // The CLR type ToleranceIlluminantLimit is owned here by Job and again by
                    // TargetColor. Each owner maps it to its own table:
                    // JobToleranceIlluminantLimits here, and TargetColorToleranceIlluminantLimits
                    // for targets.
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

                            // In the live model, the configuration rows point at their limit
                            // through ToleranceIlluminantLimitId, under both the job and the
                            // target owners. The history version names that column
                            // JobToleranceIlluminantLimitHistoryId instead.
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

                    // The measurement control uses JobId as its own primary key, so each job has
                    // at most one row, and no extra unique index is needed. GeometryType and
                    // MeasuringMode are stored as text here.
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

                            // GlossSubtractionBatch in JobMeasurementControls is renamed by step
                            // 4, along with the template and history copies.
                            b1.Property<double?>("GlossSubtractionBatch")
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

                    // Live job widget definitions have their own Guid key and both timestamps, and
                    // they store WidgetType as an int.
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

                    // MeasurementControl, MeasurementSettings and SavingSettings are marked
                    // required, so a job is expected to have all three. The preview widget and
                    // tolerance collections may be empty.
                    b.Navigation("MeasurementControl")
                        .IsRequired();

                    b.Navigation("MeasurementSettings")
                        .IsRequired();

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings")
                        .IsRequired();

                    b.Navigation("Tolerances");
                });

            // TargetColor is a separate entity, not an owned one. It is linked to Job through a
            // required JobId with cascade delete, so deleting a job deletes its targets. The
            // collection is exposed on Job as Targets.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                        .WithMany("Targets")
                        .HasForeignKey("JobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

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

                            // The configurations for a target's limits go to
                            // TargetColorToleranceIlluminantLimitConfigurations and have the same
                            // column set as the job version.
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

                    // Each target owns exactly one measurement row, keyed by TargetColorId. The
                    // required navigation below makes the measurement mandatory for a target.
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

                            b1.Property<string>("MeasurementDeviceParams")
                                .HasMaxLength(500)
                                .HasColumnType("nvarchar(500)");

                            b1.Property<string>("ReflectanceSpectrumOverBlack")
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("ReflectanceSpectrumOverWhite")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<string>("Viewing")
                                .HasMaxLength(250)
                                .HasColumnType("nvarchar(250)");

                            b1.HasKey("TargetColorId");

                            b1.ToTable("TargetMeasurements", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TargetColorId");
                        });

                    b.Navigation("Measurement")
                        .IsRequired();

                    b.Navigation("Tolerances");
                });

            // Template-owned limits store IlluminantObserver as an int, while the job and target
            // copies store it as text. Both the limits and their configurations carry their own
            // creation and modification dates.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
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

                            // Template measurement controls store GeometryType and MeasuringMode
                            // as ints, while the job stores them as text.
                            b1.Property<int>("GeometryType")
                                .HasColumnType("int");

                            // This is the template copy of the gloss subtraction column, renamed
                            // by step 4 in TemplateMeasurementControls.
                            b1.Property<double?>("GlossSubtractionBatch")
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

                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplatePassFailSettings", "PassFailSettings", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<bool>("JobLimitsOverrideTargetLimits")
                                .HasColumnType("bit");

                            // The template's PassFailStrategy is an int column, so the text UPDATE
                            // statements in Up and Down do not touch it; only Jobs and JobsHistory
                            // store the names.
                            b1.Property<int>("PassFailStrategy")
                                .HasColumnType("int");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplatePassFailSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // Template widget definitions match the live job ones, with an int WidgetType
                    // and their own timestamps.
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

                    // None of the template's owned navigations is marked required, unlike the
                    // three single owned parts of Job.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });

            // The Targets navigation is configured on Job only after TargetColor has declared the
            // relationship. It is the collection end of the required, cascading JobId link.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Navigation("Targets");
                });
                #pragma warning restore 612, 618
        }
    }
}
