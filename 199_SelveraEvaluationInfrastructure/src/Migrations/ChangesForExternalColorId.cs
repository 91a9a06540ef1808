/*
 * Moves the eval schema's color identifiers from uniqueidentifier StandardId columns to a text
 * ExternalColorId column, and records the resulting model. Up drops StandardId from TargetColors
 * and JobTargetsHistory. It then adds a nullable nvarchar(255) ExternalColorId to TargetColors,
 * Samples and JobTargetsHistory, and turns both identifier columns of ImportedColors from
 * uniqueidentifier into nvarchar(255). Down mirrors these steps: it drops the three added columns,
 * re-adds StandardId as nullable uniqueidentifier and converts the ImportedColors columns back.
 * BuildTargetModel describes every entity, owned type, key, index and table of EvaluationDbContext
 * as they stand once Up has run; it touches no database itself.
 */
using System;
using Selvera.Evaluation.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <inheritdoc />
    [DbContextAttribute(typeof(EvaluationDbContext))]
    [Migration("20260916094712_ChangesForExternalColorId")]
    public class ChangesForExternalColorId : Migration
    {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping StandardId removes the column together with every value in it. Nothing in
            // Up copies those values into the ExternalColorId column added further down, so
            // existing TargetColors rows start with ExternalColorId as NULL. Down re-adds a
            // StandardId column but cannot restore what was dropped here.
            migrationBuilder.DropColumn(
                name: "StandardId",
                table: "TargetColors",
                schema: "eval");

            // JobTargetsHistory gets the same swap as TargetColors. After Up, the archived target
            // rows and the live ones both carry an optional ExternalColorId of the same type and
            // length, which matches the Targets owned type of JobHistory in BuildTargetModel.
            migrationBuilder.DropColumn(
                name: "StandardId",
                table: "JobTargetsHistory",
                schema: "eval");

            // The column has to be nullable: the table may already hold rows, and the column is
            // added with no default value, so a NOT NULL column would have nothing to put in them.
            // maxLength 255 agrees with the nvarchar(255) store type and with HasMaxLength(255) in
            // the target model, so comparing model and schema shows no leftover difference.
            migrationBuilder.AddColumn<string>(
                name: "ExternalColorId",
                table: "TargetColors",
                type: "nvarchar(255)",
                maxLength: 255,
                schema: "eval",
                nullable: true);

            // Samples had no StandardId column in this change set, so Up only adds the new column
            // here, and Down only drops it again without re-adding anything to Samples.
            migrationBuilder.AddColumn<string>(
                name: "ExternalColorId",
                table: "Samples",
                type: "nvarchar(255)",
                maxLength: 255,
                schema: "eval",
                nullable: true);
			
			 // Third and last of the added ExternalColorId columns; its reverse is the DropColumn
			 // on JobTargetsHistory in Down, and the StandardId dropped from this table above
			 // comes back there as well.
			 migrationBuilder.AddColumn<string>(
                name: "ExternalColorId",
                table: "JobTargetsHistory",
                type: "nvarchar(255)",
                maxLength: 255,
                schema: "eval",
                nullable: true);

            // ImportedColors keeps StandardId but changes its store type in place instead of
            // dropping it. SQL Server converts each uniqueidentifier to its 36-character
            // hyphenated text, well inside 255 characters, so every stored value survives as text
            // and NULLs stay NULL because the column remains nullable. The old* arguments describe
            // the column as it is before the change, which the SQL generator needs to emit the
            // right ALTER COLUMN.
            migrationBuilder.AlterColumn<string>(
                name: "StandardId",
                table: "ImportedColors",
                type: "nvarchar(255)",
                maxLength: 255,
                schema: "eval",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            // ExternalColorId already exists on ImportedColors as a non-null uniqueidentifier, so
            // converting it in place gives each row a non-null 36-character string. That satisfies
            // nullable: false without any default value. A dropped-and-re-added column would
            // instead need a value for every existing row.
            migrationBuilder.AlterColumn<string>(
                name: "ExternalColorId",
                table: "ImportedColors",
                type: "nvarchar(255)",
                maxLength: 255,
                schema: "eval",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }
		
			/// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first removes the three text ExternalColorId columns. Any identifiers written
            // into TargetColors, Samples or JobTargetsHistory after Up ran are discarded with them
            // and are not copied into the StandardId columns re-added below.
            migrationBuilder.DropColumn(
              name: "ExternalColorId",
              table: "TargetColors",
              schema: "eval");
			
			
            // The three drops touch different tables, and none of these columns takes part in a
            // key or index in the target model, so their order among themselves does not affect
            // the result.
            migrationBuilder.DropColumn(
               name: "ExternalColorId",
               table: "Samples",
               schema: "eval");
			   
		    // After this drop and the StandardId add further down, JobTargetsHistory is back to
		    // the column layout it had before Up. The identifier values are still not carried
		    // across in either direction.
		    migrationBuilder.DropColumn(
               name: "ExternalColorId",
               table: "JobTargetsHistory",
               schema: "eval");
			
            // StandardId comes back as nullable because existing rows need some value and none is
            // supplied; a NOT NULL add without a default would be refused on a non-empty table.
            // Every row present during the rollback therefore holds NULL in this column.
            migrationBuilder.AddColumn<Guid>(
                name: "StandardId",
                table: "TargetColors",
                type: "uniqueidentifier",
                schema: "eval",
                nullable: true);
			
			 // The history table gets the same restore as TargetColors, with the same type and
			 // nullability, so archived and live target rows agree again after the rollback.
			 migrationBuilder.AddColumn<Guid>(
                name: "StandardId",
                table: "JobTargetsHistory",
                type: "uniqueidentifier",
                schema: "eval",
                nullable: true);

            // Reverses the StandardId conversion: SQL Server parses each text value as a GUID.
            // Text that Up produced from a GUID converts back unchanged, and NULL stays NULL. A
            // value not in GUID form, for example an identifier such as ABC-123 written after Up,
            // makes this ALTER statement stop with a conversion error.
            migrationBuilder.AlterColumn<Guid>(
                name: "StandardId",
                table: "ImportedColors",
                type: "uniqueidentifier",
                schema: "eval",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(255)",
                oldMaxLength: 255,
                oldNullable: true);

            // Same conversion for the non-null ExternalColorId of ImportedColors, so every row
            // must hold a GUID-shaped string for the rollback to finish. oldMaxLength 255 tells
            // the generator that the current column is nvarchar(255) and not nvarchar(max).
            migrationBuilder.AlterColumn<Guid>(
                name: "ExternalColorId",
                table: "ImportedColors",
                type: "uniqueidentifier",
                schema: "eval",
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(255)",
                oldMaxLength: 255);
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Describes the model EF Core treats as current once this migration has been applied.
            // Tables given no schema fall back to eval, although every ToTable call below names
            // eval explicitly. MaxIdentifierLength 128 is SQL Server's limit for object names; EF
            // Core shortens generated key, index and constraint names that would exceed it.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.20")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Sets SQL Server IDENTITY as the model-wide strategy for generated integer values;
            // JobDisplayId and TemplateDisplayId additionally opt into it on the property itself.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Entities are configured in passes. This first pass gives each entity its scalar
            // columns, key, indexes and table. Later Entity calls with the same type name add the
            // owned types and relationships, and a last one adds Job.Targets. Entity looked up by
            // name returns the same entity type each time, so the passes extend one definition
            // instead of creating duplicates.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
                    // For a Guid key marked ValueGeneratedOnAdd, EF Core creates the value on the
                    // client when the entity is added, not through a database identity. The same
                    // holds for every Guid Id key configured this way below.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("Aperture")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    b.Property<string>("Area")
                        .HasMaxLength(250)
                        .HasColumnType("nvarchar(250)");

                    // BandpassCorrected, and Status further down, are bool? mapped to a nullable
                    // bit, so an imported color can leave them empty instead of false.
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

                    // ExternalColorId is required only here. That matches nullable: false in the
                    // last AlterColumn of Up, while the TargetColors, Samples and
                    // JobTargetsHistory copies stay optional.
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

                    // SourceFormat is the narrowest required text column on ImportedColor. SQL
                    // Server rejects a longer value with a truncation error when the row is saved,
                    // and that error surfaces from SaveChanges.
                    b.Property<string>("SourceFormat")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    // Spectra is required text capped at 2000 characters. SpectralStart and
                    // SpectralStep are separate int columns stored beside it.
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

                    // StandardId is now optional text of the same length as ExternalColorId,
                    // matching the first AlterColumn of Up on ImportedColors.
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

                    b.HasKey("Id");

                    b.ToTable("ImportedColors", "eval");
                });

            // A JobHistory row has its own Guid Id and refers to its job only through the JobId
            // and Version columns. Its owned parts are stored in separate tables with a History
            // suffix, configured in the second pass.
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

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<DateTime>("JobCreationDate")
                        .HasColumnType("datetime2");

                    // In the history table JobDisplayId is a plain int with no identity or index.
                    // Snapshots of the same job can repeat the value, unlike the IDENTITY column
                    // of the same name on Jobs.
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

                    // The unique index on JobId and Version allows one history row per version of
                    // a job; inserting a second row with the same pair fails in the database.
                    b.HasIndex("JobId", "Version")
                        .IsUnique();

                    b.ToTable("JobsHistory", "eval");
                });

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

                    // On Job, CustomProperties is required nvarchar(max), so every job row needs a
                    // non-null value. The columns of the same name on JobHistory, TargetColor, the
                    // history targets and Template are optional.
                    b.Property<string>("CustomProperties")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // JobDisplayId is a numeric IDENTITY column beside the Guid key. While the
                    // property holds the CLR default 0, EF Core leaves it out of the INSERT and
                    // reads back the number SQL Server assigns. HasColumnName repeats the property
                    // name and changes nothing.
                    b.Property<int>("JobDisplayId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("JobDisplayId");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("JobDisplayId"));

                    // HasDefaultValue(false) puts a database default on the column. Because false
                    // is also the CLR default, EF Core cannot tell an explicit false from an unset
                    // value and omits both, so the column default supplies false; true is always
                    // sent as written.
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

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // TargetColor rows point at their job through JobId. The relationship itself, with
            // cascade delete, is declared in the second pass below, and the index on JobId serves
            // that foreign key.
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

                    // Optional, matching the nullable column Up adds to TargetColors; a target may
                    // exist with no external identifier.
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

            // Sample holds JobId and TargetId as required Guid columns, each with its own index so
            // filtering by either one can use an index. Its measurements are attached in the
            // second pass.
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

                    // IsDefaultTemplate uses the same database-default pattern as
                    // JobLimitsOverrideTargetLimits: a template saved with false gets false from
                    // the column default, and true is written explicitly.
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

                    // TemplateDisplayId is a second IDENTITY column with its own counter, so
                    // template numbers advance independently of job numbers.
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

                    // Name is indexed but not unique, so two templates may share a name.
                    // HasDatabaseName fixes the index name instead of leaving it to EF Core's
                    // naming.
                    b.HasIndex("Name")
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // ColorCoordinates are owned by ImportedColor. Each coordinate set becomes one
            // ImportedColorCoordinates row linked by ImportedColorId, and it is loaded, saved and
            // deleted together with its owner.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.ImportedColorAggregate.ImportedColor", b =>
                {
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

                            // IlluminantObserver is the only required text column of a coordinate
                            // row. It is limited to 20 characters, narrower than the 50 used for
                            // the same name in the tolerance and result tables.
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

                            // WithOwner().HasForeignKey names the column linking each owned row to
                            // its owner. Owned rows cannot exist without that owner, so deleting
                            // an ImportedColor also removes its coordinate rows.
                            b1.WithOwner()
                                .HasForeignKey("ImportedColorId");
                        });

                    b.Navigation("ColorCoordinates");
                });

            // Every owned part of a JobHistory goes into its own table with a History suffix,
            // pointing back through JobHistoryId. A snapshot therefore never shares rows with the
            // live job it describes.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.History.JobHistory", b =>
                {
                    // A separate Id key plus a unique index on JobHistoryId makes this one row per
                    // history entry. The live Job maps its MeasurementControl with JobId as key
                    // instead, which gives the same one-to-one shape without an extra column.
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

                            b1.HasIndex("JobHistoryId")
                                .IsUnique();

                            b1.ToTable("JobMeasurementControlsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Same one-to-one shape as MeasurementControl. RequiredAverageNumber is
                    // nullable, so settings can be stored without a count while Averaging and
                    // OverBlackAndWhite are always present.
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

                    // A non-unique index on JobHistoryId allows any number of widget rows per
                    // snapshot. WidgetType is nvarchar(50) text here, whereas the live
                    // JobPreviewWidgetDefinitions and TemplatePreviewWidgetDefinitions tables hold
                    // it as int.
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

                    // The saving settings copy keeps the live limits: both schema names allow 255
                    // characters, and JobPath and SubPathSchema allow 2048.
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

                    // In a snapshot, one row holds what the live model splits between TargetColors
                    // and TargetMeasurements: name, notes and ExternalColorId sit next to the
                    // coordinates and spectra. Tolerances is a single required text column instead
                    // of owned tolerance tables. TargetId and the two target dates are plain
                    // columns with no relationship.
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

                            // This is the column Up adds to JobTargetsHistory; it stands where
                            // StandardId stood before Up dropped it from the same table.
                            b1.Property<string>("ExternalColorId")
                                .HasMaxLength(255)
                                .HasColumnType("nvarchar(255)");

                            b1.Property<Guid>("JobHistoryId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<string>("Notes")
                                .HasMaxLength(1024)
                                .HasColumnType("nvarchar(1024)");

                            // As in TargetMeasurements and SampleMeasurements, the over-black
                            // spectrum is optional while the over-white spectrum and both
                            // coordinate columns are required.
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

                            b1.Property<string>("Tolerances")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.HasKey("Id");

                            b1.HasIndex("JobHistoryId");

                            b1.ToTable("JobTargetsHistory", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobHistoryId");
                        });

                    // Tolerances nest two levels. Each limit row owns any number of configuration
                    // rows linked by JobToleranceIlluminantLimitHistoryId, so deleting a history
                    // entry removes its limits and, through them, their configurations.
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

                            // Unlike the live ToleranceIlluminantLimitConfiguration, the history
                            // copy has no CreationDate or ModificationDate. UpperInner and
                            // UpperOuter are required doubles, while LowerInner, LowerOuter,
                            // LimitValue and InnerLimitPercentOfLimit may be null.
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

                    // None of these six navigations is marked required, so the model accepts a
                    // snapshot without any of its one-to-one parts; Job, by contrast, marks three
                    // of its parts required.
                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");

                    b.Navigation("Targets");

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // ToleranceIlluminantLimit is mapped twice: here under Job into
                    // JobToleranceIlluminantLimits through JobId, and again under TargetColor into
                    // TargetColorToleranceIlluminantLimits through TargetColorId. Owned types of
                    // the same CLR type become a separate entity type for each owner, so the two
                    // sets of rows never share a table.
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

                            // ToleranceIlluminantLimitId is the owner link of a configuration.
                            // Here it points into JobToleranceIlluminantLimits; in the TargetColor
                            // mapping the same column name points into
                            // TargetColorToleranceIlluminantLimits.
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

                    // MeasurementControl uses JobId as both key and foreign key, so
                    // JobMeasurementControls holds at most one row per job and needs no Id column.
                    // The measuring mode and geometry type are stored as text here, while the
                    // Template copy stores them as int.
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

                    // Widget definitions are a collection with their own Guid key and a non-unique
                    // JobId index. DisplayIndex is an ordinary int with no uniqueness enforced by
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
                    // required, unlike the matching navigations on JobHistory and Template. The
                    // collections PreviewWidgetDefinitions and Tolerances carry no such mark and
                    // may be empty.
                    b.Navigation("MeasurementControl")
                        .IsRequired();

                    b.Navigation("MeasurementSettings")
                        .IsRequired();

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings")
                        .IsRequired();

                    b.Navigation("Tolerances");
                });

            // HasOne with a null navigation declares the link from the target side without a Job
            // property on TargetColor, and WithMany("Targets") ties it to Job.Targets. Cascade
            // delete makes the database remove a job's TargetColors with the job. Their owned
            // tolerance and measurement rows follow through their own cascading owner links.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.TargetColor", b =>
                {
                    b.HasOne("Selvera.Evaluation.Domain.Models.JobAggregate.Job", null)
                        .WithMany("Targets")
                        .HasForeignKey("JobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The same ToleranceIlluminantLimit type as under Job, but in its own table
                    // keyed back through TargetColorId. The limits of a target and those of its
                    // job therefore live side by side and are never merged by the mapping.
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

                    // TargetMeasurements has one row per target, keyed by TargetColorId. The
                    // Measurement navigation is marked required further down, so the model expects
                    // every TargetColor to come with this row.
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

                    b.Navigation("Measurement")
                        .IsRequired();

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.SampleAggregate.Sample", b =>
                {
                    // Each sample owns any number of SampleMeasurements rows through SampleId.
                    // SequenceNumber is an ordinary int with no index or uniqueness, so the values
                    // the application writes are the only thing that orders a sample's
                    // measurements.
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

                            // Excluded and PassFailStatus rely on database defaults. A new
                            // measurement saved with Excluded false gets false from the column,
                            // and one saved with PassFailStatus left null gets None, which also
                            // satisfies IsRequired at the database level.
                            b1.Property<bool>("Excluded")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("bit")
                                .HasDefaultValue(false);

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

                            b1.Property<int>("SequenceNumber")
                                .HasColumnType("int");

                            b1.HasKey("Id");

                            b1.HasIndex("SampleId");

                            b1.ToTable("SampleMeasurements", "eval");

                            b1.WithOwner()
                                .HasForeignKey("SampleId");

                            // The unique index over SampleMeasurementId, AttributeTypeOid and
                            // IlluminantObserver allows one result per attribute type and
                            // illuminant/observer within a measurement; a second row with the same
                            // three values fails on insert. Value is nullable, so a result row can
                            // exist without a number.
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

            // Template's parts mirror Job's, but several fields of the same name are stored as int
            // here: IlluminantObserver, GeometryType, MeasuringMode, PassFailStrategy and
            // WidgetType. Job and JobHistory store the non-widget ones as text.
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

                            // Template configurations repeat the live job's column set, including
                            // CreationDate and ModificationDate, and link to their limit through
                            // TemplateIlluminantLimitId instead of ToleranceIlluminantLimitId.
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

                    // Template keeps JobLimitsOverrideTargetLimits and PassFailStrategy in an
                    // owned one-row table keyed by TemplateId, while Job stores both as columns on
                    // Jobs.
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

                    // The saving settings of a template use the same lengths and required flags as
                    // those of a job, so a value accepted in one fits the other's columns.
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

                    // None of Template's navigations is marked required, so the model allows a
                    // template without any of its one-to-one parts, unlike Job.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });

            // Third pass for Job: Targets is the collection side of the TargetColor relationship
            // declared above. It is configured here, after both entity types and the relationship
            // exist.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Navigation("Targets");
                });
			
		}

    }
}
