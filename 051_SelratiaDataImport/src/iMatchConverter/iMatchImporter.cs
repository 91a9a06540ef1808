/*
 * Imports the .jb5 files found under a source folder tree into QC jobs, standards and samples. The
 * background work first makes sure the default custom properties exist. Then, for each file, it
 * builds a job from the default template and creates matching job and standard folders from the
 * import root plus the file's relative subfolders. It reads the file and hands the bytes to a
 * version 7 or version 8 importer, then saves the samples and the job. Failures within a file's
 * import are reported and the loop moves on; progress messages carry the current file path, and
 * FileUpdate reports position and elapsed time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.ImportExport.Jb5;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.iMatchConverter
{
    public class iMatchImporter : ImportBase
    {
        public delegate void FileUpdateEventHandler(object sender, FileUpdateEventArgs eventArgs);
        /// <summary>
        /// Raised before each file and once after the loop; handlers receive the zero-based index
        /// of the file about to be imported.
        /// </summary>
        public event FileUpdateEventHandler? FileUpdate;

        /// <summary>
        /// Shared logger; reasons for failed imports go only here, not to progress messages.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(iMatchImporter));
        /// <summary>
        /// Full path of the file being imported, used as a message prefix; empty until the first
        /// file starts.
        /// </summary>
        private string currentCompleteFilename = string.Empty;
        
        /// <summary>
        /// Backslash-separated path placed in front of every file's relative subfolders; null or
        /// empty adds no prefix.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ImportRootFolder { get; set; }
        
        /// <summary>
        /// When false, a job whose import produced no physical samples is not saved.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CreateJobWithoutSample { private get; set; }

        /// <summary>
        /// Takes precedence over DefaultSimpleSpectrumConditionsForUnitTest when both are set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpectrumConditionsDS.SpectrumConditionsRow DefaultSpectrumConditionsRow { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleSpectrumCondition DefaultSimpleSpectrumConditionsForUnitTest { private get; set; }

        /// <summary>
        /// Root searched recursively for .jb5 files; the subfolders below it are mirrored in the
        /// created folders.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SourceFolderPath { get; set; }
        
        /// <summary>
        /// Set by Import for each file and read by the version-specific importers, so it refers to
        /// the folder of the job being imported.
        /// </summary>
        private IFolder standardTargetFolder;

        protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
        {
            // Cleared so that setup messages carry no file prefix.
            currentCompleteFilename = string.Empty;

            ProgressInfo(LiteralsResx.SMNX_IMPORT_STARTED);

            CustomPropertyManagerForIMatch customPropertyManagerForIMatch = new CustomPropertyManagerForIMatch(ProgressInfo);

            // create custom properties if necessary (samples and standards).
            if (!CustomPropertyManagerForIMatch.AreCustomPropertiesDefinedForStandardAndSample(CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles))
            {
                // If creating the default properties throws, the run ends before any file is
                // touched.
                try
                {
                    customPropertyManagerForIMatch.AddCustomPropertyTypeAndReconnect(CustomPropertyManagerForIMatch.DefaultCustomPropertiesTitles);
                }
                catch
                {
                    ProgressInfo(LiteralsResx.PLEASE_DEFINE_DEFAULT_CUSTOM_PROPERTIES_FOR_STANDARDS_AND_SAMPLES_FIRST);
                    return;
                }
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(SourceFolderPath);
            FileInfo[] jb5Files = directoryInfo.GetFiles("*.jb5", SearchOption.AllDirectories);
            // Example: "QC\Lab" becomes ["QC", "Lab"], the leading segments of every job folder
            // path.
            string[] splittedFolderQc = string.IsNullOrEmpty(ImportRootFolder) ? new string[0]:ImportRootFolder.Split('\\');

            IJb5JobFactory jb5JobFactory = ServiceLocator.ObjectFactory.Create<IJb5JobFactory>();
            DateTime startTime = DateTime.UtcNow;
            int countFiles = jb5Files.Length;
            // Cancellation is checked only after a file finishes, so the file in progress is not
            // interrupted.
            for (int i = 0; i < countFiles; ++i)
            {
                FileInfo file = jb5Files[i];
                currentCompleteFilename = file.FullName;

                var jobName = Path.GetFileNameWithoutExtension(file.FullName);
                Log.InfoFormat("start import of file {0}", jobName);
                // Reported before the import with the zero-based index: the first of 5 files is
                // announced as 0 of 5.
                ManageFileUpdate(i, countFiles, startTime, jobName);
                Import(file, splittedFolderQc, directoryInfo, jobName, jb5JobFactory, customPropertyManagerForIMatch);

                if (CancellationPending)
                {
                    break;
                }
            }
            // Final report of countFiles of countFiles with no job name; it is also sent after a
            // cancellation break.
            ManageFileUpdate(countFiles, countFiles, startTime, string.Empty);
        }

        private void Import(FileInfo file, string[] splittedFolderQc, DirectoryInfo di, string jobName, IJb5JobFactory jb5JobFactory, CustomPropertyManagerForIMatch customPropertyManagerForIMatch)
        {
            ProgressInfo(string.Format(LiteralsResx.ImportFromJb5Started, jobName));
            // Gives each file a fresh SampleBO before its samples are collected.
            InitDataSets();
            JobImpl job = (JobImpl) ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate();
            job.Name = jobName;

            List<string> subPath = new List<string>(splittedFolderQc);
            string[] fileSubPath = new string[0];
            // The relative subfolders are the part of the file's directory beyond the source root.
            // Example: source C:\in, file in C:\in\A\B and root QC give the folder path [QC, A,
            // B]; a file directly in the source adds nothing.
            if (file.Directory != null && file.Directory.FullName.Length > di.FullName.Length)
            {
                fileSubPath = file.Directory.FullName.Substring(di.FullName.Length, file.Directory.FullName.Length - di.FullName.Length)
                    .Split(new[] { '\\' },
                        StringSplitOptions.RemoveEmptyEntries);
            }

            subPath.AddRange(fileSubPath);

            // Folders are created before the file is read, so they exist even if the import below
            // fails.
            IFolder f = ColibriBusinessObjectFactory.CreatePath(FolderType.QcJobFolder, subPath);
            job.ParentFolder_OID = f.OID;
            job.CreationDateLocal = file.CreationTime;
            job.ModificationDateLocal = file.LastWriteTime;

            // Standards get their own folder under the same path plus the job name, e.g. [QC, A,
            // B, jobName].
            List<string> standardSubPath = new List<string>(subPath);
            standardSubPath.Add(job.Name);
            standardTargetFolder = ColibriBusinessObjectFactory.CreatePath(FolderType.Standard, standardSubPath);

            try
            {
                byte[] data;
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                using (FileStream fileStream = File.Open(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    BinaryReader reader = new BinaryReader(fileStream);
                    // The whole file is read into memory, with its length cast to int.
                    data = reader.ReadBytes((int) fileStream.Length);
                }

                // The version is taken from the bytes; anything other than version 7 or 8 is
                // rejected below.
                Jb5Version version = jb5JobFactory.GetJb5Version(data);
                if (version == Jb5Version.Version7)
                {
                    Log.Info("v7 file format");
                    ImportJb5V7File(data, job, customPropertyManagerForIMatch);
                }
                else if (version == Jb5Version.Version8)
                {
                    Log.Info("v8 file format");
                    ImportJb5V8File(data, job, jb5JobFactory, customPropertyManagerForIMatch);
                }
                else
                {
                    throw new Jb5UnsupportedVersionException(job.Name, version.ToString());
                }
            }
            catch (Jb5ImportFailedException jb5Exception)
            {
                // Failed imports go only to the log, not to the progress messages.
                Log.Error(jb5Exception.Reason);
            }
            catch (Jb5NoSampleException jb5Exception)
            {
                ProgressInfo(jb5Exception.Reason);
            }
            catch (Jb5UnsupportedVersionException jb5Exception)
            {
                ProgressInfo(jb5Exception.Reason);
            }
            catch (Exception)
            {
                // Any other exception, including a missing default spectrum condition, ends this
                // file with a generic message, and the loop continues with the next file.
                ProgressInfo(LiteralsResx.ERROR_READING_JB5_FILE_ABORT_IMPORT);
            }
        }

        private void ImportJb5V7File(byte[] data, JobImpl job, CustomPropertyManagerForIMatch customPropertyManagerForIMatch)
        {
            // The version 7 importer takes the simple spectrum condition as it is.
            Jb5IMatchImporterV7 jb5IMatchImporter = new Jb5IMatchImporterV7(
                Log,
                customPropertyManagerForIMatch,
                GetDefaultSimpleSpectrumCondition(),
                SampleBO,
                standardTargetFolder,
                ProgressInfo);

            jb5IMatchImporter.Import(data, job);
            SaveSamplesAndJob(job);
            ProgressInfo(LiteralsResx.FILE_SUCCESSFULLY_IMPORTED);
        }

        private void ImportJb5V8File(byte[] data, JobImpl job, IJb5JobFactory jb5JobFactory, CustomPropertyManagerForIMatch customPropertyManagerForIMatch)
        {
            // The version 8 importer also needs the job factory and a spectrum helper, and takes
            // the typed Jb5SpectrumCondition.
            ISpectrumHelper spectrumHelper = ServiceLocator.ObjectFactory.Create<ISpectrumHelper>();
            Jb5IMatchImporterV8 jb5IMatchImporter = new Jb5IMatchImporterV8(
                Log,
                jb5JobFactory,
                spectrumHelper,
                customPropertyManagerForIMatch,
                GetDefaultJb5SpectrumCondition(),
                SampleBO,
                standardTargetFolder,
                ProgressInfo);
            jb5IMatchImporter.Import(data, job);
            SaveSamplesAndJob(job);
            ProgressInfo(LiteralsResx.FILE_SUCCESSFULLY_IMPORTED);
        }

        private void SaveSamplesAndJob(JobImpl job)
        {
            // Samples are saved even when the job itself is not.
            SaveSamples();
            if (CreateJobWithoutSample || job.PhysicalSamples.Count > 0)
            {
                // Folder access is copied from the parent folder before the job is saved.
                job.AddFolderAccessFromParentFolder();
                job.Save(false);
            }
        }

        private void ManageFileUpdate(int fileNumber, int totalAmount, DateTime startTime, string jobName)
        {
            // Duration is measured from the start of the whole run, not of the current file;
            // Errors and Successes are always sent as zero.
            FileUpdate?.Invoke(this, new FileUpdateEventArgs
            {
                CurrentFileNumber = fileNumber,
                TotalNumberOfFiles = totalAmount,
                Duration = DateTime.UtcNow.Subtract(startTime),
                Errors = 0,
                Successes = 0,
                JobName = jobName
            });
        }

        private void ProgressInfo(string message)
        {
            // While a file is active, messages read as its full path, a colon, then the message;
            // the path stays set after the loop, so later messages keep the last file's prefix.
            string completeMessage = string.IsNullOrEmpty(currentCompleteFilename)
                ? message
                : currentCompleteFilename + ":" + message;
            ProgressInfo(completeMessage, true, false);
        }

        private void InitDataSets()
        {
            SampleBO = new SampleBO();
        }

        private Jb5SpectrumCondition GetDefaultJb5SpectrumCondition()
        {
            // Converts the simple condition into typed values: geometry and specular code are
            // combined into one SpecularGeometryType, the filter is derived from the cut-off code
            // while CutOff is also kept raw, and the origin is cast to SpectrumOriginType.
            SimpleSpectrumCondition simpleSpectrumCondition = GetDefaultSimpleSpectrumCondition();
            GeometryType geometryType = GeometryType.GetGeometryType(simpleSpectrumCondition.Geometry);
            SpecularType specularType = SpecularType.GetSpecularTypeOrDefaultByCode(simpleSpectrumCondition.Specular);
            SpecularGeometryType specularGeometry = SpecularGeometryType.FromSpecularAndGeometryOrDefault(geometryType, specularType);

            return new Jb5SpectrumCondition
            {
                Mode = simpleSpectrumCondition.Mode,
                SpecularGeometry = specularGeometry,
                FirstValue = simpleSpectrumCondition.FirstValue,
                Step = simpleSpectrumCondition.Step,
                ValuesCount = simpleSpectrumCondition.ValuesCount,
                Origin = (SpectrumOriginType) simpleSpectrumCondition.Origin,
                OriginInfo = simpleSpectrumCondition.OriginInfo,
                Instrument = InstrumentType.FromIdOrDefault(simpleSpectrumCondition.InstrumentType),
                InstrumentSerialNumber = simpleSpectrumCondition.InstrumentSerialNumber,
                Filter = FilterType.GetFilterTypeByCode(simpleSpectrumCondition.CutOff),
                Aperture = ApertureTypeSafe.GetFromStringOrDefault(simpleSpectrumCondition.Aperture),
                CutOff = simpleSpectrumCondition.CutOff,
                XUnit = simpleSpectrumCondition.XUnit,
                YUnit = simpleSpectrumCondition.YUnit
            };
        }

        private SimpleSpectrumCondition GetDefaultSimpleSpectrumCondition()
        {
            SimpleSpectrumCondition simpleSpectrumCondition;
            // The row wins over the unit-test condition; with neither set, an
            // ArgumentNullException is thrown, which Import reports as a failed file.
            if (DefaultSpectrumConditionsRow != null)
            {
                simpleSpectrumCondition = Convert(DefaultSpectrumConditionsRow);
            }
            else if (DefaultSimpleSpectrumConditionsForUnitTest != null)
            {
                simpleSpectrumCondition = DefaultSimpleSpectrumConditionsForUnitTest;
            }
            else
            {
                throw new ArgumentNullException("SpectrumCondition missing!");
            }
            return simpleSpectrumCondition;
        }

        /// <summary>
        /// Copies the dataset row field by field without changing any value.
        /// </summary>
        private static SimpleSpectrumCondition Convert(ISpectrumConditionsRow spectrumConditionsRow)
        {
            return new SimpleSpectrumCondition
            {
                Mode = spectrumConditionsRow.Mode,
                Geometry = spectrumConditionsRow.Geometry,
                Specular = spectrumConditionsRow.Specular,
                FirstValue = spectrumConditionsRow.FirstValue,
                Step = spectrumConditionsRow.Step,
                ValuesCount = spectrumConditionsRow.ValuesCount,
                XUnit = spectrumConditionsRow.XUnit,
                YUnit = spectrumConditionsRow.YUnit,
                Origin = spectrumConditionsRow.Origin,
                InstrumentSupplier = spectrumConditionsRow.InstrumentSupplier,
                InstrumentType = spectrumConditionsRow.InstrumentType,
                InstrumentSerialNumber = spectrumConditionsRow.InstrumentSerialNumber,
                OriginInfo = spectrumConditionsRow.OriginInfo,
                Aperture = spectrumConditionsRow.Aperture,
                CutOff = spectrumConditionsRow.CutOff
            };
        }
    }
}
