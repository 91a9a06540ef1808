/*
 * Imports color samples from CxF data in two ways. As a background job, it reads a file, remaps
 * the spectra onto the spectrum conditions chosen beforehand, links every sample to a folder and
 * saves. Static helpers instead turn a CxF string into sample objects, or samples into a CxF
 * string. Before the job starts, the caller sets SourceFileName, SampleType, SpectrumConditions
 * and RootFolderName, and ProgressInfo reports each stage. The string helpers all go through
 * ImportFromCxFToSampleBO, after which the overloads stamp geometry and instrument data onto the
 * conditions rows and wrap each sample on its own.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Data;
using DataBrowser = Selratia.Data.DataBrowser;
using Selratia.Domain;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Tuples;
using Selratia.Ui.Message.Windows;
namespace Selratia.DataImport.CxFConverter
{
    public class CxFImport : ImportBase
    {
        /// <summary>
        /// Path read by Import_DoWork; it is opened read-only and other readers may share it.
        /// </summary>
        public string SourceFileName;
        /// <summary>
        /// Chooses the target folder: Standard or SUBSTRATE; any other value leaves the samples
        /// linked to Guid.Empty.
        /// </summary>
        public SAMPLE_TYPE SampleType;
        #region Import from file
        /// <summary>
        /// Runs the job as a DoWork handler in a fixed order: read, report count, check for cancel,
        /// remap conditions, create folder, link samples, save. If reading fails, it shows the
        /// error, logs the message and returns before anything is saved.
        /// </summary>
        protected override void Import_DoWork(object sender,DoWorkEventArgs evtArgs)
        {
            ProgressInfo(literals.GetLiteral("READING_SOURCE_FILE") + "...",true,false);
            int sampleCount = 0;
            try
            {
                FileStream sourceStream = new FileStream(SourceFileName,FileMode.Open,
                    FileAccess.Read,FileShare.Read);
                StreamReader sourceReader = new StreamReader(sourceStream);
                CxFReader cxfReader = new CxFReader();
                // sampleCount is passed by ref and comes back as the number of samples read, which
                // the count message reports.
                SampleBO = new SampleBO(cxfReader.ReadSamples(sourceReader,ref sampleCount,SampleType));
                sourceStream.Close();
            }
            catch (Exception exc)
            {
                MessageBoxHelper.Instance.FatalError(exc); 
                ProgressInfo(exc.Message,true,false);
                return;
            }
            ProgressInfo(string.Format(Selratia.Localization.Abstractions.LiteralsResx.Reading0,
                CustomizedLiterals.Standards) + ": " + sampleCount.ToString(),true,false);
            ProgressInfo("",true,false);
            // This is the only cancel check; once past it, the remap and save run to the end.
            if (CancellationPending)
            {evtArgs.Cancel = true;return;}

            ProgressInfo(string.Format(Selratia.Localization.Abstractions.LiteralsResx.Saving0,
                CustomizedLiterals.Standards) + "...",true,false);

            // change spectrum conditions
            SampleBO.SpectrumConditions.LoadDataRow(SpectrumConditions.SpectrumConditions[0].ItemArray,false);
            // The target row added by LoadDataRow is taken from index 1, next to the row read from
            // the file at index 0, so this relies on the file yielding exactly one conditions row.
            Guid newSpecCondOid = SampleBO.SpectrumConditions[1].SpectrumConditions_OID;
            // Every spectrum is moved onto the target conditions row before the file's row is
            // deleted.
            foreach(SampleDS.SpectrumRow row in SampleBO.Spectrum)
            {
                row.SpectrumConditions_OID = newSpecCondOid;
            }
            // The target row keeps its other settings but takes the wavelength grid (first value,
            // step, count) from the file's row, so the stored grid matches the spectra as read.
            SampleBO.SpectrumConditions[1].FirstValue = SampleBO.SpectrumConditions[0].FirstValue;
            SampleBO.SpectrumConditions[1].Step = SampleBO.SpectrumConditions[0].Step;
            SampleBO.SpectrumConditions[1].ValuesCount = SampleBO.SpectrumConditions[0].ValuesCount;
            // This must come after the copies above, because it marks the file's row as deleted.
            SampleBO.SpectrumConditions[0].Delete();

            Guid folderOid = Guid.Empty;
            if (SampleType == SAMPLE_TYPE.Standard)
            {
                folderOid = CreateStandardsFolder(RootFolderName);
            }
            else if (SampleType == SAMPLE_TYPE.SUBSTRATE)
            {
                // An empty parent OID makes the substrate folder a top-level folder.
                folderOid = CreateSubstrateFolder(RootFolderName, Guid.Empty);
            }
            foreach (Biz.Datasets.SampleDS.SampleRow sampleRow in SampleBO.Sample)
            {
                // Each sample gets one link row to the folder, with a new sequential GUID.
                SampleBO.Folder_Sample.AddFolder_SampleRow(SequentialGuidCreator.NewGuid(), folderOid, sampleRow);
            }

            SaveSamples();
        }
        /// <summary>
        /// Defaults: Standard type, geometry "d/8", instrument type "Spectro"; specular is left as
        /// read.
        /// </summary>
        public static IStandard[] ImportFromCxF(string cxfString)
        {
            return ImportFromCxF(cxfString, SAMPLE_TYPE.Standard, 
                "d/8",
                "Spectro");
        }
        /// <summary>
        /// Passing null for specular keeps the value the file supplied.
        /// </summary>
        public static IStandard[] ImportFromCxF(string cxfString,
            SAMPLE_TYPE asSampleType, string strGeom, string strSpectro)
        {
            return ImportFromCxF(cxfString, asSampleType, 
                strGeom,
                strSpectro,(string)null);
        }
        /// <summary>
        /// Returns one IStandard per non-deleted sample, each backed by its own single-sample
        /// dataset copied from the shared import.
        /// </summary>
        public static IStandard[] ImportFromCxF(string cxfString,
            SAMPLE_TYPE asSampleType, string strGeom, 
            string strSpectro, string specular)
        {
            var result = new System.Collections.Generic.List<IStandard>();

            SampleBO temp = ImportFromCxFToSampleBO(cxfString);
            foreach (SampleDS.SpectrumConditionsRow rowSpecCond in
                temp.SpectrumConditions)
            {
                if (rowSpecCond.RowState != DataRowState.Deleted)
                {
                    rowSpecCond.Geometry = strGeom;
                    rowSpecCond.InstrumentType = strSpectro;
                    if (specular != null) rowSpecCond.Specular = specular;                    
                }
            }
            foreach (SampleDS.SampleRow sampleRow in temp.Sample)
            {
                if (sampleRow.RowState != DataRowState.Deleted)
                {
                    // IsIDNull is checked first because reading a null typed-DataSet column
                    // throws. For example, an ID of "  " trims to length 0 and becomes null, while
                    // "A1" is kept.
                    if (!sampleRow.IsIDNull() && (sampleRow.ID.Trim().Length == 0))
                    {
                        sampleRow.SetIDNull();
                    }
                    // Hole Spectrum-Daten und SpectrumConditions zu Sample in eigenes DataSet
                    SampleBO singleSample = new SampleBO(temp).GetSingleSampleDS(sampleRow.Sample_OID);
                    //Übergebe Sample-Daten an SampleImpl-Instanz
                    SampleImpl standardImpl = new SampleImpl(singleSample,
                        singleSample.Sample.FindBySample_OID(sampleRow.Sample_OID));
                    // Setze Proben- oder Referenzware-Flag anhand des Parameters
                    standardImpl.SampleType = asSampleType;
                    result.Add(standardImpl);
                }
            }
            
            return result.ToArray();
        }
        /// <summary>
        /// Reads spectra as found (ConvertSpectrum off), always as Standard; the overloads above
        /// then set the real type on each wrapper.
        /// </summary>
        public static SampleBO ImportFromCxFToSampleBO(string cxfString)
        {
            CxFReader cxfReader = new CxFReader();
            cxfReader.ConvertSpectrum = false;
            SampleBO temp = new SampleBO(cxfReader.ReadSamples(
                cxfString,SAMPLE_TYPE.Standard));
            temp.CalculateLabAndColorPreview(true);
            return temp;
        }
        /// <summary>
        /// Wraps every Sample row in order; all wrappers share the same SampleBO.
        /// </summary>
        public static string ExportToCxf(SampleBO samples)
        {
            int sampleCount = samples.Sample.Count;
            IStandard[] standards = new IStandard[sampleCount];
            for (int i = 0;i < sampleCount;i++)
            {
                standards[i] = new SampleImpl(samples,samples.Sample[i]);
            }
            return ExportToCxf(standards);
        }
        /// <summary>
        /// Writes the CxF text into memory and returns it as one string.
        /// </summary>
        public static string ExportToCxf(IStandard[] standards)
        {
            StringWriter textWriter = new StringWriter();
            CxFWriter cxfWriter = new CxFWriter();
            cxfWriter.WriteSamples(textWriter,standards);
            return textWriter.ToString();
        }
        #endregion

        #region Folder-support
        /// <summary>
        /// Loads the Backing folders, adds a new row, copies access rights from the parent with
        /// human user groups inherited, saves, and returns the new OID.
        /// </summary>
        public Guid CreateSubstrateFolder(string folderName, Guid parentFolderOid)
        {
            FolderBO folderBO = new FolderBO(DataBrowser.Folders.GetFolders(
                FolderType.Backing,true));
            // One timestamp is used, so the creation and modification dates match.
            DateTime now = DateTime.UtcNow;
            FolderDS.FolderRow folderRow = folderBO.Folder.NewFolderRow();
            folderRow.Folder_OID = SequentialGuidCreator.NewGuid();

            if (parentFolderOid != Guid.Empty)
            {
                folderRow.Parent_Folder_OID = parentFolderOid;
            }
            folderRow.FolderType = (int)FolderType.Backing;
            folderRow.Name = folderName;
            folderRow.CreationDate = now;
            folderRow.ModificationDate = now;
            folderBO.Folder.AddFolderRow(folderRow);

            FolderCreationOption folderCreationOption = new FolderCreationOption(
                FolderCreationGroupInheritanceEnum.InheritHumanUserGroups);

            // This runs after AddFolderRow so the new row can be found by its OID in folderBO.
            folderBO.AddFolderAccessFromParentFolder(folderRow.Folder_OID,
                folderCreationOption);

            DataBrowser.Folders.SaveFolders(folderBO);
            return folderRow.Folder_OID;
        }
        #endregion
    }
}
