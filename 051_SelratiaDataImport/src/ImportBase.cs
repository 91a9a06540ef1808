/*
 * Runs a data import on a BackgroundWorker thread. A subclass supplies Import_DoWork, Import()
 * starts it, and Import_Completed closes the source connection if it is still open, then reports
 * an error, a cancellation or completion. Every status message goes through ProgressInfo to the
 * log and to the ImportProgress event. Shared helpers create standards and result folders, save
 * the SampleBO batch after filling in defaults for type-3 samples, copy query rows into a DataSet
 * table, and rewrite a text file as UTF-8 with unusual characters replaced by '#'. The event-args
 * classes carry progress messages, user warnings and requests for colorant set or substrate
 * details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Data;
using Selratia.Domain.Tuples;
using DataBrowser = Selratia.Data.DataBrowser;
using Selratia.Domain;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;
using ColorantSetBO = Selratia.BusinessObject.ColorantSetBO;
using Constants = Selratia.Domain.Constants;
using System.Data.Common;
using Selratia.Biz.Interfaces;

namespace Selratia.DataImport
{
    public abstract class ImportBase : BackgroundWorker
    {
        static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ImportBase));

        public delegate void ImportProgressEventHandler(object sender, ImportProgressEventArgs eventArgs);
        public event ImportProgressEventHandler ImportProgress;

        /// <summary>
        /// Semicolon-separated numbers, each followed by a semicolon including the last: 31 values
        /// from 400 to 700 in steps of 10.
        /// </summary>
        protected const string XData400_10_31 = "400;410;420;430;440;450;460;470;480;490;500;510;520;530;540;550;560;570;580;590;600;610;620;630;640;650;660;670;680;690;700;";
        /// <summary>
        /// 16 values from 400 to 700 in steps of 20, in the same semicolon-terminated form.
        /// </summary>
        protected const string XData400_20_16 = "400;420;440;460;480;500;520;540;560;580;600;620;640;660;680;700;";
        /// <summary>
        /// 36 values from 380 to 730 in steps of 10, in the same semicolon-terminated form.
        /// </summary>
        protected const string XData380_10_36 = "380;390;400;410;420;430;440;450;460;470;480;490;500;510;520;530;540;550;560;570;580;590;600;610;620;630;640;650;660;670;680;690;700;710;720;730;";

        /// <summary>
        /// Batch of samples shared by SaveSamples and ClearSamples, so a subclass must assign it
        /// before calling either.
        /// </summary>
        protected SampleBO SampleBO;
        protected readonly Literals literals;

        private DbConnection source;
        private SpectrumConditionsBO spectrumConditionsBO;
        private ResultDS templateDS;
        private string rootFolderName;
        private Guid rootFolder;
        private bool isTestRun;
        private string colorantSetName;
        private Guid colorantSetOID;
        private bool useExistingFolders;
        private bool skipExistingRecipes;
        private bool convertSpectrum;

        /// <summary>
        /// Takes the text after the last backslash of Database, e.g. "C:\data\old.mdb" gives
        /// "old.mdb". With no backslash, LastIndexOfAny returns -1, so the whole name is kept. The
        /// value is empty while no connection is set.
        /// </summary>
        public string DataSourceName => source == null ? "" : source.Database.Substring(1 + source.Database.LastIndexOfAny(['\\']));

        /// <summary>
        /// These settings are hidden from designer serialization and must be set in code before
        /// Import is called.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DbConnection SourceDbConnection
        {
            get { return source; }
            set { source = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpectrumConditionsBO SpectrumConditions
        {
            get { return spectrumConditionsBO; }
            set { spectrumConditionsBO = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ResultDS TemplateDS
        {
            get { return templateDS; }
            set { templateDS = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RootFolderName
        {
            get { return rootFolderName; }
            set { rootFolderName = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid RootFolder
        {
            get { return rootFolder; }
            set { rootFolder = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTestRun
        {
            get { return isTestRun; }
            set { isTestRun = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ColorantSetName
        {
            get { return colorantSetName; }
            set { colorantSetName = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid ColorantSetOID
        {
            get { return colorantSetOID; }
            set { colorantSetOID = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseExistingFolders
        {
            get { return useExistingFolders; }
            set { useExistingFolders = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SkipExistingRecipes
        {
            get { return skipExistingRecipes; }
            set { skipExistingRecipes = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ConvertSpectrum
        {
            get { return convertSpectrum; }
            set { convertSpectrum = value; }
        }

        /// <summary>
        /// Wires the worker's events once per instance. WorkerSupportsCancellation lets a caller
        /// use CancelAsync; DoWork must then set Cancel for Import_Completed to see Cancelled.
        /// </summary>
        protected ImportBase()
        {
            literals = Literals.Instance;
            DoWork += Import_DoWork;
            WorkerSupportsCancellation = true;
            RunWorkerCompleted += Import_Completed;
        }

        protected abstract void Import_DoWork(object sender, DoWorkEventArgs evtArgs);

        /// <summary>
        /// Runs after DoWork ends, whether it ended normally, by exception or by cancellation. The
        /// source connection is closed first on every path. An error takes precedence over
        /// cancellation, and each branch sends exactly one message with Terminated set.
        /// </summary>
        protected void Import_Completed(object sender, RunWorkerCompletedEventArgs evtArgs)
        {
            if (source != null && source.State is not ConnectionState.Closed)
            {
                source.Close();
            }

            if (evtArgs.Error != null)
            {
                Log.Error(evtArgs.Error.Message, evtArgs.Error);
                ProgressInfo(evtArgs.Error.Message, true, true);
                return;
            }

            if (evtArgs.Cancelled)
            {
                ProgressInfo(literals.GetLiteral("IMPORT_CANCELLED_BY_USER"), true, true);
                return;
            }

            ProgressInfo(literals.GetLiteral("DONE"), true, true);
        }

        public void Import()
        {
            // RunWorkerAsync throws if the worker is already busy, so a second call before
            // completion fails.
            RunWorkerAsync();
        }

        /// <summary>
        /// Handlers run on the thread that calls this method; from Import_DoWork that is the worker
        /// thread, so UI handlers must marshal back themselves. With no subscribers, the message
        /// only reaches the log.
        /// </summary>
        protected void ProgressInfo(string message, bool isAppend = true, bool isTerminated = false)
        {
            Log.Info("ProgressInfo: " + message);
            ImportProgressEventArgs eventArgs = new ImportProgressEventArgs();
            eventArgs.Message = message;
            eventArgs.Append = isAppend;
            eventArgs.Terminated = isTerminated;
            ImportProgress?.Invoke(this, eventArgs);
        }

        protected Guid CreateStandardsFolder(string name)
        {
            // Guid.Empty makes the new folder a top-level standards folder.
            return CreateStandardsFolder(name, Guid.Empty);
        }

        /// <summary>
        /// Loads the standard folders into a FolderBO, adds one row with a new sequential GUID and
        /// copies access rights from the parent before saving. Names are not checked, so repeated
        /// calls create folders with the same name. Both dates get the same UTC instant.
        /// </summary>
        public Guid CreateStandardsFolder(string folderName, Guid parentFolderOID)
        {
            var folderBO = new FolderBO(DataBrowser.Folders.GetFolders(Constants.FolderType.Standard, true));
            DateTime now = DateTime.UtcNow;
            FolderDS.FolderRow folderRow = folderBO.Folder.NewFolderRow();
            folderRow.Folder_OID = SequentialGuidCreator.NewGuid();
            // For Guid.Empty the parent column stays unset instead of pointing at a root OID,
            // unlike CreateResultFolder.
            if (parentFolderOID != Guid.Empty)
            {
                folderRow.Parent_Folder_OID = parentFolderOID;
            }
            folderRow.FolderType = (int)Constants.FolderType.Standard;
            folderRow.Name = folderName;
            folderRow.CreationDate = now;
            folderRow.ModificationDate = now;
            folderBO.Folder.AddFolderRow(folderRow);
            FolderCreationOption folderCreationOption = new FolderCreationOption(FolderCreationGroupInheritanceEnum.OVERWRITE_ALL);
            folderBO.AddFolderAccessFromParentFolder(folderRow.Folder_OID, folderCreationOption);
            DataBrowser.Folders.SaveFolders(folderBO);
            return folderRow.Folder_OID;
        }

        /// <summary>
        /// With useExisting, searches the folders directly under the parent (or the top level) for
        /// an exact name match. One match returns its OID without saving anything, and a second
        /// match throws. With no match, or without useExisting, a new folder is always created and
        /// saved.
        /// </summary>
        public Guid CreateResultFolder(string newFolderName, Guid parentFolderOid, bool useExisting)
        {
            var result = new Result();
            var folderBO = new FolderBO(result.GetResultsFolder());

            bool isRoot = (parentFolderOid == Guid.Empty);

            //bool use existing flag
            if (useExisting)
            {
                int nrOfExistingFolders = 0;
                int index = -1;

                IList<FolderDS.FolderRow> rows = (isRoot)
                    ? folderBO.GetTopLevelFolders()
                    : folderBO.GetDirectChildFolders(parentFolderOid);

                foreach (FolderDS.FolderRow row in rows)
                {
                    //since we want to know if a root folder exists we have to find it first
                    if (row.Name == newFolderName)
                    {
                        ++nrOfExistingFolders;
                        // The exception is raised at the second match, so the search stops there.
                        if (nrOfExistingFolders > 1)
                        {
                            throw new ApplicationException("there exist more than one root folders with same name");
                        }

                        //save index
                        index = rows.IndexOf(row);
                    }
                }

                if (nrOfExistingFolders == 1)
                {
                    // index is always set here, because the count reached 1 only where index was
                    // assigned.
                    return rows[index].Folder_OID;
                }
            }

            Constants.FolderType folderType = Constants.FolderType.Result;
            FolderDS.FolderRow newFolder = folderBO.AddFolderRow((int)folderType);

            newFolder.Name = newFolderName;
            if (!isRoot)
            {
                newFolder.Parent_Folder_OID = parentFolderOid;
            }
            else
            {
                // A top-level result folder is given the result folder type's root OID as its
                // parent rather than no parent.
                newFolder.Parent_Folder_OID = folderType.RootFolderOid;
            }

            var folderCreationOption = new FolderCreationOption(FolderCreationGroupInheritanceEnum.OVERWRITE_ALL);

            // Access groups are inherited from the parent folder under the OVERWRITE_ALL option
            // before the save.
            folderBO.AddFolderAccessFromParentFolder(newFolder.Folder_OID, folderCreationOption);
            result.SaveResultsFolder( folderBO);

            return newFolder.Folder_OID;
        }

        /// <summary>
        /// Computes Lab values, colour previews and quality numbers first, then loads the default
        /// standard as the source of defaults. Only samples with SampleType 3 receive default
        /// limits, status and backing sample. Every sample has its ID cleared and its expiration
        /// set to DateTime.MaxValue before the batch is saved.
        /// </summary>
        protected void SaveSamples()
        {
            SampleBO.CalculateLabAndColorPreview(calculateQualityNumbers: true);
            SampleImpl stdSampmeDefault = new SampleImpl(ColibriBusinessObjectFactory.GetDefaultStandard().OID);
            SampleDS.Sample_LimitsRow[] defaultLimits = stdSampmeDefault.SampleBO.Sample[0].GetSample_LimitsRows();

            // True when the batch holds no limit rows at all. It is evaluated once, so each type-3
            // sample gets its own copies of the default limits even after the first one has added
            // rows.
            bool hadImportedLimits = SampleBO.Sample_Limits.Count == 0;

            //make sure some fields are set correctly
            foreach (SampleDS.SampleRow sample in SampleBO.Sample)
            {
                if (sample.SampleType == 3)
                {
                    if (hadImportedLimits)
                    {
                        foreach (SampleDS.Sample_LimitsRow defaultLimit in defaultLimits)
                        {
                            try
                            {
                                // Constraints are off while the imported row still carries the
                                // default standard's keys; re-enabling them validates the row
                                // after its OIDs are replaced.
                                SampleBO.EnforceConstraints = false;
                                SampleBO.Sample_Limits.ImportRow(defaultLimit);
                                int last = SampleBO.Sample_Limits.Count - 1;
                                SampleBO.Sample_Limits[last].Sample_Limits_OID = SequentialGuidCreator.NewGuid();
                                SampleBO.Sample_Limits[last].Sample_OID = sample.Sample_OID;
                                // ImportRow keeps the source row's state. AcceptChanges makes the
                                // row Unchanged, which SetAdded requires, so the save treats it as
                                // a new row.
                                SampleBO.Sample_Limits[last].AcceptChanges();
                                SampleBO.Sample_Limits[last].SetAdded();
                                SampleBO.EnforceConstraints = true;
                            }
                            catch (Exception exx)
                            {
                                // A limit that cannot be copied is only logged, and the rest of
                                // the sample is still processed.
                                Log.Debug("Cannot add limit", exx);
                            }
                        }
                    }

                    // Both a missing status and a status of 0 are replaced with the default
                    // standard's status code.
                    if (sample.IsStatusNull() || (!sample.IsStatusNull() && sample.Status == 0))
                    {
                        sample.Status = stdSampmeDefault.Status.Code;
                    }
                    // Left unset when the default standard has no substrate.
                    if (sample.IsBacking_Sample_OIDNull() && stdSampmeDefault.Substrate != null)
                    {
                        sample.Backing_Sample_OID = stdSampmeDefault.Substrate.OID;
                    }
                }

                sample.ID = null;
                sample.ExpirationDate = DateTime.MaxValue;
            }

            var tmp = new SampleBO[] { SampleBO };
            Samples.SaveSamples(tmp);
        }
        
        /// <summary>
        /// Empties the spectrum, folder link, limit and sample tables. SampleBO itself stays in
        /// place, ready for the next batch.
        /// </summary>
        public void ClearSamples()
        {
            SampleBO.ClearSpectrumTables();
            SampleBO.Folder_Sample.Clear();
            SampleBO.Sample_Limits.Clear();
            SampleBO.Sample.Clear();
        }

        /// <summary>
        /// Copies every row of the query into the named table by column position. The table must
        /// already exist in ds. A NULL column, or a column whose read throws, stays null in the new
        /// row. The connection is closed and reopened first, so each call begins with a freshly
        /// opened connection, and it is left open afterwards.
        /// </summary>
        protected static void FillDS(DataSet ds, IDbConnection connection, string tableName, string commandText)
        {
            IDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = commandText;
            // The timeout is in seconds, so long-running source queries are allowed.
            cmd.CommandTimeout = 100000;
            cmd.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
            connection.Close();
            connection.Open();

            IDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                object[] o = new object[reader.FieldCount];
                for (int i = 0; i < o.Length; i++)
                {
                    try
                    {
                        if (!reader.IsDBNull(i))
                        {
                            o[i] = reader.GetValue(i);
                        }
                    }
                    catch { }
                }
                // Rows.Add matches values to columns by position, so the query's column order must
                // follow the table's.
                ds.Tables[tableName].Rows.Add(o);
            }
            reader.Close();
        }

        /// <summary>
        /// Deletes any existing output, decodes the input with a single-byte code page and writes
        /// UTF-8, replacing unusual characters with '#'. Returns the share of kept characters, e.g.
        /// 98 kept and 2 replaced gives 0.98. An empty file gives 0. A missing input throws
        /// ArgumentException.
        /// </summary>
        protected double TranscodeByteCharFile(string inputFileName, string outputFileName)
        {
            Log.Info("TranscodeFile: " + inputFileName + " -> " + outputFileName);
            ProgressInfo("Transcoding file: " + inputFileName + " -> " + outputFileName);

            long nrFineChars = 0;
            long nrWeirdChars = 0;

            if (File.Exists(inputFileName))
            {
                if (File.Exists(outputFileName))
                {
                    Log.Info("TranscodeFile: outputFileName " + outputFileName + " exists -> will delete!");
                    File.Delete(outputFileName);
                }

                // UTF-8 stays in use only if the first code page cannot be loaded. If only the
                // second lookup fails, code page 1252 stays in use.
                Encoding inputEncoding = Encoding.UTF8;
                try
                {
                    inputEncoding = Encoding.GetEncoding(/*CP1252*/1252);
                    // When available, this code page replaces 1252.
                    inputEncoding = Encoding.GetEncoding(28605);
                }
                catch (Exception ex)
                {
                    Log.Warn("TranscodeFile can't improve encoding: " + ex.Message + " - ignore continue with " + inputEncoding.EncodingName);
                }

                using (StreamReader sr = new StreamReader(inputFileName, inputEncoding))
                {
                    FileStream fs = new FileStream(outputFileName, System.IO.FileMode.Create);
                    using (StreamWriter wr = new StreamWriter(fs, Encoding.UTF8))
                    {
                        // Reads one character at a time until Peek reports the end of the stream.
                        while (sr.Peek() >= 0)
                        {
                            char c = (char)sr.Read();
                            // Replaced: NUL, control characters that are not whitespace, 128–159
                            // and anything above 255. E.g. tab and 'é' (233) are kept, U+0001 and
                            // U+20AC become '#'.
                            if ((c == 0) || (!char.IsWhiteSpace(c) && char.IsControl(c)) || ((c > 127) && (c < 160)) || (c > 255))
                            {
                                nrWeirdChars++;
                                wr.Flush();
                                c = '#';
                            }
                            else
                            {
                                nrFineChars++;
                            }
                            wr.Write(c);
                        }
                    }
                    fs.Dispose();
                }
            }
            else
            {
                Log.Error("TranscodeFile: " + inputFileName + " doesn't exist!");
                throw new ArgumentException("TranscodeFile: " + inputFileName + " doesn't exist!");
            }

            Log.Info($"TranscodeFile nrWeirdChars: {nrWeirdChars}; nrFineChars: {nrFineChars}");
            ProgressInfo($"Transcoding finished: nr exchanged characters: {nrWeirdChars}");

            // This also covers an empty input, where the division below would otherwise be 0/0.
            if (nrFineChars == 0)
            {
                return 0.0;
            }
            return (1.0 * nrFineChars) / (nrWeirdChars + nrFineChars);
        }
    }

    /// <summary>
    /// Carries a title and text for a warning shown to the user.
    /// </summary>
    public class UserWarningEventArgs : EventArgs
    {
        private string title;
        private string text;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        public UserWarningEventArgs() { }
    }

    /// <summary>
    /// Describes which detail the user is asked for, either a colorant set or a substrate, with
    /// settable properties for the related objects.
    /// </summary>
    public class AskUserForDetailsEventArgs : EventArgs
    {
        public enum TYPE
        {
            COLORANT_SET = 0,
            SUBSTRATE = 1
        }

        private string title;
        private TYPE type;
        private Selratia.BusinessObject.ColorantSetBO colorantSetBO;
        private SampleDS sampleDS;

        public AskUserForDetailsEventArgs(TYPE type)
        {
            this.type = type;
        }

        /// <summary>
        /// Passing a colorant set always fixes Type to COLORANT_SET.
        /// </summary>
        public AskUserForDetailsEventArgs(Selratia.BusinessObject.ColorantSetBO colorantSetBO)
        {
            this.colorantSetBO = colorantSetBO;
            this.type = TYPE.COLORANT_SET;
        }

        public ColorantSetBO ColorantSetBO
        {
            get { return colorantSetBO; }
            set { colorantSetBO = value; }
        }

        public SampleDS SampleDS
        {
            get { return sampleDS; }
            set { sampleDS = value; }
        }

        public TYPE Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }

    /// <summary>
    /// Payload of ImportProgress. Append and Terminated mirror ProgressInfo's flags, and
    /// Import_Completed sets Terminated on its final message.
    /// </summary>
    public class ImportProgressEventArgs : EventArgs
    {
        private string message;
        private bool append;
        private bool terminated;

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        public bool Append
        {
            get { return append; }
            set { append = value; }
        }
        public bool Terminated
        {
            get { return terminated; }
            set { terminated = value; }
        }
    }
}
