using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Framework.Collections;

namespace Selratia.DataLayer;

/// <summary>
/// Registry of the columns sent to the insert and update procedures for each stored table. Each
/// table is held both as an ordered array, used as parameter lists, and as a set for membership
/// checks.
/// </summary>
public class PersistentColumnsProvider
{
    private static PersistentColumnsProvider instance;

    private readonly MDictionary<string, string[]> columnsPerTableAsArray;

    private readonly MDictionary<string, ISet<string>> columnsPerTableAsSet;

    /// <summary>
    /// Lazily created under a lock, with a second null check, so concurrent first callers still
    /// create only one instance.
    /// </summary>
    public static PersistentColumnsProvider Instance
    {
        get
        {
            if (instance == null)
            {
                lock (typeof(PersistentColumnsProvider))
                {
                    if (instance == null)
                    {
                        instance = new PersistentColumnsProvider();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Fills the registry once. Tables built from typed dataset columns follow renames in the
    /// dataset. String-literal tables must match the database and dataset names by hand.
    /// </summary>
    private PersistentColumnsProvider()
    {
        columnsPerTableAsArray = new MDictionary<string, string[]>();
        columnsPerTableAsSet = new MDictionary<string, ISet<string>>();
        SampleDS.SampleDataTable val = new SampleDS.SampleDataTable();
        // The key is the typed table's own TableName, so callers must look it up by that name.
        AddTable(
        val.TableName,
        val.Sample_OIDColumn.ColumnName,
        val.SampleTypeColumn.ColumnName,
        val.Backing_Sample_OIDColumn.ColumnName,
        val.Whitebase_SampleOIDColumn.ColumnName,
        val.NameColumn.ColumnName,
        val.MemoColumn.ColumnName,
        val.ContrastColumn.ColumnName,
        val.ThicknessColumn.ColumnName,
        val.ViscosityColumn.ColumnName,
        val.TopcoatColumn.ColumnName,
        val.TiterColumn.ColumnName,
        val.TechnologyColumn.ColumnName,
        val.ContactColumn.ColumnName,
        val.LColumn.ColumnName,
        val.aColumn.ColumnName,
        val.bColumn.ColumnName,
        val.CColumn.ColumnName,
        val.hColumn.ColumnName,
        val.Offset_LColumn.ColumnName,
        val.Offset_aColumn.ColumnName,
        val.Offset_bColumn.ColumnName,
        val.Offset_CColumn.ColumnName,
        val.Offset_hColumn.ColumnName,
        val.Offset_GlossColumn.ColumnName,
        val.CreationDateColumn.ColumnName,
        val.ModificationDateColumn.ColumnName,
        val.SelectedCalibrationColumn.ColumnName,
        val.BatchAmountColumn.ColumnName,
        val.MetallicColumn.ColumnName,
        val.Master_Sample_OIDColumn.ColumnName,
        val.Fulltone_Sample_OIDColumn.ColumnName,
        val.Grouping_Sample_OIDColumn.ColumnName,
        val.BreakdownLevelColumn.ColumnName,
        val.StatusColumn.ColumnName,
        val.ExpirationDateColumn.ColumnName,
        val.IDColumn.ColumnName,
        val.ColorPreviewColumn.ColumnName,
        val.ConcentrationColumn.ColumnName,
        val.SubstrateFactorColumn.ColumnName,
        val.RenderCorrectionColumn.ColumnName,
        val.SampleCodeColumn.ColumnName,
        val.FormulationTypeColumn.ColumnName,
        val.ColorimetrySampleTypeColumn.ColumnName,
        val.ManuallyChangedColumn.ColumnName,
        val.SharedBlob_OIDColumn.ColumnName,
        val.SamplingAmountColumn.ColumnName,
        val.FormulationParametersColumn.ColumnName,
        val.FormulationParametersOidColumn.ColumnName,
        val.PigmentWeightColumn.ColumnName,
        val.BinderWeightColumn.ColumnName);
        SampleDS.SolidRecipeDataTable val2 = new SampleDS.SolidRecipeDataTable();
        // The key here is the literal "SolidRecipe", not val2.TableName.
        AddTable(
        "SolidRecipe",
        val2.SolidRecipe_OIDColumn.ColumnName,
        val2.Sample_OIDColumn.ColumnName,
        val2.SequenceColumn.ColumnName,
        val2.Ingredient_OIDColumn.ColumnName,
        val2.Ingredient_TypeColumn.ColumnName,
        val2.IngredientNameColumn.ColumnName,
        val2.ConcentrationColumn.ColumnName,
        val2.IngredientBindConcColumn.ColumnName,
        val2.IngredientConcColumn.ColumnName,
        val2.IngredientDensityColumn.ColumnName,
        val2.FormulationConcentrationColumn.ColumnName,
        val2.FormulationConcentration_1Column.ColumnName,
        val2.ViscosityColumn.ColumnName,
        val2.SolvConcColumn.ColumnName,
        val2.InkConcColumn.ColumnName,
        val2.UnitColumn.ColumnName,
        val2.ExpertRatingColumn.ColumnName,
        val2.IngredientPriceColumn.ColumnName,
        val2.IsFixedColumn.ColumnName,
        val2.ColorPreviewColumn.ColumnName,
        val2.ColorIndexColumn.ColumnName,
        val2.Ingredient_ColorGroupColumn.ColumnName,
        val2.InkPasteConcColumn.ColumnName,
        val2.ProductCodeColumn.ColumnName,
        val2.LotNoColumn.ColumnName,
        val2.CommentColumn.ColumnName,
        val2.FixFormulationConcentrationColumn.ColumnName);
        AddTable(
        "SpectrumConditions",
        "SpectrumConditions_OID",
        "Mode",
        "Geometry",
        "Specular",
        "FirstValue",
        "Step",
        "ValuesCount",
        "XUnit",
        "YUnit",
        "Origin",
        "InstrumentSupplier",
        "InstrumentType",
        "InstrumentSerialNumber",
        "OriginInfo",
        "Aperture",
        "CutOff",
        "BandpassCorrectedState");
        AddTable("Sample_Spectrum", "Sample_Spectrum_OID", "Sample_OID", "Spectrum_OID", "Sequence", "Text", "MeasurementID", "CreationDate", "ColibriUser", "SurfaceTemperature", "UnitTemperature", "Humidity");
        AddTable("Spectrum", "Spectrum_OID", "SpectrumConditions_OID", "Sequence", "IlluminationAngle", "DetectionAngle", "XData", "YData", "Label", "Info", "InstrumentCorrection", "Sample_Spectrum_OID", "OverwhiteSpectrum_Oid");
        AddTable("IngredientCalibration", "IngredientCalibration_OID", "Ingredient_OID", "Sample_OID", "UsageList");
        // The _i columns mirror the plain limit columns one to one.
        AddTable("Sample_Limits", "Sample_Limits_OID", "Sample_OID", "dE_CIELab", "dE_94", "dE_2000", "lL", "uL", "la", "ua", "lb", "ub", "lC", "uC", "lh", "uh", "lX", "uX", "lY", "uY", "lZ", "uZ", "dCMC", "dFMC2", "dE_Hunter", "Light", "Observer", "BorderlinePercent", "dCMC_l", "dCMC_c", "dE_94_kl", "dE_94_kc", "dE_94_kh", "dE_2000_kl", "dE_2000_kc", "dE_2000_kh", "SpectrumCorrectionMode", "Name", "TargetColorDepth", "MetamerismLight_1", "MetamerismLight_2", "deltaDotGain", "deltaDensity_ANSI_T", "delta_Density_DIN", "IsDIN6175_1", "dDIN6175_2", "dDIN6175_2_paintout", "Sequence", "LimitsOrder", "DefaultLimit", "ApplySaunderson", "SubtractGlossStd", "GlossSubtractionStd", "SubtractGlossSample", "GlossSubtractionSample", "dE_CIELab_i", "dE_94_i", "dE_2000_i", "lL_i", "uL_i", "la_i", "ua_i", "lb_i", "ub_i", "lC_i", "uC_i", "lh_i", "uh_i", "lX_i", "uX_i", "lY_i", "uY_i", "lZ_i", "uZ_i", "dCMC_i", "dFMC2_i", "dE_Hunter_i", "dCMC_l_i", "dCMC_c_i", "dE_94_kl_i", "dE_94_kc_i", "dE_94_kh_i", "dE_2000_kl_i", "dE_2000_kc_i", "dE_2000_kh_i", "dDIN6175_2_i", "dDIN6175_2_paintout_i", "UseExplicitInnerLimits", "Angle", "Display", "Active", "InstrumentOffset", "InstrumentFactor", "lGloss", "uGloss", "lGloss_i", "uGloss_i", "LimitBlob", "uDeltaDensityIsoE", "lDeltaDensityIsoE", "uDeltaDensityIsoE_i", "lDeltaDensityIsoE_i", "MidToneSpread", "MidToneSpread_i", "DeltaSpotColorToneValue", "DeltaSpotColorToneValue_i", "FilterStandardStatus", "StatusRelativeMode", "DensityLambdaMaxRelativeMode", "DensityDinRelativeMode", "DensityIsoERelativeMode", "DensityIsoTRelativeMode", "uDensityIsoE", "lDensityIsoE", "uDensityIsoE_i", "lDensityIsoE_i", "lBrillianceIndex", "uBrillianceIndex", "lBrillianceIndex_i", "uBrillianceIndex_i", "lDeltaBrillianceIndex", "uDeltaBrillianceIndex", "lDeltaBrillianceIndex_i", "uDeltaBrillianceIndex_i", "lSurfaceTemperature", "uSurfaceTemperature", "lSurfaceTemperature_i", "uSurfaceTemperature_i");
        AddTable("Sample_Spectrum_Ext", "Sample_Spectrum_OID", "Graininess", "Coarseness", "DiffuseCoarseness", "Flop", "SparkleGrade15", "SparkleGrade45", "SparkleGrade75", "SparkleArea15", "SparkleArea45", "SparkleArea75", "SparkleInt15", "SparkleInt45", "SparkleInt75", "LORVENEX15", "LORVENEX45", "LORVENEX75", "Glint25", "Glint45", "Glint75", "Gloss", "BrillianceIndex");
        AddTable("Design", "Design_OID", "Brand_OID", "Name", "Memo", "State", "CreationDate", "Creator", "ModificationDate", "Modifier", "JobFolder_OID");
        AddTable("Artwork", "Artwork_OID", "Design_OID", "Image_OID", "Name", "ThumbnailWidth", "ThumbnailHeight", "CreationDate", "Creator", "ModificationDate", "Modifier");
        AddTable("Design_Sample", "Design_Sample_OID", "Design_OID", "Sample_OID");
        AddTable("Design_Result", "Design_Result_OID", "Design_OID", "ResultTemplate_OID", "ResultTemplateSequence");
        AddTable("Design_Job", "Design_Job_OID", "Design_OID", "Folder_OID");
        AddTable("Artwork_Sample", "Artwork_Sample_OID", "Artwork_OID", "Sample_OID");
        AddTable("Artwork_Result", "Artwork_Result_OID", "Artwork_OID", "ResultTemplate_OID", "ResultTemplateSequence");
        AddTable("Measurement_Point", "Measurement_Point_OID", "Artwork_Sample_OID", "Type", "Shape", "X_Coord", "Y_Coord", "Width", "Height");
        AddTable("Feasibility", "Feasibility_OID", "Sample_OID", "ResultTemplate_OID", "ResultTemplateSequence", "Design_OID", "CreationDate", "Creator", "ModificationDate", "Modifier", "Result_OID", "ResultSequence", "Passed");
        // "Image" and "ImageRelation" are the keys ImageDO reads when it builds its save
        // procedures.
        AddTable("Image", "Image_OID", "Sequence", "MimeType", "Width", "Height", "PixelFormat", "Source", "Data", "Remarks", "PreviewX", "PreviewY", "PreviewWidth", "PreviewHeight", "Hashkey");
        AddTable("ImageRelation", "ImageRelationOID", "Image_OID", "Foreign_Key_OID", "Foreign_Key_Table");
        AddTable("Brand", "Brand_OID", "Folder_OID", "Name", "Memo", "CreationDate", "Creator", "ModificationDate", "Modifier", "ID", "Status");
        AddTable("Brand_Sample", "Brand_Sample_OID", "Brand_OID", "Sample_OID");
        AddTable("CanData", "CanData_OID", "FormulationType", "Name", "PrefilledAmount", "TotalAmount", "MinimumAmount", "ColorantSet_OID", "Result_OID", "PrefilledTolerance", "BucketTara", "DosageUnit", "ManualOnTooSmall", "NumberOfDecimals", "NumberOfDecimalsPercent", "NumberOfLabelsPerCan", "NumberOfAdditionalLabels", "LabelAutoPrint", "PrefilledEditable", "PrefilledFromBalance", "ShowTotalPercentage", "ShowPrefilledPercentage", "ShowTotalAmount", "ShowPrefilledAmount", "ShowDispenseAmount", "ShowDispensePercentage", "Grouping_OID", "ProductName", "ShowProductionCost", "ShowRecipeCost", "ShowDispensedCost", "Binder_OID");
        AddTable("Folder_CanData", "Folder_CanData_OID", "Folder_OID", "CanData_OID");
        AddTable("ProductionData", "ProductionData_OID", "Folder_OID", "CanData_OID", "TotalAmount", "Machine_OID", "Result_OID", "ResultSequence", "CustomerName", "State", "CreationDate", "DueDate", "ProducedDate", "CanAmount", "OrderNumber", "NumberOfCans", "NumberProducedCans", "PartialDispensedInfo", "ColibriUser");
        AddTable("ColorantSet", "ColorantSet_OID", "Name", "Memo", "Info", "Status", "TranslationCode", "SortOrder", "DefaultFormulationType", "IsTransparent", "DefaultThickness", "DefaultThicknessUnit", "DefaultInkDisplayType", "IsOpaque", "DefaultViscosityUnit", "DefaultTiter", "HasViscosity", "HasSolvent", "Industry_OID", "SubIndustry_OID", "TopcoatThickness", "OpticalContact", "HasTechnicalBinder", "WorkWithDefaultBlack", "WorkWithDefaultWhite", "Folder_OID", "SolventName", "TechnicalBinderName", "Abbreviation", "MinThickness", "MaxThickness", "ThicknessStep", "GravimetricVolumetricModeEnum", "UsDefaultThicknessUnit", "DefaultViscosity", "InkInputType", "CreationDate", "ModificationDate");
        ResultDS.ResultDataTable val3 = new ResultDS.ResultDataTable();
        AddTable(
        val3.TableName,
        val3.Result_OIDColumn.ColumnName,
        val3.SequenceColumn.ColumnName,
        val3.ResultTypeColumn.ColumnName,
        val3.NameColumn.ColumnName,
        val3.MemoColumn.ColumnName,
        val3.Folder_OIDColumn.ColumnName,
        val3.Industry_OIDColumn.ColumnName,
        val3.SubIndustry_OIDColumn.ColumnName,
        val3.ColorantSetColumn.ColumnName,
        val3.LightColumn.ColumnName,
        val3.Standard_Sample_OIDColumn.ColumnName,
        val3.Target_Sample_OIDColumn.ColumnName,
        val3.Predicted_Sample_OIDColumn.ColumnName,
        val3.Physical_Sample_OIDColumn.ColumnName,
        val3.LifecycleStatusColumn.ColumnName,
        val3.TemplateDataColumn.ColumnName,
        val3.CombinatoricsParametersColumn.ColumnName,
        val3.FormulationParametersColumn.ColumnName,
        val3.CalculationParametersColumn.ColumnName,
        val3.ExpertSystemParametersColumn.ColumnName,
        val3.ReportSettingsColumn.ColumnName,
        val3.CreationDateColumn.ColumnName,
        val3.ModificationDateColumn.ColumnName,
        val3.ColibriUserColumn.ColumnName,
        val3.ColorPreviewColumn.ColumnName,
        val3.ResultCodeColumn.ColumnName,
        val3.CategoryColumn.ColumnName,
        val3.SortOrderColumn.ColumnName,
        val3.UsePhysSampleInCorrectionColumn.ColumnName,
        val3.RecipeTypeColumn.ColumnName,
        val3.TemplateDataOidColumn.ColumnName,
        val3.CombinatoricsParametersOidColumn.ColumnName,
        val3.FormulationParametersOidColumn.ColumnName,
        val3.CalculationParametersOidColumn.ColumnName,
        val3.ExpertSystemParametersOidColumn.ColumnName);
        ChangeLogDs.ChangeLogDataTable val4 = new ChangeLogDs.ChangeLogDataTable();
        AddTable(
        val4.TableName, 
        val4.OidColumn.ColumnName, 
        val4.RecordOidColumn.ColumnName, 
        val4.RecordSequenceColumn.ColumnName, 
        val4.UserOidColumn.ColumnName, 
        val4.UserIdColumn.ColumnName, 
        val4.UserDisplayNameColumn.ColumnName, 
        val4.UserEMailColumn.ColumnName, 
        val4.TimeStampColumn.ColumnName, 
        val4.EntityTypeColumn.ColumnName, 
        val4.EventTypeColumn.ColumnName, 
        val4.ChangeColumn.ColumnName);
    }

    /// <summary>
    /// Returns the ordered column list that was registered for the table.
    /// </summary>
    public string[] GetColumnNames(string tableName)
    {
        return columnsPerTableAsArray.Get(tableName);
    }

    /// <summary>
    /// Same columns as GetColumnNames, but as a set; a repeated column name appears only once here.
    /// </summary>
    public ISet<string> GetColumnNameSet(string tableName)
    {
        return columnsPerTableAsSet.Get(tableName);
    }

    /// <summary>
    /// Indexer assignment means a second registration under the same name replaces the first, in
    /// both collections.
    /// </summary>
    private void AddTable(string tableName, params string[] columnNames)
    {
        columnsPerTableAsArray[tableName] = columnNames;
        // The set is built from the same array, so the two views always hold the same names.
        columnsPerTableAsSet[tableName] = new HashSet<string>(columnNames);
    }
}
