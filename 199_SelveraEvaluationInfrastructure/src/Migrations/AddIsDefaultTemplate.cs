/*
 * Adds a boolean default-template flag to the templates table and seeds one system-owned template
 * that carries the flag, along with rows in several of its owned child tables. Up adds the column
 * first. It then runs one SQL batch that inserts the parent template before the rows that
 * reference it, so the foreign keys to TemplateId and to the illuminant limit resolve. Down
 * deletes every flagged template and only then drops the column. BuildTargetModel records the
 * shape of the model once this migration is applied, including the template aggregate's owned
 * one-to-one and one-to-many types.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selvera.Evaluation.Infrastructure.DbContext;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    /// <summary>
    /// The attributes bind this migration to EvaluationDbContext and give it the identifier Entity
    /// Framework Core uses to order migrations and to record in its history table whether it has
    /// been applied.
    /// </summary>
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20260519091557_AddIsDefaultTemplate")]
    public class AddIsDefaultTemplate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable with a default of false, so every existing template row
            // gets false and only the seeded row is flagged. The column must exist before the Sql
            // step, because its first INSERT writes IsDefaultTemplate = 1. The seed then follows
            // the ownership chain in BuildTargetModel: the template, its measurement controls,
            // measurement settings and saving settings keyed on TemplateId, one illuminant limit,
            // one limit configuration keyed on that limit's Id, and three preview widgets. Each
            // widget's WidgetType equals its DisplayIndex: 0, 1 and 2.
            migrationBuilder.AddColumn<bool>(
                name: "IsDefaultTemplate",
                schema: "eval",
                table: "Templates",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Seed a system-owned default template plus its child rows.
            migrationBuilder.Sql(@"
                DECLARE @TemplateId uniqueidentifier = NEWID();
                DECLARE @TemplateIlluminantLimits uniqueidentifier = NEWID();
                DECLARE @DeltaE200Attrib uniqueidentifier = '4480E64A-0C78-4BF7-898B-28DA68A15618';
                DECLARE @DateNow datetime2(7) = GETUTCDATE();

                INSERT INTO [eval].[Templates]
                    ([Id], [Name], [TemplateStatus], [JobType], [User],
                     [CreationDate], [ModificationDate], [IsDefaultTemplate], [Description], [CustomProperties])
                VALUES
                    (@TemplateId, N'Default Template', N'0', N'0', N'System',
                     @DateNow, @DateNow, 1, NULL, NULL);

                INSERT INTO [eval].[TemplateMeasurementControls]
                    ([TemplateId], [GeometryType], [MeasuringMode], [Aperture],
                     [GlossSubtractionTarget], [GlossSubtractionSample])
                VALUES
                    (@TemplateId, 0, 0, N'*', NULL, NULL);

                INSERT INTO [eval].[TemplateMeasurementSettings]
                    ([TemplateId], [OverBlackAndWhite], [Averaging], [RequiredAverageNumber],
                     [SkipMeasurementPropertyWindow])
                VALUES
                    (@TemplateId, 0, 1, 3, 0);

                INSERT INTO [eval].[TemplateSavingSettings] 
                    ([TemplateId], [JobPath], [SubPathSchema], [JobNameSchema], [MeasurementNameSchema])
                VALUES
                    (@TemplateId, '', '', '<Standard> - <Date, yyyy-MM-dd>', '<Default>');

                INSERT INTO [eval].[TemplateIlluminantLimits]
                    ([Id], [IlluminantObserver], [TemplateId], [CreationDate], [ModificationDate])
                VALUES (@TemplateIlluminantLimits, 7, @TemplateId, @DateNow, @DateNow);

                INSERT INTO [eval].[TemplateIlluminantLimitConfigurations]
                           ([Id]
                           ,[LimitAttributeType]
                           ,[PassFailDecision]
                           ,[ManualEditedInnerLimitValues]
                           ,[InnerLimitPercentOfLimit]
                           ,[LimitValue]
                           ,[TemplateIlluminantLimitId]
                           ,[CreationDate]
                           ,[ModificationDate]
                           ,[LowerInner]
                           ,[LowerOuter]
                           ,[UpperInner]
                           ,[UpperOuter]
                           ,[ParentLimitAttributeType]
                           ,[Parameters])
                     VALUES
                           (NEWID()
                           ,@DeltaE200Attrib
                           ,1
                           ,0
                           ,90
                           ,1
                           ,@TemplateIlluminantLimits
                           ,@DateNow
                           ,@DateNow
                           ,null
                           ,null
                           ,0.9
                           ,1.0
                           ,@DeltaE200Attrib
                           ,'{""kL"":1,""kC"":1,""kH"":1}');

                -- Grid:
                INSERT INTO [eval].[TemplatePreviewWidgetDefinitions]
                           ([Id]
                           ,[WidgetType]
                           ,[DisplayIndex]
                           ,[Settings]
                           ,[TemplateId]
                           ,[CreationDate]
                           ,[ModificationDate])
                     VALUES
                           (NEWID()
                           ,0
                           ,0
                           ,N''
                           ,@TemplateId
                           ,@DateNow
                           ,@DateNow);

                -- Color Difference Plot:
                INSERT INTO [eval].[TemplatePreviewWidgetDefinitions]
                           ([Id]
                           ,[WidgetType]
                           ,[DisplayIndex]
                           ,[Settings]
                           ,[TemplateId]
                           ,[CreationDate]
                           ,[ModificationDate])
                     VALUES
                           (NEWID()
                           ,1
                           ,1
                           ,N''
                           ,@TemplateId
                           ,@DateNow
                           ,@DateNow);

                -- Reflectance Curve:
                INSERT INTO [eval].[TemplatePreviewWidgetDefinitions]
                           ([Id]
                           ,[WidgetType]
                           ,[DisplayIndex]
                           ,[Settings]
                           ,[TemplateId]
                           ,[CreationDate]
                           ,[ModificationDate])
                     VALUES
                           (NEWID()
                           ,2
                           ,2
                           ,N''
                           ,@TemplateId
                           ,@DateNow
                           ,@DateNow);");
        }

        /// <summary>
        /// Undoes Up in reverse order. Flagged rows are deleted while the column still exists to
        /// filter on. The filter matches every template whose flag is 1, not only the row Up
        /// inserted, so any other template flagged later is deleted as well.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Remove every template flagged as default before dropping the flag.
            migrationBuilder.Sql("DELETE FROM [eval].[Templates] WHERE [IsDefaultTemplate] = 1;");
            // On SQL Server, Entity Framework Core drops the default constraint created by
            // AddColumn before dropping the column, because the database refuses to drop a column
            // that still has one.
            migrationBuilder.DropColumn(
                name: "IsDefaultTemplate",
                schema: "eval",
                table: "Templates");
        }

        /// <summary>
        /// Describes the complete model as it stands after this migration, for Entity Framework
        /// Core's migration tooling to compare against; it issues no database commands. Entity
        /// types are referred to by name strings, not by CLR type.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Tables with no explicit schema default to eval, the same schema Up and Down name
            // explicitly. 128 is the maximum identifier length recorded for SQL Server.
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "9.0.16")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes SQL Server IDENTITY the default value-generation strategy for integer keys.
            // Every key declared below is a Guid, so none of them uses it.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Job is declared here and again further down. Entity Framework Core merges the second
            // block, which adds the owned measurement control, into this same entity.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("CreatedBy")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("CreationDate")
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomProperties")
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    // Combining ValueGeneratedOnAdd with a store default means a property holding
                    // the CLR default false is left out of the INSERT, and the database default
                    // fills it in. Because that default is also false, the stored value is the
                    // same either way.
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

            // This first Template block holds only the template's own columns. Its owned types are
            // configured in the second Template block below.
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

                    // Mapped like Job's JobLimitsOverrideTargetLimits: false is not sent on insert
                    // and the database default false fills it. The seed in Up sets 1 directly in
                    // SQL, bypassing this mapping.
                    b.Property<bool>("IsDefaultTemplate")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasDefaultValue(false);

                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("datetime2");

                    // Name is capped at 255 characters and has a unique index. The seed's insert
                    // of 'Default Template' therefore fails, and the migration step with it, if a
                    // template with that name already exists.
                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // Stored as text. The seed writes the string N'0' here and into JobType, which
                    // fits these nvarchar columns.
                    b.Property<string>("TemplateStatus")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("User")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    b.HasIndex("Name")
                        .IsUnique()
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

            // In this second Job block, JobMeasurementControl is an owned one-to-one type stored
            // in its own table rather than in Jobs.
            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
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

                            // The owner's key serves as this table's primary key and as its
                            // foreign key to Jobs, so a job has at most one measurement-control
                            // row.
                            b1.HasKey("JobId");

                            b1.ToTable("JobMeasurementControls", "eval");

                            b1.WithOwner()
                                .HasForeignKey("JobId");
                        });

                    b.Navigation("MeasurementControl");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.TemplateAggregate.Template", b =>
                {
                    // IlluminantLimits is one-to-many. Each row has its own Guid key plus an
                    // indexed TemplateId foreign key, so a template may own any number of them.
                    // The seed creates exactly one, whose Id is kept in @TemplateIlluminantLimits.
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

                            // LimitConfigurations are owned by an illuminant limit, not directly
                            // by the template, giving the chain Template, IlluminantLimit,
                            // LimitConfiguration. The seed follows this chain by inserting the
                            // limit before the configuration that points at it.
                            b1.OwnsMany("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateIlluminantLimitConfiguration", "LimitConfigurations", b2 =>
                                {
                                    b2.Property<Guid>("Id")
                                        .ValueGeneratedOnAdd()
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<DateTime>("CreationDate")
                                        .HasColumnType("datetime2");

                                    b2.Property<int?>("InnerLimitPercentOfLimit")
                                        .HasColumnType("int");

                                    // Non-nullable Guid. The seed sets both this and
                                    // ParentLimitAttributeType to the same fixed Guid held in
                                    // @DeltaE200Attrib.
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

                                    // Optional text. The seed writes JSON here: in the C# verbatim
                                    // string each doubled quote becomes one quote, so SQL receives
                                    // {"kL":1,"kC":1,"kH":1}.
                                    b2.Property<string>("Parameters")
                                        .HasColumnType("nvarchar(max)");

                                    b2.Property<Guid>("ParentLimitAttributeType")
                                        .HasColumnType("uniqueidentifier");

                                    b2.Property<bool>("PassFailDecision")
                                        .HasColumnType("bit");

                                    b2.Property<Guid>("TemplateIlluminantLimitId")
                                        .HasColumnType("uniqueidentifier");

                                    // Only the two upper bounds are non-nullable; the lower
                                    // bounds, the percent and the limit value may be null. The
                                    // seeded row matches this: LowerInner and LowerOuter are null,
                                    // UpperOuter is 1.0, and UpperInner is 0.9. That is 90 percent
                                    // (the seeded InnerLimitPercentOfLimit) of the seeded
                                    // LimitValue 1, with ManualEditedInnerLimitValues = 0.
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

                    // The four OwnsOne types on Template are each keyed by TemplateId, which is
                    // also their foreign key. A template therefore has at most one row in each of
                    // TemplateMeasurementControls, TemplateMeasurementSettings,
                    // TemplatePassFailSettings and TemplateSavingSettings.
                    b.OwnsOne("Selvera.Evaluation.Domain.Models.TemplateAggregate.TemplateMeasurementControl", "MeasurementControl", b1 =>
                        {
                            b1.Property<Guid>("TemplateId")
                                .HasColumnType("uniqueidentifier");

                            // Required text, seeded as N'*'. Both gloss subtraction values below
                            // are nullable and seeded as NULL.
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

                            // Nullable count alongside the Averaging flag. The seed turns
                            // Averaging on and sets this to 3.
                            b1.Property<int?>("RequiredAverageNumber")
                                .HasColumnType("int");

                            b1.Property<bool>("SkipMeasurementPropertyWindow")
                                .HasColumnType("bit");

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

                            // Stored as int here, while Job keeps its own PassFailStrategy as
                            // required nvarchar text.
                            b1.Property<int>("PassFailStrategy")
                                .HasColumnType("int");

                            b1.HasKey("TemplateId");

                            b1.ToTable("TemplatePassFailSettings", "eval");

                            b1.WithOwner()
                                .HasForeignKey("TemplateId");
                        });

                    // PreviewWidgetDefinitions is one-to-many, with its own Guid key and an
                    // indexed TemplateId. Settings is required, so every widget row, including the
                    // three seeded ones, must supply a non-null value.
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

                    // Both path columns allow 2048 characters and both name schemas 255, and all
                    // four are required. The seed fills JobNameSchema and MeasurementNameSchema
                    // with angle-bracketed patterns.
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

                    // Registers each owned navigation on Template. The names must match those
                    // given in the OwnsOne and OwnsMany calls above.
                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });
        }
    }
}
