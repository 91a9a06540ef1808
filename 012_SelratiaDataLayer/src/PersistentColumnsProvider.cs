/*
 * Holds a fixed, process-wide map from table names to the column names that are persisted for each
 * table. Callers such as ImageDO read it when building insert and update procedure calls. The map
 * is filled once, in the private constructor, the first time Instance is read, and is not changed
 * afterwards by any shown member. Each table is stored twice: as an ordered array for building
 * parameter lists and as a set for membership checks. Some tables take their names from typed
 * dataset tables; the rest are written as literal strings.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Framework.Collections;

namespace Selratia.DataLayer;

public class PersistentColumnsProvider
{
    /// <summary>
    /// Set once by Instance and then shared by every caller.
    /// </summary>
    private static PersistentColumnsProvider instance;

    /// <summary>
    /// Keeps the column order exactly as written in the constructor; GetColumnNames returns these
    /// arrays.
    /// </summary>
    private readonly MDictionary<string, string[]> columnsPerTableAsArray;

    /// <summary>
    /// Same columns as the array map, held as hash sets for fast membership tests through
    /// GetColumnNameSet.
    /// </summary>
    private readonly MDictionary<string, ISet<string>> columnsPerTableAsSet;

    /// <summary>
    /// Double-checked creation: the outer test skips the lock once the instance exists, and the
    /// inner test stops a second constructor run when two threads pass the outer test at the same
    /// time.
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
    /// Private, so Instance is the only way to get an object. Every table is registered here in one
    /// go, and no member adds tables later.
    /// </summary>
    private PersistentColumnsProvider()
    {
        columnsPerTableAsArray = new MDictionary<string, string[]>();
        columnsPerTableAsSet = new MDictionary<string, ISet<string>>();
        // A typed table is created only to read its generated table and column names, which keeps
        // this list in step with renames in SampleDS.
        SampleDS.SampleDataTable sampleTable = new SampleDS.SampleDataTable();
        AddTable(
        sampleTable.TableName,
        sampleTable.Sample_OIDColumn.ColumnName,
        sampleTable.SampleTypeColumn.ColumnName,
        sampleTable.Backing_Sample_OIDColumn.ColumnName,
        sampleTable.Whitebase_SampleOIDColumn.ColumnName,
        sampleTable.NameColumn.ColumnName,
        sampleTable.MemoColumn.ColumnName,
        sampleTable.ContrastColumn.ColumnName,
        sampleTable.ThicknessColumn.ColumnName,
        sampleTable.ViscosityColumn.ColumnName,
        sampleTable.TopcoatColumn.ColumnName,
        sampleTable.TiterColumn.ColumnName,
        sampleTable.TechnologyColumn.ColumnName,
        sampleTable.ContactColumn.ColumnName,
        sampleTable.LColumn.ColumnName,
        sampleTable.aColumn.ColumnName,
        sampleTable.bColumn.ColumnName,
        sampleTable.CColumn.ColumnName,
        sampleTable.hColumn.ColumnName,
        sampleTable.Offset_LColumn.ColumnName,
        sampleTable.Offset_aColumn.ColumnName,
        sampleTable.Offset_bColumn.ColumnName,
        sampleTable.Offset_CColumn.ColumnName,
        sampleTable.Offset_hColumn.ColumnName,
        sampleTable.Offset_GlossColumn.ColumnName,
        sampleTable.CreationDateColumn.ColumnName,
        sampleTable.ModificationDateColumn.ColumnName,
        sampleTable.SelectedCalibrationColumn.ColumnName,
        sampleTable.BatchAmountColumn.ColumnName,
        sampleTable.MetallicColumn.ColumnName,
        sampleTable.Master_Sample_OIDColumn.ColumnName,
        sampleTable.Fulltone_Sample_OIDColumn.ColumnName,
        sampleTable.Grouping_Sample_OIDColumn.ColumnName,
        sampleTable.BreakdownLevelColumn.ColumnName,
        sampleTable.StatusColumn.ColumnName,
        sampleTable.ExpirationDateColumn.ColumnName,
        sampleTable.IDColumn.ColumnName,
        sampleTable.ColorPreviewColumn.ColumnName,
        sampleTable.ConcentrationColumn.ColumnName,
        sampleTable.SubstrateFactorColumn.ColumnName,
        sampleTable.RenderCorrectionColumn.ColumnName,
        sampleTable.SampleCodeColumn.ColumnName,
        sampleTable.FormulationTypeColumn.ColumnName,
        sampleTable.ColorimetrySampleTypeColumn.ColumnName,
        sampleTable.ManuallyChangedColumn.ColumnName,
        sampleTable.SharedBlob_OIDColumn.ColumnName,
        sampleTable.SamplingAmountColumn.ColumnName,
        sampleTable.FormulationParametersColumn.ColumnName,
        sampleTable.FormulationParametersOidColumn.ColumnName,
        sampleTable.PigmentWeightColumn.ColumnName,
        sampleTable.BinderWeightColumn.ColumnName);
        // Same pattern as the sample table, except for the registration key.
        SampleDS.SolidRecipeDataTable solidRecipeTable = new SampleDS.SolidRecipeDataTable();
        // The key here is the literal "SolidRecipe", not solidRecipeTable.TableName.
        AddTable(
        "SolidRecipe",
        solidRecipeTable.SolidRecipe_OIDColumn.ColumnName,
        solidRecipeTable.Sample_OIDColumn.ColumnName,
        solidRecipeTable.SequenceColumn.ColumnName,
        solidRecipeTable.Ingredient_OIDColumn.ColumnName,
        solidRecipeTable.Ingredient_TypeColumn.ColumnName,
        solidRecipeTable.IngredientNameColumn.ColumnName,
        solidRecipeTable.ConcentrationColumn.ColumnName,
        solidRecipeTable.IngredientBindConcColumn.ColumnName,
        solidRecipeTable.IngredientConcColumn.ColumnName,
        solidRecipeTable.IngredientDensityColumn.ColumnName,
        solidRecipeTable.FormulationConcentrationColumn.ColumnName,
        solidRecipeTable.FormulationConcentration_1Column.ColumnName,
        solidRecipeTable.ViscosityColumn.ColumnName,
        solidRecipeTable.SolvConcColumn.ColumnName,
        solidRecipeTable.InkConcColumn.ColumnName,
        solidRecipeTable.UnitColumn.ColumnName,
        solidRecipeTable.ExpertRatingColumn.ColumnName,
        solidRecipeTable.IngredientPriceColumn.ColumnName,
        solidRecipeTable.IsFixedColumn.ColumnName,
        solidRecipeTable.ColorPreviewColumn.ColumnName,
        solidRecipeTable.ColorIndexColumn.ColumnName,
        solidRecipeTable.Ingredient_ColorGroupColumn.ColumnName,
        solidRecipeTable.InkPasteConcColumn.ColumnName,
        solidRecipeTable.ProductCodeColumn.ColumnName,
        solidRecipeTable.LotNoColumn.ColumnName,
        solidRecipeTable.CommentColumn.ColumnName,
        solidRecipeTable.FixFormulationConcentrationColumn.ColumnName);
        // From here on, names are literal strings, so a renamed database or dataset column is not
        // caught by the compiler and must be changed here by hand.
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
        // The first name in each list is the table's own OID column, the same column ImageDO
        // passes alone to its delete procedures for the Image and ImageRelation tables.
        AddTable("Sample_Spectrum", "Sample_Spectrum_OID", "Sample_OID", "Spectrum_OID", "Sequence", "Text", "MeasurementID", "CreationDate", "ColibriUser", "SurfaceTemperature", "UnitTemperature", "Humidity");
        AddTable("Spectrum", "Spectrum_OID", "SpectrumConditions_OID", "Sequence", "IlluminationAngle", "DetectionAngle", "XData", "YData", "Label", "Info", "InstrumentCorrection", "Sample_Spectrum_OID", "OverwhiteSpectrum_Oid");
        AddTable("IngredientCalibration", "IngredientCalibration_OID", "Ingredient_OID", "Sample_OID", "UsageList");
        // Long list, kept on one line; its order is the order of any parameter list built from
        // GetColumnNames("Sample_Limits").
        AddTable("Sample_Limits", "Sample_Limits_OID", "Sample_OID", "dE_CIELab", "dE_94", "dE_2000", "lL", "uL", "la", "ua", "lb", "ub", "lC", "uC", "lh", "uh", "lX", "uX", "lY", "uY", "lZ", "uZ", "dCMC", "dFMC2", "dE_Hunter", "Light", "Observer", "BorderlinePercent", "dCMC_l", "dCMC_c", "dE_94_kl", "dE_94_kc", "dE_94_kh", "dE_2000_kl", "dE_2000_kc", "dE_2000_kh", "SpectrumCorrectionMode", "Name", "TargetColorDepth", "MetamerismLight_1", "MetamerismLight_2", "deltaDotGain", "deltaDensity_ANSI_T", "delta_Density_DIN", "IsDIN6175_1", "dDIN6175_2", "dDIN6175_2_paintout", "Sequence", "LimitsOrder", "DefaultLimit", "ApplySaunderson", "SubtractGlossStd", "GlossSubtractionStd", "SubtractGlossSample", "GlossSubtractionSample", "dE_CIELab_i", "dE_94_i", "dE_2000_i", "lL_i", "uL_i", "la_i", "ua_i", "lb_i", "ub_i", "lC_i", "uC_i", "lh_i", "uh_i", "lX_i", "uX_i", "lY_i", "uY_i", "lZ_i", "uZ_i", "dCMC_i", "dFMC2_i", "dE_Hunter_i", "dCMC_l_i", "dCMC_c_i", "dE_94_kl_i", "dE_94_kc_i", "dE_94_kh_i", "dE_2000_kl_i", "dE_2000_kc_i", "dE_2000_kh_i", "dDIN6175_2_i", "dDIN6175_2_paintout_i", "UseExplicitInnerLimits", "Angle", "Display", "Active", "InstrumentOffset", "InstrumentFactor", "lGloss", "uGloss", "lGloss_i", "uGloss_i", "LimitBlob", "uDeltaDensityIsoE", "lDeltaDensityIsoE", "uDeltaDensityIsoE_i", "lDeltaDensityIsoE_i", "MidToneSpread", "MidToneSpread_i", "DeltaSpotColorToneValue", "DeltaSpotColorToneValue_i", "FilterStandardStatus", "StatusRelativeMode", "DensityLambdaMaxRelativeMode", "DensityDinRelativeMode", "DensityIsoERelativeMode", "DensityIsoTRelativeMode", "uDensityIsoE", "lDensityIsoE", "uDensityIsoE_i", "lDensityIsoE_i", "lBrillianceIndex", "uBrillianceIndex", "lBrillianceIndex_i", "uBrillianceIndex_i", "lDeltaBrillianceIndex", "uDeltaBrillianceIndex", "lDeltaBrillianceIndex_i", "uDeltaBrillianceIndex_i", "lSurfaceTemperature", "uSurfaceTemperature", "lSurfaceTemperature_i", "uSurfaceTemperature_i");
        // Keyed by Sample_Spectrum_OID, the same column name that is the first entry for
        // Sample_Spectrum.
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
        // Read by ImageDO for usp_Insert_Image and usp_Update_Image; a column added to the Image
        // table must be added here too, or those calls will not include it.
        AddTable("Image", "Image_OID", "Sequence", "MimeType", "Width", "Height", "PixelFormat", "Source", "Data", "Remarks", "PreviewX", "PreviewY", "PreviewWidth", "PreviewHeight", "Hashkey");
        // Read by ImageDO for the ImageRelation insert and update procedures.
        AddTable("ImageRelation", "ImageRelationOID", "Image_OID", "Foreign_Key_OID", "Foreign_Key_Table");
        AddTable("Brand", "Brand_OID", "Folder_OID", "Name", "Memo", "CreationDate", "Creator", "ModificationDate", "Modifier", "ID", "Status");
        AddTable("Brand_Sample", "Brand_Sample_OID", "Brand_OID", "Sample_OID");
        AddTable("CanData", "CanData_OID", "FormulationType", "Name", "PrefilledAmount", "TotalAmount", "MinimumAmount", "ColorantSet_OID", "Result_OID", "PrefilledTolerance", "BucketTara", "DosageUnit", "ManualOnTooSmall", "NumberOfDecimals", "NumberOfDecimalsPercent", "NumberOfLabelsPerCan", "NumberOfAdditionalLabels", "LabelAutoPrint", "PrefilledEditable", "PrefilledFromBalance", "ShowTotalPercentage", "ShowPrefilledPercentage", "ShowTotalAmount", "ShowPrefilledAmount", "ShowDispenseAmount", "ShowDispensePercentage", "Grouping_OID", "ProductName", "ShowProductionCost", "ShowRecipeCost", "ShowDispensedCost", "Binder_OID");
        AddTable("Folder_CanData", "Folder_CanData_OID", "Folder_OID", "CanData_OID");
        AddTable("ProductionData", "ProductionData_OID", "Folder_OID", "CanData_OID", "TotalAmount", "Machine_OID", "Result_OID", "ResultSequence", "CustomerName", "State", "CreationDate", "DueDate", "ProducedDate", "CanAmount", "OrderNumber", "NumberOfCans", "NumberProducedCans", "PartialDispensedInfo", "ColibriUser");
        AddTable("ColorantSet", "ColorantSet_OID", "Name", "Memo", "Info", "Status", "TranslationCode", "SortOrder", "DefaultFormulationType", "IsTransparent", "DefaultThickness", "DefaultThicknessUnit", "DefaultInkDisplayType", "IsOpaque", "DefaultViscosityUnit", "DefaultTiter", "HasViscosity", "HasSolvent", "Industry_OID", "SubIndustry_OID", "TopcoatThickness", "OpticalContact", "HasTechnicalBinder", "WorkWithDefaultBlack", "WorkWithDefaultWhite", "Folder_OID", "SolventName", "TechnicalBinderName", "Abbreviation", "MinThickness", "MaxThickness", "ThicknessStep", "GravimetricVolumetricModeEnum", "UsDefaultThicknessUnit", "DefaultViscosity", "InkInputType", "CreationDate", "ModificationDate");
        // Uses the typed table's generated TableName as key, so this entry follows ResultDS rather
        // than a fixed string.
        ResultDS.ResultDataTable resultTable = new ResultDS.ResultDataTable();
        AddTable(
        resultTable.TableName,
        resultTable.Result_OIDColumn.ColumnName,
        resultTable.SequenceColumn.ColumnName,
        resultTable.ResultTypeColumn.ColumnName,
        resultTable.NameColumn.ColumnName,
        resultTable.MemoColumn.ColumnName,
        resultTable.Folder_OIDColumn.ColumnName,
        resultTable.Industry_OIDColumn.ColumnName,
        resultTable.SubIndustry_OIDColumn.ColumnName,
        resultTable.ColorantSetColumn.ColumnName,
        resultTable.LightColumn.ColumnName,
        resultTable.Standard_Sample_OIDColumn.ColumnName,
        resultTable.Target_Sample_OIDColumn.ColumnName,
        resultTable.Predicted_Sample_OIDColumn.ColumnName,
        resultTable.Physical_Sample_OIDColumn.ColumnName,
        resultTable.LifecycleStatusColumn.ColumnName,
        resultTable.TemplateDataColumn.ColumnName,
        resultTable.CombinatoricsParametersColumn.ColumnName,
        resultTable.FormulationParametersColumn.ColumnName,
        resultTable.CalculationParametersColumn.ColumnName,
        resultTable.ExpertSystemParametersColumn.ColumnName,
        resultTable.ReportSettingsColumn.ColumnName,
        resultTable.CreationDateColumn.ColumnName,
        resultTable.ModificationDateColumn.ColumnName,
        resultTable.ColibriUserColumn.ColumnName,
        resultTable.ColorPreviewColumn.ColumnName,
        resultTable.ResultCodeColumn.ColumnName,
        resultTable.CategoryColumn.ColumnName,
        resultTable.SortOrderColumn.ColumnName,
        resultTable.UsePhysSampleInCorrectionColumn.ColumnName,
        resultTable.RecipeTypeColumn.ColumnName,
        resultTable.TemplateDataOidColumn.ColumnName,
        resultTable.CombinatoricsParametersOidColumn.ColumnName,
        resultTable.FormulationParametersOidColumn.ColumnName,
        resultTable.CalculationParametersOidColumn.ColumnName,
        resultTable.ExpertSystemParametersOidColumn.ColumnName);
        // Last registration; its key is the typed ChangeLogDs table's TableName.
        ChangeLogDs.ChangeLogDataTable changeLogTable = new ChangeLogDs.ChangeLogDataTable();
        AddTable(
        changeLogTable.TableName, 
        changeLogTable.OidColumn.ColumnName, 
        changeLogTable.RecordOidColumn.ColumnName, 
        changeLogTable.RecordSequenceColumn.ColumnName, 
        changeLogTable.UserOidColumn.ColumnName, 
        changeLogTable.UserIdColumn.ColumnName, 
        changeLogTable.UserDisplayNameColumn.ColumnName, 
        changeLogTable.UserEMailColumn.ColumnName, 
        changeLogTable.TimeStampColumn.ColumnName, 
        changeLogTable.EntityTypeColumn.ColumnName, 
        changeLogTable.EventTypeColumn.ColumnName, 
        changeLogTable.ChangeColumn.ColumnName);
    }

    /// <summary>
    /// Returns the array stored for the table, in registration order. The lookup goes through
    /// MDictionary.Get, so its handling of an unregistered name is whatever that method does.
    /// </summary>
    public string[] GetColumnNames(string tableName)
    {
        return columnsPerTableAsArray.Get(tableName);
    }

    /// <summary>
    /// Set counterpart of GetColumnNames, looked up in the set map by the same table name.
    /// </summary>
    public ISet<string> GetColumnNameSet(string tableName)
    {
        return columnsPerTableAsSet.Get(tableName);
    }

    /// <summary>
    /// The indexer assigns, so registering the same table name twice replaces the earlier columns
    /// in both maps.
    /// </summary>
    private void AddTable(string tableName, params string[] columnNames)
    {
        columnsPerTableAsArray[tableName] = columnNames;
        // Built from the same array, so both maps list the same columns; a name repeated in one
        // call would appear twice in the array but once in the set.
        columnsPerTableAsSet[tableName] = new HashSet<string>(columnNames);
    }
}
