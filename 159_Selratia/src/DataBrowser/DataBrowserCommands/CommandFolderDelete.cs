/*
 * Deletes a data-browser folder, its child folders and their content after permission checks and a
 * user confirmation. Execute checks the delete and folder-type permissions, asks a yes/no question
 * through a callback, then checks user-group access before calling TryDelete. TryDelete walks the
 * folder subset from the last row to the first and removes each folder's content according to the
 * given folder type. It saves each folder deletion and removes the same row from the caller's
 * FolderBO, reporting progress and stopping on cancellation. Public helpers remove nested
 * template, product-template and job folders along with their results or templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Data;
using Selratia.Data.ColorantSet;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Forms.Dialogs;
using Selratia.Ui.Message.Windows;
using System.Threading.Tasks;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using IObjectFactory = Selratia.Framework.DependencyInjection.IObjectFactory;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain;


namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandFolderDelete : CommandBase
    {
        #region Constructor

        public CommandFolderDelete(string name)
            : base(name)
        {
            preventFurtherUserInput = true;
            // Visibility is decided once, at construction: the command shows only when an object
            // factory exists and the current principal holds the folder-delete permission.
            Visible = ServiceLocator.ObjectFactory != null &&
                ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.FolderDeleteAllowed);
        }
        #endregion

        #region Selratia.DataBrowser.Commands.ICommand Members

        /// <summary>
        /// UI overload: the confirmation is a yes/no message box over Manager.Form, access problems
        /// become warnings and exceptions become fatal-error boxes.
        /// </summary>
        public bool Execute(FolderDS.FolderRow parentFolderRow, FolderBO allFolderDs, BackgroundWorker worker)
        {
            return Execute(parentFolderRow.FolderType, parentFolderRow.Folder_OID, allFolderDs, worker, s =>
                new OverrideTuple(WindowsButtonAnswer.Convert(Message.YesNoQuestionInvoked(Manager.Form, s))),
                m => { MessageBoxHelper.Instance.Warning(m); },
                ex =>
                {
                    MessageBoxHelper.Instance.FatalError(ex);
                });
        }
        /// <summary>
        /// Deletes the folder tree without asking or checking permissions. It returns true when
        /// finished, and false on cancellation or after an exception has been passed to
        /// overrideFatalError.
        /// </summary>
        public bool TryDelete(int folderType, Guid folderOid, FolderBO allFolderDs, BackgroundWorker worker, OverrideFatalError overrideFatalError)
        {
            try
            {
                var foldersToDeletes = allFolderDs.SelectFolderWithChildFolder(folderOid);
                SampleDS sds = new SampleDS();
                ResultDS rds = new ResultDS();

                // One less than the folder count, so the progress totals below equal the folder
                // count. For example, 3 folders give total 3 and steps 1, 2, 3 as i runs 2, 1, 0.
                int totalCount = foldersToDeletes.Folder.Count - 1;
                // For type 16 the whole tree goes in one DeleteQcJobFolderTree call. Only the top
                // folder row is then removed from allFolderDs, and no per-folder progress is
                // reported.
                if (folderType == 16)
                {
                    Folders.DeleteQcJobFolderTree(folderOid);
                    var deleteFolderRow = allFolderDs.Folder.FindByFolder_OID(folderOid);
                    // The folder may be absent from the cached dataset, in which case nothing is
                    // removed there.
                    deleteFolderRow?.Delete();
                    // AcceptChanges on both tables makes the deletion a plain removal in the
                    // cache, so a later save does not send it again.
                    allFolderDs.Folder.AcceptChanges();
                    allFolderDs.UserGroup_Folder.AcceptChanges();
                    ResetProgressInfo();
                    return true;
                }
                // Rows are visited from last to first, so deleting rows as the loop goes leaves
                // the indices of unvisited rows unchanged.
                for (int i = foldersToDeletes.Folder.Count - 1; i >= 0; i--)
                {
                    // Cancellation is checked per folder and again per item, so a cancelled run
                    // can leave earlier folders already deleted and saved.
                    if (CheckCancellationPending(worker))
                    {
                        return false;
                    }
                    FolderDS.FolderRow currentFolderRow = foldersToDeletes.Folder[i];
                    Guid currentFolderToDeleteOid = currentFolderRow.Folder_OID;
                    FireProgressChanged(new ProgressEventArgs(0, 0, currentFolderRow.Name, "", totalCount + 1, totalCount - i + 1, LiteralsResx.ProgressDeleteFolder, LiteralsResx.ProgressItemDeleteFolder));

                    if (folderType != 16)
                    {
                        // Content is chosen by the folderType argument, not by each row's own
                        // type, so every folder in the subtree is handled as that type.
                        switch (folderType)
                        {
                            // For type 15, each colorant set in the folder is emptied of
                            // ingredients and saved, then dropped from the list and the list
                            // saved, one set at a time.
                            case 15:
                                var csls = ColorantSets.GetColorantSetListByFolder(currentFolderToDeleteOid);
                                for (int j = csls.ColorantSet.Count - 1; j >= 0; j--)
                                {
                                    Guid colorantSetToDeleteOid = csls.ColorantSet[j].ColorantSet_OID;
                                    var cs = ColorantSets.GetColorantSetDs(colorantSetToDeleteOid);
                                    for (int t = cs.Ingredient.Count - 1; t >= 0; t--)
                                    {
                                        cs.Ingredient[t].Delete();
                                    }
                                    ColorantSets.SaveColorantSet(cs);
                                    csls.ColorantSet.FindByColorantSet_OID(colorantSetToDeleteOid).Delete();
                                    ColorantSets.SaveColorantSetList(csls);
                                }
                                break;
                            case 1:
	                        case 2:
	                        case 3:
                            case 7:
                            case 8:
                                {
                                    // sds is reused for every folder, so it is cleared before the
                                    // next folder's samples are loaded.
                                    sds.Clear();
                                    Folders.GetFolderSampleToDelete(sds, currentFolderToDeleteOid);

                                    int sampleCount = sds.Sample.Count;
                                    if (sampleCount > 0)
                                    {
                                        for (int j = sampleCount - 1; j >= 0; j--)
                                        {
                                            if (CheckCancellationPending(worker))
                                            {
                                                return false;
                                            }
                                            FireProgressChanged(new ProgressEventArgs(sampleCount + 1, sampleCount - j + 1, currentFolderRow.Name, sds.Sample[j].Name, totalCount + 1, totalCount - i + 1, LiteralsResx.ProgressDeleteFolder, LiteralsResx.ProgressItemDeleteFolder));
                                            sds.Sample[j].Delete();
                                            // Pending deletions are flushed every tenth index so
                                            // large folders go out in batches. With 25 samples,
                                            // flushes happen at j = 20, 10 and 0, and the call
                                            // after the loop covers any rows still pending.
                                            if (j % 10 == 0)
                                            {
                                                Samples.DeleteSampleBulk(sds);
                                            }
                                        }
                                        Samples.DeleteSampleBulk(sds);
                                    }
                                    break;
                                }
                            case 4:
                            case 5:
                                {
                                    // rds is likewise cleared per folder. All its results are
                                    // marked deleted and then removed by one
                                    // DeleteResultsBulkNoCheck call after the loop.
                                    rds.Clear();
                                    Folders.GetFolderResultToDelete(rds, currentFolderToDeleteOid);

                                    int startIndex = rds.Result.Count - 1;
                                    for (int j = startIndex; j >= 0; j--)
                                    {
                                        if (CheckCancellationPending(worker))
                                        {
                                            return false;
                                        }
                                        FireProgressChanged(new ProgressEventArgs(startIndex + 1, startIndex - j + 1, currentFolderRow.Name, rds.Result[j].Name, totalCount + 1, totalCount - i + 1, LiteralsResx.ProgressDeleteFolder, LiteralsResx.ProgressItemDeleteFolder));
                                        rds.Result[j].Delete();
                                    }
                                    Results.DeleteResultsBulkNoCheck(rds);
                                    break;
                                }
                            // Folders of types 21 and 13 hold nested typed folders, which the
                            // helpers below delete together with their templates or results.
                            case 21:
                                DeleteProductTemplatesInFolder(currentFolderToDeleteOid);
                                break;
                            case 13:
                                DeleteTemplatesInFolder(currentFolderToDeleteOid);
                                break;
                        }
                        // The folder row is deleted in the subset and saved at once, so each
                        // folder is persisted before the next is visited.
                        currentFolderRow.Delete();
                        Folders.SaveFolders(foldersToDeletes);
                    }

                    // The same folder is then removed from the caller's FolderBO. It must be found
                    // there, since the row is used without a null check.
                    var currentFolderInFolderDs = allFolderDs.Folder.FindByFolder_OID(currentFolderToDeleteOid);
                    currentFolderInFolderDs.Delete();
                    allFolderDs.Folder.AcceptChanges();
                    allFolderDs.UserGroup_Folder.AcceptChanges();
                }
                ResetProgressInfo();
                return true;
            }
            catch (Exception ex)
            {
                overrideFatalError.Invoke(ex);
            }
            // Reached only after an exception; progress is reset before returning false.
            ResetProgressInfo();
            return false;
        }
        public bool Execute(int folderType, Guid folderOid, FolderBO allFolderDs, BackgroundWorker worker, OverrideYesAllYesNoQuestion overrideYesAllYesNoQuestion, OverrideErrorOrWarning overrideErrorOrWarning, 
            OverrideFatalError overrideFatalError)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            // Both the general delete permission and the permission for this folder type must
            // hold. A missing principal counts as not permitted.
            if ((userState.Principal?.HasColibriPermission(Permission.FolderDeleteAllowed) ?? false) &&
                (userState?.HasColibriPermissionForFolderType(FolderType.GetFolderType(folderType)) ?? false))
            {
                // A null answer from the question callback counts as Cancel, and only Yes goes on
                // to delete.
                if ((overrideYesAllYesNoQuestion(LiteralsResx.DELETE_FOLDER_AND_CONTENT) ?? new OverrideTuple(ButtonAnswerEnum.Cancel)).Button == ButtonAnswerEnum.Yes)
                {
	                var folderToDelete = ColibriBusinessObjectFactory.GetFolderIfExists(folderOid);
                    var missingUserGroupsOnFolder = "";
                    // Deletion proceeds when AllPartnerEnum yields no element or the current
                    // user's groups have access. Otherwise the missing groups collected in
                    // missingUserGroupsOnFolder are reported and nothing is deleted.
                    if (folderToDelete.AllPartnerEnum.MoveNext() == false ||
                        folderToDelete.HasCurrentUserGroupAccess(false, ref missingUserGroupsOnFolder))
                    {
		                return TryDelete(folderType, folderOid, allFolderDs, worker, overrideFatalError);
	                }
					// Trailing commas are trimmed before the list is put into the localized
					// message.
					missingUserGroupsOnFolder = missingUserGroupsOnFolder.TrimEnd(',');
					missingUserGroupsOnFolder =
						string.Format(Literals.Instance.GetLiteral("CANNOT_DELETE_FOLDER_INSUFFICIENT_GROUPACCESS"),
							missingUserGroupsOnFolder);
					overrideErrorOrWarning(missingUserGroupsOnFolder);
					return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes the QcTemplate child folders of parentFolder, as returned by GetChildFolders,
        /// together with the results in each.
        /// </summary>
        public void DeleteTemplatesInFolder(Guid parentFolder)
        {
            var templateFolders = Folders.GetChildFolders(FolderType.QcTemplate, parentFolder);

            DeleteFoldersWithResults(templateFolders);
        }

        /// <summary>
        /// Results under the parent folder are deleted first, then the QcJob child folders
        /// themselves.
        /// </summary>
        public void DeleteJobsInFolder(Guid parentFolder)
		{
			Results.DeleteResultsByParentFolder(parentFolder);
            var jobFolders = Folders.GetChildFolders(FolderType.QcJob, parentFolder);

			DeleteFolders(jobFolders);
	    }

	    /// <summary>
	    /// User-group links are marked deleted before the folder rows, and both go to the store in
	    /// one SaveFolders call. Reverse loops keep indices valid while rows are removed.
	    /// </summary>
	    private void DeleteFolders(FolderDS folderDs)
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
        /// <summary>
        /// Works like DeleteFolders, but each folder's results are deleted first, with one
        /// DeleteResultsByFolder call per folder.
        /// </summary>
        private void DeleteFoldersWithResults(FolderDS folderDs)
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
        /// <summary>
        /// Removes nested product-template folders with their templates, then the templates held
        /// directly in parentFolder.
        /// </summary>
        public void DeleteProductTemplatesInFolder(Guid parentFolder)
        {
            FolderDS templateFolders = Folders.GetChildFolders(FolderType.ProductTemplate, parentFolder);
            
            DeleteFoldersWithProductTemplates(templateFolders);
            DeleteProductTemplates(parentFolder);
        }
        /// <summary>
        /// Each folder's product templates are deleted before its row is marked deleted. The folder
        /// rows are saved together at the end.
        /// </summary>
        private void DeleteFoldersWithProductTemplates(FolderDS folderDs)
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
        /// Loads the product templates filtered to the folder and deletes them through the async
        /// repository call. That call runs on the thread pool and is blocked on with Result, so the
        /// caller waits for it to finish and any failure surfaces wrapped in an AggregateException.
        /// </summary>
        private bool DeleteProductTemplates(Guid currentFolderToDeleteOid)
        {
            var objectFactory = ServiceLocator.ObjectFactory;
            IProductTemplateRepository productTemplateRepository = objectFactory.Create<IProductTemplateRepository>();
            IColibriLogger logger = objectFactory.CreateLogger(typeof(CommandFolderDelete));
            IParallelOptionsProvider parallelOptionsProvider = objectFactory.Create<IParallelOptionsProvider>();
            IPropertyRepository propertyRepository = objectFactory.Create<IPropertyRepository>();

            var filterSet = new ProductTemplateFilterSet();
            filterSet.AddFolderPks(currentFolderToDeleteOid);
            IList<ProductTemplate> productTemplates = productTemplateRepository.GetByFilter(filterSet, CancellationToken.None);
            var result = Task.Run(async () =>
                                            await productTemplateRepository.DeleteAsync(productTemplates, CancellationToken.None,
                new Progress<ProgressInformation>(), logger, parallelOptionsProvider, propertyRepository)).Result;
            return result;
        }

        #endregion
    }
}
