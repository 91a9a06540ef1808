/*
 * Imports standards from a file into the sample store and returns a localized summary of the
 * outcome. The file is read either straight into an ExportSampleDS as XML or through an XSLT
 * transformer set up from user settings. Each file row is checked against existing live samples
 * with the same code and then, depending on the import option, skipped, updated or inserted. All
 * inserted and updated data (sample rows, spectra, folder links and appearance values) builds up
 * in one shared SampleBO. Unless this is a test import, that SampleBO is saved at the end (and
 * also every 100 rows in update-only mode), followed by the custom properties.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Computation.SpectrumCalc;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Localization;
using Selratia.Biz.Recipe;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Framework;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.Interfaces;
using DevExpress.XtraEditors;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Time;
using Selratia.Ui.Message;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.XSLT;
using Selratia.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.DataLayer;
using Selratia.ImportExport;
using System.Collections.Concurrent;

namespace Selratia.ImportExportUI;

public partial class ImporterExporter {

    /// <summary>
    /// Returns a sentinel code string ("NO_IMPORTFILE_DEFINED" or "NO_IMPORT_STYLESHEET_DEFINED")
    /// when input is missing, and otherwise the multi-line summary. A test import builds everything
    /// in memory but skips folder creation, colour preview calculation and all saves.
    /// </summary>
    public string XmLtoSample(FolderDS.FolderRow? fr, BackgroundWorker? worker, string importSampleFile, ProgressBarControl? progressBar = null, bool isTestImport = false)
    {
        // A test import gets a fresh GUID so it does not touch the backing import folder.
        // Otherwise this is the OID of that folder, which is used below as the parent folder of
        // every Backing-type standard.
        var guid = isTestImport ? SequentialGuidCreator.NewGuid() : BusinessObject.ColibriBusinessObjectFactory.GetBackingImportFolder().OID;

        // A missing or nonexistent file yields a code instead of an exception, so callers must
        // check the returned text.
        if (string.IsNullOrEmpty(importSampleFile) || !File.Exists(importSampleFile))
            return "NO_IMPORTFILE_DEFINED";

        var us = UserSettings.Instance;

        var stylesheet = us.ImportSampleStyleSheet;
        var isStylesheetEmpty = false;

        // A missing stylesheet is only accepted for the XML format, where the file is then read
        // as-is without a transform.
        if (string.IsNullOrEmpty(stylesheet) || !File.Exists(stylesheet))
        {
            if (us.ImportSampleFormat != IMPORT_FORMATS.XML)
                return "NO_IMPORT_STYLESHEET_DEFINED";

            isStylesheetEmpty = true;
        }

        var exportSampleDs = new ExportSampleDS();
        
        if (!isStylesheetEmpty)
        {
            // Every transformer setting comes from the user's import settings, so the same file
            // can parse differently for different settings.
            var transformer = new TypedDataSetXSLTransformer<ExportSampleDS>
            {
                ImportFormat = us.ImportSampleFormat,
                LineSeparator = us.ImportSampleLineSeparator,
                ElementSeparator = us.ImportSampleElementSeparator,
                MainElements = us.ImportSampleMainElements,
                IgnoreLines = us.ImportSampleIgnoreLines,
                UseFirstLine = us.ImportSampleUseFirstLine,
                NumberOfLines = us.ImportSampleNumberOfLines
            };

            transformer.Load(stylesheet);
            // Replaces the empty dataset created above with the transformed result.
            exportSampleDs = transformer.TransformFile(importSampleFile);
        }
        else
        {
            // Reads the file directly into the typed dataset's tables, so element names must match
            // the ExportSampleDS schema.
            exportSampleDs.ReadXml(importSampleFile);
        }


        // The range equals the number of file rows with a step of 1, so the single PerformStep per
        // loop pass fills the bar exactly once.
        if (progressBar != null)
        {
            progressBar.Properties.Step = 1;
            progressBar.Properties.PercentView = true;
            progressBar.Properties.Maximum = exportSampleDs.Sample.Count;
            progressBar.Properties.Minimum = 0;
        }

        // FORCE_IMPORT skips the existence lookup, so every row is inserted. IMPORT_ONLY skips
        // rows that already exist. UPDATE_ONLY skips rows that don't exist yet.
        var importOption = us.ImportSampleOptions;

        // These four lists collect per-row outcomes for the summary. Only errorId entries are
        // written out in full at the end.
        var errorId = new List<string>();
        var insertId = new List<string>();
        var updateId = new List<string>();
        var skippedId = new List<string>();

        // One SampleBO is shared by all rows. It collects existing samples merged in for update,
        // new rows, spectra and links, and is saved as a whole.
        var sampleBo = new SampleBO();
        // Taken once, so every row without a date gets the same creation time.
        var clock = DateTime.UtcNow;
        // Only used to create folder paths from a row's Path column; it stays null when no folder
        // row is given.
        var folderBackingStock = fr != null ? new Folder(null, fr) : null;
        // Maps file SampleID to Sample_OID for CreatePropertiesDs. TryAdd keeps the first OID if
        // the same SampleID appears twice.
        var sampleGuidsDict = new Dictionary<string, Guid>();
        // Passed by ref to the date parser on every dated row, so the same variable is reused
        // across rows.
        DateTimeRoutines.ParsedDateTime parsedDateTime = default;

        int counter = 0;
        foreach (ExportSampleDS.SampleRow sampleRow in exportSampleDs.Sample)
        {
            counter++;
            if (progressBar != null)
            {
                progressBar.PerformStep();
                progressBar.Update();
            }

            var updateCounterStr = "";

            // Integer percentage of rows processed. For example, row 3 of 8 gives 300 / 8 = 37.
            // Count is at least 1 inside the loop, so there is no division by zero.
            if (worker != null && worker.WorkerReportsProgress)
                worker.ReportProgress((100 * counter) / exportSampleDs.Sample.Count);

            // The type comes first from the row itself, then from the target folder's type, and
            // finally defaults to Standard.
            var sampleType = !sampleRow.IsSampleTypeNull()
                ? sampleRow.SampleType
                : fr != null
                    ? fr.FolderType
                    : (int)SAMPLE_TYPE.Standard;

            // With FORCE_IMPORT this stays empty, so the Count == 0 branch below always treats the
            // row as an insert.
            var checkSampleBo = new SampleBO();
            if (importOption != IMPORT_OPTIONS.FORCE_IMPORT)
            {
                // Archived and historized versions are removed, so only live samples with this
                // code count as existing.
                checkSampleBo = new SampleBO(BusinessLayer.Samples.GetSamplesBySampleCode(sampleRow.SampleID));
                checkSampleBo
                    .RemoveSamplesWithStatus(SampleLifeCycleStatus.Archived);
                checkSampleBo
                    .RemoveSamplesWithStatus(SampleLifeCycleStatus.Historized);
            }

            if (checkSampleBo.Sample.Count > 0)
            {
                if (importOption == IMPORT_OPTIONS.IMPORT_ONLY)
                {
                    skippedId.Add($"StandardID: {sampleRow.SampleID} / " +
                        $"Skip Info: " +
                        $"{string.Format(LiteralsResx.Z0AlreadyExists, CustomizedLiterals.Standard)}");
                    continue;
                    
                }
                // Two or more live samples share the code, so the target to update is ambiguous
                // and the row is reported as an error.
                if (checkSampleBo.Sample.Count > 1)
                {
                    errorId.Add($"StandardID: {sampleRow.SampleID} / " +
                        $"Error: {Lit.GetLiteral("STANDARD_ID_NOT_UNIQUE")}");
                    continue;
                }

                // Pulls the single existing sample into the shared SampleBO, so the edits below
                // become updates of that sample.
                sampleBo.Merge(checkSampleBo);
                updateCounterStr = "UPDATE";
            }
            else if (checkSampleBo.Sample.Count == 0)
            {
                // When the sample does not exist, an insert happens for every option except
                // UPDATE_ONLY.
                if (importOption == IMPORT_OPTIONS.UPDATE_ONLY)
                {
                    skippedId.Add($"StandardID: {sampleRow.SampleID} / " +
                        $"Skip Info: " +
                        $"{string.Format(LiteralsResx.Z0DoesNotExist, CustomizedLiterals.Standard)}");
                    continue;
                }
                updateCounterStr = "INSERT";
            }

            // Can return null; the INSERT branch below depends on that to create a new sample row.
            var sampleSampleRow = SetSampleRow(sampleBo, sampleRow);

            // The condition row's Geometry and ValuesCount drive the geometry type and spectrum
            // format used for all spectra of this standard.
            var conditionRow = SetSpectrumconditions(sampleBo, sampleRow);
            var geometryType = GeometryType.GetGeometryType(conditionRow.Geometry);
            var spectrumFormat = SpectrumHelper.GetSpectrumFormat(conditionRow.ValuesCount);

            //The sample doesn't exist, so INSERT
            if (sampleSampleRow == null && updateCounterStr.Equals("INSERT"))
            {
                // Creates the new sample row in the shared SampleBO with the resolved sample type.
                sampleSampleRow = sampleBo.AddEmptySampleRow((SAMPLE_TYPE)sampleType);
            }
            else if (sampleSampleRow != null)
            {
                //Delete existing spectra measured with compatible conditions
                var sampleSpectra = sampleSampleRow.GetSample_SpectrumRows();

                // For an existing sample, each spectrum whose conditions rate at most LEVEL_1
                // against the new conditions is deleted. Its Sample_Spectrum row, with its
                // appearance rows, goes too only when every spectrum under it was deleted.
                for (int i = sampleSpectra.Length - 1; i >= 0; i--)
                {
                    var spectrumsCanBeDeleted = true;
                    var sampleSpectrumRow = sampleSpectra[i];
                    var spectrumRows = sampleSpectrumRow.GetSpectrumRows();

                    for (int j = spectrumRows.Length - 1; j >= 0; j--)
                    {
                        var spectrumRow = spectrumRows[j];

                        // Spectra with a higher warning level are kept, and they keep their parent
                        // Sample_Spectrum row alive.
                        if (BusinessLayerHelper.GetSpectrumConditionsWarningLevel(
                                spectrumRow.SpectrumConditionsRow,
                                conditionRow,
                                this.instrumentTypeService!) <= SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1)
                        {
                            spectrumRow.Delete();
                        }
                        else
                        {
                            spectrumsCanBeDeleted = false;
                        }
                    }

                    // Appearance (PEDV) rows hang off the Sample_Spectrum row, so they are removed
                    // before it.
                    if (spectrumsCanBeDeleted)
                    {
                        var samplePEDV = sampleSpectrumRow.GetSample_Spectrum_ExtRows();
                        //Delete PEDV
                        for (int j = samplePEDV.Length - 1; j >= 0; j--)
                        {
                            samplePEDV[j].Delete();
                        }
                        sampleSpectrumRow.Delete();
                    }
                }

                //Delete old folder-standard relationships - just one path is allowed
                var sampleFolders = sampleSampleRow.GetFolder_SampleRows();
                // Every existing folder link is dropped; exactly one new link is added further
                // down.
                for (int i = sampleFolders.Length - 1; i >= 0; i--)
                {
                    sampleFolders[i].Delete();
                }
            }

            // Registers the OID right after the row is resolved, before any spectrum work can
            // fail.
            sampleGuidsDict.TryAdd(sampleRow.SampleID, sampleSampleRow.Sample_OID);

            // A missing or empty date falls back to the import's start time.
            if (sampleRow.IsDateNull() || sampleRow.Date.Length == 0)
                sampleSampleRow.CreationDate = clock;
            else
            {
                // Parse the standard creation date using the colibri standard date time parser.
                DateTimeRoutines.TryParseDateTime(sampleRow.Date, ref parsedDateTime);
                // The parsed value is converted to UTC before storing.
                DateTime theDate = parsedDateTime.DateTime.ToUniversalTime();
                sampleSampleRow.CreationDate = theDate;
            }
            // A freshly imported standard is stamped as modified at its creation time.
            sampleSampleRow.ModificationDate = sampleSampleRow.CreationDate;
            sampleSampleRow.SampleType = sampleType;

            sampleSampleRow.Name = sampleRow.Name;
            sampleSampleRow.Memo = sampleRow.IsMemoNull() ? "" : sampleRow.Memo;
            // Missing numeric values default to 0 rather than staying null.
            sampleSampleRow.Thickness = sampleRow.IsThicknessNull() ? 0 : sampleRow.Thickness;
            // SampleCode and ID both take the file's SampleID, which is also the key used for the
            // existence lookup.
            sampleSampleRow.SampleCode = sampleRow.SampleID;
            sampleSampleRow.ID = sampleRow.SampleID;
            sampleSampleRow.L = sampleRow.IsLNull() ? 0 : sampleRow.L;
            sampleSampleRow.a = sampleRow.IsaNull() ? 0 : sampleRow.a;
            sampleSampleRow.b = sampleRow.IsbNull() ? 0 : sampleRow.b;
            sampleSampleRow.C = sampleRow.IsCNull() ? 0 : sampleRow.C;
            sampleSampleRow.h = sampleRow.IshNull() ? 0 : sampleRow.h;

            sampleSampleRow.Offset_L = sampleRow.IsOffset_LNull() ? 0 : sampleRow.Offset_L;
            sampleSampleRow.Offset_a = sampleRow.IsOffset_aNull() ? 0 : sampleRow.Offset_a;
            sampleSampleRow.Offset_b = sampleRow.IsOffset_bNull() ? 0 : sampleRow.Offset_b;
            sampleSampleRow.Offset_C = sampleRow.IsOffset_CNull() ? 0 : sampleRow.Offset_C;
            sampleSampleRow.Offset_h = sampleRow.IsOffset_hNull() ? 0 : sampleRow.Offset_h;

            // Zero offsets are turned into nulls in two groups. For example, with Offset_L = a = b
            // = h = 0 and C = 0.5, a and b become null, C and h stay, and L stays at 0 because C
            // is not null.
            if (Math.Abs(sampleSampleRow.Offset_L - 0) < 1e-7 &&
                Math.Abs(sampleSampleRow.Offset_a - 0) < 1e-7 &&
                Math.Abs(sampleSampleRow.Offset_b - 0) < 1e-7)
            {
                sampleSampleRow.SetOffset_aNull();
                sampleSampleRow.SetOffset_bNull();
            }

            if (Math.Abs(sampleSampleRow.Offset_L - 0) < 1e-7 &&
                Math.Abs(sampleSampleRow.Offset_C - 0) < 1e-7 &&
                Math.Abs(sampleSampleRow.Offset_h - 0) < 1e-7)
            {
                sampleSampleRow.SetOffset_CNull();
                sampleSampleRow.SetOffset_hNull();
            }

            // L becomes null only when all four other offsets were nulled by the two checks above.
            if (sampleSampleRow.IsOffset_aNull() && sampleSampleRow.IsOffset_bNull() &&
                sampleSampleRow.IsOffset_CNull() && sampleSampleRow.IsOffset_hNull())
            {
                sampleSampleRow.SetOffset_LNull();
            }

            // Technology and colorimetry type both follow the geometry: transmission means
            // Transparent/TRANSMISSION, and anything else means Diffuse_scatterer/FULLSHADE.
            sampleSampleRow.Technology = geometryType.IsTransmission
                ? (int)SAMPLE_TECHNOLOGY.Transparent
                : (int)SAMPLE_TECHNOLOGY.Diffuse_scatterer;

            sampleSampleRow.ColorimetrySampleType = geometryType.IsTransmission
                ? (int) COLORIMETRY_SAMPLE_TYPE.TRANSMISSION
                : (int) COLORIMETRY_SAMPLE_TYPE.FULLSHADE;

            // Backing standards always go under the backing import folder (or the test GUID),
            // whatever their Path says.
            if (sampleType == (int)SAMPLE_TYPE.Backing)
            {
                sampleBo.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(), guid, sampleSampleRow);
            }
            else if (sampleRow.IsPathNull() || sampleRow.Path.Length == 0)
            {
                // With no target folder, the parent OID is a new GUID that matches no folder row
                // created here.
                var parentFolderOid = fr != null ? fr.Folder_OID : SequentialGuidCreator.NewGuid();
                sampleBo.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(),
                    parentFolderOid,
                    sampleSampleRow);
            }
            else
            {
                // Builds the row's folder path beneath the given folder. In a test import, or with
                // no folder, a new GUID is used instead, so no folders are created.
                var parentFolderOid = folderBackingStock!=null && !isTestImport
                    ? folderBackingStock.CreateFolderPath(sampleRow.Path).FolderRow.Folder_OID
                    : SequentialGuidCreator.NewGuid();
                sampleBo.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(),
                    parentFolderOid,
                    sampleSampleRow);
            }
            // The substrate is found by sample code, and the first match becomes the backing
            // sample. If nothing matches, Backing_Sample_OID is left as it was.
            if (!sampleRow.IsSubstrateIDNull() && sampleRow.SubstrateID.Length > 0)
            {
                var sampleDS = BusinessLayer.Samples.GetSamplesBySampleCode(sampleRow.SubstrateID);
                if (sampleDS.Sample.Count > 0)
                {
                    sampleSampleRow.Backing_Sample_OID = sampleDS.Sample[0].Sample_OID;
                }
            }
            // Falls back to the current user from IUserState; this can be null if no user state is
            // available.
            var user = (sampleRow.IsUserNull() || sampleRow.User.Length == 0)
                ? ServiceLocator.ObjectFactory.Create<IUserState>()?.GetUserId()
                : sampleRow.User;

            // Number of Sample_Spectrum rows in the shared SampleBO before this standard adds any.
            // The appearance loop uses it to find this standard's new rows by position.
            var firstSpectrumIndex = sampleBo.Sample_Spectrum.Count;
            SampleDS.Sample_SpectrumRow? mavSpectraSampleRow = null;
            // A row can carry up to six angle/spectrum column pairs: Angle/Spectrum,
            // Angle2/Spectrum2, and so on up to Angle6/Spectrum6.
            foreach (var suffix in new[] { "", "2", "3", "4", "5", "6" })
            {
                if (!sampleRow.IsNull("Angle" + suffix) && !sampleRow.IsNull("Spectrum" + suffix))
                {
                    var spectrumArray = SpectrumEncryptDecrypt.SpectrumStringToArray((string) sampleRow["Spectrum" + suffix]);
                    SpectrumEncryptDecrypt.MakeNonNaN(spectrumArray, 0);
                    // Values from 0 to 14 are taken as sequence numbers already. Other values (for
                    // example 45 or -15) are treated as aspecular angles and converted to the
                    // geometry's sequence number.
                    var angle = (int)sampleRow["Angle" + suffix];
                    //Method 1 : Angle is aspecular angle
                    if (angle < 0 || angle >= 15)
                    {
                        //convert to sequence - they are similar in this case (above and below specular)
                        angle = geometryType.GetSequenceFromAspecularAngle(angle);
                    }

                    // Add it as a white spectrum
                    if (sampleRow.IsSequenceNull() || sampleRow.Sequence == 1)
                    {
                        // White or black is decided by the row's single Sequence column, so all
                        // six pairs of a row fall on the same side.
                        SampleDS.Sample_SpectrumRow spectraSampleRow;
                        // For a multi-angle geometry all angles share the first Sample_Spectrum
                        // row of this standard. Otherwise each spectrum gets its own row.
                        if (mavSpectraSampleRow != null && geometryType.IsMultiAngle) //is MAV
                        {
                            spectraSampleRow = mavSpectraSampleRow;
                        }
                        else
                        {
                            spectraSampleRow = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(),
                                sampleSampleRow,
                                Guid.Empty, (int)SPECTRUM_SEQUENCE.SAMPLE, "", 0, sampleSampleRow.CreationDate,
                                user, 0, 0, 0
                            );
                            // The new Sample_Spectrum row does not point at a Spectrum row by OID;
                            // the spectra point at it instead.
                            spectraSampleRow.SetSpectrum_OIDNull();
                            // Remembered so later angles of a multi-angle geometry attach to this
                            // same row.
                            mavSpectraSampleRow = spectraSampleRow;
                        }

                        // The angle column stores the sequence computed above. The row is linked
                        // to its Sample_Spectrum parent and has no black base.
                        sampleBo.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(),
                            conditionRow,
                            angle, "", "", "",
                            SpectrumEncryptDecrypt.SpectrumArrayToString(spectrumArray, true), "", "",
                            0,
                            spectraSampleRow, null
                        );
                    }
                    else //Add it as a black spectrum
                    {
                        // A missing white spectrum throws out of the whole method, so nothing
                        // saved at the end is written for any row.
                        var whiteSpecRow = sampleSampleRow.GetSampleSpectrum(0) ??
                                           throw new Exception(
                                               "Cannot add black spectrum. White spectrum missing for MeasurementID: 0!");

                        var blackBaseSpectrumRow = (whiteSpecRow.GetWhiteSpectrum(angle)) ??
                                                   throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0, Sequence: " +
                                                                       angle.ToString() + "!");
                        // A black spectrum has no Sample_Spectrum parent and is tied only to the
                        // white spectrum with the same sequence.
                        sampleBo.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(),
                            conditionRow,
                            angle, "", "", "",
                            SpectrumEncryptDecrypt.SpectrumArrayToString(spectrumArray, true), "", "",
                            0,
                            null, blackBaseSpectrumRow
                        );
                    }
                }

                // Black-base values are added whatever the Sequence is. The white spectrum for the
                // same angle must already exist, and in the same pass it is added just before
                // this.
                if (!sampleRow.IsNull("Angle" + suffix) && !sampleRow.IsNull("SpectrumOverBlack" + suffix))
                {
                    //Allow only "Absolute black base"
                    var absoluteBlackBase = SpectrumEncryptDecrypt.SpectrumStringToArray((string)sampleRow["SpectrumOverBlack" + suffix]);
                    SpectrumEncryptDecrypt.MakeNonNaN(absoluteBlackBase, 0);
                    var angle = (int)sampleRow["Angle" + suffix];
                    //Method 1 : Angle is aspecular angle
                    if (angle < 0 || angle >= 15)
                    {
                        //convert to sequence - they are similar in this case (above and below specular)
                        angle = geometryType.GetSequenceFromAspecularAngle(angle);
                    }
                    var whiteSpecRow = sampleSampleRow.GetSampleSpectrum(0) ??
                                       throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0!");
                    var blackBaseSpectrumRow = (whiteSpecRow.GetWhiteSpectrum(angle)) ??
                                               throw new Exception("Cannot add black spectrum. White spectrum missing for MeasurementID: 0, Sequence: " +
                                                                   angle.ToString() + "!");
                    sampleBo.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(),
                        conditionRow,
                        angle, "", "", "",
                        SpectrumEncryptDecrypt.SpectrumArrayToString(absoluteBlackBase, true), "", "",
                        0,
                        null, blackBaseSpectrumRow
                    );
                }
            }

            // The row itself decides whether an artificial spectrum is built. When it does, the
            // recipe prediction below is skipped.
            if (sampleRow.GetDoCalculateArtificialSpectrum())
            {
                var artSpecImport = ServiceLocator.ObjectFactory.Create<ArtificialSpectrumForImport>();
                artSpecImport.AddArtificialSpectrum(sampleBo, sampleRow, spectrumFormat,
                    conditionRow, sampleSampleRow, user);
            }


            // A spectrum is predicted only for a single-angle standard that still has no spectra,
            // has L > 0 and lists ingredients.
            if (sampleSampleRow.GetSample_SpectrumRows().Length == 0 &&
                sampleSampleRow.L > 0 && sampleRow.GetIngredientRows().Length > 0 && !geometryType.IsMultiAngle &&
                !sampleRow.GetDoCalculateArtificialSpectrum())
            {
                // The calculator is created lazily, kept in a field for reuse across rows and
                // imports, and reset with Clear for each standard.
                if (this.recipeCalculator == null)
                {
                    this.recipeCalculator = new RecipeCalculator();
                }
                this.recipeCalculator.Clear();
                this.recipeCalculator.TemplateId = sampleRow.TemplateID;
                this.recipeCalculator.ForceMatchingSpectra = true;
                if (!sampleRow.IsIlluminantNull()) this.recipeCalculator.Illuminant = sampleRow.Illuminant;
                if (!sampleRow.IsObserverNull()) this.recipeCalculator.Observer = sampleRow.Observer;

                this.recipeCalculator.SpectrumConditions = conditionRow;

                // When both LCh and Lab are present, SetLab is called last.
                if (!sampleRow.IsLNull() && !sampleRow.IsCNull() && !sampleRow.IshNull())
                    this.recipeCalculator.SetLCh(sampleRow.L, sampleRow.C, sampleRow.h);
                if (!sampleRow.IsLNull() && !sampleRow.IsaNull() && !sampleRow.IsbNull())
                    this.recipeCalculator.SetLab(sampleRow.L, sampleRow.a, sampleRow.b);

                if (!sampleRow.IsThicknessNull()) this.recipeCalculator.Thickness = sampleRow.Thickness;


                foreach (var ingredientRow in sampleRow.GetIngredientRows())
                {
                    // A missing weight is passed as NaN instead of 0.
                    this.recipeCalculator.AddIngredient(ingredientRow.IngredientID, ingredientRow.IsAmountWeightNull() ? double.NaN : ingredientRow.AmountWeight);
                }
                try
                {
                    // The spectrum is chosen in order: first the predicted one, then a smooth
                    // spectrum from Lab (only if a and b are both nonzero), then one from LCh
                    // (only if C is nonzero). For example, a = 0, b = 5 skips Lab.
                    IArtificialSpectrumBo asp = ServiceLocator.ObjectFactory.Create<ArtificialSpectrumBo>();
                    this.recipeCalculator.Calculate();

                    string? whiteSpectrum = null;

                    if (this.recipeCalculator.PredictedSampleDs != null && this.recipeCalculator.PredictedSampleDs.Sample.Count > 0)
                    {
                        whiteSpectrum = SpectrumHelper.SpectrumArrayToString(
                            SpectrumHelper.SpectrumStringToArray(spectrumFormat,
                                this.recipeCalculator.PredictedSampleDs.Spectrum[0].YData));
                    }
                    else if (!sampleRow.IsLNull() && !sampleRow.IsaNull() && !sampleRow.IsbNull() 
                        && Math.Abs(sampleRow.a - 0) > 1e-7 && Math.Abs(sampleRow.b - 0) > 1e-7)
                    {
                        // The boolean passed is whether the conditions' Specular value differs
                        // from "SPEX".
                        var smoothSpectrum = asp.GetSmoothArtificialSpectrumFromLab(
                            sampleRow.L, sampleRow.a, sampleRow.b, sampleRow.Observer, sampleRow.Illuminant,
                            conditionRow.Specular != "SPEX", conditionRow.ValuesCount, conditionRow.GetBandpassCorrectedState());

                        whiteSpectrum = SpectrumHelper.SpectrumArrayToString(spectrumFormat, smoothSpectrum);
                    }
                    else if (!sampleRow.IsLNull() && !sampleRow.IsCNull() && !sampleRow.IshNull() && Math.Abs(sampleRow.C - 0) > 1e-7)
                    {
                        var smoothSpectrum = asp.GetSmoothArtificialSpectrumFromLCh(
                            sampleRow.L, sampleRow.C, sampleRow.h,
                            sampleRow.Observer, sampleRow.Illuminant,
                            conditionRow.Specular != "SPEX", conditionRow.ValuesCount, conditionRow.GetBandpassCorrectedState());

                        whiteSpectrum = SpectrumHelper.SpectrumArrayToString(spectrumFormat, smoothSpectrum);
                    }

                    // If every source fails, the standard is kept without a spectrum and no error
                    // is recorded.
                    if (whiteSpectrum != null)
                    {
                        var spectraSampleRow = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(),
                            sampleSampleRow,
                            Guid.Empty, (int) SPECTRUM_SEQUENCE.SAMPLE, "", 0, sampleSampleRow.CreationDate,
                            user, 0, 0, 0);
                        spectraSampleRow.SetSpectrum_OIDNull();

                        // The calculated spectrum is stored as sequence 1 under its own new
                        // Sample_Spectrum row.
                        sampleBo.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(),
                            conditionRow, 1, "", "", "",
                            whiteSpectrum, "", "",
                            0, spectraSampleRow, null);
                    }


                } catch (Exception e)
                {
                    // The error is logged and reported, but the standard itself is still saved and
                    // counted as inserted or updated.
                    Log?.Error(e.Message, e);
                    errorId.Add($"StandardID: {sampleRow.SampleID} / " +
                        $"Error: {Lit.GetLiteral("SAMPLE_SPECTRUM_CALCULATION_FAILED")}");
                }

            }

            // Copies each file spectrum row's appearance values onto this standard's new
            // Sample_Spectrum rows.
            foreach (ExportSampleDS.Sample_SpectrumRow calcSpectrumRow in sampleRow.GetSample_SpectrumRows())
            {
                // Counts positions from firstSpectrumIndex. For example, with 4 rows before this
                // standard, the first appearance row goes to Sample_Spectrum[4].
                var ii = 0;
                foreach (ExportSampleDS.Sample_Spectrum_ExtRow spectrumRow in calcSpectrumRow.GetSample_Spectrum_ExtRows())
                {
                    // Only non-null file values are copied, so absent values stay at the new row's
                    // defaults.
                    var ssr = sampleBo.Sample_Spectrum_Ext.NewSample_Spectrum_ExtRow();
                    if (!spectrumRow.IsLORVENEX15Null()) ssr.LORVENEX15 = spectrumRow.LORVENEX15;
                    if (!spectrumRow.IsLORVENEX45Null()) ssr.LORVENEX45 = spectrumRow.LORVENEX45;
                    if (!spectrumRow.IsLORVENEX75Null()) ssr.LORVENEX75 = spectrumRow.LORVENEX75;
                    if (!spectrumRow.IsCoarsenessNull()) ssr.Coarseness = spectrumRow.Coarseness;
                    if (!spectrumRow.IsDiffuseCoarsenessNull()) ssr.DiffuseCoarseness = spectrumRow.DiffuseCoarseness;

                    if (!spectrumRow.IsFlopNull()) ssr.Flop = spectrumRow.Flop;

                    if (!spectrumRow.IsGlint25Null()) ssr.Glint25 = spectrumRow.Glint25;
                    if (!spectrumRow.IsGlint45Null()) ssr.Glint45 = spectrumRow.Glint45;
                    if (!spectrumRow.IsGlint75Null()) ssr.Glint75 = spectrumRow.Glint75;

                    if (!spectrumRow.IsGlossNull()) ssr.Gloss = spectrumRow.Gloss;
                    if (!spectrumRow.IsGraininessNull()) ssr.Graininess = spectrumRow.Graininess;

                    if (!spectrumRow.IsSparkleArea15Null()) ssr.SparkleArea15 = spectrumRow.SparkleArea15;
                    if (!spectrumRow.IsSparkleArea45Null()) ssr.SparkleArea45 = spectrumRow.SparkleArea45;
                    if (!spectrumRow.IsSparkleArea75Null()) ssr.SparkleArea75 = spectrumRow.SparkleArea75;

                    if (!spectrumRow.IsSparkleGrade15Null()) ssr.SparkleGrade15 = spectrumRow.SparkleGrade15;
                    if (!spectrumRow.IsSparkleGrade45Null()) ssr.SparkleGrade45 = spectrumRow.SparkleGrade45;
                    if (!spectrumRow.IsSparkleGrade75Null()) ssr.SparkleGrade75 = spectrumRow.SparkleGrade75;

                    if (!spectrumRow.IsSparkleInt15Null()) ssr.SparkleInt15 = spectrumRow.SparkleInt15;
                    if (!spectrumRow.IsSparkleInt45Null()) ssr.SparkleInt45 = spectrumRow.SparkleInt45;
                    if (!spectrumRow.IsSparkleInt75Null()) ssr.SparkleInt75 = spectrumRow.SparkleInt75;


                    // Appearance rows are matched to this standard's new Sample_Spectrum rows by
                    // position in the batch, not by ID. The counter restarts for each spectrum row of the file.
                    ssr.Sample_Spectrum_OID = sampleBo.Sample_Spectrum[firstSpectrumIndex + ii].Sample_Spectrum_OID;

                    sampleBo.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(ssr);
                    ii++;
                }
            }

            // The colour preview is cleared and recalculated from the imported data, except in
            // test imports.
            if (!isTestImport)
            {
                sampleSampleRow.SetColorPreviewNull();
                new SampleImpl(sampleBo, sampleSampleRow).CalculateLabAndColorPreview();
            }
            // In update-only mode, every 100th file row (skipped rows count too) writes the batch.
            // The new SampleBO gets the spectrum conditions, marked Unchanged by AcceptChanges, so
            // later rows can still reference them.
            if (importOption == IMPORT_OPTIONS.UPDATE_ONLY
                && counter % 100 == 0
                && !isTestImport)
            {
                SampleBO newSampleBo = new SampleBO();
                newSampleBo.SpectrumConditions.Merge(sampleBo.SpectrumConditions);
                newSampleBo.AcceptChanges();
                BusinessLayer.Samples.SaveSamples(new[] { sampleBo });
                sampleBo = newSampleBo;
            }
            // A standard whose spectrum calculation failed is listed here as well as in errorId.
            if (updateCounterStr.Equals("INSERT"))
            {
                insertId.Add($"StandardID: {sampleRow.SampleID}");
            }
            else if (updateCounterStr.Equals("UPDATE"))
            {
                updateId.Add($"StandardID: {sampleRow.SampleID}");
            }
        }
        
        // Built before saving, from the SampleID-to-OID map and the file data.
        var properties = CreatePropertiesDs(sampleGuidsDict, exportSampleDs);

        if (!isTestImport)
        {
            // Saves whatever is left in the shared SampleBO, which in update-only mode is only the
            // rows since the last batch.
            BusinessLayer.Samples.SaveSamples(new[] { sampleBo });
        }

        if (!isTestImport)
        {
            // The property store object is disposed as soon as the save returns.
            using var customPropertiesDo = new CustomPropertiesDO();
            customPropertiesDo.SaveProperty(properties);
        }

        var stdMsg = string.Format(LiteralsResx.NumberOf0, CustomizedLiterals.Standards);

        // Shows the total rows, inserted, updated, and not imported (skipped plus errors). A
        // failed calculation can appear in both the error and inserted/updated counts.
        var resultMessage = stdMsg + exportSampleDs.Sample.Count.ToString() +
                             Environment.NewLine + Lit.GetLiteral("SUCCESSFULLY_IMPORTED") +                            
                             insertId.Count.ToString() +
                             Environment.NewLine + Lit.GetLiteral("SUCCESSFULLY_UPDATED") +                            
                             updateId.Count.ToString() +
                             Environment.NewLine + Lit.GetLiteral("NOT_IMPORTED") + (errorId.Count + skippedId.Count) + " (" +
                             Lit.GetLiteral("SKIPPED") + ": " + skippedId.Count + " / " + Lit.GetLiteral("ERRORS") + ": " +
                             errorId.Count + ")";
        resultMessage += Environment.NewLine + Environment.NewLine;
        // Only error details are listed; skipped entries appear just as a count.
        resultMessage += errorId.Aggregate("", (current, t) => current + (t + Environment.NewLine));
             
        // Resets both progress indicators to zero after the import has finished.
        if (worker != null && worker.WorkerReportsProgress)
            worker.ReportProgress(0);
        if (progressBar != null)
            progressBar.EditValue = 0;
        return resultMessage;
    }
}
