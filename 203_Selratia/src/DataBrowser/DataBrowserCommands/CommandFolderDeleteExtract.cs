/*
 * Deletes a folder tree of a given folder type together with its contents, reporting progress and
 * honouring cancellation through caller-supplied delegates. TryDelete walks the rows returned for
 * the folder and its children from last to first. For each row it deletes the contents its type's
 * branch handles (colorant sets, samples, results, product templates or template folders), then
 * saves the folder row as deleted and drops it from the cached allFolderDs. One type skips the
 * walk and hands the whole tree to a single folder-layer call. The helpers below delete template
 * and job child folders along with their group links.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data.ColorantSet;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Delete;
using Folders = Selratia.Data.DataBrowser.Folders;


namespace Selratia.DataBrowser.DataBrowserCommands
{
    public static class CommandFolderDeleteExtract
    {
        #region Internal

        /// <summary>
        /// Returns true when the whole tree was deleted, and false when the caller cancelled or an
        /// exception was passed to overrideFatalError. This method does not roll back deletions
        /// already saved before a cancel or error.
        /// </summary>
        public static bool TryDelete(int folderType, Guid folderOid, FolderBO allFolderDs,
            OverrideFatalError overrideFatalError, FireProgressChanged fireProgressChanged,
            CheckCancellationPending checkCancellationPending, ResetProgressInfo resetProgressInfo)
        {
            try
            {
                FolderDS folderDs = allFolderDs.SelectFolderWithChildFolder(folderOid);
                SampleDS sampleDs = new SampleDS();
                ResultDS resultDs = new ResultDS();
                // Used for folder-level progress. With four rows the total is 4, and the step runs
                // 1, 2, 3, 4 as i goes from 3 down to 0.
                int indexOfLast = folderDs.Folder.Count - 1;

                // Type 16 deletes the whole tree with one call and only updates the cache.
                // AcceptChanges after Delete drops the row from the cached tables so it is not
                // saved again.
                if (folderType == 16)
                {
                    Folders.DeleteQcJobFolderTree(folderOid);
                    allFolderDs.Folder.FindByFolder_OID(folderOid)?.Delete();

                    allFolderDs.Folder.AcceptChanges();
                    allFolderDs.UserGroup_Folder.AcceptChanges();
                    resetProgressInfo();
                    return true;
                }

                // last row is current folder oid
                for (int i = folderDs.Folder.Count - 1; i >= 0; i--)
                {
                    if (checkCancellationPending())
                    {
                        return false;
                    }

                    FolderDS.FolderRow itemToDelete = folderDs.Folder[i];
                    Guid itemToDeleteFolderOid = itemToDelete.Folder_OID;

                    fireProgressChanged(new ProgressEventArgs(maxCountItem: 0, progressItem: 0,
                        itemToDelete.Name, "", indexOfLast + 1, indexOfLast - i + 1,
                        LiteralsResx.ProgressDeleteFolder, LiteralsResx.ProgressItemDeleteFolder));
                    if (folderType != 16)
                    {
                        switch (folderType)
                        {
                            case 15:
                                {
                                    ColorantSetListDS collorantSetListDs =
                                        ColorantSets.GetColorantSetListByFolder(itemToDeleteFolderOid);

                                    // Each colorant set is emptied of its ingredients and saved
                                    // before its list row is deleted, and the list is saved once
                                    // per set.
                                    for (int j = collorantSetListDs.ColorantSet.Count - 1; j >= 0; j--)
                                    {
                                        Guid currentCollorantSetOfOid =
                                            collorantSetListDs.ColorantSet[j].ColorantSet_OID;

                                        ColorantSetDS collorantSetDs =
                                            ColorantSets.GetColorantSetDs(currentCollorantSetOfOid);

                                        // Backward loops keep the remaining indexes valid while
                                        // rows are deleted, since Delete removes newly added rows
                                        // from the table outright.
                                        for (int k = collorantSetDs.Ingredient.Count - 1; k >= 0; k--)
                                        {
                                            collorantSetDs.Ingredient[k].Delete();
                                        }

                                        ColorantSets.SaveColorantSet(collorantSetDs);
                                        collorantSetListDs.ColorantSet.FindByColorantSet_OID(currentCollorantSetOfOid).Delete();

                                        ColorantSets.SaveColorantSetList(collorantSetListDs);
                                    }
                                    break;
                                }
                            case 1:
                            case 2:
                            case 3:
                            case 7:
                            case 8:
                                {
                                    // The sample and result datasets are created once and reused
                                    // for every folder, so they are cleared before the next
                                    // folder's rows are loaded.
                                    sampleDs.Clear();
                                    Folders.GetFolderSampleToDelete(sampleDs, itemToDeleteFolderOid);
                                    int c = sampleDs.Sample.Count;

                                    if (c > 0)
                                    {
                                        for (int index = c - 1; index >= 0; index--)
                                        {
                                            if (checkCancellationPending())
                                            {
                                                return false;
                                            }

                                            fireProgressChanged(new ProgressEventArgs(maxCountItem: c + 1,
                                                progressItem: c - index + 1, itemToDelete.Name,
                                                sampleDs.Sample[index].Name, indexOfLast + 1, indexOfLast - i + 1,
                                                LiteralsResx.ProgressDeleteFolder,
                                                LiteralsResx.ProgressItemDeleteFolder));
                                            sampleDs.Sample[index].Delete();
                                            // Pending sample deletions are flushed whenever index
                                            // is a multiple of ten, then once more after the loop.
                                            // With 25 samples, flushes follow index 20, 10 and 0,
                                            // plus the final call.
                                            if (index % 10 == 0)
                                                Samples.DeleteSampleBulk(sampleDs);
                                        }

                                        Samples.DeleteSampleBulk(sampleDs);
                                    }
                                    break;
                                }
                            case 4:
                            case 5:
                                {
                                    resultDs.Clear();
                                    Folders.GetFolderResultToDelete(resultDs, itemToDeleteFolderOid);
                                    // resultsCount is the last index, not the count. With 3
                                    // results it is 2, the progress total is 3 and the step runs
                                    // 1, 2, 3.
                                    int resultsCount = resultDs.Result.Count - 1;

                                    for (int index = resultsCount; index >= 0; index--)
                                    {
                                        if (checkCancellationPending())
                                        {
                                            return false;
                                        }

                                        fireProgressChanged(new ProgressEventArgs(resultsCount + 1, resultsCount - index + 1,
                                            itemToDelete.Name,
                                            resultDs.Result[index].Name, indexOfLast + 1, indexOfLast - i + 1,
                                            LiteralsResx.ProgressDeleteFolder,
                                            LiteralsResx.ProgressItemDeleteFolder));

                                        resultDs.Result[index].Delete();
                                    }

                                    // All result rows marked above are removed in one bulk call
                                    // after the loop.
                                    Results.DeleteResultsBulkNoCheck(resultDs);
                                    break;
                                }
                            case 21:
                                DeleteProductTemplatesInFolder(itemToDeleteFolderOid);
                                break;
                            case 13:
                                DeleteTemplatesInFolder(itemToDeleteFolderOid);
                                break;
                        }

                        // Each folder row is saved as deleted once its contents are gone, so a
                        // later cancel or error leaves the database in step with the cache.
                        itemToDelete.Delete();
                        Folders.SaveFolders(folderDs);
                    }

                    // Keeps the cached allFolderDs in step with the database; AcceptChanges
                    // detaches the deleted row so later lookups no longer see it.
                    allFolderDs.Folder.FindByFolder_OID(itemToDeleteFolderOid).Delete();

                    allFolderDs.Folder.AcceptChanges();
                    allFolderDs.UserGroup_Folder.AcceptChanges();
                }

                resetProgressInfo();
                return true;
            }
            catch (Exception exception)
            {
                // After reporting the error, control falls through to reset progress and return
                // false.
                overrideFatalError(exception);
            }
            resetProgressInfo();
            return false;
        }

        /// <summary>
        /// Deletes each product-template child folder returned by GetChildFolders along with its
        /// templates, then the templates stored directly in parentFolder. The parent folder row
        /// itself is left for the caller.
        /// </summary>
        public static void DeleteProductTemplatesInFolder(Guid parentFolder)
        {
            DeleteFoldersWithProductTemplates(Folders.GetChildFolders(FolderType.ProductTemplate, parentFolder));
            DeleteProductTemplates(parentFolder);
        }

        /// <summary>
        /// Marks every group link and folder row in folderDs as deleted, removing each folder's
        /// product templates before its row. It persists all of it with one SaveFolders call.
        /// </summary>
        private static void DeleteFoldersWithProductTemplates(FolderDS folderDs)
        {
            for (int i = folderDs.UserGroup_Folder.Count - 1; i >= 0; i--)
            {
                folderDs.UserGroup_Folder[i].Delete();
            }

            for (int i = folderDs.Folder.Count - 1; i >= 0; i--)
            {
                DeleteProductTemplates(folderDs.Folder[i].Folder_OID);
                folderDs.Folder[i].Delete();
            }
            Folders.SaveFolders(folderDs);
        }

        /// <summary>
        /// Services are resolved from the service locator on each call. The asynchronous delete
        /// runs on the thread pool, and Result blocks until it finishes and returns its bool, with
        /// a failure surfacing as an AggregateException. The empty Progress instance reports
        /// nothing, and CancellationToken.None means the delete cannot be cancelled.
        /// </summary>
        private static bool DeleteProductTemplates(Guid currentFolderToDeleteOid)
        {
            var objectFactory = ServiceLocator.ObjectFactory;
            var productTemplateRepository = objectFactory.Create<IProductTemplateRepository>();
            var logger = objectFactory.CreateLogger(typeof(CommandFolderDeleteExtract));
            var parallelOptionsProvider = objectFactory.Create<IParallelOptionsProvider>();
            var propertyRepository = objectFactory.Create<IPropertyRepository>();

            var templateParameters = new ProductTemplateFilterSet();
            templateParameters.AddFolderPks(currentFolderToDeleteOid);
            var productTemplates = productTemplateRepository.GetByFilter(templateParameters, CancellationToken.None);

            var result = Task.Run(() => productTemplateRepository
                .DeleteAsync(productTemplates, CancellationToken.None, new Progress<ProgressInformation>(),
                    logger, parallelOptionsProvider, propertyRepository)).Result;
            return result;
        }

        /// <summary>
        /// Only the QcTemplate child folders and their results are deleted; nothing stored directly
        /// in parentFolder is touched here.
        /// </summary>
        public static void DeleteTemplatesInFolder(Guid parentFolder)
        {
            DeleteFoldersWithResults(Folders.GetChildFolders(FolderType.QcTemplate, parentFolder));
        }

        /// <summary>
        /// Results of each child folder are deleted before its row is marked; group links and
        /// folders are then saved together at the end.
        /// </summary>
        private static void DeleteFoldersWithResults(FolderDS folderDs)
        {
            for (int i = folderDs.UserGroup_Folder.Count - 1; i >= 0; i--)
            {
                folderDs.UserGroup_Folder[i].Delete();
            }

            for (int i = folderDs.Folder.Count - 1; i >= 0; i--)
            {
                Results.DeleteResultsByFolder(folderDs.Folder[i].Folder_OID);
                folderDs.Folder[i].Delete();
            }
            Folders.SaveFolders(folderDs);
        }

        public static void DeleteJobsInFolder(Guid parentFolder)
        {
            // delete measurements of Jobs
            Results.DeleteResultsByParentFolder(parentFolder);
            // delete Jobs
            DeleteFolders(Folders.GetChildFolders(FolderType.QcJob, parentFolder));
        }

        /// <summary>
        /// Marks every group link and folder row as deleted and saves them in one SaveFolders call.
        /// Unlike the helpers above, it deletes no folder contents.
        /// </summary>
        private static void DeleteFolders(FolderDS folderDs)
        {
            for (int i = folderDs.UserGroup_Folder.Count - 1; i >= 0; i--)
            {
                folderDs.UserGroup_Folder[i].Delete();
            }

            for (int i = folderDs.Folder.Count - 1; i >= 0; i--)
            {
                folderDs.Folder[i].Delete();
            }
            Folders.SaveFolders(folderDs);
        }

        #endregion Internal
    }
}
