using System;
using Selvera.Evaluation.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Selvera.Evaluation.Infrastructure.Migrations
{
    [DbContext(typeof(EvaluationDbContext))]
    [Migration("20261022103901_AddRawViewingAndDeviceParamsToMeasurements")]
    partial class AddRawViewingAndDeviceParamsToMeasurements
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("eval")
                .HasAnnotation("ProductVersion", "10.0.13")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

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

                    b.Property<string>("SourceFormat")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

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

                    b.HasKey("Id");

                    b.ToTable("ImportedColors", "eval");
                });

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

                    b.Property<string>("CustomProperties")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid>("FolderId")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int>("JobDisplayId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasColumnName("JobDisplayId");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("JobDisplayId"));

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

                    b.Property<string>("TemplateName")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)")
                        .HasDefaultValue("");

                    b.HasKey("Id");

                    b.ToTable("Jobs", "eval");
                });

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

                    b.HasIndex("Name")
                        .HasDatabaseName("IX_Templates_Name");

                    b.ToTable("Templates", "eval");
                });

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

                            b1.Property<Guid>("SampleId")
                                .HasColumnType("uniqueidentifier");

                            b1.Property<int>("SequenceNumber")
                                .HasColumnType("int");

                            b1.Property<string>("Viewing")
                                .HasMaxLength(250)
                                .HasColumnType("nvarchar(250)");

                            b1.HasKey("Id");

                            b1.HasIndex("SampleId");

                            b1.ToTable("SampleMeasurements", "eval");

                            b1.WithOwner()
                                .HasForeignKey("SampleId");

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

                    b.Navigation("IlluminantLimits");

                    b.Navigation("MeasurementControl");

                    b.Navigation("MeasurementSettings");

                    b.Navigation("PassFailSettings");

                    b.Navigation("PreviewWidgetDefinitions");

                    b.Navigation("SavingSettings");
                });

            modelBuilder.Entity("Selvera.Evaluation.Domain.Models.JobAggregate.Job", b =>
                {
                    b.Navigation("Targets");
                });
        }
    }
}
