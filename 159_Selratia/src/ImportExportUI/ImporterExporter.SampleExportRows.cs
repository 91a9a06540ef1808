/*
 * Copies one stored sample and everything under it into the flat export dataset: a Sample row,
 * then per sample-spectrum a Sample_Spectrum row, Spectrum and SpectrumConditions rows, extension
 * rows, ingredient rows and custom-property rows. The sample row is added to its table before its
 * spectra are walked, and AddSpectrumRowToExportSampleDs keeps writing back into it (per-sequence
 * Angle and Spectrum columns, plus colour and instrument values taken from the first spectrum).
 * Ingredient lookups go through the colorantSetBo field, which is filled from the database on
 * first use and then reused for every later sample. Two public entry points resolve a style sheet
 * and an import file from UserSettings, asking the user when the stored paths are blank or gone,
 * and then hand off to XmLtoSample.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using Selratia.BusinessObject;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc;
using Selratia.Colorimetry;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;

namespace Selratia.ImportExportUI
{
    public partial class ImporterExporter
    {
        /// <summary>
        /// Returns false and adds nothing when the sample's status equals the Historized code; a
        /// null status counts as exportable. Otherwise it adds the sample and its child rows to
        /// expSample and returns true. The referenceColor argument may be null.
        /// </summary>
        private bool AddSampleRowToExportSampleDs(ExportSampleDS expSample, SampleDS.SampleRow sampleRow, Folder folder, SampleSearchDS.ReferenceColorRow referenceColor)
        {
            if (sampleRow.IsStatusNull() || (!sampleRow.IsStatusNull() && sampleRow.Status != SampleLifeCycleStatus.Historized.Code))
            {
                var expSampleRow = expSample.Sample.NewSampleRow();

                // ID fallback order is SampleCode, then ID, then Name, then "", each taken only
                // when non-null and non-empty. Trimming happens after the choice, so a SampleCode
                // of only spaces is still chosen and ends up as "".
                var sampleID = !sampleRow.IsSampleCodeNull() && sampleRow.SampleCode.Length > 0
                    ? sampleRow.SampleCode
                    : (!sampleRow.IsIDNull() && sampleRow.ID.Length > 0
                        ? sampleRow.ID
                        : (sampleRow.IsNameNull() ? "" : sampleRow.Name));
                sampleID = sampleID.Trim();

                // Duplicate IDs can occur with "Reads" in which multiple spectra are concatenated to the matching
                // sample and created with the same SampleID as regular sample. 
                var duplicates = expSample.Sample.Where(sample => sample.SampleID == sampleID || sample.SampleID.StartsWith(sampleID + "_")).ToList();
                // The suffix is the number of existing rows that match, not the next free index.
                // Example: with "S1" and "S1_1" already exported, a third "S1" matches both rows
                // and becomes "S1_2". The prefix test also counts any row whose ID merely starts
                // with "S1_".
                if (duplicates.Count > 0)
                {
                    sampleID = sampleID + "_" + duplicates.Count;
                }

                // Stays "Unknown" when the sample has no folder link or when the lookup returns
                // null. Only the first folder link row is used.
                string folderPath = "Unknown";
                var f_sRows = sampleRow.GetChildRows("SampleFolder_Sample");
                if (f_sRows.Length > 0)
                {
                    if (folder != null)
                    {
                        // If a folder is explicitly provided, use it rather than attempting to look up a possibly inconsistent folder reference in the sample itself.
                        Folder f = folder.SearchChild(((SampleDS.Folder_SampleRow)f_sRows[0]).Folder_OID);
                        if (f != null)
                        {
                            // An explicitly passed folder contributes its Path, whereas the
                            // factory lookup below contributes PathAndName, so the two branches
                            // can produce differently shaped paths for the same folder.
                            folderPath = f.Path;
                        }
                    }
                    else
                    {
                        IFolder f = ColibriBusinessObjectFactory.GetFolderIfExists(((SampleDS.Folder_SampleRow)f_sRows[0]).Folder_OID);
                        if (f != null)
                        {
                            folderPath = f.PathAndName;
                        }
                    }
                }

                expSampleRow.SampleID = sampleID;
                expSampleRow.SampleType = sampleRow.SampleType;
                expSampleRow.Name = sampleRow.Name;
                expSampleRow.Path = folderPath;
                expSampleRow.Memo = sampleRow.IsMemoNull() ? "" : sampleRow.Memo;
                // ToShortDateString formats with the current culture, so the exported date text
                // depends on the machine's regional settings.
                expSampleRow.Date = sampleRow.ModificationDate.ToShortDateString();
                // Null numeric attributes are written as 0 here and on the following lines, so the
                // export cannot tell a stored 0 from a missing value.
                expSampleRow.Contrast = sampleRow.IsContrastNull() ? 0 : sampleRow.Contrast;
                expSampleRow.Thickness = sampleRow.IsThicknessNull() ? 0 : sampleRow.Thickness;
                expSampleRow.Viscosity = sampleRow.IsViscosityNull() ? 0 : sampleRow.Viscosity;
                expSampleRow.Topcoat = sampleRow.IsTopcoatNull() ? 0 : sampleRow.Topcoat;
                expSampleRow.Titer = sampleRow.IsTiterNull() ? 0 : sampleRow.Titer;
                expSampleRow.Technology = sampleRow.IsTechnologyNull() ? 0 : sampleRow.Technology;
                expSampleRow.Contact = sampleRow.IsContactNull() ? 0 : sampleRow.Contact;
                expSampleRow.Status = sampleRow.IsStatusNull() ? 0 : sampleRow.Status;
                expSampleRow.SetDeltaColumns(sampleRow);

                // Used by the Addon version of this method, not by the GUI one called by the button
                if (referenceColor != null && referenceColor.IncludeInSearch && !referenceColor.IsLNull() && !referenceColor.IsaNull() && !referenceColor.IsbNull())
                {
                    // Reached only when the reference colour is included in search and L, a and b
                    // are all non-null. Each stored value is rounded to 3 decimals. C and h are
                    // derived from the unrounded L, a, b and are rounded afterwards.
                    expSampleRow.StandardL = Math.Round(referenceColor.L, 3);
                    expSampleRow.Standarda = Math.Round(referenceColor.a, 3);
                    expSampleRow.Standardb = Math.Round(referenceColor.b, 3);
                    var labCh = ColorCoordinateCalculator.LabChFromLab(referenceColor.L, referenceColor.a, referenceColor.b);
                    expSampleRow.StandardC = Math.Round(labCh.C, 3);
                    expSampleRow.Standardh = Math.Round(labCh.h, 3);
                }

                // The master's ID follows the same SampleCode, ID, Name order as the sample's own
                // ID, but it is neither trimmed nor given a duplicate suffix. Both master fields
                // are left blank when GetSample returns no rows.
                if (!sampleRow.IsMaster_Sample_OIDNull())
                {
                    var masterSampleBO = BusinessLayer.Samples.GetSample(sampleRow.Master_Sample_OID);
                    expSampleRow.MasterStandardID = masterSampleBO.Sample.Count > 0
                        ? (masterSampleBO.Sample[0].IsSampleCodeNull() || masterSampleBO.Sample[0].SampleCode.Length == 0
                            ? (!masterSampleBO.Sample[0].IsIDNull() && masterSampleBO.Sample[0].ID.Length > 0
                                ? masterSampleBO.Sample[0].ID
                                : (masterSampleBO.Sample[0].IsNameNull() ? "" : masterSampleBO.Sample[0].Name))
                            : masterSampleBO.Sample[0].SampleCode)
                        : "";
                    expSampleRow.MasterStandardName = masterSampleBO.Sample.Count == 0 || masterSampleBO.Sample[0].IsNameNull() ? "" : masterSampleBO.Sample[0].Name;
                }

                var sampleTable = (ExportSampleDS.SampleDataTable)expSampleRow.Table;
                // Offsets whose absolute value is below 1e-7 are exported as DBNull, the same as a
                // null offset. Example: 0.00000005 becomes DBNull, while 0.2 is written as 0.2.
                // The same rule applies to all six offset columns.
                expSampleRow[sampleTable.Offset_LColumn] = sampleRow.IsOffset_LNull() || Math.Abs(sampleRow.Offset_L - 0.0000000) < 0.0000001 ? DBNull.Value : sampleRow.Offset_L;
                expSampleRow[sampleTable.Offset_aColumn] = sampleRow.IsOffset_aNull() || Math.Abs(sampleRow.Offset_a - 0.0000000) < 0.0000001 ? DBNull.Value : sampleRow.Offset_a;
                expSampleRow[sampleTable.Offset_bColumn] = sampleRow.IsOffset_bNull() || Math.Abs(sampleRow.Offset_b - 0.0000000) < 0.0000001 ? DBNull.Value : sampleRow.Offset_b;
                expSampleRow[sampleTable.Offset_CColumn] = sampleRow.IsOffset_CNull() || Math.Abs(sampleRow.Offset_C - 0.0000000) < 0.0000001 ? DBNull.Value : sampleRow.Offset_C;
                expSampleRow[sampleTable.Offset_hColumn] = sampleRow.IsOffset_hNull() || Math.Abs(sampleRow.Offset_h - 0.0000000) < 0.0000001 ? DBNull.Value : sampleRow.Offset_h;
                expSampleRow[sampleTable.Offset_GlossColumn] = sampleRow.IsOffset_GlossNull() || Math.Abs(sampleRow.Offset_Gloss - 0.0000000) < 0.0000001 ? DBNull.Value : sampleRow.Offset_Gloss;

                // The row is added before the spectrum loop. Child rows reference its final
                // SampleID, and AddSpectrumRowToExportSampleDs later fills more of its columns in
                // place.
                expSample.Sample.AddSampleRow(expSampleRow);
                
                // This counter is 1-based. Only the first sample-spectrum supplies the
                // sample-level User, and the spectrum helper relies on a value of 1 to pick which
                // spectrum feeds the sample's colour columns.
                var sampelSpectrumCount = 0;
                foreach (var sampleSpectrumRow in sampleRow.GetSample_SpectrumRows())
                {
                    sampelSpectrumCount++;
                    var expSampleSpectrumRow = expSample.Sample_Spectrum.NewSample_SpectrumRow();

                    if (sampelSpectrumCount == 1)
                    {
                        expSampleRow.User = sampleSpectrumRow.IsColibriUserNull() ? "" : sampleSpectrumRow.ColibriUser;
                    }

                    expSampleSpectrumRow.ColibriUser = sampleSpectrumRow.IsColibriUserNull() ? "" : sampleSpectrumRow.ColibriUser;
                    // A missing creation date is replaced by the current UTC time, so exporting
                    // the same data twice can give different values.
                    expSampleSpectrumRow.CreationDate = sampleSpectrumRow.IsCreationDateNull() ? DateTime.UtcNow : sampleSpectrumRow.CreationDate;
                    expSampleSpectrumRow.Humidity = sampleSpectrumRow.IsHumidityNull() ? 0 : sampleSpectrumRow.Humidity;
                    expSampleSpectrumRow.MeasurementID = sampleSpectrumRow.IsMeasurementIDNull() ? 0 : sampleSpectrumRow.MeasurementID;
                    // Uses the exported, possibly suffixed SampleID rather than the stored one, so
                    // that these rows stay linked to the sample row written above.
                    expSampleSpectrumRow.SampleID = expSampleRow.SampleID;
                    expSampleSpectrumRow.Sequence = sampleSpectrumRow.Sequence;
                    expSampleSpectrumRow.SurfaceTemperature = sampleSpectrumRow.IsSurfaceTemperatureNull() ? 0 : sampleSpectrumRow.SurfaceTemperature;
                    expSampleSpectrumRow.Sample_Spectrum_ID = sampleSpectrumRow.Sample_Spectrum_OID.ToString();
                    expSample.Sample_Spectrum.AddSample_SpectrumRow(expSampleSpectrumRow);

                    // spectrumCount numbers both regular and over-black spectra within one
                    // sample-spectrum, in order. Example: two spectra that each have an over-black
                    // partner are numbered 1, 2 (black), 3, 4 (black). Only number 1 in the first
                    // sample-spectrum therefore sets the sample-level colour data.
                    var spectrumCount = 0;
                    foreach (var spectrumRow in sampleSpectrumRow.GetSpectrumRows())
                    {
                        spectrumCount++;
                        var expSpectrumRow = expSample.Spectrum.NewSpectrumRow();
                        AddSpectrumRowToExportSampleDs(expSpectrumRow, spectrumRow, expSampleSpectrumRow, expSample, expSampleRow, spectrumCount, sampelSpectrumCount);
                        if (spectrumRow.OverBlackSpectrumRow != null)
                        {
                            spectrumCount++;
                            var expSpectrumRow_overBlack = expSample.Spectrum.NewSpectrumRow();
                            AddSpectrumRowToExportSampleDs(expSpectrumRow_overBlack, spectrumRow.OverBlackSpectrumRow, expSampleSpectrumRow, expSample, expSampleRow, spectrumCount, sampelSpectrumCount);
                        }
                    }

                    // Addition of angle-specific gloss, grain, sparkle, flop.
                    foreach (var sample_spectrum_extRow in sampleSpectrumRow.GetSample_Spectrum_ExtRows())
                    {
                        // Only non-null source values are copied below; any others keep the new
                        // row's default values.
                        var expSample_Spectrum_ExtRow = expSample.Sample_Spectrum_Ext.NewSample_Spectrum_ExtRow();
                        if (!sample_spectrum_extRow.IsLORVENEX15Null())
                        {
                            expSample_Spectrum_ExtRow.LORVENEX15 = sample_spectrum_extRow.LORVENEX15;
                        }
                        if (!sample_spectrum_extRow.IsLORVENEX45Null())
                        {
                            expSample_Spectrum_ExtRow.LORVENEX45 = sample_spectrum_extRow.LORVENEX45;
                        }
                        if (!sample_spectrum_extRow.IsLORVENEX75Null())
                        {
                            expSample_Spectrum_ExtRow.LORVENEX75 = sample_spectrum_extRow.LORVENEX75;
                        }
                        if (!sample_spectrum_extRow.IsCoarsenessNull())
                        {
                            expSample_Spectrum_ExtRow.Coarseness = sample_spectrum_extRow.Coarseness;
                        }
                        if (!sample_spectrum_extRow.IsDiffuseCoarsenessNull())
                        {
                            expSample_Spectrum_ExtRow.DiffuseCoarseness = sample_spectrum_extRow.DiffuseCoarseness;
                        }
                        if (!sample_spectrum_extRow.IsFlopNull())
                        {
                            expSample_Spectrum_ExtRow.Flop = sample_spectrum_extRow.Flop;
                        }
                        if (!sample_spectrum_extRow.IsGlint25Null())
                        {
                            expSample_Spectrum_ExtRow.Glint25 = sample_spectrum_extRow.Glint25;
                        }
                        if (!sample_spectrum_extRow.IsGlint45Null())
                        {
                            expSample_Spectrum_ExtRow.Glint45 = sample_spectrum_extRow.Glint45;
                        }
                        if (!sample_spectrum_extRow.IsGlint75Null())
                        {
                            expSample_Spectrum_ExtRow.Glint75 = sample_spectrum_extRow.Glint75;
                        }
                        if (!sample_spectrum_extRow.IsGlossNull())
                        {
                            expSample_Spectrum_ExtRow.Gloss = sample_spectrum_extRow.Gloss;
                        }
                        if (!sample_spectrum_extRow.IsGraininessNull())
                        {
                            expSample_Spectrum_ExtRow.Graininess = sample_spectrum_extRow.Graininess;
                        }
                        if (!sample_spectrum_extRow.IsSparkleArea15Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleArea15 = sample_spectrum_extRow.SparkleArea15;
                        }
                        if (!sample_spectrum_extRow.IsSparkleArea45Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleArea45 = sample_spectrum_extRow.SparkleArea45;
                        }
                        if (!sample_spectrum_extRow.IsSparkleArea75Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleArea75 = sample_spectrum_extRow.SparkleArea75;
                        }
                        if (!sample_spectrum_extRow.IsSparkleGrade15Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleGrade15 = sample_spectrum_extRow.SparkleGrade15;
                        }
                        if (!sample_spectrum_extRow.IsSparkleGrade45Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleGrade45 = sample_spectrum_extRow.SparkleGrade45;
                        }
                        if (!sample_spectrum_extRow.IsSparkleGrade75Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleGrade75 = sample_spectrum_extRow.SparkleGrade75;
                        }
                        if (!sample_spectrum_extRow.IsSparkleInt15Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleInt15 = sample_spectrum_extRow.SparkleInt15;
                        }
                        if (!sample_spectrum_extRow.IsSparkleInt45Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleInt45 = sample_spectrum_extRow.SparkleInt45;
                        }
                        if (!sample_spectrum_extRow.IsSparkleInt75Null())
                        {
                            expSample_Spectrum_ExtRow.SparkleInt75 = sample_spectrum_extRow.SparkleInt75;
                        }
                        // The link ID is built with the same OID-to-string conversion as the
                        // Sample_Spectrum_ID written above, so the two tables join on equal
                        // strings.
                        expSample_Spectrum_ExtRow.Sample_Spectrum_ID = sample_spectrum_extRow.Sample_Spectrum_OID.ToString();
                        expSample.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(expSample_Spectrum_ExtRow);
                    }
                }

                // Each solid recipe line becomes an ingredient row tied to the export sample row,
                // with its formulation concentration. The first call to GetIngredientRow may load,
                // and even save, the whole ingredient list.
                var solidRecipeRows = sampleRow.GetSolidRecipeRows();
                if (solidRecipeRows.Length > 0)
                {
                    foreach (var solidRecipeRow in solidRecipeRows)
                    {
                        var ingRow = GetIngredientRow(solidRecipeRow);
                        expSample.Ingredient.AddIngredientRow(expSampleRow, ingRow.ProductCode, ingRow.TradeName,
                            solidRecipeRow.FormulationConcentration);
                    }
                }

                // One CustomProperties row is written for each property type that the STANDARD
                // container enumerates for this sample. The enumerator is advanced by hand with
                // MoveNext.
                var cpContainer = new CustomPropertyContainerImpl(CustomPropertiesType.STANDARD, sampleRow.Sample_OID);
                var en = cpContainer.CustomPropertyTypeEnum;
                while (en.MoveNext())
                {
                    var cpType = en.Current;
                    var cpValue = cpContainer.GetCustomProperty(cpType);
                    var cpRow = expSample.CustomProperties.NewCustomPropertiesRow();
                    cpRow.SampleID = expSampleRow.SampleID;
                    cpRow.Name = cpType.Label;
                    // Vertical-tab characters in the display text are turned into newlines.
                    // PropertyValue keeps the raw string form, next to the readable Value.
                    cpRow.Value = cpValue.Type.GetDisplayText(cpValue).Replace("\u000B", Environment.NewLine);
                    cpRow.PropertyTypeId = cpType.ID;
                    cpRow.PropertyValue = cpValue.AsString;
                    expSample.CustomProperties.AddCustomPropertiesRow(cpRow);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Decrypts the spectrum's X and Y data and computes colour coordinates from the Y values.
        /// It fills the given spectrum row and a new conditions row, and writes per-sequence
        /// columns (plus first-spectrum values) into the export sample row. The spectrum and
        /// conditions rows are only added to their tables at the very end, so an exception partway
        /// through leaves neither of them in the dataset.
        /// </summary>
        private void AddSpectrumRowToExportSampleDs(ExportSampleDS.SpectrumRow expSpectrumRow, SampleDS.SpectrumRow spectrumRow, ExportSampleDS.Sample_SpectrumRow expSampleSpectrumRow, ExportSampleDS expSample, ExportSampleDS.SampleRow expSampleRow,
            int spectrumCount, int sampelSpectrumCount)
        {
            // The export stores the decrypted strings, in both the spectrum row and the sample's
            // Spectrum columns.
            var yData = SpectrumEncryptDecrypt.DecryptSpectrumString(spectrumRow.YData);
            var xData = SpectrumEncryptDecrypt.DecryptSpectrumString(spectrumRow.GetXDataOrDefault());
            var yValues = SpectrumHelper.SpectrumStringToArray(yData);
            ISpectrumDescriptor spectrumDescriptor = new SpectrumDescriptorImpl(spectrumRow);
            ICoordCalcCondition coordCalcCond = CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
            // Coordinates always use DEFAULT_COORD_CALC_COND, whatever the user's settings are.
            // The sample row's Illuminant and Observer below are taken from this same condition,
            // so the exported values and their labels match.
            var coords = ColorCoordinateEx.GetColorCoordinates(yValues, spectrumDescriptor, coordCalcCond,
                spectrumRow.SpectrumConditionsRow.GetBandpassCorrectedState());
            expSpectrumRow.DetectionAngle = spectrumRow.IsDetectionAngleNull() ? "" : spectrumRow.DetectionAngle;
            expSpectrumRow.IlluminationAngle = spectrumRow.IsIlluminationAngleNull() ? "" : spectrumRow.IlluminationAngle;
            expSpectrumRow.Info = spectrumRow.IsInfoNull() ? "" : spectrumRow.Info;
            expSpectrumRow.InstrumentCorrection = spectrumRow.IsInstrumentCorrectionNull() ? 0 : spectrumRow.InstrumentCorrection;
            expSpectrumRow.Label = spectrumRow.IsLabelNull() ? "" : spectrumRow.Label;
            expSpectrumRow.Sequence = spectrumRow.Sequence;
            expSpectrumRow.SpectrumID = spectrumRow.Spectrum_OID.ToString();
            expSpectrumRow.XData = xData;
            expSpectrumRow.YData = yData;
            expSpectrumRow.L = coords.L;
            expSpectrumRow.a = coords.a;
            expSpectrumRow.b = coords.b;
            expSpectrumRow.C = coords.C;
            expSpectrumRow.h = coords.h;
            expSpectrumRow.R = coords.R;
            expSpectrumRow.G = coords.G;
            expSpectrumRow.B = coords.B;
            expSpectrumRow.X = coords.X;
            expSpectrumRow.Y = coords.Y;
            expSpectrumRow.Z = coords.Z;
            expSpectrumRow.x = coords.x;
            expSpectrumRow.y = coords.y;
            expSpectrumRow.Sample_Spectrum_ID = expSampleSpectrumRow.Sample_Spectrum_ID;

            var specconditionsRow = spectrumRow.SpectrumConditionsRow;
            var exportSpecconditionsRow = expSample.SpectrumConditions.NewSpectrumConditionsRow();
            exportSpecconditionsRow.Aperture = specconditionsRow.IsApertureNull() ? "" : specconditionsRow.Aperture;
            exportSpecconditionsRow.CutOff = specconditionsRow.IsCutOffNull() ? 0 : specconditionsRow.CutOff;
            exportSpecconditionsRow.FirstValue = specconditionsRow.IsFirstValueNull() ? 0 : specconditionsRow.FirstValue;
            exportSpecconditionsRow.Geometry = specconditionsRow.Geometry;
            exportSpecconditionsRow.InstrumentSerialNumber = specconditionsRow.IsInstrumentSerialNumberNull() ? "" : specconditionsRow.InstrumentSerialNumber;
            exportSpecconditionsRow.InstrumentSupplier = specconditionsRow.IsInstrumentSupplierNull() ? "" : specconditionsRow.InstrumentSupplier;
            exportSpecconditionsRow.InstrumentType = specconditionsRow.IsInstrumentTypeNull() ? "" : specconditionsRow.InstrumentType;
            exportSpecconditionsRow.Mode = specconditionsRow.Mode;
            exportSpecconditionsRow.Origin = specconditionsRow.IsOriginNull() ? "" : specconditionsRow.Origin;
            exportSpecconditionsRow.OriginInfo = specconditionsRow.IsOriginInfoNull() ? "" : specconditionsRow.OriginInfo;

            // A spectrumCount of 0 keeps the stored conditions OID. Any other count gets a fresh
            // sequential GUID, so each exported conditions row has its own ID.
            exportSpecconditionsRow.SpectrumConditionsID = spectrumCount == 0
                ? specconditionsRow.SpectrumConditions_OID.ToString()
                : SequentialGuidCreator.NewGuid().ToString();

            exportSpecconditionsRow.Specular = specconditionsRow.IsSpecularNull() ? "" : specconditionsRow.Specular;
            exportSpecconditionsRow.Step = specconditionsRow.IsStepNull() ? 0 : specconditionsRow.Step;
            exportSpecconditionsRow.ValuesCount = specconditionsRow.IsValuesCountNull() ? 0 : specconditionsRow.ValuesCount;
            exportSpecconditionsRow.XUnit = specconditionsRow.IsXUnitNull() ? "" : specconditionsRow.XUnit;
            exportSpecconditionsRow.YUnit = specconditionsRow.IsYUnitNull() ? "" : specconditionsRow.YUnit;
            exportSpecconditionsRow.SpectrumID = expSpectrumRow.SpectrumID;

            // The angle is looked up from the geometry using the spectrum's Sequence.
            var startAngle = GeometryType.GetGeometryType(specconditionsRow.Geometry).GetAspecularAngleAsInt(spectrumRow.Sequence);
            // Sequence 1 maps to the unsuffixed columns "Angle", "Spectrum" and
            // "SpectrumOverBlack". Sequence 3 maps to "Angle3", "Spectrum3" and so on. The DataRow
            // string indexer throws ArgumentException if the export Sample table has no column for
            // a given sequence.
            var seqAppendix = expSpectrumRow.Sequence == 1 ? "" : expSpectrumRow.Sequence.ToString(System.Globalization.CultureInfo.InvariantCulture);
            expSampleRow["Angle" + seqAppendix] = startAngle;

            // An empty detection angle is filled with the aspecular angle, formatted
            // culture-invariantly.
            if (expSpectrumRow.DetectionAngle.Length == 0)
            {
                expSpectrumRow.DetectionAngle = startAngle.ToString(CultureInfo.InvariantCulture);
            }

            // A spectrum with a Sample_Spectrum OID fills the Spectrum column. Otherwise one with
            // an Overwhite OID fills SpectrumOverBlack. A spectrum with neither writes no spectrum
            // column here.
            if (!spectrumRow.IsSample_Spectrum_OIDNull())
            {
                expSampleRow["Spectrum" + seqAppendix] = yData;
            }
            else if (!spectrumRow.IsOverwhiteSpectrum_OidNull())
            {
                expSampleRow["SpectrumOverBlack" + seqAppendix] = yData;
            }

            // Only the first spectrum of the first sample-spectrum sets the sample-level colour,
            // instrument and sequence fields. Note that Filter receives the CutOff value.
            if (sampelSpectrumCount == 1 && spectrumCount == 1)
            {
                expSampleRow.L = coords.L;
                expSampleRow.a = coords.a;
                expSampleRow.b = coords.b;
                expSampleRow.C = coords.C;
                expSampleRow.h = coords.h;
                expSampleRow.Illuminant = coordCalcCond.Illuminant;
                expSampleRow.Observer = coordCalcCond.Observer;
                expSampleRow.R = coords.R;
                expSampleRow.G = coords.G;
                expSampleRow.B = coords.B;
                expSampleRow.SpectroType = specconditionsRow.IsInstrumentTypeNull() ? "" : specconditionsRow.InstrumentType;
                expSampleRow.SpectroID = specconditionsRow.IsInstrumentSerialNumberNull() ? "" : specconditionsRow.InstrumentSerialNumber;
                expSampleRow.SpecularComponent = specconditionsRow.IsSpecularNull() ? "" : specconditionsRow.Specular;
                expSampleRow.Geometry = specconditionsRow.Geometry;
                expSampleRow.ValuesCount = specconditionsRow.IsValuesCountNull() ? 0 : specconditionsRow.ValuesCount;
                expSampleRow.FirstValue = specconditionsRow.IsFirstValueNull() ? 0 : specconditionsRow.FirstValue;
                expSampleRow.Step = specconditionsRow.IsStepNull() ? 0 : specconditionsRow.Step;
                expSampleRow.Aperture = specconditionsRow.IsApertureNull() ? "" : specconditionsRow.Aperture;
                expSampleRow.Filter = specconditionsRow.IsCutOffNull() ? 0 : specconditionsRow.CutOff;
                expSampleRow.Sequence = expSpectrumRow.Sequence;
            }

            // The spectrum row and its conditions row are added together; SpectrumConditions links
            // back through the SpectrumID copied above.
            expSample.Spectrum.AddSpectrumRow(expSpectrumRow);
            expSample.SpectrumConditions.AddSpectrumConditionsRow(exportSpecconditionsRow);
        }

        /// <summary>
        /// On the first call it loads every ingredient into the cached colorantSetBo. It gives each
        /// blank TradeName the Name (or the NO_NAME literal) and each blank ProductCode a code cut
        /// from the OID, and saves the set if anything changed. An export can therefore write
        /// ingredient data back to the database, but only once, while the cache is still empty.
        /// </summary>
        private ColorantSetDS.IngredientRow GetIngredientRow(SampleDS.SolidRecipeRow solidRecipeRow)
        {
            if (colorantSetBo == null)
            {
                var colorantSetDo = new ColorantSetDO();
                colorantSetBo = new ColorantSetBO();

                colorantSetDo.GetAllIngredientsWithAllPrices(colorantSetBo);
                foreach (var ingredient in colorantSetBo.Ingredient)
                {
                    if (ingredient.IsTradeNameNull() || ingredient.TradeName.Length == 0)
                    {
                        ingredient.TradeName = ingredient.IsNameNull() ? Lit.GetLiteral("NO_NAME") : ingredient.Name;
                    }
                    if (ingredient.IsProductCodeNull() || ingredient.ProductCode.Length == 0)
                    {
                        // This takes characters 24 to 35 of the OID string, upper-cased. For a
                        // Guid in its default 36-character form, that is its last group of 12 hex
                        // digits.
                        ingredient.ProductCode = ingredient.Ingredient_OID.ToString().Substring(24, 12).ToUpper();
                    }
                }
                if (colorantSetBo.HasChanges())
                {
                    colorantSetDo.SaveColorantSet(colorantSetBo);
                }
            }

            // An ingredient missing from the cache gets a placeholder row built from the recipe's
            // IngredientName, with the same OID-derived product code. The row is added to the
            // cached set and reused on later calls, but this method does not save it.
            var ingRow = colorantSetBo.Ingredient.FindByIngredient_OID(solidRecipeRow.Ingredient_OID);
            if (ingRow == null)
            {
                ingRow = colorantSetBo.AddEmptyIngredientRow();
                ingRow.Ingredient_OID = solidRecipeRow.Ingredient_OID;
                ingRow.Name = solidRecipeRow.IngredientName;
                ingRow.TradeName = solidRecipeRow.IngredientName;
                ingRow.ItemName = solidRecipeRow.IngredientName;
                ingRow.ProductCode = ingRow.Ingredient_OID.ToString().Substring(24, 12).ToUpper();
            }

            return ingRow;
        }

        /// <summary>
        /// When the stored style sheet path is blank or missing and the format is not plain XML, it
        /// asks for a sheet. A cancelled choice returns an error message; otherwise the choice is
        /// stored and its settings are reloaded. With the XML format it proceeds without a sheet. A
        /// blank or missing import file path leads to a prompt, and a null result returns the
        /// second message. Otherwise it returns whatever XmLtoSample returns.
        /// </summary>
        public string XmLtoSampleWithAsking(FolderDS.FolderRow fr, BackgroundWorker worker)
        {
            UserSettings us = UserSettings.Instance;
            var xslt = us.ImportSampleStyleSheet;
            if (string.IsNullOrEmpty(xslt) || !File.Exists(xslt))
            {
                if (us.ImportSampleFormat != IMPORT_FORMATS.XML)
                {
                    var frm = ExportImportConfigForm.GetStyleSheet(xslt);
                    if (frm == null)
                    {
                        return "Style sheet was not found";
                    }
                    us.ImportSampleStyleSheet = frm;
                    ImportExportSettings.LoadSampleImportSettingsFromStyleSheet(frm);
                }
            }
            var importFile = us.ImportSampleFile;
            if (string.IsNullOrEmpty(importFile) || !File.Exists(importFile))
            {
                importFile = ExportImportConfigForm.GetImportFile(xslt);
            }

            if (importFile != null)
            {
                // Passes the target folder and the worker, with no progress bar and false as the
                // last argument.
                return XmLtoSample(fr, worker, importFile, null, false);
            }

            return "Import sample file was not found";
        }

        /// <summary>
        /// Resolves the style sheet and import file exactly as XmLtoSampleWithAsking does. It then
        /// calls XmLtoSample with no folder and no worker, with the given progress bar and true as
        /// the last argument.
        /// </summary>
        public string TestSampleImport(ProgressBarControl progressBar)
        {
            UserSettings us = UserSettings.Instance;
            var xslt = us.ImportSampleStyleSheet;
            if (string.IsNullOrEmpty(xslt) || !File.Exists(xslt))
            {
                if (us.ImportSampleFormat != IMPORT_FORMATS.XML)
                {
                    var frm = ExportImportConfigForm.GetStyleSheet(xslt);
                    if (frm == null)
                    {
                        return "Style sheet was not found";
                    }
                    us.ImportSampleStyleSheet = frm;
                    ImportExportSettings.LoadSampleImportSettingsFromStyleSheet(frm);
                }
            }
            var importFile = us.ImportSampleFile;
            if (string.IsNullOrEmpty(importFile) || !File.Exists(importFile))
            {
                importFile = ExportImportConfigForm.GetImportFile(xslt);
            }

            if (importFile != null)
            {
                return XmLtoSample(null, null, importFile, progressBar, true);
            }

            return "Import sample file was not found";
        }
    }
}
