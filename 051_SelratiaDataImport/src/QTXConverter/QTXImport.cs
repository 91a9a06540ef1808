/*
 * Gathers the samples of one file, or of every matching file in a folder, through QTXReader into
 * one SampleBO. It then drops the sample kinds that ImportFilter does not ask for and saves the
 * rest as standards. Before saving, every remaining row is marked as added again, and each file's
 * spectrum conditions row is replaced by a copy of the current spectrometer's first conditions row
 * that keeps the file's wavelength layout. All samples are then linked to a new folder named
 * RootFolderName. Import_DoWork runs this whole sequence, reports progress through ProgressInfo,
 * and checks for cancellation only after reading and filtering are done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.DataImport.QTXConverter
{
    /// <summary>
    /// Background import worker for QTX files (one file, or every *.qtx file of a folder): the
    /// samples read by QTXReader are kept by ImportFilter and saved as standards in a new folder
    /// named RootFolderName, under the current spectrometer's conditions (as CxFImport saves).
    /// </summary>
    public class QTXImport : ImportBase
    {
        public enum IMPORT_FILTER
        {
            Standards,
            Batches,
            StandardsBatches
        }

        public enum IMPORT_MODE
        {
            ImportWithoutCustomProperties,
            ImportWithCustomProperties,
            ImportUpdateCustomProperties
        }

        /// <summary>
        /// Path of a single file, or of a folder when IsSourceAFolder is set; in the folder case
        /// only files matching *.qtx directly inside it are read, not those of its subfolders.
        /// </summary>
        public string SourceFileName;
        public bool IsSourceAFolder;
        /// <summary>
        /// Standards keeps only standards, Batches only batches, and StandardsBatches both;
        /// whatever is kept is saved as a standard.
        /// </summary>
        public IMPORT_FILTER ImportFilter = IMPORT_FILTER.Standards;
        public IMPORT_MODE ImportMode = IMPORT_MODE.ImportWithoutCustomProperties;
        public bool ForceOverBlackSpectrumSimulation;
        public string MappingFilePath;

        protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
        {
            ProgressInfo(literals.GetLiteral("READING_SOURCE_FILE") + "...", true, false);
            var files = IsSourceAFolder
                ? Directory.GetFiles(SourceFileName, "*.qtx")
                : new[] { SourceFileName };

            // One reader serves every file, and its ConvertSpectrum follows this import's setting,
            // so with conversion on every spectrum read ends up with the same wavelength layout.
            var reader = new QTXReader(ServiceLocator.ObjectFactory.Create<IOverblackSpectrumCalculator>(), SpectrumConditions, MappingFilePath);
            reader.ConvertSpectrum = ConvertSpectrum;
            SampleBO = new SampleBO();
            foreach (var file in files)
            {
                SampleDS read;
                using (var sourceReader = new StreamReader(file))
                {
                    // Warnings name the sections skipped in this file; they are reported with the
                    // file path and do not stop the import.
                    read = reader.ReadSamples(sourceReader, out var warnings);
                    if (!string.IsNullOrWhiteSpace(warnings))
                    {
                        ProgressInfo(file + ": " + warnings, true, false);
                    }
                }
                // A file with no sample section gives null and adds nothing to SampleBO.
                if (read != null)
                {
                    SampleBO.Merge(read);
                }
            }

            // Only the kinds the filter asks for are kept.
            var keep = new List<int>();
            if (ImportFilter != IMPORT_FILTER.Batches) keep.Add((int)SAMPLE_TYPE.Standard);
            if (ImportFilter != IMPORT_FILTER.Standards) keep.Add((int)SAMPLE_TYPE.Batch);
            // Select() returns a snapshot array, so rows can be deleted while looping. Each
            // rejected sample's spectra and sample-spectrum links are deleted first, so none of
            // them is left to be saved without its sample.
            foreach (var sampleRow in SampleBO.Sample.Select())
            {
                var row = (SampleDS.SampleRow)sampleRow;
                if (!keep.Contains(row.SampleType))
                {
                    foreach (var sampleSpectrum in row.GetSample_SpectrumRows())
                    {
                        foreach (var spectrum in sampleSpectrum.GetSpectrumRows()) spectrum.Delete();
                        sampleSpectrum.Delete();
                    }
                    row.Delete();
                }
            }
            // AcceptChanges removes the deleted rows for good and leaves all the others Unchanged,
            // which SetAdded needs; DataRow.SetAdded throws on a row in any other state.
            SampleBO.AcceptChanges();
            foreach (SampleDS.SampleRow row in SampleBO.Sample)
            {
                // Batches are kept as standards: this import creates a standards folder only.
                row.SampleType = (int)SAMPLE_TYPE.Standard;
                // Marking every row Added, in all four tables, makes the save insert them as new
                // rows.
                row.SetAdded();
            }
            foreach (SampleDS.Sample_SpectrumRow row in SampleBO.Sample_Spectrum) row.SetAdded();
            foreach (SampleDS.SpectrumRow row in SampleBO.Spectrum) row.SetAdded();
            foreach (SampleDS.SpectrumConditionsRow row in SampleBO.SpectrumConditions) row.SetAdded();

            ProgressInfo(string.Format(LiteralsResx.Reading0, CustomizedLiterals.Standards) + ": " + SampleBO.Sample.Count, true, false);
            ProgressInfo("", true, false);
            // Cancellation is checked only here, once all files are read; the save below is not
            // interrupted.
            if (CancellationPending)
            {
                evtArgs.Cancel = true;
                return;
            }
            // When nothing is kept, the work ends without saving and without setting Cancel. This
            // happens, for example, with a folder holding no matching file, or with the Batches
            // filter on a file that has only standards.
            if (SampleBO.Sample.Count == 0)
            {
                return;
            }

            ProgressInfo(string.Format(LiteralsResx.Saving0, CustomizedLiterals.Standards) + "...", true, false);

            // The spectra are put under the current spectrometer's conditions, keeping the
            // wavelength layout read from the file (as CxFImport does).
            var fileConditions = new List<SampleDS.SpectrumConditionsRow>(SampleBO.SpectrumConditions);
            // The loop walks a copy of the list because it adds rows to the same table. For each
            // file row, the spectrometer's first conditions row is copied (so that table must have
            // at least one row), given a new OID so the copy has its own key, and given the file's
            // first wavelength, step and count. Its spectra are then moved to the copy, and the
            // file row is deleted; for an Added row this takes it out of the table, so only the
            // copies are saved.
            foreach (var fileCondition in fileConditions)
            {
                var row = SampleBO.SpectrumConditions.NewSpectrumConditionsRow();
                row.ItemArray = SpectrumConditions.SpectrumConditions[0].ItemArray;
                row.SpectrumConditions_OID = SequentialGuidCreator.NewGuid();
                row.FirstValue = fileCondition.FirstValue;
                row.Step = fileCondition.Step;
                row.ValuesCount = fileCondition.ValuesCount;
                SampleBO.SpectrumConditions.AddSpectrumConditionsRow(row);
                foreach (var spectrum in fileCondition.GetSpectrumRows())
                {
                    spectrum.SpectrumConditions_OID = row.SpectrumConditions_OID;
                }
                fileCondition.Delete();
            }

            // Every kept sample gets a Folder_Sample link to the new folder before SaveSamples
            // runs.
            var folderOid = CreateStandardsFolder(RootFolderName);
            foreach (SampleDS.SampleRow sampleRow in SampleBO.Sample)
            {
                SampleBO.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(), folderOid, sampleRow);
            }

            SaveSamples();
        }
    }
}
