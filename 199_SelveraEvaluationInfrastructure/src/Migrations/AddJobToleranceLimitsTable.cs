/*
 * Adds the JobToleranceLimits table to the eval schema, which holds tolerance rows that each
 * belong to a job through a JobId column, and removes it again on rollback. Up creates the table
 * with a cascading foreign key to Jobs and then an index on JobId. Down drops the table along with
 * its rows, keys and index. BuildTargetModel records the whole model as it stands after this step,
 * where the same table backs the Tolerances collection owned by Job, so later model comparisons
 * start from this shape. The column layout in Up and the owned-type mapping in BuildTargetModel
 * must agree column for column.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Selvera.Evaluation.Infrastructure.DbContext;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20260521103924_AddJobToleranceLimitsTable")]
    public partial class AddJobToleranceLimitsTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table is created before the index that follows, because CreateIndex refers to an
            // existing table. Id has no database default: the model marks it ValueGeneratedOnAdd,
            // so EF Core supplies the Guid when a row is added. LowerInner and LowerOuter may be
            // null, while UpperInner and UpperOuter are required, matching the double? and double
            // properties mapped below.
            migrationBuilder.CreateTable(
                name: "JobToleranceLimits",
                schema: "eval",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    JobId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IlluminantObserver = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    LowerInner = table.Column<double>(type: "float", nullable: true),
                    LowerOuter = table.Column<double>(type: "float", nullable: true),
                    UpperInner = table.Column<double>(type: "float", nullable: false),
                    UpperOuter = table.Column<double>(type: "float", nullable: false),
                    ToleranceType = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key column, so one job can have many tolerance rows. Nothing
                    // here rejects two rows for the same job with the same IlluminantObserver and
                    // ToleranceType.
                    table.PrimaryKey("PK_JobToleranceLimits", x => x.Id);
                    // Cascade delete means that deleting a Jobs row deletes its tolerance rows in
                    // the same statement, so no limits are left without a job. Inserting a row
                    // whose JobId matches no Jobs.Id fails with a foreign key violation. The
                    // eval.Jobs table must already exist when this runs.
                    table.ForeignKey(
                        name: "FK_JobToleranceLimits_Jobs_JobId",
                        column: x => x.JobId,
                        principalSchema: "eval",
                        principalTable: "Jobs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns on its own. This non-unique index
            // serves lookups of a job's tolerances by JobId and the cascade work when jobs are
            // deleted. Its column matches HasIndex("JobId") in the owned-type mapping.
            migrationBuilder.CreateIndex(
                name: "IX_JobToleranceLimits_JobId",
                schema: "eval",
                table: "JobToleranceLimits",
                column: "JobId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its primary key, foreign key and index, so no
            // separate drop calls are needed. Any stored tolerance rows are lost on rollback, and
            // Jobs is left as it was.
            migrationBuilder.DropTable(
                name: "JobToleranceLimits",
                schema: "eval");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // eval becomes the schema for any table that does not name one, though each ToTable
            // call below still names eval explicitly. 128 is the SQL Server identifier length
            // limit, and EF Core shortens longer key, index and constraint names to fit within it.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.16")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Sets IDENTITY as the default value generation for integer keys. Every key in this
            // model is a Guid, so it does not change how any key shown here gets its value.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // This first block for Job sets only its scalar columns and key. The second Entity
            // call with the same type name further down adds its owned types, and EF Core merges
            // both blocks into one entity.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    // Each required string becomes a NOT NULL nvarchar(max) column, so saving a
                    // Job whose CreatedBy, JobName, JobStatus, JobType, LastModifiedBy or
                    // PassFailStrategy is null fails. CustomProperties is the only string on Job
                    // that may be null.
                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // With HasDefaultValue(false) and ValueGeneratedOnAdd, an insert where the
                    // property holds false leaves the column out and lets the database default,
                    // also false, fill it. A true value is written explicitly, so the stored
                    // result matches the entity either way.
                    b.Property<bool>("JobLimitsOverrideTargetLimits")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.Property<string>("JobName")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("JobStatus")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("LastModifiedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<bool>("Locked")
                        .HasColumnType("bit");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("PassFailStrategy")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("UserGroupId")
                        .HasColumnType("uniqueidentifier");

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

            // Template gets its scalar columns and key here and its owned types in a second block
            // further down, the same split used for Job.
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
                        .HasColumnType("nvarchar(max)");

                    b.Property<bool>("IsDefaultTemplate")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    // Name is capped at 255 characters instead of nvarchar(max) because SQL Server
                    // cannot use an nvarchar(max) column as an index key, and the unique index
                    // below is built on this column.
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

                    // Template names must be unique across the whole table. Saving a second
                    // template with an existing name fails with a duplicate key error from the
                    // database, whatever its JobType or User.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    // MeasurementControl is a single owned object stored in its own table and
                    // keyed by JobId, which is also the foreign key back to Jobs. Each job
                    // therefore has at most one row there, and that row is loaded and deleted
                    // together with its job.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.JobAggregate.JobMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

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

                            b1.HasKey("JobId");

                            b1.ToTable("JobMeasurementControls", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    // Tolerances is the owned collection stored in the table that Up creates.
                    // Unlike the one-to-one owned types, each entry has its own Guid Id key, which
                    // lets a job hold any number of rows, including none. JobId links each row to
                    // its owner and is indexed. The column types and nullability here must match
                    // the Up columns, or the next model comparison will report changes.
                    b.OwnsMany("Selvera.Evaluation.Domain.Models.ToleranceLimits", "Tolerances", b1 =>
                        {
                            b1.Property<Guid>("Id")
                                .ValueGeneratedOnAdd()
                                .HasColumnType("uniqueidentifier");

                            // Stored here as text, while the template-side IlluminantObserver
                            // further down is stored as an int column.
                            b1.Property<string>("IlluminantObserver")
                                .IsRequired()
                                .HasColumnType("nvarchar(max)");

                            b1.Property<Guid>("JobId")
                                .HasColumnType("uniqueidentifier");

                            // Only the lower bounds are nullable, so a tolerance row may carry
                            // upper limits alone, but both upper values must be present on every
                            // row.
                            b1.Property<double?>("LowerInner")
                                .HasColumnType("float");

                            b1.Property<double?>("LowerOuter")
                                .HasColumnType("float");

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

                    // Navigation names the owner properties through which the owned types above
                    // are reached from Job. The names must match the Job class properties for the
                    // model to bind.
                    b.Navigation("MeasurementControl");

                    b.Navigation("Tolerances");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    // IlluminantLimits is a two-level owned collection. Each
                    // TemplateIlluminantLimit row belongs to a template through TemplateId and
                    // owns its LimitConfigurations rows through TemplateIlluminantLimitId.
                    // Deleting a template therefore removes its limits and, through them, their
                    // configurations.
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

                            // The nested owned type has its own table and Guid key. Its foreign
                            // key points to TemplateIlluminantLimits, not to Templates, so a
                            // configuration is reached only through its parent limit.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    // InnerLimitPercentOfLimit and LimitValue are nullable ints,
                                    // while the limit bounds follow the same rule as
                                    // JobToleranceLimits: lower bounds may be null and upper
                                    // bounds are required doubles.
                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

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

                                    b2.WithOwner()
                                        .HasForeignKey("TemplateIlluminantLimitId");
                                });

                            b1.Navigation("LimitConfigurations");
                        });

                    // Each OwnsOne type on Template gets its own table keyed by TemplateId, which
                    // gives at most one row per template in each table. This measurement control
                    // uses the same columns and types as the one owned by Job.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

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

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplateMeasurementSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // Unlike the Job column of the same name, JobLimitsOverrideTargetLimits here
                    // has no database default, so the entity's value is written on every insert.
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

                    // Preview widget definitions form an ordinary owned collection with their own
                    // Guid key and an indexed TemplateId. DisplayIndex has no unique constraint,
                    // so two widgets of one template may share a value.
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

                    // The path fields allow 2048 characters and the name schema fields allow 255.
                    // With SQL Server's default settings, saving a longer value fails with a
                    // truncation error instead of being cut short.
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

                    // Registers each owned navigation on Template. The names must match the
                    // Template class properties for the owned types above to attach to it.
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
