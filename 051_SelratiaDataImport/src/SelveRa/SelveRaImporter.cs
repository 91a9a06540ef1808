/*
 * Imports a SelveRa XML export into the database, either as a colorant set with its calibration
 * samples or as a folder tree filled with samples. An embedded XSLT stylesheet turns the file into
 * a DataSet. A second stylesheet is tried when the first yields no tables, and a transcoded copy
 * of the file is tried after an XML parse error. CheckParameters must run first, because it loads
 * folderDs, and both import paths read the target root folder at index 0. The sample path saves in
 * batches and links samples to folders at the end. The colorant-set path keeps every sample in
 * SampleBO so ImportColorants can find it by a composite name and add backings, recipes and
 * calibrations.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Collections;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Time;
using Selratia.ImportExportTools;
using Selratia.Localization.Abstractions;
using Selratia.Persistence;
using Selratia.Ui.Message.Windows;
using System.Data;
using Selratia.Computation.SpectrumCalc;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.XSLT;
using System.Collections.Generic;

namespace Selratia.DataImport.SelveRa;

/// <summary>
/// Runs as the background work of ImportBase. Per-run lookup state lives in fields that
/// Import_DoWork and ImportAndSaveSamples recreate, so one instance can run several imports one
/// after another but not at the same time.
/// </summary>
public class SelveRaImporter : ImportBase
{
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(SelveRaImporter));

    /// <summary>
    /// Used only at the end of ImportColorants to derive an ingredient's color group from the L, C
    /// and h values of its chosen calibration sample.
    /// </summary>
    protected static readonly IColorGroupService ColorGroupHelper = ServiceLocator.ObjectFactory.Create<IColorGroupService>();
    /// <summary>
    /// Shared by GetBestFitBackingRow and GetSpecCondRow to compare instruments and to map
    /// free-text model names onto known instrument types.
    /// </summary>
    private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();


    /// <summary>
    /// Handlers get a chance to edit the new ColorantSetBO, or to return a SampleDS of substrate
    /// samples that is merged into the backing candidates.
    /// </summary>
    public delegate void AskUserForDetailsEventHandler(object sender, AskUserForDetailsEventArgs eventArgs);

    /// <summary>
    /// Raised at most once per GetDataSet call, after the first parse fails and before the
    /// transcoded copy is parsed.
    /// </summary>
    public delegate void UserWarningEventHandler(object sender, UserWarningEventArgs eventArgs);

    /// <summary>
    /// Starts as the user's file, but GetDataSet replaces it with the path of the transcoded
    /// ".ascii.txt" copy after a parse error, so later reads use the copy.
    /// </summary>
    private string importFile;

    /// <summary>
    /// When true, folders created by this import that received no sample and have no child folders
    /// are deleted before folderDs is saved.
    /// </summary>
    private bool ignoreEmptyFolders;
    /// <summary>
    /// When true, a sample with exactly one Sample_Spectrum row also gets a black spectrum parented
    /// to its white spectrum, reusing the last supported measurement's values.
    /// </summary>
    private bool forceOverBlack;
    /// <summary>
    /// Filled by CheckParameters with the root folder at index 0; ImportFolder appends the imported
    /// folders and their group links, and SaveFolders writes the whole set.
    /// </summary>
    private FolderDS folderDs;
    /// <summary>
    /// Only built on the colorant-set path; ImportColorants adds ingredients and their links to the
    /// set row at index 0.
    /// </summary>
    private ColorantSetBO colorantSetBo;
    /// <summary>
    /// Folder OIDs that received at least one sample; RemoveUnusedFolders never deletes these.
    /// </summary>
    private ISet<Guid> usedFolders;
    /// <summary>
    /// Maps the folder key read from the file (FolderID, or colorant name when there is no Folder
    /// table) to the OID of the folder created for it.
    /// </summary>
    private MDictionary<string, Guid> folderIdToFolderOid;
    /// <summary>
    /// Sample OID to target folder OID; CreateAndSaveFolderSample turns every pair into a
    /// Folder_Sample link row after the folders are saved.
    /// </summary>
    private IDictionary<Guid, Guid> sampleOidToFolderOid;
    /// <summary>
    /// Keyed by the concatenated spectrum-condition values, so measurements with identical
    /// conditions share a single conditions row instead of creating one each.
    /// </summary>
    private IDictionary<string, SampleDS.SpectrumConditionsRow> specCondCache;
    /// <summary>
    /// Key is colorant name + sample name + CreationDateValue text; filled only when samples are
    /// kept, and ImportColorants rebuilds the same concatenation to look samples up.
    /// </summary>
    private IDictionary<string, SampleDS.SampleRow> sampleUniqueNameToSample;
    /// <summary>
    /// Fallbacks taken from the first configured spectrum-conditions row, keyed by the measurement
    /// column names that GetSpecCondRow reads.
    /// </summary>
    private MDictionary<string, string> defaultSpecCondValues;
    /// <summary>
    /// Sample set whose first sample becomes the backing when no matching backing exists and the
    /// user supplies none.
    /// </summary>
    private Guid defaultBackingGuid;

    /// <summary>
    /// Raised with the new ColorantSetBO before any sample is imported, and again with a SUBSTRATE
    /// request whenever a calibration sample has no usable backing.
    /// </summary>
    public event AskUserForDetailsEventHandler AskUserForDetails;

    /// <summary>
    /// Lets a UI show the XML parse error text before the import continues with a transcoded copy.
    /// </summary>
    public event UserWarningEventHandler UserWarning;

    /// <summary>
    /// When set, receives any exception thrown during Import_DoWork; otherwise a fatal-error
    /// message box is shown, so no exception leaves the worker.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Action<Exception> OnException { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ImportFile
    {
        [DebuggerStepThrough] get => importFile;
        [DebuggerStepThrough] set => importFile = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IgnoreEmptyFolders
    {
        [DebuggerStepThrough] get => ignoreEmptyFolders;
        [DebuggerStepThrough] set => ignoreEmptyFolders = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceOverBlack
    {
        [DebuggerStepThrough] get => forceOverBlack;
        [DebuggerStepThrough] set => forceOverBlack = value;
    }

    /// <summary>
    /// Read only when ImportColorants finds no backing for an instrument key and the user adds no
    /// substrate samples.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Guid DefaultBackingGuid
    {
        [DebuggerStepThrough] get => defaultBackingGuid;
        [DebuggerStepThrough] set => defaultBackingGuid = value;
    }

    /// <summary>
    /// Returns null when the import can start, otherwise the key of the first failed check, tested
    /// in this order: empty file name, missing file, no target folder. As a side effect it loads
    /// folderDs, which every import step reads at index 0.
    /// </summary>
    public string CheckParameters()
    {
        if (string.IsNullOrEmpty(importFile))
        {
            return "FILENAME_EMPTY";
        }
        if (!File.Exists(importFile))
        {
            return "FILE_DOES_NOT_EXIST";
        }
        // RootFolder comes from ImportBase; an empty GUID and a GUID that matches no folder both
        // give the same key.
        if (RootFolder == Guid.Empty)
        {
            return "NO_TARGET_FOLDER";
        }
        var folderDo = new FolderDO();
        // folderDs is replaced on every call, so the folders from a previous import are not saved
        // again.
        folderDs = new FolderDS();
        folderDo.GetFolders(folderDs, RootFolder);
        if (folderDs.Folder.Count == 0)
        {
            return "NO_TARGET_FOLDER";
        }
        return null;
    }

    /// <summary>
    /// Chooses the import path from the root folder's type and the tables the stylesheet produced.
    /// Every exception is handled here, so the worker itself always completes normally.
    /// </summary>
    protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
    {
        ProgressInfo("Start", true);
        try
        {
            // If the first stylesheet yields no tables, the second one is tried, and its result is
            // used even when it is also empty.
            var dataSet = GetDataSet("SelveRaImport.xslt");
            if (dataSet.Tables.Count == 0)
            {
                dataSet = GetDataSet("SelveRaImportBr.xslt");
            }
            // Must precede both paths, because GetSpecCondRow falls back to these values for every
            // measurement.
            InitDefaultSpecCondValues();
            // Recreated per run so folder IDs from an earlier file cannot resolve to that file's
            // folders.
            folderIdToFolderOid = new MDictionary<string, Guid>();
            // A colorant-set folder whose file has no ColorantSet table still goes the sample
            // path, with the folder type used as the sample type.
            if (folderDs.Folder[0].FolderType == (int)FolderType.ColorantSet && dataSet.Tables.Contains("ColorantSet"))
            {
                Log.Info("ImportCompleteColorantSetFile");
                ImportCompleteColorantSetFile(dataSet);
            }
            else
            {
                Log.Info("ImportCompleteSampleFile");
                ImportCompleteSampleFile(dataSet);
            }
        }
        catch (Exception ex)
        {
            if (OnException != null)
            {
                OnException(ex);
            }
            else
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }

    /// <summary>
    /// Loads the named stylesheet from the assembly's embedded resources and applies it to the
    /// current importFile. The stream is closed right after Load, before the transform reads the
    /// file.
    /// </summary>
    private DataSet GetDataSetInternal(string styleSheetName)
    {
        var styleSheet = Assembly.GetExecutingAssembly().GetManifestResourceStream("Colibri.DataImport.SelveRa." + styleSheetName);
        var transformer = new DataSetXSLTransformer();
        transformer.Load(styleSheet);
        if (styleSheet != null)
        {
            styleSheet.Close();
        }
        return transformer.TransformFile(importFile);
    }

    /// <summary>
    /// Tries the stylesheet once on the file as given. On an XmlException it transcodes the file,
    /// switches importFile to the copy and tries once more; any error from the second try, and any
    /// non-XML error, goes back to Import_DoWork.
    /// </summary>
    private DataSet GetDataSet(string styleSheetName)
    {
        try
        {
            return GetDataSetInternal(styleSheetName);
        }
        catch (XmlException ex)
        {
            Log.Error("GetDataSet: (will try to transcode characters...)", ex);
            if (UserWarning != null)
            {
                ProgressInfo("The XML file '" + importFile + "' contains errors.\n" + ex.Message, true);
                var eventArgs = new UserWarningEventArgs();
                eventArgs.Title = "XML File Exception";
                eventArgs.Text = $"The XML file '{importFile}' contains errors.\n{ex.Message}\n\nColibri will try to import anyway. Replacing strange characters with '#'!";
                UserWarning(this, eventArgs);
            }
            // For example "data.xml" becomes "data.xml.ascii.txt", written next to the source
            // file.
            var transcodeFile = importFile + ".ascii.txt";
            TranscodeByteCharFile(importFile, transcodeFile);
            // Reassigned before the retry, so the second stylesheet in Import_DoWork also reads
            // the copy.
            importFile = transcodeFile;
            return GetDataSetInternal(styleSheetName);
        }
    }

    /// <summary>
    /// Copies each non-empty value of the first spectrum-conditions row into defaultSpecCondValues
    /// under the column name the measurement rows use. For example, Aperture is stored as "Area"
    /// and InstrumentSupplier as "Manufacturer". Fields that are null or empty get no entry.
    /// </summary>
    private void InitDefaultSpecCondValues()
    {
        defaultSpecCondValues = new MDictionary<string, string>("");
        // The type test also fails when SpectrumConditions is null, which leaves the defaults
        // empty.
        if (SpectrumConditions is SpectrumConditionsDS && SpectrumConditions.SpectrumConditions.Count > 0)
        {
            var specCond = SpectrumConditions.SpectrumConditions[0];
            if (specCond.Mode.Length > 0)
            {
                defaultSpecCondValues["Type"] = specCond.Mode;
            }
            if (!specCond.IsSpecularNull() && specCond.Specular.Length > 0)
            {
                defaultSpecCondValues["Specular"] = specCond.Specular;
            }
            if (!specCond.IsInstrumentSupplierNull() && specCond.InstrumentSupplier.Length > 0)
            {
                defaultSpecCondValues["Manufacturer"] = specCond.InstrumentSupplier;
            }
            if (!specCond.IsInstrumentTypeNull() && specCond.InstrumentType.Length > 0)
            {
                defaultSpecCondValues["Model"] = specCond.InstrumentType;
            }
            if (!specCond.IsInstrumentSerialNumberNull() && specCond.InstrumentSerialNumber.Length > 0)
            {
                defaultSpecCondValues["SerialNumber"] = specCond.InstrumentSerialNumber;
            }
            if (specCond.Geometry.Length > 0)
            {
                defaultSpecCondValues["Geometry"] = specCond.Geometry;
            }
            if (!specCond.IsApertureNull() && specCond.Aperture.Length > 0)
            {
                defaultSpecCondValues["Area"] = specCond.Aperture;
            }
        }
    }

    /// <summary>
    /// Uses only the first ColorantSet row even when the count shows more. The steps must stay in
    /// this order. Samples have to exist in SampleBO before ImportColorants looks them up, their
    /// spectrum conditions are copied into the set before the colorants refer to them, and the set
    /// is saved before the samples that now carry recipes and calibrations.
    /// </summary>
    private void ImportCompleteColorantSetFile(DataSet dataSet)
    {
        ProgressInfo("Number of Colorant Sets: " + dataSet.Tables["ColorantSet"].Rows.Count, true);
        colorantSetBo = new ColorantSetBO();
        var colorantSetRow = dataSet.Tables["ColorantSet"].Rows[0];
        var colorantSet = colorantSetBo.ColorantSet.NewColorantSetRow();
        colorantSet.ColorantSet_OID = SequentialGuidCreator.NewGuid();
        colorantSet.Name = GetString(colorantSetRow, "Name");
        // Industry and sub-industry are fixed values here; the file does not supply them.
        colorantSet.Industry_OID = INDUSTRY_GUID.PLASTICS;
        colorantSet.SubIndustry_OID = SUB_INDUSTRY_GUID.ENGINEERING_PLASTICS;
        // Falls back to 1.0 when the column is missing, null or not a number; it also serves later
        // as the thickness for calibration samples that have none.
        colorantSet.DefaultThickness = GetDouble(colorantSetRow, "Thickness", 1.0);
        colorantSet.Folder_OID = folderDs.Folder[0].Folder_OID;
        colorantSet.Status = false;
        // Default colorants are recognized by name only. The set merges duplicate names, and a
        // missing column adds an empty name.
        ISet<string> defaultColorants = new HashSet<string>();
        defaultColorants.Add(GetString(colorantSetRow, "ResinName"));
        defaultColorants.Add(GetString(colorantSetRow, "WhiteName"));
        defaultColorants.Add(GetString(colorantSetRow, "BlackName"));
        colorantSetBo.ColorantSet.AddColorantSetRow(colorantSet);
        // Handlers see the set row before samples or colorants exist and may change it in place.
        if (AskUserForDetails != null)
        {
            var eventArgs = new AskUserForDetailsEventArgs(colorantSetBo);
            AskUserForDetails(this, eventArgs);
        }
        // With keepSampleBo true, no batch saves happen and every sample stays reachable by its
        // unique name for ImportColorants.
        ImportAndSaveSamples(dataSet, SAMPLE_TYPE.METAMERIC_SET, true);
        // Runs after the sample import because the spectrum conditions are only created there.
        colorantSetBo.ImportSpectrumConditionsFrom(SampleBO);
        ImportColorants(dataSet, defaultColorants);
        new ColorantSetDO().SaveColorantSet(colorantSetBo);
        new SampleDO().SaveSamples(SampleBO);
    }

    /// <summary>
    /// Works in three passes. The first creates one ingredient per Colorant row from its Ingredient
    /// data. The second finds each colorant's calibration samples and gives them a backing, a
    /// thickness, solid recipes normalized to 100 and an IngredientCalibration row. The third picks
    /// one calibration sample per ingredient and derives the ingredient's color group from it.
    /// </summary>
    private void ImportColorants(DataSet dataSet, ISet<string> defaultColorants)
    {
        ProgressInfo("Importing Colorants", true);
        IDictionary<string, DataRow> ingredientNameToRow = new Dictionary<string, DataRow>();
        // Rows with the same IngredientName overwrite earlier ones, so the last row wins.
        foreach (DataRow row in dataSet.Tables["Ingredient"].Rows)
        {
            var ingredientName = GetString(row, "IngredientName");
            ingredientNameToRow[ingredientName] = row;
        }
        IDictionary<string, SampleDS.SampleRow> typeToNonIncludedSubstrate = new Dictionary<string, SampleDS.SampleRow>();
        IDictionary<string, ColorantSetDS.IngredientRow> ingredientNameToIngredientRow = new Dictionary<string, ColorantSetDS.IngredientRow>();
        var backings = new SampleBO();
        foreach (DataRow colRow in dataSet.Tables["Colorant"].Rows)
        {
            var creationDate   = GetDateTime(colRow, "CreationDate");
            var modificationDate = GetDateTime(colRow, "ModificationDate");
            var importedType   = GetInt(colRow, "Type");
            var recommended    = GetBool(colRow, "Active");
            var pigmentName    = GetString(colRow, "IngredientName");
            // Throws KeyNotFoundException when a colorant refers to an ingredient name that is not
            // in the Ingredient table.
            var ingredientRow  = ingredientNameToRow[pigmentName];
            var colorantName   = GetString(colRow, "ColorantName");
            var concFactor     = GetDouble(ingredientRow, "ConcentrationFactor", 1.0);
            var density        = GetDouble(ingredientRow, "Density", 1.0);
            var globalPrice    = GetDouble(ingredientRow, "GlobalPrice");

            IngredientType type;
            ColorGroup colorGroup;
            // Type codes: 1 is a plain colorant, 2 and 6 are binders, 3 is white, 4 is black, and
            // anything else is a plain colorant. The color group set here is replaced in pass
            // three whenever a calibration sample is found.
            switch (importedType)
            {
                case 1:
                    type = IngredientType.Colorant;
                    colorGroup = ColorGroup.None;
                    break;
                case 2:
                case 6:
                    type = IngredientType.Binder;
                    colorGroup = ColorGroup.None;
                    break;
                case 3:
                    type = IngredientType.Colorant;
                    colorGroup = ColorGroup.White;
                    break;
                case 4:
                    type = IngredientType.Colorant;
                    colorGroup = ColorGroup.Black;
                    break;
                default:
                    type = IngredientType.Colorant;
                    colorGroup = ColorGroup.None;
                    break;
            }
            var colorantRow = colorantSetBo.AddEmptyIngredientRow();
            colorantRow.Name                = colorantName;
            colorantRow.TradeName           = pigmentName;
            colorantRow.CreationDate        = creationDate;
            colorantRow.ModificationDate    = modificationDate;
            colorantRow.IngredientType      = (int)type;
            colorantRow.ColorGroup          = (int)colorGroup;
            colorantRow.ConcentrationFactor = concFactor;
            colorantRow.Density             = density;
            colorantRow.GlobalPrice         = (decimal)globalPrice;
            colorantRow.Price               = colorantRow.GlobalPrice;
            colorantRow.Recommended         = recommended;
            // Binders get BindConc 100 and Conc 0, colorants the reverse, so the two always add up
            // to 100.
            colorantRow.BindConc            = type == IngredientType.Binder ? 100.0 : 0;
            colorantRow.Conc                = 100.0 - colorantRow.BindConc;
            colorantRow.IsTransparent       = false;
            // Keyed by pigment (trade) name, not colorant name; recipe lines later look up
            // ingredients by their "Name" against this key.
            ingredientNameToIngredientRow[pigmentName] = colorantRow;
            var isDefault = defaultColorants.Contains(colorantName);
            colorantSetBo.ColorantSet_Ingredient.AddColorantSet_IngredientRow(SequentialGuidCreator.NewGuid(), colorantSetBo.ColorantSet[0], colorantRow, isDefault);
        }
        // ARGH!!! Default rows are defined by their name! We need to find the default row to be attached to the calibration sample
        var defaultBinders = colorantSetBo.Ingredient.Where(i => i.IngredientType == (int)IngredientType.Binder &&
                                                                 defaultColorants.Contains(i.Name)).ToArray();
        // Exactly one binder must have one of the default names; none or several aborts the
        // colorant-set import, after the samples have already been saved by ImportAndSaveSamples.
        if (defaultBinders.Length != 1)
        {
            throw new Exception("Could not find default binder!");
        }
        var defaultBinder = defaultBinders.Single();
        ProgressInfo("Importing Calibration Samples", true);
        foreach (DataRow colchropRow in dataSet.Tables["Colorant"].Rows)
        {
            var piementName = GetString(colchropRow, "IngredientName");
            var colorantName = GetString(colchropRow, "ColorantName");
            var targetRow = ingredientNameToIngredientRow[piementName];
            // Calibration samples of the default resin, white or black colorant are linked to the
            // default binder instead of to their own ingredient.
            if (defaultColorants.Contains(colorantName))
            {
                Log.DebugFormat("Ingredient '{0}' is marked as 'default' so we attach the ingredients to the default binder.", colorantName);
                targetRow = defaultBinder;
            }
            var calbrationSampleRows = colchropRow.GetChildRows("Colorant_CalibrationSample");
            ISet<Guid> spectrumConditions = new HashSet<Guid>();
            foreach (var calibrationSampleRow in calbrationSampleRows)
            {
                var sampleRows = calibrationSampleRow.GetChildRows("CalibrationSample_Sample");
                // Takes the first Sample child; a calibration sample with no Sample row throws
                // here.
                var sampleName = GetString(sampleRows[0], "Name");
                var sampleCreationDate = GetString(sampleRows[0], "CreationDateValue");
                // Must match the key built in ImportAndSaveSamples; a sample skipped there as a
                // duplicate resolves to the first sample stored under that key.
                var sampleUniqueName = colorantName + sampleName + sampleCreationDate;
                var csSampleRow = sampleUniqueNameToSample[sampleUniqueName];
                // A null thickness, or one within 1E-07 of zero, takes the set default, for
                // example 0 becomes 1.0 when the file had no Thickness.
                if (csSampleRow.IsThicknessNull() || Math.Abs(csSampleRow.Thickness) < 0.0000001)
                {
                    csSampleRow.Thickness = colorantSetBo.ColorantSet[0].DefaultThickness;
                }
                csSampleRow.SelectedCalibration = true;

                // Uses the conditions of the first spectrum of the first Sample_Spectrum row; a
                // sample without spectra throws here.
                var specCondRow = BusinessObject.SpectrumConditionsBO.ToSpectrumConditionsRow(csSampleRow.GetSample_SpectrumRows()[0].GetSpectrumRows()[0].SpectrumConditionsRow);
                // backings starts empty for each call and only grows from substrate sets the user
                // supplies, so the first lookup always returns null.
                var backingSampleRow = GetBestFitBackingRow(backings, specCondRow);
                var instrumentSupplier = specCondRow.InstrumentSupplier;
                var instrumentType = specCondRow.InstrumentType;
                var specular = specCondRow.Specular;
                // Groups samples by instrument rather than by full conditions, for example
                // supplier "A", type "B", specular "SPIN" and 31 values give "ABSPIN31".
                var dictKey = instrumentSupplier + instrumentType + specular + specCondRow.ValuesCount;
                if (backingSampleRow == null)
                {
                    if (typeToNonIncludedSubstrate.TryGetValue(dictKey, out var substrateRow))
                    {
                        backingSampleRow = substrateRow;
                    }
                }
                // Still nothing: ask the user, then store a substrate under the key so later
                // samples with the same key are not asked again.
                if (backingSampleRow == null)
                {
                    if (AskUserForDetails != null)
                    {
                        var eventArgs = new AskUserForDetailsEventArgs(AskUserForDetailsEventArgs.TYPE.SUBSTRATE);
                        eventArgs.Title = specCondRow.InstrumentType + " " + specCondRow.Geometry;
                        AskUserForDetails(this, eventArgs);
                        try
                        {
                            // A SampleDS that fails to merge is ignored, and the code goes on as
                            // if the user supplied nothing.
                            backings.Merge(eventArgs.SampleDS);
                        }
                        catch
                        {
                        }
                    }
                    if (backings.Sample.Count > 0)
                    {
                        // Takes the last sample in backings, which is the most recently merged one
                        // and may not match these conditions.
                        backingSampleRow = backings.Sample[backings.Sample.Count - 1];
                        typeToNonIncludedSubstrate[dictKey] = backingSampleRow;
                    }
                    else
                    {
                        // Only fills the cache; backingSampleRow stays null until the lookup just
                        // below reads it back.
                        var defaultBackingSamples = SelratiaPersistenceManager.Instance.GetSampleDS(DefaultBackingGuid);
                        typeToNonIncludedSubstrate[dictKey] = defaultBackingSamples.Sample[0];
                    }
                }
                if (backingSampleRow == null && typeToNonIncludedSubstrate.TryGetValue(dictKey, out var substrateRow2))
                {
                    backingSampleRow = substrateRow2;
                }
                csSampleRow.Backing_Sample_OID = backingSampleRow.Sample_OID;
                var spectrumConditionsOid = csSampleRow.GetSample_SpectrumRows()[0].GetSpectrumRows()[0].SpectrumConditions_OID;
                spectrumConditions.Add(spectrumConditionsOid);
                var recipeRows = calibrationSampleRow.GetChildRows("CalibrationSample_SolidRecipe");
                var sequence2 = 1;
                double vcMax = 0;
                // First pass sums each recipe line's weighted amount, 100 × VolumeConcentration ×
                // ConcentrationFactor × density, into vcMax.
                foreach (var colchropSolidRecipeRow in recipeRows)
                {
                    var piName2 = GetString(colchropSolidRecipeRow, "Name");
                    var vcRead = GetDouble(colchropSolidRecipeRow, "VolumeConcentration");
                    var volumeConc = 100.0 * vcRead;
                    var targetRow2 = ingredientNameToIngredientRow[piName2];
                    var cf = targetRow2.ConcentrationFactor;
                    var dens = GetDensity(targetRow2.Density);
                    volumeConc = volumeConc * cf * dens;
                    vcMax += volumeConc;
                }
                // Second pass rescales each weighted amount to a share of vcMax, so the
                // concentrations add up to 100. For example, 0.02 and 0.98 with factor 1 and
                // densities 2 and 1 give 4 and 98, vcMax 102, and concentrations 3.92 and 96.08.
                // If every weighted amount is 0, vcMax is 0 and each concentration comes out as
                // NaN.
                foreach (var colchropSolidRecipeRow2 in recipeRows)
                {
                    var piName3 = GetString(colchropSolidRecipeRow2, "Name");
                    var vcRead2 = GetDouble(colchropSolidRecipeRow2, "VolumeConcentration");
                    var targetRow3 = ingredientNameToIngredientRow[piName3];
                    var cf = targetRow3.ConcentrationFactor;
                    var dens = GetDensity(targetRow3.Density);
                    var newConc = 100.0 * vcRead2 * cf * dens * 100 / vcMax;
                    var solidRecipe = SampleBO.AddEmptySolidRecipeRow(csSampleRow);
                    solidRecipe.Sequence = sequence2++;
                    solidRecipe.Ingredient_OID = targetRow3.Ingredient_OID;
                    solidRecipe.Ingredient_Type = targetRow3.IngredientType;
                    solidRecipe.IngredientName = targetRow3.Name;
                    solidRecipe.Concentration = newConc;
                    solidRecipe.IngredientDensity = dens;
                }
                // One calibration link per calibration sample, to the colorant's own ingredient or
                // to the default binder.
                SampleBO.IngredientCalibration.AddIngredientCalibrationRow(SequentialGuidCreator.NewGuid(), targetRow.Ingredient_OID, csSampleRow, "");
            }
        }
        // For each ingredient, the first linked sample whose recipe contains it is kept. A later
        // one replaces it if the kept sample's chroma C is 10 or less and the new recipe has more
        // of that ingredient, or if the kept C is above 10 and the new sample has a higher C. For
        // example, kept C 8 with 5 % and new 20 % means replace; kept C 30 and new C 25 means
        // keep.
        var calibrationSampleLookup = new Dictionary<Guid, SampleDS.SampleRow>();
        foreach (var ingredientCalibration in SampleBO.IngredientCalibration)
        {
            Guid ingrOid = ingredientCalibration.Ingredient_OID;
            SampleDS.SampleRow csSample = ingredientCalibration.SampleRow;
            var solidRecipe = GetSolidRecipeRow(csSample, ingrOid);
            if (solidRecipe != null)
            {
                if (!calibrationSampleLookup.ContainsKey(ingrOid))
                {
                    calibrationSampleLookup[ingrOid] = csSample;
                }
                else
                {
                    var savedCalibrationSampleLookup = calibrationSampleLookup[ingrOid];
                    var savedCalSampleSolidRecipe = GetSolidRecipeRow(savedCalibrationSampleLookup, ingrOid);
                    if ((savedCalibrationSampleLookup.C <= 10 && solidRecipe.Concentration > savedCalSampleSolidRecipe.Concentration)
                        || (savedCalibrationSampleLookup.C > 10 && csSample.C > savedCalibrationSampleLookup.C))
                    {
                        calibrationSampleLookup[ingrOid] = csSample;
                    }
                }
            }
        }
        // Ingredients without a chosen sample keep the color group from the type mapping above.
        foreach (var ingredient in colorantSetBo.Ingredient)
        {
            if (calibrationSampleLookup.TryGetValue(ingredient.Ingredient_OID, out var colorantSample))
            {
                var ingredientColorGroup = ColorGroupHelper.ColorGroupFromLChSimple(colorantSample.L, colorantSample.C, colorantSample.h);
                ingredient.ColorGroup = (int)ingredientColorGroup;
            }
        }
    }

    /// <summary>
    /// Returns 1.0 for NaN and for anything below 1E-07, including zero and negative values, so the
    /// weighting in ImportColorants never multiplies by zero; for example 0 gives 1.0 and 1.2 stays
    /// 1.2.
    /// </summary>
    private static double GetDensity(double density)
    {
        if (density < 1E-07 || double.IsNaN(density))
        {
            density = 1.0;
        }
        return density;
    }

    /// <summary>
    /// Returns the first backing with compatibility level LEVEL_0 at once; otherwise the backing
    /// with the lowest level at or below LEVEL_1, keeping the earlier one on ties. Returns null for
    /// an empty set or when every backing is worse than LEVEL_1. This relies on the levels being
    /// ordered from best to worst.
    /// </summary>
    private static SampleDS.SampleRow GetBestFitBackingRow(SampleDS backingSamplesDs, SpectrumConditionsDS.SpectrumConditionsRow targetSpecCondRow)
    {
        SampleDS.SampleRow bestMatchingBacking = null;
        var curBestWarningLevel = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_3;
        foreach (var backingRow in backingSamplesDs.Sample)
        {
            // Each backing needs at least one Sample_Spectrum row with a spectrum, or indexing
            // throws.
            var backingSpecCond = BusinessObject.SpectrumConditionsBO.ToSpectrumConditionsRow(backingRow.GetSample_SpectrumRows()[0].GetSpectrumRows()[0].SpectrumConditionsRow);
            var curWarningLevel = BusinessLayerHelper.GetSpectrumConditionsWarningLevel(targetSpecCondRow, backingSpecCond, InstrumentTypeService);
            if (curWarningLevel <= SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1)
            {
                if (curWarningLevel == SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0)
                {
                    bestMatchingBacking = backingRow;
                    break;
                }
                if (curWarningLevel < curBestWarningLevel)
                {
                    bestMatchingBacking = backingRow;
                    curBestWarningLevel = curWarningLevel;
                }
            }
        }
        return bestMatchingBacking;
    }

    /// <summary>
    /// Returns the first recipe line of the sample for the given ingredient, or null if the recipe
    /// does not contain it.
    /// </summary>
    private static SampleDS.SolidRecipeRow GetSolidRecipeRow(SampleDS.SampleRow sampleRow, Guid ingredientOid)
    {
        foreach (var recipeRow in sampleRow.GetSolidRecipeRows())
        {
            if (recipeRow.Ingredient_OID == ingredientOid)
            {
                return recipeRow;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null for a null row, a column the table lacks, or a DBNull cell, so every Get helper
    /// falls back to its default in all three cases.
    /// </summary>
    public static object CellValue(DataRow dataRow, string columnName)
    {
        if (dataRow == null)
        {
            return null;
        }
        var column = dataRow.Table.Columns[columnName];
        if (column == null)
        {
            return null;
        }
        if (dataRow.IsNull(column))
        {
            return null;
        }
        return dataRow[column];
    }

    public static double GetDouble(DataRow dataRow, string columnName)
    {
        return GetDouble(dataRow, columnName, 0d);
    }

    /// <summary>
    /// Parses the cell's text with the invariant culture, so "1.5" reads as 1.5, while text that
    /// cannot be parsed, such as "abc", returns defaultValue.
    /// </summary>
    public static double GetDouble(DataRow dataRow, string columnName, double defaultValue)
    {
        var innerValue = CellValue(dataRow, columnName);
        var value = defaultValue;
        if (innerValue != null)
        {
            try
            {
                value = double.Parse(innerValue.ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = defaultValue;
            }
        }
        return value;
    }

    public static string GetString(DataRow dataRow, string columnName)
    {
        return GetString(dataRow, columnName, "");
    }

    /// <summary>
    /// Returns the cell's text without trimming; only null, missing or DBNull cells give
    /// defaultValue.
    /// </summary>
    public static string GetString(DataRow dataRow, string columnName, string defaultValue)
    {
        var innerValue = CellValue(dataRow, columnName);
        var value = defaultValue;
        if (innerValue != null)
        {
            value = innerValue.ToString();
        }
        return value;
    }

    public static int GetInt(DataRow dataRow, string columnName)
    {
        return GetInt(dataRow, columnName, 0);
    }

    /// <summary>
    /// Integer text only, for example "3.0" cannot be parsed and gives defaultValue.
    /// </summary>
    public static int GetInt(DataRow dataRow, string columnName, int defaultValue)
    {
        var innerValue = CellValue(dataRow, columnName);
        var value = defaultValue;
        if (innerValue != null)
        {
            try
            {
                value = int.Parse(innerValue.ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = defaultValue;
            }
        }
        return value;
    }

    /// <summary>
    /// The default is the current UTC time at the moment of the call, so rows without a date get
    /// the import time.
    /// </summary>
    public static DateTime GetDateTime(DataRow dataRow, string columnName)
    {
        return GetDateTime(dataRow, columnName, DateTime.UtcNow);
    }

    /// <summary>
    /// Parsed with the invariant culture; text that cannot be read gives defaultValue.
    /// </summary>
    public static DateTime GetDateTime(DataRow dataRow, string columnName, DateTime defaultValue)
    {
        var innerValue = CellValue(dataRow, columnName);
        var value = defaultValue;
        if (innerValue != null)
        {
            try
            {
                value = DateTime.Parse(innerValue.ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                value = defaultValue;
            }
        }
        return value;
    }

    public static bool GetBool(DataRow dataRow, string columnName)
    {
        return GetBool(dataRow, columnName, false);
    }

    /// <summary>
    /// True when the upper-cased text starts with "T" or "1", for example "true", "True", "1" or
    /// "10". Any other present value, "yes" included, gives false even when defaultValue is true;
    /// only a missing or null cell returns defaultValue.
    /// </summary>
    public static bool GetBool(DataRow dataRow, string columnName, bool defaultValue)
    {
        var colValue = CellValue(dataRow, columnName);
        var result = defaultValue;
        if (colValue != null)
        {
            try
            {
                var columnValue = colValue.ToString().ToUpper();
                if (columnValue.Length > 0)
                {
                    if (columnValue.StartsWith("T") || columnValue.StartsWith("1"))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
                result = defaultValue;
            }
        }
        return result;
    }

    /// <summary>
    /// The steps must stay in order. Folders are created first so sample folder IDs resolve,
    /// pruning needs usedFolders from the sample import, and folders are saved before the
    /// Folder_Sample link rows that refer to them.
    /// </summary>
    private void ImportCompleteSampleFile(DataSet dataSet)
    {
        if (dataSet.Tables.Contains("Folder"))
        {
            ProgressInfo("Number of Folders: " + dataSet.Tables["Folder"].Rows.Count, true);
        }
        if (dataSet.Tables.Contains("Colorant"))
        {
            ProgressInfo("Number of Folders: " + dataSet.Tables["Colorant"].Rows.Count, true);
        }
        ProgressInfo("Number of Samples: " + dataSet.Tables["Sample"].Rows.Count, true);

        ImportFolder(dataSet);
        ProgressInfo("Folders imported", true);

        // The root folder's numeric type value is reused as the sample type for every imported
        // sample.
        var sampleType = (SAMPLE_TYPE)folderDs.Folder[0].FolderType;
        ImportAndSaveSamples(dataSet, sampleType, false);
        ProgressInfo("Samples imported", true);

        if (ignoreEmptyFolders)
        {
            var before = folderDs.Folder.Count;
            RemoveUnusedFolders();
            ProgressInfo("Unused Folders removed", true);
            var after = folderDs.Folder.Count;
            // The difference is after minus before, so it is zero or negative, for example 12
            // before and 9 after prints -3.
            ProgressInfo("Before: " + before + ", After: " + after + ", Difference: " + (after - before), true);
        }

        SaveFolders();
        ProgressInfo("Folders saved", true);

        CreateAndSaveFolderSample();
        ProgressInfo("Samples saved into Folders", true);
    }

    /// <summary>
    /// Repeats whole passes until a pass deletes nothing, because removing a leaf can leave its
    /// parent without children. The parent-to-children map is rebuilt from folderDs at the start of
    /// each pass, and the pass number is reported as progress.
    /// </summary>
    private void RemoveUnusedFolders()
    {
        ProgressInfo("Removing unused folders…", true);
        var i = 0;
        bool changed;

        do
        {
            changed = false;
            // remove empty folders
            var bo = new FolderBO(folderDs);
            var parentToChildren = bo.GetParentToChildren();

            // prevent removing root folders
            for (var j = folderDs.Folder.Count - 1; j > 0; j--)
            {
                var folderRow = folderDs.Folder[j];

                if (!usedFolders.Contains(folderRow.Folder_OID)
                    && !parentToChildren.ContainsKey(folderRow.Folder_OID))
                {
                    // Imported folders are newly added rows, so Delete takes them out of the table
                    // at once, which lowers the folder count reported afterwards.
                    folderRow.Delete();
                    changed = true;
                }
            }
            i++;
            ProgressInfo(i.ToString(CultureInfo.InvariantCulture), false);
        }
        while (changed);
    }

    /// <summary>
    /// Writes one Folder_Sample link per imported sample in a separate SampleDS. Constraints are
    /// switched off because neither the folders nor the samples are in this DataSet; the database
    /// checks the references instead.
    /// </summary>
    private void CreateAndSaveFolderSample()
    {
        var folderSampleUpdateSet = new SampleDS();
        folderSampleUpdateSet.EnforceConstraints = false;
        foreach (var pair in sampleOidToFolderOid)
        {
            // rely on database constraints here
            var folderSampleRow = (SampleDS.Folder_SampleRow)folderSampleUpdateSet.Folder_Sample.NewRow();
            folderSampleRow.Folder_Sample_OID = SequentialGuidCreator.NewGuid();
            folderSampleRow.Folder_OID = pair.Value;
            folderSampleRow.Sample_OID = pair.Key;
            folderSampleUpdateSet.Folder_Sample.Rows.Add(folderSampleRow);
        }

        var sampleDo = new SampleDO();
        sampleDo.SaveSamples(folderSampleUpdateSet);
    }

    /// <summary>
    /// Turns every Sample row into a sample with spectra and spectrum conditions in a fresh
    /// SampleBO and records its target folder. Unless keepSampleBo is set, it saves and clears in
    /// batches; with keepSampleBo all samples stay in memory, are registered by unique name and
    /// remain in SampleBO after the final save.
    /// </summary>
    private void ImportAndSaveSamples(DataSet dataSet, SAMPLE_TYPE sampleType, bool keepSampleBo)
    {
        SampleBO = new SampleBO();
        var sampleDo = new SampleDO();

        usedFolders = new HashSet<Guid>();
        sampleOidToFolderOid = new Dictionary<Guid, Guid>();
        specCondCache = new Dictionary<string, SampleDS.SpectrumConditionsRow>();
        sampleUniqueNameToSample = new Dictionary<string, SampleDS.SampleRow>();
        var duplicateSampleNames = new HashSet<string>();
        var i = 0;
        var sampleTable = dataSet.Tables["Sample"];
        var numRows = sampleTable.Rows.Count;
        // Batch size is max(50, rows/100), halved until at most 100. For example, 300 rows give
        // 50, 8000 give 80, 20000 give 200 then 100, and 50000 give 500, 250, 125, then 62.
        var nb = Math.Max(50, numRows/100);
        while (nb > 100)
        {
            nb /= 2;
        }
        ProgressInfo("0%", true);
        foreach (DataRow sampleRow in sampleTable.Rows)
        {
            i++;
            // Before processing every nb-th row, the rows so far are computed, saved and cleared
            // to limit memory. SpectrumConditions rows are not cleared, so the entries in
            // specCondCache stay valid for later batches.
            if (!keepSampleBo && (i % nb == 0))
            {
                ProgressInfo((100.0 * i / numRows).ToString("f1") + "%", false);
                SampleBO.CalculateLabAndColorPreview(false);
                SampleBO.CalculateContrast(false);
                sampleDo.SaveSamples(SampleBO);
                SampleBO.EnforceConstraints = false;
                SampleBO.Spectrum.Clear();
                SampleBO.EnforceConstraints = true;
                SampleBO.Sample_Spectrum.Clear();
                SampleBO.Folder_Sample.Clear();
                SampleBO.Sample.Clear();
            }
            var name                  = GetString(sampleRow, "Name");
            var sampleCreationDate     = GetString(sampleRow, "CreationDateValue");
            var colorantName           = GetString(sampleRow, "ColorantName");
            var description            = sampleTable.Columns.Contains("Description") ? GetString(sampleRow, "Description") : "";
            var creationDate           = DateTime.UtcNow;
            var isASubstrate           = GetBool(sampleRow, "IsASubstrate");
            // A CreationDate that cannot be parsed falls back to the current UTC time; without the
            // column, the time set above is kept.
            if (sampleTable.Columns.Contains("CreationDate") && !DateTimeRoutines.TryParseDateTime(GetString(sampleRow, "CreationDate"), ref creationDate))
            {
                creationDate = DateTime.UtcNow;
            }
            var modificationDate = DateTime.UtcNow;
            if (sampleTable.Columns.Contains("ModificationDate") && !DateTimeRoutines.TryParseDateTime(GetString(sampleRow, "ModificationDate"), ref modificationDate))
            {
                modificationDate = DateTime.UtcNow;
            }
            var importedFolderId = sampleTable.Columns.Contains("FolderId") ? GetString(sampleRow, "FolderId") : "";
            // Falls back to the colorant name when FolderId is absent, empty or unknown, matching
            // the keys ImportFolder uses when the file has no Folder table.
            if (string.IsNullOrEmpty(importedFolderId) || !folderIdToFolderOid.ContainsKey(importedFolderId))
            {
                importedFolderId = sampleTable.Columns.Contains("ColorantName") ? GetString(sampleRow, "ColorantName") : "";
            }
            // An unresolved key is handled as Guid.Empty below, which places the sample in the
            // root folder.
            var folderOid = folderIdToFolderOid.Get(importedFolderId);
            var sampleRowBo = SampleBO.AddEmptySampleRow(sampleType);
            sampleRowBo.Name = name;
            sampleRowBo.Memo = description;
            sampleRowBo.CreationDate = creationDate;
            sampleRowBo.ModificationDate = modificationDate;
            string sampleValuesString = "";
            SampleDS.SpectrumConditionsRow specCondRow = null;
            // Sorts ROL first, then ROD, then everything else; OrderBy is stable, so a white
            // measurement is processed before the black one that must attach to it.
            foreach (var measurementRow in sampleRow.GetChildRows("Sample_Measurement").OrderBy(md =>
                     {
                         switch (GetString(md, "ReflectanceState"))
                         {
                             case "ROL": return 1;
                             case "ROD": return 10;
                             default:    return 999;
                         }
                     }))
            {
                // Stays the format when a measurement has no spectrum or its length is not
                // recognized.
                var spectrumFormat = SpectrumFormat.R3601040;
                if (!measurementRow.IsNull("Spectrum"))
                {
                    var sampleValues = SpectrumHelper.SpectrumStringToArray((string)measurementRow["Spectrum"]);
                    try
                    {
                        // If the format cannot be determined and there are 61 values, they are
                        // treated as R4000561 and converted to R4001031; other lengths keep the
                        // default format and their original values.
                        spectrumFormat = SpectrumHelper.GetSpectrumFormat(sampleValues);
                    }
                    catch (ApplicationException)
                    {
                        if (sampleValues.Length == 61)
                        {
                            spectrumFormat = SpectrumFormat.R4001031;
                            sampleValues = SpectrumHelper.ConvertSpectrumFormat(sampleValues, SpectrumFormat.R4000561,
                                                                                spectrumFormat);
                        }
                    }

                    // Measurements in formats that are not supported are skipped completely, so
                    // they create neither a spectrum nor a conditions row.
                    if (spectrumFormat.IsColibriSupported)
                    {
                        specCondRow = GetSpecCondRow(measurementRow, spectrumFormat);
                        sampleValuesString = SpectrumEncryptDecrypt.SpectrumArrayToString(sampleValues, true);
                        // Black means the upper-cased ReflectanceState contains "D", so "ROD" is
                        // black and "ROL" is white.
                        var isBlack = GetString(measurementRow, "ReflectanceState").ToUpper().Contains("D");
                        if (!isBlack)
                        {
                            // A non-black measurement adds a new Sample_Spectrum row labelled
                            // WHITE with its spectrum at sequence 1.
                            var sas = SampleBO.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(), sampleRowBo, Guid.Empty, 1, isBlack ? "BLACK" : "WHITE", 0, creationDate, ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(), 0.0, 0.0, 0.0);
                            sas.SetSurfaceTemperatureNull();
                            sas.SetUnitTemperatureNull();
                            sas.SetHumidityNull();
                            sas.SetSpectrum_OIDNull();
                            var spectrumRow = SampleBO.Spectrum.NewSpectrumRow();
                            spectrumRow.Spectrum_OID = SequentialGuidCreator.NewGuid();
                            spectrumRow.SpectrumConditionsRow = specCondRow;
                            spectrumRow.Sequence = 1;
                            spectrumRow.IlluminationAngle = "";
                            spectrumRow.DetectionAngle = "";
                            spectrumRow.XData = "";
                            spectrumRow.YData = sampleValuesString;
                            spectrumRow.Label = "";
                            spectrumRow.Info = "";
                            spectrumRow.InstrumentCorrection = 1.0;
                            spectrumRow.Sample_SpectrumRow = sas;
                            SampleBO.Spectrum.AddSpectrumRow(spectrumRow);
                        }
                        else
                        {
                            // A black measurement adds no Sample_Spectrum row; it becomes a child
                            // of the white spectrum of Sample_Spectrum 0 and throws if no white
                            // one came before it.
                            var sas = sampleRowBo.GetSampleSpectrum(0);
                            if (sas == null)
                            {
                                throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0!");
                            }
                            var whiteSpectrum = sas.GetWhiteSpectrum(1);
                            if (whiteSpectrum == null)
                            {
                                throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0, Sequence: 1!");
                            }                        
                            var spectrumRow = SampleBO.Spectrum.NewSpectrumRow();
                            spectrumRow.Spectrum_OID = SequentialGuidCreator.NewGuid();
                            spectrumRow.SpectrumConditionsRow = specCondRow;
                            spectrumRow.Sequence = 1;
                            spectrumRow.IlluminationAngle = "";
                            spectrumRow.DetectionAngle = "";
                            spectrumRow.XData = "";
                            spectrumRow.YData = sampleValuesString;
                            spectrumRow.Label = "";
                            spectrumRow.Info = "";
                            spectrumRow.InstrumentCorrection = 1.0;
                            spectrumRow.SpectrumRowParent = whiteSpectrum;
                            SampleBO.Spectrum.AddSpectrumRow(spectrumRow);
                        }
                    
                    }
                }
            }
            // Samples without a resolved folder go to the root folder, while usedFolders records
            // the unresolved Guid.Empty as it is.
            sampleOidToFolderOid[sampleRowBo.Sample_OID] = folderOid == Guid.Empty ? RootFolder : folderOid;
            usedFolders.Add(folderOid);
            if (keepSampleBo)
            {
                // Same concatenation ImportColorants rebuilds, for example colorant "Red", sample
                // "S1" and date text "2" give "RedS12".
                var uniqueName = colorantName + name + sampleCreationDate;
                if (sampleUniqueNameToSample.ContainsKey(uniqueName))
                {
                    duplicateSampleNames.Add(uniqueName);
                    // A duplicate stays in SampleBO and is saved, but it is not registered, skips
                    // the black step below and is reported after the loop.
                    continue;
                }
                sampleUniqueNameToSample.Add(uniqueName, sampleRowBo);
            }

            // specCondRow and sampleValuesString hold the last supported measurement's values, so
            // the added black spectrum copies those values, for example the ROD values when the
            // file had ROL then ROD.
            if (forceOverBlack && (sampleRowBo.GetSample_SpectrumRows().Length == 1) && (specCondRow != null) && (sampleValuesString != ""))
            {
                var whiteSampleSpectrum = sampleRowBo.GetSampleSpectrum(0);
                if (whiteSampleSpectrum == null)
                {
                    throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0!");
                }
                var whiteSpectrum = whiteSampleSpectrum.GetWhiteSpectrum(1);
                if (whiteSpectrum == null)
                {
                    throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0, Sequence: 1!");
                }                        
                var spectrumRow = SampleBO.Spectrum.NewSpectrumRow();
                spectrumRow.Spectrum_OID = SequentialGuidCreator.NewGuid();
                spectrumRow.SpectrumConditionsRow = specCondRow;
                spectrumRow.Sequence = 1;
                spectrumRow.IlluminationAngle = "";
                spectrumRow.DetectionAngle = "";
                spectrumRow.XData = "";
                spectrumRow.YData = sampleValuesString;
                spectrumRow.Label = "";
                spectrumRow.Info = "";
                spectrumRow.InstrumentCorrection = 1.0;
                spectrumRow.SpectrumRowParent = whiteSpectrum;
                SampleBO.Spectrum.AddSpectrumRow(spectrumRow);
            }
        }
        ProgressInfo("100%", false);
        if (duplicateSampleNames.Any())
        {
            foreach (var duplicateSampleName in duplicateSampleNames)
            {
                ProgressInfo(string.Format(LiteralsResx.SkippedDuplicateImportSample0, duplicateSampleName), true);
            }
        }
        // Saves the rows left over since the last batch, or every sample when keepSampleBo is set.
        SampleBO.CalculateLabAndColorPreview(false);
        SampleBO.CalculateContrast(false);
        sampleDo.SaveSamples(SampleBO);

        if (!keepSampleBo)
        {
            // Kept samples stay in SampleBO for ImportColorants and the final save in
            // ImportCompleteColorantSetFile.
            SampleBO.Clear();
        }
    }

    /// <summary>
    /// Reads each condition field from the measurement, falling back to defaultSpecCondValues when
    /// it is empty, and normalizes geometry and model. It then returns the cached SampleBO
    /// conditions row for the combined key, creating that row the first time the key is seen.
    /// </summary>
    private SampleDS.SpectrumConditionsRow GetSpecCondRow(DataRow measurementDataRow, SpectrumFormat spectrumFormat)
    {
        var specCondType = (string)measurementDataRow["Type"];
        if (string.IsNullOrEmpty(specCondType))
        {
            specCondType = defaultSpecCondValues.Get("Type");
        }
        var specCondSpecular = (string)measurementDataRow["Specular"];
        if (string.IsNullOrEmpty(specCondSpecular))
        {
            specCondSpecular = defaultSpecCondValues.Get("Specular");
        }
        var specCondInstrManufacturer = (string)measurementDataRow["Manufacturer"];
        if (string.IsNullOrEmpty(specCondInstrManufacturer))
        {
            specCondInstrManufacturer = defaultSpecCondValues.Get("Manufacturer");
        }
        var specCondInstrModel = (string)measurementDataRow["Model"];
        if (string.IsNullOrEmpty(specCondInstrModel))
        {
            specCondInstrModel = defaultSpecCondValues.Get("Model");
        }
        var specCondInstrSerial = (string)measurementDataRow["SerialNumber"];
        if (string.IsNullOrEmpty(specCondInstrSerial))
        {
            specCondInstrSerial = defaultSpecCondValues.Get("SerialNumber");
        }
        var specCondInstrVersion = (string)measurementDataRow["FirmwareVersion"];
        if (string.IsNullOrEmpty(specCondInstrVersion))
        {
            specCondInstrVersion = defaultSpecCondValues.Get("FirmwareVersion");
        }
        var specCondGeometry = (string)measurementDataRow["Geometry"];
        if (string.IsNullOrEmpty(specCondGeometry))
        {
            specCondGeometry = defaultSpecCondValues.Get("Geometry");
        }
        var specCondAperture = (string)measurementDataRow["Area"];
        if (string.IsNullOrEmpty(specCondAperture))
        {
            specCondAperture = defaultSpecCondValues.Get("Area");
        }
        // Normalized before the key is built, so different spellings that map to the same geometry
        // code or instrument share one conditions row.
        specCondGeometry = GeometryType.GetGeometryType(specCondGeometry).Code;
        specCondInstrModel = InstrumentTypeService.GetClosestInstrumentType(specCondInstrModel).InstrumentId;
        var afv = spectrumFormat.FirstValue;
        var vc = spectrumFormat.ValuesCount;
        var s = spectrumFormat.Step;
        // Plain concatenation without separators, covering every field that goes into the row.
        var dictKey = specCondType + specCondSpecular + specCondInstrManufacturer + specCondInstrModel + specCondInstrSerial
                   + specCondInstrVersion + specCondGeometry + afv + vc + s + specCondAperture;
        if (!specCondCache.ContainsKey(dictKey))
        {
            // Text starting with "t" in any case means transmission; anything else, an empty
            // string included, means reflectance.
            var specCondTypeEnum = specCondType.ToLower().StartsWith("t") ? "Transmission" : "Reflectance";
            specCondSpecular = specCondSpecular.ToLower();
            // Contains 'i' gives SPIN, else contains 'e' gives SPEX, else NA; for example "SCI"
            // and "Included" give SPIN, "SCE" and "Excluded" give SPEX.
            specCondSpecular = specCondSpecular.IndexOf('i') != -1 ? "SPIN" : (specCondSpecular.IndexOf('e') != -1 ? "SPEX" : "NA");
            // Looked up again with the manufacturer added to the already normalized model; a null
            // result becomes the UNKNOWN instrument type.
            var instrType = InstrumentTypeService.GetClosestInstrumentType(specCondInstrManufacturer + " " +  specCondInstrModel) 
                                     ?? InstrumentType.UNKNOWN;
            var instrId = instrType.InstrumentId;
            // The bandpass-corrected flag is guessed from the instrument type, not read from the
            // file.
            var bpc = instrType.GuessBandpassCorrectedState();
            var specCond = SampleBO.SpectrumConditions.AddSpectrumConditionsRow(
                                                                                SequentialGuidCreator.NewGuid(),
                                                                                specCondTypeEnum,
                                                                                specCondGeometry,
                                                                                specCondSpecular,
                                                                                (int)afv,
                                                                                s,
                                                                                vc,
                                                                                "nm",
                                                                                "",
                                                                                "",
                                                                                specCondInstrManufacturer,
                                                                                instrId,
                                                                                specCondInstrSerial,
                                                                                "",
                                                                                specCondAperture,
                                                                                0,
                                                                                (int)bpc);
            specCondCache.Add(dictKey, specCond);
        }
        return specCondCache[dictKey];
    }

    /// <summary>
    /// Creates one folder under the root for each row of the Folder table, or of the Colorant
    /// table, using the colorant name as both ID and name when there is no Folder table. New
    /// folders take the root's folder type, the current user as owner and the root's user-group
    /// links. A parent resolves only if it was created earlier in the file; otherwise the folder
    /// goes under the root.
    /// </summary>
    private void ImportFolder(DataSet dataSet)
    {
        var currentFolderOid = folderDs.Folder[0].Folder_OID;
        var folderType = folderDs.Folder[0].FolderType;
        var ownerId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
        ISet<Guid> userGroups = new HashSet<Guid>();
        foreach (var userGroupRow in folderDs.UserGroup_Folder)
        {
            userGroups.Add(userGroupRow.ColibriUserGroup_OID);
        }

        var folderTable = dataSet.Tables.Contains("Folder") ? "Folder" : "Colorant";
        var dataSetFolderIdColumn = dataSet.Tables.Contains("Folder") ? "FolderID" : "ColorantName";
        var dataSetFolderNameColumn = dataSet.Tables.Contains("Folder") ? "Name" : "ColorantName";
        // Only reached with the Colorant table as candidate; a file with neither table creates no
        // folders, and every sample then lands in the root.
        if (!dataSet.Tables.Contains(folderTable))
        {
            return;
        }
        var i = 0;
        var folderTableCount = dataSet.Tables[folderTable].Rows.Count;
        // Progress is reported every nb rows, with nb at least 100, for example every 300 rows for
        // 30000 folders.
        var nb = Math.Max(100, folderTableCount / 100);
        ProgressInfo("0%", true);
        foreach (DataRow folderRow in dataSet.Tables[folderTable].Rows)
        {
            i++;
            if (i % nb == 0)
            {
                ProgressInfo((100.0 * i / folderTableCount).ToString("f1") + "%", false);
            }
            var folderOid = SequentialGuidCreator.NewGuid();
            var importedFolderId = GetString(folderRow, dataSetFolderIdColumn);
            folderIdToFolderOid.Add(importedFolderId, folderOid);

            var importedParentFolderId = GetString(folderRow, "ParentId");
            var parentFolderOid = currentFolderOid;
            // An empty or unknown ParentId, or a parent that appears later in the file, leaves the
            // folder directly under the root.
            if (folderIdToFolderOid.TryGetValue(importedParentFolderId, out var oid))
            {
                parentFolderOid = oid;
            }
            var folderName = GetString(folderRow, dataSetFolderNameColumn);
            var description = GetString(folderRow, "Description");
            var creationDate = GetDateTime(folderRow, "CreationDate");
            var modificationDate = GetDateTime(folderRow, "ModificationDate");
            var folderRow2 = folderDs.Folder.AddFolderRow(folderOid, parentFolderOid, folderType, folderName, description, creationDate, modificationDate, "", 0, 0, Guid.Empty, ownerId, 0, 0, 0, Guid.Empty, "", "", "");
            folderRow2.SetSlot_OIDNull();
            folderRow2.SetSharedBlob_OIDNull();
            folderRow2.SetSharedBlobDataNull();
            folderRow2.SetQCMethodNameNull();
            folderRow2.SetColorPreviewNull();

            // Every new folder gets the same user-group links as the root, so access matches the
            // target folder.
            foreach (var userGroupOid in userGroups)
            {
                // Many-To-Many
                folderDs.UserGroup_Folder.AddUserGroup_FolderRow(SequentialGuidCreator.NewGuid(), userGroupOid, folderRow2, 0, false, "");
            }
        }

        ProgressInfo("100%", false);
    }

    /// <summary>
    /// Saves all of folderDs at once: the new folders, their group links and any deletions made by
    /// RemoveUnusedFolders.
    /// </summary>
    private void SaveFolders()
    {
        var folderDo = new FolderDO();
        folderDo.SaveFolders(folderDs);
    }
}
