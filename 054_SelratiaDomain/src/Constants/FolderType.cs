/*
 * Defines a fixed set of folder kinds, each a predefined static instance carrying its root folder
 * OID, custom properties category, content entity type, lazily resolved display name, cache status
 * GUID and optional permissions. Every instance registers itself from the private constructor into
 * two static dictionaries, one keyed by its enum value and one by its cache status GUID. All
 * lookups, whether by int, enum, cache GUID, content type or search type, read those dictionaries
 * or a fixed switch. Because static fields initialize in textual order, the dictionaries and root
 * OID fields must stay declared above the predefined instances.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

/// <summary>
/// Represents a folder type within the Colibri domain model.
/// </summary>
/// <remarks>
/// Folder types define different hierarchical structures with specific permissions,
/// customizations, and content types. They determine access control, UI presentation,
/// and content isolation across different workflows.
/// </remarks>
public class FolderType
{
    #region Numeric Identifiers
    /// <summary>Numeric identifier of the unknown folder type.</summary>
    public const int UnknownId = 0;

    /// <summary>Numeric identifier of the backing folder type.</summary>
    public const int BackingId = 1;

    /// <summary>Numeric identifier of the catalog folder type.</summary>
    public const int CatalogId = 2;

    /// <summary>Numeric identifier of the standard folder type.</summary>
    public const int StandardId = 3;

    /// <summary>Numeric identifier of the result folder type.</summary>
    public const int ResultId = 4;

    /// <summary>Numeric identifier of the template folder type.</summary>
    public const int TemplateId = 5;

    /// <summary>Numeric identifier of the calibration folder type.</summary>
    public const int CalibrationId = 7;

    /// <summary>Numeric identifier of the calibration backing folder type.</summary>
    public const int CalibrationBackingId = 8;

    /// <summary>Numeric identifier of the brand folder type.</summary>
    public const int BrandId = 9;

    /// <summary>Numeric identifier of the QC job folder type.</summary>
    public const int QcJobId = 10;

    /// <summary>Numeric identifier of the can folder type.</summary>
    public const int CanId = 11;

    /// <summary>Numeric identifier of the production data folder type.</summary>
    public const int ProductionDataId = 12;

    /// <summary>Numeric identifier of the QC template category folder type.</summary>
    public const int QcTemplateFolderId = 13;

    /// <summary>Numeric identifier of the QC template folder type.</summary>
    public const int QcTemplateId = 14;

    /// <summary>Numeric identifier of the colorant set folder type.</summary>
    public const int ColorantSetId = 15;

    /// <summary>Numeric identifier of the QC job category folder type.</summary>
    public const int QcJobFolderId = 16;

    /// <summary>Numeric identifier of the spectrometer folder type.</summary>
    public const int SpectroMeterId = 17;

    /// <summary>Numeric identifier of the standard template folder type.</summary>
    public const int StandardTemplateId = 18;

    /// <summary>Numeric identifier of the design folder type.</summary>
    public const int DesignId = 19;

    /// <summary>Numeric identifier of the report template folder type.</summary>
    public const int ReportTemplateId = 20;

    /// <summary>Numeric identifier of the product template folder type.</summary>
    public const int ProductTemplateId = 21;

    /// <summary>Numeric identifier of the ColorQuality folder type.</summary>
    public const int ColorQualityId = 22;

    /// <summary>Numeric identifier of the ColorQualityTemplate folder type.</summary>
    public const int ColorQualityTemplateId = 23;

    /// <summary>Numeric identifier of the ColorQualityReportTemplate folder type.</summary>
    public const int ColorQualityReportTemplateId = 25;
    #endregion

    /// <summary>
    /// Enumeration of all available folder type identifiers.
    /// </summary>
    public enum FolderTypeEnum
    {
        /// <summary>Default value, when no type is given.</summary>
        UnknownId = 0,

        /// <summary>Folder type folder for substrates/backing materials.</summary>
        BackingId = 1,

        /// <summary>Folder type folder for standards.</summary>
        CatalogId = 2,

        /// <summary>Folder type for sample standards.</summary>
        StandardId = 3,

        /// <summary>Folder type folder for results.</summary>
        ResultId = 4,

        /// <summary>Folder type folder for templates.</summary>
        TemplateId = 5,

        /// <summary>Folder type folder for calibrations.</summary>
        CalibrationId = 7,

        /// <summary>Folder type folder for calibration backing materials.</summary>
        CalibrationBackingId = 8,

        /// <summary>Folder type folder for brands.</summary>
        BrandId = 9,

        /// <summary>Folder type folder for QC jobs.</summary>
        QcJobId = 10,

        /// <summary>Folder type folder for cans.</summary>
        CanId = 11,

        /// <summary>Folder type folder for production data.</summary>
        ProductionDataId = 12,

        /// <summary>Folder type folder for QC template categories.</summary>
        QcTemplateFolderId = 13,

        /// <summary>Folder type folder for QC templates.</summary>
        QcTemplateId = 14,

        /// <summary>Folder type folder for ColorantSets.</summary>
        ColorantSetId = 15,

        /// <summary>Folder type folder for QC job categories.</summary>
        QcJobFolderId = 16,

        /// <summary>Folder type folder for SpectroMeters.</summary>
        SpectroMeterId = 17,

        /// <summary>Folder type folder for standard templates.</summary>
        StandardTemplateId = 18,

        /// <summary>Folder type for design elements.</summary>
        DesignId = 19,

        /// <summary>Folder type folder for report templates.</summary>
        ReportTemplateId = 20,

        /// <summary>Folder type folder for ProductTemplates</summary>
        ProductTemplateId = 21,

        /// <summary>Folder type folder for ColorQualities</summary>
        ColorQualityId = 22,

        /// <summary>Folder type folder for ColorQualityTemplates</summary>
        ColorQualityTemplateId = 23,

        /// <summary>Obsolete. ColorChart folder type is no longer supported, except for in a few workflows.</summary>
        [Obsolete("ColorChart folder type is no longer supported. PatchesChart is still used within ColorQuality workflows.")]
        ColorChartId = 24,

        /// <summary>Folder type folder for ColorQualityReportTemplates</summary>
        ColorQualityReportTemplateId = 25,
        /// <summary>
        /// ReferenceStandardId and every member after it take no explicit value, so each is one
        /// more than the member before it: ReferenceStandardId is 26, BlockList 27,
        /// BlockTemplateList 28, and so on. None of these, and not ColorChartId either, has a
        /// predefined instance, so GetFolderType returns Unknown for them. Inserting or reordering
        /// a member here changes the number of every later member.
        /// </summary>
        ReferenceStandardId,
        BlockList, BlockTemplateList, BrandsRoot, FolderWrapper, FolderWrapperForBlock, VqRangeVisualEvaluationReportTemplate,
        SearchRoot, Measurement, Compute, StrategyInspectCheckup, ProduceCq, Measure, NumericValue,
        NumericValueNominal, IngredientList, Price, Inspect, SimpleValue, MixingRatio, DoubleValue, IntValue,
        StringValue, TenantHierarchy, ConvertingSegment, QualityCommunication, SpectroElement, Specify,
        PigmentWebElement, PigmentDropDownElement, SequencesSpectro, Trial, Batch, Sample, Recipe,
        KnittingRecipe, VisualCalibration, VisualCalibrationResult, UnitFormulation, GenericFormulation,
        GenericProof, UnitProof, GenericMaterials, GenericSubstrates, ColorSets, QcSampleType,
        ColorQualityReport, Jobs, ProductTemplateColorMatch, Settings, CqReportTemplates, Root,
        TintingComponents, GenericMeasurements, GenericProductTemplateRecipe, JobDashboards,
        /// <summary>
        /// The trailing comma lets new members be appended here, the only position where an
        /// addition leaves every existing number unchanged.
        /// </summary>
        ColorQualityFactoryBatch,
    }

    /// <summary>
    /// Invoked on every DisplayName read rather than once at construction, so text from
    /// LiteralsResx or CustomizedLiterals is fetched when it is asked for, not fixed while the
    /// static instances are built. A few types simply return the literal "---".
    /// </summary>
    private readonly Func<string> displayNameDelegate;

    /// <summary>
    /// Gets the numeric identifier of the folder type.
    /// </summary>
    private int Id { get; }

    /// <summary>
    /// Implicitly converts a FolderType to its numeric ID.
    /// </summary>
    /// <param name="folderType">The folder type to convert.</param>
    public static implicit operator int(FolderType folderType)
    {
        // Id always equals (int)Enum, since both are set together in the constructor, so Backing
        // converts to 1 and ColorQualityReportTemplate to 25. FolderTypeCommandMap switches on
        // this value. A null FolderType throws NullReferenceException here rather than converting
        // to 0.
        return folderType.Id;
    }

    /// <summary>
    /// Implicitly converts a FolderType to its enum value.
    /// </summary>
    /// <param name="folderType">The folder type to convert.</param>
    public static implicit operator FolderType.FolderTypeEnum(FolderType folderType)
    {
        // Gives the same value as reading Enum; as with the int conversion, a null operand throws
        // NullReferenceException.
        return folderType.Enum;
    }

    #region Properties
    /// <summary>
    /// Gets the enum identifier for this folder type.
    /// </summary>
    public FolderTypeEnum Enum { get; }

    /// <summary>
    /// Gets the root folder object identifier (OID) for this folder type.
    /// </summary>
    [ModelProperty(PropertyAlias = "RoFoOi")]
    [DoNotSerializeToUi]
    public Guid RootFolderOid { get; }

    /// <summary>
    /// Gets the cache status GUID used for invalidating cached folder data.
    /// </summary>
    public Guid FolderCacheStatusGuid { get; }

    /// <summary>
    /// Gets the read/write permission required to modify this folder type.
    /// </summary>
    [ModelProperty(PropertyAlias = "FoPe")]
    [DoNotSerializeToUi]
    public Permission? FolderReadWritePermission { get; }

    /// <summary>
    /// Gets the custom properties type applicable to this folder type.
    /// </summary>
    [ModelProperty(PropertyAlias = "CuPrTy")]
    [DoNotSerializeToUi]
    public CustomPropertiesType CustomPropertiesType { get; }

    /// <summary>
    /// Gets the content type for entities contained in this folder type.
    /// </summary>
    [ModelProperty(PropertyAlias = "CoTy")]
    [DoNotSerializeToUi]
    public Type? ContentType { get; }

    /// <summary>
    /// Gets the localized display name for this folder type.
    /// </summary>
    [ModelProperty(PropertyAlias = "DiNa")]
    public string DisplayName => displayNameDelegate();

    /// <summary>
    /// Gets a value indicating whether this folder type represents a real database folder.
    /// </summary>
    [DoNotSerializeToUi]
    public bool IsRealFolder => Enum is not FolderTypeEnum.QcJobId and not FolderTypeEnum.QcTemplateId;

    /// <summary>
    /// Gets the permission required to read content within this folder type.
    /// </summary>
    [DoNotSerializeToUi]
    public Permission? ReadContentPermission { get; }
    #endregion

    #region Static Identification
    /// <summary>
    /// Filled only by the private constructor, one entry per predefined instance, and read by
    /// GetFolderType and AllFolderTypes. It must be initialized before the predefined instance
    /// fields below, because each of their initializers calls the constructor, which adds to it;
    /// declared after them, it would still be null at that point and type initialization would
    /// fail.
    /// </summary>
    private static readonly Dictionary<FolderTypeEnum, FolderType> Identification = new();
    /// <summary>
    /// Reverse index from cache status GUID to instance, used by FromFolderCacheKey. Its Add in the
    /// constructor throws on a repeated key, so every predefined instance needs its own cache
    /// status GUID.
    /// </summary>
    private static readonly Dictionary<Guid, FolderType> FolderCacheKeys = new();
    #endregion

    #region Root Folder OIDs
    /// <summary>
    /// These root OIDs are read by the predefined instance initializers further down, so they must
    /// stay above them. A static readonly Guid read before its own initializer runs is still
    /// Guid.Empty, and the instance would silently get an empty RootFolderOid.
    /// </summary>
    private static readonly Guid CanRootFolderOid = new Guid("3C443F00-96DD-0001-B6F0-1C83B6D15935");
    private static readonly Guid ProductionDataRootFolderOid = new Guid("3C443F00-96DD-0002-B6F0-1C83B6D15935");
    private static readonly Guid QcJobFolderRootFolderOid = new Guid("3C443F00-96DD-0003-B6F0-1C83B6D15935");
    private static readonly Guid QcTemplateFolderRootFolderOid = new Guid("9E5B32D0-3A0A-49F2-9918-EDFDFF1C0041");
    private static readonly Guid CalibrationBackingRootFolderOid = new Guid("3C443F00-96DD-0004-B6F0-1C83B6D15935");
    private static readonly Guid BackingRootFolderOid = new Guid("3C443F00-96DD-0005-B6F0-1C83B6D15935");
    private static readonly Guid CatalogRootFolderOid = new Guid("3C443F00-96DD-0006-B6F0-1C83B6D15935");
    private static readonly Guid StandardRootFolderOid = new Guid("3C443F00-96DD-0007-B6F0-1C83B6D15935");
    /// <summary>
    /// Used as the root of the Result folder type; there is no separate recipe instance.
    /// </summary>
    private static readonly Guid RecipeRootFolderOid = new Guid("3C443F00-96DD-0008-1234-1C83B6D15935");
    private static readonly Guid TemplateRootFolderOid = new Guid("3C443F00-96DD-0009-4563-1C83B6D15935");
    private static readonly Guid ColorantSetRootFolderOid = new Guid("3C443F00-96DD-000A-A341-1C83B6D15935");
    private static readonly Guid BrandRootFolderOid = new Guid("3C443F00-96DD-000B-A341-1C83B6D15935");
    private static readonly Guid StandardTemplateRootFolderOid = new Guid("4D86FC4D-6D2D-4018-9E2B-BC18EF959655");
    private static readonly Guid ReportTemplateRootFolderOid = new Guid("4605FE1D-B1A6-4CAF-BBA8-78B46EE7E10C");
    private static readonly Guid ProductTemplateRootFolderOid = new Guid("0E4764D2-CDC5-478F-A3C0-9D556DC6B5AD");
    private static readonly Guid ColorQualityRootFolderOid = new Guid("8EDB87FE-A340-48E3-9456-16A992315F31");
    private static readonly Guid ColorQualityTemplateRootFolderOid = new Guid("A88B555F-A2F7-4E10-A87F-683FDEB3D480");
    private static readonly Guid ColorQualityReportTemplateRootFolderOid = new Guid("BE2FEA2C-705E-4324-99B4-9E01DDBD3FDB");
    /// <summary>
    /// QcJob and QcTemplate use their own roots, distinct from those of QcJobFolder and
    /// QcTemplateFolder, and they are also the only two types for which IsRealFolder is false.
    /// </summary>
    private static readonly Guid QcJobRootFolderOid = new Guid("0137CF09-69AE-4018-AFB1-DEAA0C94BC40");
    private static readonly Guid QcTemplateRootFolderOid = new Guid("7616FC3A-22FB-45EB-A241-9AACCEA43D81");
    /// <summary>
    /// Belongs to the Unknown instance, which every failed lookup returns, so even a miss yields a
    /// non-empty RootFolderOid.
    /// </summary>
    private static readonly Guid UnknownRootFolderOid = new Guid("AFEB38F1-AA1E-4BD1-B91D-F2E96EDD6649");
    /// <summary>
    /// Calibration, like SpectroMeter with the root below, carries no content type and no
    /// permissions and shows the literal "---" as its display name.
    /// </summary>
    private static readonly Guid CalibrationRootFolderOid = new Guid("06BF864A-2791-4AA6-BD56-9A1C9C6F8B31");
    private static readonly Guid SpectrometerRootFolderOid = new Guid("C81AEC4F-0D85-4ED3-BFA0-6AB3CD767A5E");
    #endregion

    #region Predefined Folder Types
    /// <summary>Predefined unknown folder type.</summary>
    public static readonly FolderType Unknown = new(FolderTypeEnum.UnknownId, UnknownRootFolderOid,
        CustomPropertiesType.NONE, () => LiteralsResx.NONE, null, StatusKey.UnknownFolderCacheStatusGuid);

    /// <summary>Predefined backing (substrate) folder type.</summary>
    public static readonly FolderType Backing = new(FolderTypeEnum.BackingId, BackingRootFolderOid,
        CustomPropertiesType.SUBSTRATE, () => LiteralsResx.SUBSTRATES, typeof(Substrate),
        StatusKey.BackingFolderCacheStatusGuid, Permission.ChangeSubstrateFolder, Permission.SubstrateR);

    /// <summary>Predefined catalog folder type.</summary>
    public static readonly FolderType Catalog = new(FolderTypeEnum.CatalogId, CatalogRootFolderOid,
        CustomPropertiesType.CATALOG, () => LiteralsResx.CATALOGS, typeof(Standard),
        StatusKey.CatalogFolderCacheStatusGuid, Permission.ChangeCatalogFolder, Permission.CatalogR);

    /// <summary>Predefined standard folder type.</summary>
    public static readonly FolderType Standard = new(FolderTypeEnum.StandardId, StandardRootFolderOid,
        CustomPropertiesType.STANDARD, () => CustomizedLiterals.Standards, typeof(Standard),
        StatusKey.StandardFolderCacheStatusGuid, Permission.ChangeStandardFolder, Permission.StandardR);

    /// <summary>Predefined recipe (result) folder type.</summary>
    public static readonly FolderType Result = new(FolderTypeEnum.ResultId, RecipeRootFolderOid, CustomPropertiesType.RESULT,
        () => LiteralsResx.RECIPES, typeof(Recipe),  StatusKey.ResultFolderCacheStatusGuid, Permission.ChangeRecipeFolder, Permission.RecipeR);

    /// <summary>Predefined template folder type for recipes.</summary>
    public static readonly FolderType Template = new(FolderTypeEnum.TemplateId, TemplateRootFolderOid,
        CustomPropertiesType.RESULT, () => LiteralsResx.TEMPLATES, typeof(Recipe), StatusKey.TemplateFolderCacheStatusGuid,
        Permission.ChangeTemplateFolder, Permission.CmTemplateR);

    /// <summary>Predefined calibration folder type.</summary>
    public static readonly FolderType Calibration = new(FolderTypeEnum.CalibrationId, CalibrationRootFolderOid,
        CustomPropertiesType.SAMPLE, () => "---", null, StatusKey.CalibrationFolderCacheStatusGuid);

    /// <summary>Predefined calibration backing folder type.</summary>
    public static readonly FolderType CalibrationBacking = new(FolderTypeEnum.CalibrationBackingId, CalibrationBackingRootFolderOid,
        CustomPropertiesType.SUBSTRATE, () => LiteralsResx.CALIBRATION_SUBSTRATES, typeof(Substrate),
        StatusKey.CalibrationBackingFolderCacheStatusGuid, Permission.ChangeCalibrationsubstrateFolder,
        Permission.CalibrationSubstrateR);

    /// <summary>Predefined brand folder type.</summary>
    public static readonly FolderType Brand = new(FolderTypeEnum.BrandId, BrandRootFolderOid, CustomPropertiesType.BRAND,
        () => CustomizedLiterals.Brands, typeof(Brand), StatusKey.BrandFolderCacheStatusGuid, Permission.ChangeBrandFolder,
        Permission.BrandView);

    /// <summary>Predefined QC job folder type.</summary>
    public static readonly FolderType QcJob = new(FolderTypeEnum.QcJobId, QcJobRootFolderOid, CustomPropertiesType.JOB,
        () => "---", null, StatusKey.JobFolderCacheStatusGuid, Permission.ChangeQcjobsFolder);

    /// <summary>Predefined QC template folder type.</summary>
    public static readonly FolderType QcTemplate = new(FolderTypeEnum.QcTemplateId, QcTemplateRootFolderOid,
        CustomPropertiesType.JOB, () => "---", null, StatusKey.JobTemplateFolderCacheStatusGuid, Permission.ChangeQcmethodFolder);

    /// <summary>Predefined QC job folder type.</summary>
    public static readonly FolderType QcJobFolder = new(FolderTypeEnum.QcJobFolderId, QcJobFolderRootFolderOid,
        CustomPropertiesType.JOB, () => LiteralsResx.QC_JOBS, typeof(JobBase), StatusKey.QcJobsFolderCacheStatusGuid,
        Permission.ChangeQcjobsFolder, Permission.JobView);

    /// <summary>Predefined QC template folder type.</summary>
    public static readonly FolderType QcTemplateFolder = new(FolderTypeEnum.QcTemplateFolderId, QcTemplateFolderRootFolderOid,
        CustomPropertiesType.JOB, () => LiteralsResx.QC_TEMPLATES, typeof(JobBase),
        StatusKey.QcMethodFolderCacheStatusGuid, Permission.ChangeQcmethodFolder, Permission.QcTemplateR);

    /// <summary>Predefined can folder type.</summary>
    public static readonly FolderType Can = new(FolderTypeEnum.CanId, CanRootFolderOid, CustomPropertiesType.NONE,
        () => LiteralsResx.CANS, typeof(CanData), StatusKey.CanFolderCacheStatusGuid, Permission.ChangeCanFolder, Permission.CanR);

    /// <summary>Predefined production data folder type.</summary>
    public static readonly FolderType ProductionData = new(FolderTypeEnum.ProductionDataId,
        ProductionDataRootFolderOid, CustomPropertiesType.PRODUCTIONDATA,
        () => LiteralsResx.PRODUCTION_DATA, typeof(ProductionData), StatusKey.ProductionDataFolderCacheStatusGuid,
        Permission.ChangeProducedFolder, Permission.ProductionDataR);

    /// <summary>Predefined colorant set folder type.</summary>
    public static readonly FolderType ColorantSet = new(FolderTypeEnum.ColorantSetId, ColorantSetRootFolderOid,
        CustomPropertiesType.NONE, () => LiteralsResx.COLORANT_SETS, typeof(ColorantSet),
        StatusKey.ColorantSetFolderCacheStatusGuid, Permission.ChangeColorantsetFolder, Permission.ColorantsetR);

    /// <summary>Predefined spectrometer folder type.</summary>
    public static readonly FolderType SpectroMeter = new(FolderTypeEnum.SpectroMeterId, SpectrometerRootFolderOid,
        CustomPropertiesType.NONE, () => "---", null, StatusKey.SpectroMeterFolderCacheStatusGuid);

    /// <summary>Predefined standard template folder type.</summary>
    public static readonly FolderType StandardTemplate = new(FolderTypeEnum.StandardTemplateId,
        StandardTemplateRootFolderOid, CustomPropertiesType.STANDARD,
        () => string.Format(LiteralsResx.Z0Templates, CustomizedLiterals.Standard), typeof(Standard),
        StatusKey.StandardTemplateFolderCacheStatusGuid, Permission.ChangeStandardtemplateFolder,
        Permission.StandardTemplateR);

    /// <summary>Predefined report template folder type.</summary>
    public static readonly FolderType ReportTemplate = new(FolderTypeEnum.ReportTemplateId, ReportTemplateRootFolderOid,
        CustomPropertiesType.NONE, () => LiteralsResx.REPORT_TEMPLATES, typeof(ReportSettings),
        StatusKey.ReportTemplateFolderCacheStatusGuid, Permission.ChangeReporttemplateFolder,
        Permission.ReportTemplateViewUse);

    /// <summary>Predefined product template folder type.</summary>
    public static readonly FolderType ProductTemplate = new(FolderTypeEnum.ProductTemplateId,
        ProductTemplateRootFolderOid, CustomPropertiesType.NONE, () => LiteralsResx.ProductTemplates,
        typeof(ProductTemplate), StatusKey.ProductTemplateFolderCacheStatusGuid, Permission.ChangeProductTemplateFolder,
        Permission.ProductTemplateViewUse);

    /// <summary>Predefined ColorQuality folder type.</summary>
    public static readonly FolderType ColorQuality = new(FolderTypeEnum.ColorQualityId, ColorQualityRootFolderOid,
        CustomPropertiesType.ColorQualityJob, () => LiteralsResx.ColorQualityJobs,
        typeof(ColorQuality), StatusKey.ColorQualityFolderCacheStatusGuid, Permission.ChangeColorQualityFolder,
        Permission.ColorQualityViewUse);

    /// <summary>Predefined ColorQualityTemplate folder type</summary>
    public static readonly FolderType ColorQualityTemplate = new(FolderTypeEnum.ColorQualityTemplateId,
        ColorQualityTemplateRootFolderOid, CustomPropertiesType.NONE, () => LiteralsResx.ColorQualityTemplates,
        typeof(ColorQuality), StatusKey.ColorQualityTemplateFolderCacheStatusGuid,
        Permission.ChangeColorQualityTemplateFolder, Permission.ColorQualityTemplateViewUse);

    /// <summary>Predefined ColorQualityReportTemplate folder type</summary>
    public static readonly FolderType ColorQualityReportTemplate = new(FolderTypeEnum.ColorQualityReportTemplateId,
        ColorQualityReportTemplateRootFolderOid, CustomPropertiesType.NONE, () => LiteralsResx.ColorQualityReportTemplates,
        typeof(ColorQualityReportTemplate), StatusKey.ColorQualityReportTemplateFolderCacheStatusGuid,
        Permission.ChangeColorQualityReportTemplateFolder, Permission.ColorQualityReportTemplateViewUse);
    #endregion

    /// <summary>
    /// Initializes a new instance of the FolderType class.
    /// </summary>
    /// <param name="typeEnum">The enum identifier for this folder type.</param>
    /// <param name="rootFolderOid">The root folder object identifier.</param>
    /// <param name="customPropertiesType">The custom properties type.</param>
    /// <param name="displayNameDelegate">Delegate to get the display name.</param>
    /// <param name="contentType">Content type for entities in this folder.</param>
    /// <param name="folderCacheStatusGuid">Cache status GUID.</param>
    /// <param name="folderReadWritePermission">Read/write permission.</param>
    /// <param name="readContentPermission">Read content permission.</param>
    private FolderType(FolderTypeEnum typeEnum, Guid rootFolderOid, CustomPropertiesType customPropertiesType,
        Func<string> displayNameDelegate, Type? contentType, Guid folderCacheStatusGuid,
        Permission? folderReadWritePermission = null, Permission? readContentPermission = null)
    {
        // Id and Enum always describe the same value; for example FolderTypeEnum.CanId gives Id
        // 11.
        Id = (int)typeEnum;
        Enum = typeEnum;
        // Only stored here; it is first invoked when DisplayName is read.
        this.displayNameDelegate = displayNameDelegate;
        // May be null, as for Unknown, Calibration, QcJob, QcTemplate and SpectroMeter, and
        // GuessFolderType never returns such types.
        ContentType = contentType;
        // Must differ from every other instance's value, which the FolderCacheKeys registration
        // below enforces. FolderTypeCacheStatusKeyMap repeats these same enum to GUID pairs
        // separately.
        FolderCacheStatusGuid = folderCacheStatusGuid;
        RootFolderOid = rootFolderOid;
        CustomPropertiesType = customPropertiesType;
        // Both permissions default to null. Unknown, Calibration and SpectroMeter pass neither,
        // and QcJob and QcTemplate pass only the read/write permission, leaving
        // ReadContentPermission null.
        FolderReadWritePermission = folderReadWritePermission;
        ReadContentPermission = readContentPermission;

        // Registration comes after every property is set, so the instance stored in the
        // dictionaries is already fully populated.
        try
        {
            // Dictionary.Add throws ArgumentException when a second instance uses the same enum
            // value. Because this runs inside static field initializers, the wrapped exception
            // surfaces as a TypeInitializationException and FolderType cannot be used afterwards.
            Identification.Add(Enum, this);
        }
        catch (Exception ex)
        {
            // Rethrown with the enum name in the message, keeping the original as the inner
            // exception.
            throw new Exception($"Could not add item '{Enum}'.", ex);
        }

        // Runs only after the enum entry was added, so a cache GUID clash is reported with that
        // enum entry already in Identification.
        try
        {
            FolderCacheKeys.Add(FolderCacheStatusGuid, this);
        }
        catch (Exception ex)
        {
            // Reports the clashing GUID; the inner exception is the ArgumentException from Add.
            throw new Exception($"Could not add item '{FolderCacheStatusGuid}'.", ex);
        }
    }

    /// <summary>
    /// Gets a folder type by its numeric identifier.
    /// </summary>
    /// <param name="folderTypeId">The numeric folder type ID.</param>
    /// <returns>The corresponding FolderType instance.</returns>
    public static FolderType GetFolderType(int folderTypeId)
    {
        // The cast does no range check, so any int is accepted. For example, 4 gives Result, while
        // 6, which no member uses, and 26, which is ReferenceStandardId with no instance, both
        // fall through to Unknown in the enum overload.
        return GetFolderType((FolderTypeEnum)folderTypeId);
    }

    /// <summary>
    /// Gets a folder type by its enum value.
    /// </summary>
    /// <param name="folderTypeEnum">The folder type enum value.</param>
    /// <returns>The corresponding FolderType instance, or Unknown if not found.</returns>
    public static FolderType GetFolderType(FolderTypeEnum folderTypeEnum)
    {
        // Never returns null: a value with no registered instance yields the Unknown instance, so
        // callers cannot tell a miss from a genuine Unknown lookup.
        return Identification.TryGetValue(folderTypeEnum, out var folderType) ? folderType : Unknown;
    }

    /// <summary>
    /// Gets a folder type from its DTO enum representation.
    /// </summary>
    /// <param name="folderTypeEnum">The folder type DTO enum value.</param>
    /// <returns>The corresponding FolderType instance.</returns>
    public static FolderType GetFolderType(FolderTypeDtoEnum folderTypeEnum)
    {
        // Unlike the int and enum overloads, this has no Unknown fallback of its own; the result,
        // for unmapped values too, is whatever FolderTypeDtoMap.Get produces.
        return FolderTypeDtoMap.Get(folderTypeEnum);
    }

    /// <summary>
    /// Gets a folder type from its cache status GUID.
    /// </summary>
    /// <param name="folderCacheKey">The cache status GUID.</param>
    /// <returns>The corresponding FolderType instance, or Unknown if not found.</returns>
    public static FolderType FromFolderCacheKey(Guid folderCacheKey)
    {
        // Reverse of FolderCacheStatusGuid: Guid.Empty, or any GUID no instance was built with,
        // returns Unknown and never null.
        return FolderCacheKeys.TryGetValue(folderCacheKey, out var folderType) ? folderType : Unknown;
    }

    /// <summary>
    /// Guesses the folder type based on the content type.
    /// </summary>
    /// <param name="contentType">The content type to guess from.</param>
    /// <returns>The matching FolderType, or null if no match found.</returns>
    public static FolderType? GuessFolderType(Type contentType)
    {
        // Tests each registered type's ContentType with IsAssignableFrom, so a subclass of a
        // content type also matches, and returns the first hit. Several types share a content
        // type: Catalog, Standard and StandardTemplate share Standard, Result and Template share
        // Recipe, Backing and CalibrationBacking share Substrate, QcJobFolder and QcTemplateFolder
        // share JobBase, and ColorQuality and ColorQualityTemplate share ColorQuality. Which of
        // them is returned depends on the order in which Identification.Values enumerates. Types
        // with a null ContentType never match, and no match yields null.
        return AllFolderTypes.FirstOrDefault(x => x.ContentType?.IsAssignableFrom(contentType) ?? false);
    }

    /// <summary>
    /// Gets the corresponding folder type from a search data type.
    /// </summary>
    /// <param name="searchDataType">The search data type enum value.</param>
    /// <returns>The corresponding FolderType, or null if not found.</returns>
    public static FolderType? GetFolderType(SearchDataTypeEnum searchDataType)
    {
        // Only six search data types map to a folder type, and any other value yields null rather
        // than Unknown. SearchDataTypeEnum.QcJob maps to QcJob, whose ContentType is null and
        // whose IsRealFolder is false, not to QcJobFolder.
        return searchDataType switch
        {
            SearchDataTypeEnum.Brand => Brand,
            SearchDataTypeEnum.Catalog => Catalog,
            SearchDataTypeEnum.ColorQuality => ColorQuality,
            SearchDataTypeEnum.Result => Result,
            SearchDataTypeEnum.Standard => Standard,
            SearchDataTypeEnum.QcJob => QcJob,
            _ => null
        };
    }

    /// <summary>
    /// Gets all defined folder types.
    /// </summary>
    public static IReadOnlyCollection<FolderType> AllFolderTypes => Identification.Values;

    /// <summary>
    /// Returns a string representation of this folder type.
    /// </summary>
    /// <returns>The enum name as a string.</returns>
    public override string ToString()
    {
        // Returns the enum member name, so Backing prints as "BackingId"; FolderTypeCommandMap's
        // error message relies on this through string interpolation.
        return Enum.ToString();
    }
}
