/*
 * Exports a folder and all its child folders to XML, and the folder type decides what is exported.
 * Catalog and standard folders export their samples. Result folders export recipes, either in
 * per-folder chunks when the big-data user setting is on, or as one result data set. Execute first
 * loads the folder subtree through FolderBO. GetSampleDataSet or GetResultDataSet then fills the
 * data set that ImporterExporter writes. Errors are shown as a fatal error message, and every path
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandFolderExportEnterprise : CommandBase
    {

        #region private members

        /// <summary>
        /// This can be null when no object factory is registered, so every log call uses ?. and
        /// logging is simply skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        #endregion


        #region construction and destruction

        /// <summary>
        /// Construction
        /// </summary>
        public CommandFolderExportEnterprise(string name) : base(name)
        {

        }

        #endregion
        #region public methods
        public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
        {
            //nicht notwendig
        }
        /// <summary>
        /// Execute this tool on specified node
        /// </summary>
        public string Execute(SelratiaNode actualNode, BackgroundWorker worker)
        {
            // Any exception from loading or exporting is shown through FatalError and swallowed,
            // so the completion log still runs and the method returns null.
            try
            {
                Stopwatch sw = new Stopwatch();

                sw.Start();
                Log?.Info("CommandFolderExportEnterprise:Execute " + actualNode);

                ImporterExporter importerExporter = new ImporterExporter();
                FolderDS.FolderRow folderRow = actualNode.FolderRow;
                // The owning FolderDS is passed to the exporters as context, while
                // folderDSWithChilds holds the subtree whose rows are actually exported.
                FolderDS actualFolderDS = (FolderDS)folderRow.Table.DataSet;
                FolderDS folderDSWithChilds = FolderBO.SelectFolderWithChildFolder(actualFolderDS, folderRow.Folder_OID);

                // FolderType is cast to int so it can match the integer constants below, and any
                // other folder type exports nothing.
                switch ((int)actualNode.FolderType)
                {
                    case FolderType.CatalogId:
                    case FolderType.StandardId:
                        Log?.Info("GetSampleDataSet");
                        SampleDS sampleDS = GetSampleDataSet(folderDSWithChilds);
                        Log?.Info("SampleToXML");
                        importerExporter.SampleToXml(sampleDS, actualFolderDS, worker);
                        break;
                    case FolderType.ResultId:
                        // Big-data mode needs a configured export file. Without one it shows an
                        // error and returns before exporting, which also skips the total-time log.
                        if(Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.ExportRecipeBigData)
                        {
                            if (string.IsNullOrWhiteSpace(Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.ExportFile))
                            {
                                MessageBoxHelper.Instance.Error(LiteralsResx.NO_EXPORTFILE_DEFINED);
                                return null;
                            }
                            Stopwatch sw2 = new Stopwatch();
                            sw2.Start();
                            Log?.Info($"Exporting Big Data - in chunks per folder");
                            long exportedCount = new RecipeExportPerFolder().ExportRecipesPerFolder(folderDSWithChilds, Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.ExportRecipeHeaderXslt, Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.ExportRecipeFooterXslt);
                            sw2.Stop();
                            Log?.Info($"Export finished. Waiting for user to confirm export. Time to export: {sw2.Elapsed.ToString("G")} (d:hh:mm:ss.fffffff)");
                            // A negative count means the chunked export failed. Zero or more
                            // counts as success, and the count is shown in invariant format, so
                            // 1200 appears as "1200".
                            if (exportedCount < 0)
                            {
                                MessageBoxHelper.Instance.Error("RECIPE_EXPORT_FAILED");
                            }
                            else
                            {
                                MessageBoxHelper.Instance.Information("RECIPE_EXPORT_SUCCESSFUL", exportedCount.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        else
                        {
                            Log?.Info("Exporting in default mode");
                            Log?.Info("GetResultDataSet");
                            ResultDS resultDS = GetResultDataSet(folderDSWithChilds);
                            Log?.Info("RecipeToXML");
                            // Default mode holds every result in memory before writing, and passes
                            // FileMode.Create, which in System.IO means create or overwrite.
                            importerExporter.RecipeToXml(resultDS, actualFolderDS, true, FileMode.Create);
                        }
                        
                        break;
                } 

                sw.Stop();

                Log?.Info("Time to export folder: " + sw.ElapsedMilliseconds + "ms!");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);

            }
            Log?.Info("CommandFolderExportEnterprise:Execute done");

            return null;
        }

        #endregion //methods

        #region private methods
        private ResultDS GetResultDataSet(FolderDS fds)
        {
            Stopwatch stopWatch = new Stopwatch();

            stopWatch.Start();
            // The set drops duplicate folder IDs, so each folder is passed to the result query
            // only once.
            ISet<Guid> folderList = new HashSet<Guid>();
            foreach (FolderDS.FolderRow folderRow in fds.Folder)
            {
                folderList.Add(folderRow.Folder_OID);
            }
            var resultDS = Results.GetResultByFolderList(folderList);
            stopWatch.Stop();

            Log?.Info($"Time to read all ResultRows: {stopWatch.ElapsedMilliseconds}ms!");
            Log?.Info("Number of ResultRows: " + resultDS.Result.Count);

            // Resetting before restarting means the next log line measures only the blob loading,
            // not the result query.
            stopWatch.Reset();
            stopWatch.Start();


            var inplaceBlobber = Selratia.DataLayer.SharedBlob.InplaceBlobber.Instance;
            
            // Blobs are preloaded for the whole result table in one call, and then each row's
            // blobs are expanded individually.
            inplaceBlobber.PreloadAllBlobs(resultDS.Result);

            foreach (var result in resultDS.Result)
            {
                inplaceBlobber.LoadAllBlobs(result);
            }
            stopWatch.Stop();

            Log?.Info($"Time to read and expand all SharedBLOBs.: {stopWatch.ElapsedMilliseconds}ms!");

            return resultDS;
        }

        private SampleDS GetSampleDataSet(FolderDS fds)
        {
            SampleDS sampleDS = new SampleDS();
            // Each folder is queried on its own and merged into one SampleDS. With no folder rows,
            // an empty SampleDS is returned.
            foreach (FolderDS.FolderRow folderRow in fds.Folder)
            {
                DataSetHelper.FastMerge(sampleDS, Samples.GetSamplesByFolder(folderRow.Folder_OID));
            }
            return sampleDS;
        }
        #endregion // private methods

    }
}
