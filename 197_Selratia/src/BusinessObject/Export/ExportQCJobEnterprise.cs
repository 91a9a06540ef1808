/*
 * Turns the QC data of several jobs into the rows of an ExportQCJobDS dataset. AddQcDatas
 * registers each job with the base export and keeps its IQCData under the job's ID, so that
 * CalculateExportData can later find it from the matching row of FolderBo.Folder; AddQcDatas must
 * therefore run before CalculateExportData. For each folder row, CalculateExportData writes a Job
 * row and its properties, then walks every dependent standard's result grid and writes Sample,
 * SampleProperties, ColorCoordinate and, for batch lines, ColorDifference rows.
 * GetOidAndIdDictionary first gives each sample one export ID, which the sample-related rows then
 * carry. Clear empties the registered QC data together with the base state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;


namespace Selratia.BusinessObject.Export
{
    /// <summary>
    /// Exports several QC jobs at once into one ExportQCJobDS, using FolderBo, ExportResult,
    /// JobIdToCustomProperties and AddJob from the ExportQCJob base.
    /// </summary>
    public class ExportQCJobEnterprise : ExportQCJob
    {
        /// <summary>
        /// Number of folder rows, read at the start of CalculateExportData; it bounds the folder
        /// loop and is refreshed on every call.
        /// </summary>
        private int jobCount;

        /// <summary>
        /// Target dataset filled by CalculateExportData and handed out through ExportQcJobDs; it is
        /// created once per instance and the Clear of this class does not reset it.
        /// </summary>
        private readonly ExportQCJobDS exportQCJobDS;

        /// <summary>
        /// QC data per job key: the job's ID, or its OID as text when the ID is empty. The key must
        /// equal the ID that CalculateExportData derives from the matching folder row.
        /// </summary>
        private readonly IDictionary<string, IQCData> qcDatas = new MDictionary<string, IQCData>();
        public ExportQCJobEnterprise()
        {
            this.exportQCJobDS = new ExportQCJobDS();
        }

        /// <summary>
        /// Gives callers the dataset that CalculateExportData has filled.
        /// </summary>
        public ExportQCJobDS ExportQcJobDs
        {
            [DebuggerStepThrough]
            get { return this.exportQCJobDS; }
        }

        /// <summary>
        /// Registers each QC data's job with the base export and stores the QC data under the job's
        /// key; when two entries share a key, AddJob still runs for both but only the first QC data
        /// is kept.
        /// </summary>
        public void AddQcDatas(IEnumerable<IQCData> data)
        {
            foreach (var qcData in data)
            {
                // A job with no ID gets its OID text as ID, written back to the job so that later
                // reads of qcData.Job.ID give the same key as the dictionary.
                string jobId = string.IsNullOrEmpty(qcData.Job.ID) ? qcData.Job.OID.ToString() : qcData.Job.ID;
                qcData.Job.ID = jobId;
                this.AddJob(qcData.Job, false);
                if (!this.qcDatas.ContainsKey(jobId))
                    this.qcDatas.Add(jobId, qcData);
            }
        }

        /// <summary>
        /// Empties the registered QC data before the base state, so a later CalculateExportData
        /// finds none of the earlier jobs in qcDatas.
        /// </summary>
        public override void Clear()
        {
            this.qcDatas.Clear();
            base.Clear();
        }
        public void CalculateExportData()
        {
           
            // The folder rows drive the export: every folder row needs a QC data registered under
            // the same key for the lookup below.
            jobCount = FolderBo.Folder.Count;
            

            // We want to make sure that all necessary tables are initialized in order to make the api code easier...
            _ = this.ExportResult.CompressedXml;
            _ = this.ExportResult.SampleCustomProperties;

            // Built once from all registered jobs, so a sample shared across jobs
            // gets the same export ID everywhere.
            Dictionary<Guid, string> oidToidDictionary = this.GetOidAndIdDictionary();
            for (int i = 0; i < jobCount; i++)
            {
                // Derives the folder key the same way AddQcDatas derives the job key: the ID, or
                // Folder_OID as text when the ID is empty.
                string folderId = string.IsNullOrEmpty(FolderBo.Folder[i].ID) ? FolderBo.Folder[i].Folder_OID.ToString() : FolderBo.Folder[i].ID;
                var qcData = this.qcDatas[folderId];

                // Job ID that goes into the first column of every row written for this folder.
                string jobAndFolderId = qcData.Job.ID;

                var dataArray = FolderBo.Folder[i].ItemArray;
                var jobArray = new object[this.exportQCJobDS.Job.Columns.Count];
                int x = 0;
                // Builds the Job row by column name: matching folder values are placed one after
                // another in folder-column order, and slot 0 gets the job ID unless folder column
                // 0 and job column 0 already match. Example: job columns [A, Name, Comment] with
                // folder columns [Folder_OID, Name, Comment] give [job ID, Name value, Comment
                // value]; values line up only when the Job table lists the shared columns in the
                // same order as the folder table.
                for (int j = 0; j < FolderBo.Folder.Columns.Count; j++)
                {
                    for (int k = 0; k < this.exportQCJobDS.Job.Columns.Count; k++)
                    {
                        if (FolderBo.Folder.Columns[j].ColumnName.Equals(this.exportQCJobDS.Job.Columns[k].ColumnName))
                        {
                            jobArray[x] = dataArray[j];
                            x += 1;
                        }
                        else if (x == 0)
                        {
                            // Reached at most once per folder row, because x is no longer 0
                            // afterwards.
                            jobArray[x] = jobAndFolderId;
                            x += 1;
                        }
                    }
                }

                // LoadDataRow with true updates the row whose primary key matches or adds a new
                // one, then accepts the changes; the returned row becomes the parent of the
                // JobProperties rows.
                var newjobRow = this.exportQCJobDS.Job.LoadDataRow(jobArray, true);
                // Job custom properties come from the base under the same job ID; each property
                // type becomes one JobProperties row with its value as a string.
                if (this.JobIdToCustomProperties.TryGetValue(jobAndFolderId, out ICustomPropertyContainer container))
                {
                    foreach (var type in container.CustomPropertyTypes)
                    {
                        string customProperty = container.GetCustomProperty(type).AsString;
                        this.exportQCJobDS.JobProperties.AddJobPropertiesRow((ExportQCJobDS.JobRow)newjobRow, type.ID, customProperty);
                    }
                }

                // Declared outside the standards loop, so the last seen standard and its ID carry
                // over from one dependent standard to the next and to the batch lines that follow.
                var depStandards = qcData.Job.DependentStandardEnum;
                ISample dependentStandard = null;
                var depStandardID = string.Empty;
                while (depStandards.MoveNext())
                {
                    IResult result = qcData.GetResult(depStandards.Current);

                    BindingList<IResultGridData> resultGridData = qcData.GetIResultGridData(result.OID, null);
                    // Created anew for each dependent standard; counts batch lines per standard
                    // export ID to fill Index.
                    IDictionary<string, int> standardIndex = new Dictionary<string, int>();

                    // batchCounter numbers consecutive batch lines and is reset by each standard
                    // line; standardCounter numbers consecutive standard lines and is reset by
                    // each batch line. For the lines S, B, B, S, S, B the coordinate counters are
                    // 0, 0, 1, 0, 1, 0.
                    int batchCounter = 0, standardCounter = 0;

                    foreach (var grid in resultGridData)
                    {
                        ISample physicalSample = grid.PhysicalSample;

                        string sampleId;
                        // A standard line exports the sequence line's dependent standard, not the
                        // grid's physical sample; its export ID becomes the StandardId of the
                        // batch lines after it.
                        if (grid.IsStandardGridData)
                        {
                            physicalSample = grid.IResultSequenceLine.DependentStandard;
                            // Dictionary indexer: the OID must have been collected by
                            // GetOidAndIdDictionary, which walks the same grids, or
                            // KeyNotFoundException is thrown.
                            sampleId = oidToidDictionary[physicalSample.SampleRow.Sample_OID];
                            depStandardID = sampleId;
                            dependentStandard = physicalSample;
                            batchCounter = 0;
                        }
                        else
                        {
                            sampleId = oidToidDictionary[physicalSample.SampleRow.Sample_OID];
                            standardCounter = 0;
                        }

                        // Sample row layout: slot 0 job ID, slot 1 export ID, then the SampleRow
                        // values from index 1 on, with index 35 dropped and index 33 remapped.
                        var sampleArray = new object[this.exportQCJobDS.Sample.Columns.Count];
                        sampleArray.SetValue(jobAndFolderId, 0);
                        sampleArray.SetValue(sampleId, 1);

                        int y = 2;
                        // Index 0 is not copied; values move up one slot until index 34 and keep
                        // their own index after the dropped index 35. Trace: l=1 goes to y=2, l=34
                        // to y=35, l=35 is skipped, l=36 goes to y=36.
                        for (int l = 1; l < physicalSample.SampleRow.ItemArray.Length; l++)
                        {
                            //exclude Sample_OID
                            if (l != 35)
                            {
                                // The value at index 33 is read as a Guid and replaced by that
                                // sample's export ID; if it does not parse or is not an exported
                                // sample, the slot stays null, yet y still advances so the later
                                // columns keep their place.
                                if (l == 33)
                                {
                                    Guid parentId = Guid.Empty;
                                    if (Guid.TryParse(physicalSample.SampleRow.ItemArray[l].ToString(), out parentId) && oidToidDictionary.TryGetValue(parentId, out string parentExportId))
                                    {
                                        sampleArray.SetValue(parentExportId, y);
                                    }
                                }
                                else
                                    sampleArray.SetValue(physicalSample.SampleRow.ItemArray[l], y);

                                y += 1;
                            }
                        }

                        // Contrast is set after loading, from the sample's CalculatedContrast
                        // rather than from the copied columns.
                        var newSampleRow = (ExportQCJobDS.SampleRow)this.exportQCJobDS.Sample.LoadDataRow(sampleArray, true);
                        newSampleRow.Contrast = physicalSample.CalculatedContrast;

                        // Only batch lines that follow a standard get StandardId and Index; batch
                        // lines seen before any standard leave both unset.
                        if (!grid.IsStandardGridData)
                        {
                            if (dependentStandard == null)
                            {
                                // there is no StandardId
                            }
                            else
                            {
                                // An empty standard export ID is written as "0".
                                if (string.IsNullOrEmpty(depStandardID))
                                {
                                    depStandardID = "0";
                                }

                                newSampleRow.StandardId = depStandardID;
                                // Index counts batch lines per standard ID within this dependent
                                // standard: three batch lines after standard S get 0, 1 and 2.
                                if (!standardIndex.ContainsKey(depStandardID))
                                    standardIndex[depStandardID] = 0;
                                newSampleRow.Index = standardIndex[depStandardID];
                                standardIndex[depStandardID]++;
                            }
                        }

                        // Custom properties are read by the sample OID, from the STANDARD kind for
                        // standard lines and the SAMPLE kind for batch lines; each becomes one
                        // SampleProperties row with its value as a string.
                        var sampleProperties =
                            new CustomPropertyContainerImpl(
                                grid.IsStandardGridData ? CustomPropertiesType.STANDARD : CustomPropertiesType.SAMPLE, physicalSample.SampleRow.Sample_OID);

                        var types = sampleProperties.CustomPropertyTypeEnum;
                        while (types.MoveNext())
                        {
                            var type = types.Current;
                            var customProperty = sampleProperties.GetCustomProperty(type);
                            this.exportQCJobDS.SampleProperties.AddSamplePropertiesRow(jobAndFolderId, sampleId, customProperty.Type.ID,
                                                              customProperty.AsString);
                        }

                        // ColorCoordinate layout: job ID, export ID, the line counter, then every
                        // value of the grid's ColorCoordinateRow starting at slot 3.
                        var coordinateArray = new object[this.exportQCJobDS.ColorCoordinate.Columns.Count];
                        coordinateArray.SetValue(jobAndFolderId, 0);
                        coordinateArray.SetValue(sampleId, 1);
                        coordinateArray.SetValue(grid.IsStandardGridData ? standardCounter : batchCounter, 2);

                        var coordinates = ((ColorCoordinateDS.ColorCoordinateRow)grid.ColorCoordinate.ColorCoordinateRow).ItemArray;
                        // Slot 2 + coordinates.Length is the last copied value: 10 coordinate
                        // values fill slots 3 to 12, and slot 12 is then rewritten below as 0 when
                        // NaN, otherwise as the value truncated to int.
                        coordinates.CopyTo(coordinateArray, 3);

                        // Set the DBNull-able Inhomogenity to 0 if it contains a nan first
                        coordinateArray.SetValue(double.IsNaN(((double)coordinates[coordinates.Length - 1])) ? 0 : (int)((double)coordinates[coordinates.Length - 1]), 2 + coordinates.Length);

                        // Contrast, gloss and opacity are set after loading; GlossMeasurement
                        // starts as NaN and stays so when the sample has no measurement.
                        ExportQCJobDS.ColorCoordinateRow newCoordinateRow = (ExportQCJobDS.ColorCoordinateRow)this.exportQCJobDS.ColorCoordinate.LoadDataRow(coordinateArray, true);
                        newCoordinateRow.Contrast = physicalSample.CalculatedContrast;
                        newCoordinateRow.GlossMeasurement = double.NaN;
                        newCoordinateRow.Opacity = grid.GetAttributeValue("Opacity");
                        if (physicalSample.Measurement != null)
                        {
                            GeometryType geometryType = null;
                            var measurement = physicalSample.Measurement;

                            // Gloss is set to null, and GlossMeasurement takes the gloss of the
                            // measurement's extension, or NaN when there is no extension.
                            newCoordinateRow.SetGlossNull();
                            newCoordinateRow.GlossMeasurement = measurement.SpectrumMeasExtension?.Gloss ?? double.NaN;


                            if (measurement.SpectrumConditions != null)
                            {
                                var conditions = measurement.SpectrumConditions;
                                // Specular component, instrument type and geometry are copied from
                                // the spectrum conditions of the measurement.
                                newCoordinateRow.SpecularComponent = conditions.Specular;
                                newCoordinateRow.InstrumentType = conditions.InstrumentType;
                                newCoordinateRow.Geometry = conditions.Geometry;
                                // geometryType stays null when there are no spectrum conditions.
                                // The angles below are then left unset.
                                geometryType = GeometryType.GetGeometryType(conditions.Geometry);
                            }

                            if ((measurement.OverWhiteSpectrum != null) && measurement.OverWhiteSpectrum.Spectrum != null)
                            {
                                // With exactly one over-white spectrum, the default over-white
                                // spectrum fills Angle and Spectrum, and a non-empty over-black
                                // set fills SpectrumOverBlack; over-black data is exported only in
                                // this case, and no spectrum at all when the over-white list is
                                // empty.
                                if (measurement.OverWhiteSpectrum.Spectrum.Count == 1)
                                {
                                    var spectrum = measurement.DefaultOverWhiteSpectrum;
                                    if (geometryType != null)
                                        newCoordinateRow.Angle = geometryType.GetAspecularAngleAsInt(spectrum.Sequence);
                                    // Each spectrum's Y data is turned into a string by
                                    // SpectrumHelper, and that string is passed through
                                    // SpectrumEncryptDecrypt.DecryptSpectrumString before it is
                                    // stored.
                                    newCoordinateRow.Spectrum = SpectrumEncryptDecrypt.DecryptSpectrumString(SpectrumHelper.SpectrumArrayToString(spectrum.YData));

                                    if ((measurement.OverBlackSpectrum != null) && (measurement.OverBlackSpectrum.Spectrum != null))
                                    {

                                        if (measurement.OverBlackSpectrum?.Spectrum.Count > 0)
                                        {
                                            newCoordinateRow.SpectrumOverBlack =
                                                SpectrumEncryptDecrypt.DecryptSpectrumString(SpectrumHelper.SpectrumArrayToString(measurement.DefaultOverBlackSpectrum.YData));
                                        }
                                    }
                                }
                                else if (measurement.OverWhiteSpectrum.Spectrum.Count > 1)
                                {
                                    // With several over-white spectra, the first fills Angle and
                                    // Spectrum and the following ones fill Angle2 and Spectrum2 up
                                    // to Angle6 and Spectrum6; spectrumCount names the next
                                    // numbered column.
                                    int spectrumCount = 2;
                                    bool first = true;
                                    foreach (ISpectrumLegacy spec in physicalSample.Measurement.OverWhiteSpectrum.Spectrum)
                                    {
                                        // Stops once column 6 is used: with eight spectra, the 1st
                                        // goes to Spectrum, the 2nd to 6th go to Spectrum2 to
                                        // Spectrum6, and the 7th ends the loop.
                                        if (spectrumCount > 6)
                                        {
                                            break;
                                        }
                                        if (first)
                                        {
                                            if (geometryType != null)
                                                newCoordinateRow.Angle = geometryType.GetAspecularAngleAsInt(spec.Sequence);
                                            newCoordinateRow.Spectrum = SpectrumEncryptDecrypt.DecryptSpectrumString(SpectrumHelper.SpectrumArrayToString(spec.YData));
                                            first = false;
                                        }
                                        else
                                        {
                                            if (geometryType != null)
                                                newCoordinateRow["Angle" + spectrumCount] = geometryType.GetAspecularAngleAsInt(spec.Sequence);
                                            newCoordinateRow["Spectrum" + spectrumCount] = SpectrumEncryptDecrypt.DecryptSpectrumString(SpectrumHelper.SpectrumArrayToString(spec.YData));
                                            spectrumCount++;
                                        }
                                    }
                                }
                            }
                        }

                        if (!grid.IsStandardGridData)
                        {
                            // Only batch lines get a ColorDifference row, taken from the grid's
                            // color difference for the sequence line's slot.
                            ColorDifferenceDS.ColorDifferenceRow colorDifference = grid.ColorDifference.GetColorDifferenceRow(grid.IResultSequenceLine.Slot);
                            // A null DeltaGloss is set to 0 on the source row itself before its
                            // values are copied.
                            if (colorDifference.IsDeltaGlossNull())
                            {
                                colorDifference.DeltaGloss = 0;
                            }
                            // The row's counter is the same batchCounter used for this line's
                            // ColorCoordinate row, so both rows share job ID, export ID and
                            // counter; a null CorrelatedHaze is exported as NaN.
                            this.exportQCJobDS.ColorDifference.AddColorDifferenceRow(jobAndFolderId, sampleId, batchCounter, grid.GetAttributeValue("DELTA_CONTRAST"),
                                grid.GetAttributeValue("DELTA_TRANSPARENCY"), grid.GetAttributeValue("DELTA_TRANSPARENCY_DIN53147"),
                                grid.GetAttributeValue("DELTA_OPACITY"), colorDifference.Light,
                                colorDifference.Observer, colorDifference.dL, colorDifference.da,
                                colorDifference.db, colorDifference.dC, colorDifference.dH, colorDifference.dE, colorDifference.CMC, colorDifference.FMC2,
                                colorDifference.E94, colorDifference.E00, colorDifference.IndexOfMetamerism, colorDifference.ColorInconstancyIndex,
                                colorDifference.dE_Hunter, colorDifference.dab_Hunter, colorDifference.dL_Hunter, colorDifference.da_Hunter, colorDifference.db_Hunter,
                                colorDifference.dX, colorDifference.dY, colorDifference.dZ, colorDifference.Deltax, colorDifference.Deltay, colorDifference.ColorStrengthDIN,
                                colorDifference.ColorStrengthGall, colorDifference.ColorStrengthRALLETEC, colorDifference.LAssessment, colorDifference.CAssessment, colorDifference.hAssessment,
                                colorDifference.hAssessmentShort, colorDifference.NearestColorDepth, colorDifference.dotGain, colorDifference.CMYK,
                                colorDifference.DensityIsoT, colorDifference.Density_DIN, colorDifference.DIN6175_2, colorDifference.DIN6175_2_paintout,
                                colorDifference.ColorStrengthLambdaMax, colorDifference.WavelengthMaxAbsorption, colorDifference.ColorStrengthLambdaUser, colorDifference.ColorStrengthX,
                                colorDifference.ColorStrengthY, colorDifference.ColorStrengthZ,colorDifference.IsCorrelatedHazeNull() ? double.NaN : colorDifference.CorrelatedHaze, colorDifference.SmartmatchUndertoneLevel,
                                colorDifference.SmartmatchUndertoneDelta, colorDifference.SmartmatchCorrection, colorDifference.SmartmatchDelta, colorDifference.DensityLambdaMax,
                                colorDifference.DeltaDensityLambdaMax, colorDifference.DeltaDensityIsoT, colorDifference.DeltaDensityDIN, colorDifference.GreyScaleISO, colorDifference.ColorStrengthSUM,
                                colorDifference.ColorStrengthWSUM, colorDifference.DeltaLprimeE00, colorDifference.DeltaCprimeE00, colorDifference.DeltaHprimeE00, colorDifference.DeltaLCmc,
                                colorDifference.DeltaCCmc, colorDifference.DeltaHCmc, colorDifference.DeltaColorStrengthDIN, colorDifference.DeltaColorStrengthGall, colorDifference.DeltaColorStrengthRALLETEC,
                                colorDifference.DeltaColorStrengthLambdaMax, colorDifference.DeltaColorStrengthLambdaUser, colorDifference.DeltaColorStrengthX, colorDifference.DeltaColorStrengthY,
                                colorDifference.DeltaColorStrengthZ, colorDifference.DeltaColorStrengthSUM, colorDifference.DeltaColorStrengthWSUM, colorDifference.CorrectionFactorColorStrengthDIN,
                                colorDifference.CorrectionFactorColorStrengthGall, colorDifference.CorrectionFactorColorStrengthRALLETEC, colorDifference.CorrectionFactorColorStrengthLambdaMax,
                                colorDifference.CorrectionFactorColorStrengthLambdaUser, colorDifference.CorrectionFactorColorStrengthX, colorDifference.CorrectionFactorColorStrengthY,
                                colorDifference.CorrectionFactorColorStrengthZ, colorDifference.CorrectionFactorColorStrengthSUM, colorDifference.CorrectionFactorColorStrengthWSUM,
                                colorDifference.StrengthBaseDIN, colorDifference.StrengthBaseGall, colorDifference.StrengthBaseRALLETEC, colorDifference.StrengthBaseLambdaMax, colorDifference.StrengthBaseLambdaUser, colorDifference.StrengthBaseX,
                                colorDifference.StrengthBaseY, colorDifference.StrengthBaseZ, colorDifference.StrengthBaseSUM, colorDifference.StrengthBaseWSUM, colorDifference.DeltaStrengthBaseDIN, colorDifference.DeltaStrengthBaseGall,
                                colorDifference.DeltaStrengthBaseRALLETEC, colorDifference.DeltaStrengthBaseLambdaMax, colorDifference.DeltaStrengthBaseLambdaUser, colorDifference.DeltaStrengthBaseX, colorDifference.DeltaStrengthBaseY,
                                colorDifference.DeltaStrengthBaseZ, colorDifference.DeltaStrengthBaseSUM, colorDifference.DeltaStrengthBaseWSUM, colorDifference.CorrectionFactorStrengthBaseDIN, colorDifference.CorrectionFactorStrengthBaseGall,
                                colorDifference.CorrectionFactorStrengthBaseRALLETEC, colorDifference.CorrectionFactorStrengthBaseLambdaMax, colorDifference.CorrectionFactorStrengthBaseLambdaUser, colorDifference.CorrectionFactorStrengthBaseX,
                                colorDifference.CorrectionFactorStrengthBaseY, colorDifference.CorrectionFactorStrengthBaseZ, colorDifference.CorrectionFactorStrengthBaseSUM, colorDifference.CorrectionFactorStrengthBaseWSUM,
                                colorDifference.GreyScaleDifferenceIso105A04, colorDifference.StainingScaleRatingIso105A04, colorDifference.SValue, colorDifference.DeltaGloss, colorDifference.DeltaDotGain,
                                colorDifference.DeltaCGe, colorDifference.DeltaYyGe, colorDifference.DeltaxGe, colorDifference.DeltayGe,
                                colorDifference.DeltaAudi2000PaintBatches, colorDifference.DeltaAudi2000MeanPaintBatches, colorDifference.DeltaAudi2000MaxPaintBatches,
                                colorDifference.DeltaAudi2000CarParts, colorDifference.DeltaAudi2000MeanCarParts, colorDifference.DeltaAudi2000MaxCarParts,
                                colorDifference.SpotColorToneValue, colorDifference.MidToneSpread, colorDifference.DeltaSpotColorToneValue);
                            // Counters advance only after all rows of the line are written, so
                            // every row of the line uses the value from before the increment.
                            batchCounter++;
                        }
                        else
                        {
                            standardCounter++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks for each sample if the id is used more than once and makes unique ids.
        /// </summary>
        private Dictionary<Guid, string> GetOidAndIdDictionary()
        {
            // Maps each sample OID to one export ID: the sample's ID when set, else its
            // SampleCode, else its OID as text.
            Dictionary<Guid, string> oidtoid = new Dictionary<Guid, string>();

            foreach (var qcData in this.qcDatas.Values)
            {
                var standards = qcData.Job.DependentStandardEnum;

                while (standards.MoveNext())
                {

                    IResult result = qcData.GetResult(standards.Current);

                    BindingList<IResultGridData> resultGridData = qcData.GetIResultGridData(result.OID, null);
                    foreach (var grid in resultGridData)
                    {
                        ISample physicalSample = grid.PhysicalSample;

                        // Standard lines contribute the sequence line's dependent standard,
                        // matching the sample that CalculateExportData looks up for them.
                        if (grid.IsStandardGridData)
                        {
                            physicalSample = grid.IResultSequenceLine.DependentStandard;
                        }
                        // A null sample is skipped and gets no entry.
                        if (physicalSample != null)
                        {
                            string indexTest = null;
                            if ((physicalSample.SampleRow.IsIDNull() || String.IsNullOrEmpty(physicalSample.SampleRow.ID)))
                            {
                                if (physicalSample.SampleRow.IsSampleCodeNull() || String.IsNullOrEmpty(physicalSample.SampleRow.SampleCode))
                                {
                                    indexTest = physicalSample.SampleRow.Sample_OID.ToString();
                                }
                                else
                                {
                                    indexTest = physicalSample.SampleRow.SampleCode;
                                }
                            }
                            else if (!String.IsNullOrEmpty(physicalSample.SampleRow.ID))
                            {
                                indexTest = physicalSample.SampleRow.ID;
                            }
                            // An ID already given to another OID is replaced by a new sequential
                            // GUID string: two samples that both have ID "A" export as "A" and as
                            // a GUID text. ContainsValue scans all entries, so each check grows
                            // with the map.
                            if (oidtoid.ContainsValue(indexTest))
                            {
                                indexTest = SequentialGuidCreator.NewGuid().ToString();
                            }

                            // TryAdd keeps the first entry per OID: a sample met again, through
                            // another grid or job, keeps its first export ID, and the GUID made
                            // for it just above is dropped.
                            oidtoid.TryAdd(physicalSample.SampleRow.Sample_OID, indexTest);
                        }
                    }
                }
            }
            return oidtoid;
        }
    }
}
