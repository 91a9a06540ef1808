/*
 * Pastes a folder structure from a clipboard string into a destination folder and saves everything
 * that came with it. The entry points first refuse the paste when the target is the root folder
 * and the current principal lacks root-folder access. They then hand the string to a paste routine
 * along with dialog callbacks built on MessageBoxHelper. The private PasteFolder splits the string
 * on '|' and branches on the clipboard key: one key stores QC job entries under created sub-paths,
 * and every other key decompresses a FolderDS, resolves name and group conflicts, saves the
 * folders and then saves the key-specific content in the same transaction before committing. If an
 * exception is thrown inside that routine, it rolls the transaction back and passes the exception
 * to the fatal-error callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Data.DataBrowser;
using Selratia.DataBrowser;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Compressors;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Forms.Dialogs;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    /// <summary>
    /// Command object for pasting folders; its static PasteFolder overloads can be used without an
    /// instance.
    /// </summary>
    public class CommandFolderPaste : CommandBase
    {
        /// <summary>
        /// The name is only passed on to CommandBase.
        /// </summary>
        public CommandFolderPaste(string name) : base(name)
        {
        }

        /// <summary>
        /// Returns null when root-folder access is denied; otherwise it returns whatever the
        /// private PasteFolder returns. The question, error and fatal-error callbacks are wired to
        /// MessageBoxHelper dialogs here.
        /// </summary>
        public FolderDS.FolderRow Execute(
            string dataXml,
            SelratiaNode actualNode,
            BackgroundWorker worker)
        {
            // The permission is only checked when the target is the root folder; pasting into any
            // other folder skips it.
            if (actualNode.GetIsRootFolder() &&
                !Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions.HasColibriPermission(
                    Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory
                        .Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>().Principal,
                    Selratia.Permissions.Permission.RootFolderAccess))
            {
                MessageBoxHelper.Instance.Information(
                    Selratia.Localization.Abstractions.LiteralsResx.NotAllowed);
                return null;
            }

            // The lambdas map in order to the move question, the rename question, the plain error,
            // the fatal error, the update question and the group-membership question parameters.
            return PasteFolder(dataXml,
                actualNode.OID,
                actualNode.IsRoot,
                actualNode.FolderType,
                actualNode.FolderRow,
                stringKeyForDataCheckClipBoard,
                s => new OverrideTuple(WindowsButtonAnswer.Convert(CommandBase.Message.YesNoQuestionInvoked(Manager.Form, s))),
                (s, renameSuggestion) =>
                {
                    // The rename dialog returns the pressed button, the save-answer flag and the
                    // text the user typed, and all three are forwarded.
                    var answer = MessageBoxHelper.Instance.CancelAllCancelRenameAllRenameQuestion(s, renameSuggestion);
                    return new OverrideSaveAnswerRenameTuple(answer.Button.ToButtonAnswer(), answer.SaveAnswer, answer.Renamed);
                },
                s => MessageBoxHelper.Instance.Error(s),
                ex => MessageBoxHelper.Instance.FatalError(ex),
                s =>
                {
                    var answer = MessageBoxHelper.Instance.YesAllYesNoQuestion(s);
                    return new OverrideSaveAnswerTuple(answer.Button.ToButtonAnswer(), answer.SaveAnswer);
                },
                (s, p) => new OverrideTuple(WindowsButtonAnswer.Convert(MessageBoxHelper.Instance.YesNoQuestion(s, p))));
        }

        /// <summary>
        /// Compares trimmed names with ordinal, case-sensitive equality, so "Alpha " clashes with
        /// "Alpha" but "alpha" does not. An empty folder table always counts as unique.
        /// </summary>
        private static bool IsFolderNameUniqueInFolder(string folderName, FolderDS folderDs)
        {
            return folderDs.Folder.All(folderRow => !folderRow.Name.Trim().Equals(folderName.Trim()));
        }

        /// <summary>
        /// Runs the same root-folder check, then delegates to FolderDsPasteInternal.PasteFolder. It
        /// adds a cleanup callback that deletes a folder by OID and reports progress through a
        /// CommandFolderDelete instance.
        /// </summary>
        public static FolderDS.FolderRow PasteFolder(
            string dataXml,
            SelratiaNode actualNode,
            BackgroundWorker worker,
            string stringKeyForDataCheckClipBoard,
            Control mainThreadControl)
        {
            if (actualNode.GetIsRootFolder() &&
                !Selratia.Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions.HasColibriPermission(
                    Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory
                        .Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>().Principal,
                    Selratia.Permissions.Permission.RootFolderAccess))
            {
                MessageBoxHelper.Instance.Information(
                    Selratia.Localization.Abstractions.LiteralsResx.NotAllowed);
                return null;
            }

            // A single fatal-error delegate is used both for the paste and for the cleanup delete
            // started from it.
            OverrideFatalError onFatalError = ex => MessageBoxHelper.Instance.FatalError(ex);

            // Serves only as a relay for progress events and cancellation checks during the
            // cleanup delete.
            CommandFolderDelete deleteServiceForCleanUp = new CommandFolderDelete("QcJobFolderCopyPasteCleanup");

            // This overload supplies no move-question or plain-error callbacks, unlike the private
            // PasteFolder.
            return FolderDsPasteInternal.PasteFolder(
                  dataXml,
                  actualNode.OID,
                  actualNode.IsRoot,
                  actualNode.FolderType,
                  actualNode.FolderRow,
                  stringKeyForDataCheckClipBoard,
                  (s, renameSuggestion) =>
                  {
                      var answer = MessageBoxHelper.Instance.CancelAllCancelRenameAllRenameQuestion(s, renameSuggestion);
                      return new OverrideSaveAnswerRenameTuple(answer.Button.ToButtonAnswer(), answer.SaveAnswer, answer.Renamed);
                  },
                  onFatalError,
                  s =>
                  {
                      var answer = MessageBoxHelper.Instance.YesAllYesNoQuestion(s);
                      return new OverrideSaveAnswerTuple(answer.Button.ToButtonAnswer(), answer.SaveAnswer);
                  },
                  (s, p) => new OverrideTuple(WindowsButtonAnswer.Convert(MessageBoxHelper.Instance.YesNoQuestion(s, p))),
                  g =>
                  {
                      // The cleanup callback receives the OID of the folder to delete and deletes
                      // it synchronously inside the callback.
                      FolderDsDelete fd = new FolderDsDelete();
                      fd.Delete(g,
                          onFatalError,
                          e =>
                          {
                              // Only ProgressEventArgs are forwarded; other event arguments are
                              // ignored.
                              if (e is ProgressEventArgs pe)
                              {
                                  deleteServiceForCleanUp.FireProgressChanged(pe);
                              }
                          },
                          () => deleteServiceForCleanUp.CheckCancellationPending(worker),
                          deleteServiceForCleanUp.ResetProgressInfo);
                  });
        }

        // parentFolderOid is the OID of the destination parent folder.
        private static FolderDS.FolderRow PasteFolder(
            string dataXml,
            Guid parentFolderOid,
            bool isRoot,
            FolderType parentFolderType,
            FolderDS.FolderRow parenFolderRow,
            string stringKeyForDataCheckClipBoard,
            OverrideYesAllYesNoQuestion overrideYesAllYesNoQuestionMove,
            OverrideCancelAllRenameQuestionSaveAnswer overrideCancelRenameQuestion,
            OverrideErrorOrWarning overrideErrorOrWarning,
            OverrideFatalError overrideFatalError,
            OverrideYesAllYesNoQuestionSaveAnswer overrideUpdate,
            OverrideYesNoQuestion overrideYesNoQuestionGroup)
        {
            // Starts as null and is passed by ref to the save calls, which may open it. Commit and
            // rollback happen only when it is non-null.
            IClassicTransaction tran = null;

            // Stays null unless the paste runs to its end, so callers get null on cancellation and
            // on exceptions.
            FolderDS.FolderRow addedRows = null;

            try
            {
                // May return null. The QC branch then creates a top-level path instead of a
                // sub-path.
                var parentFolder = ColibriBusinessObjectFactory.GetFolderIfExists(parentFolderOid);
                // Set at most once, from the first entry that carries compressed data. The folder
                // it names is deleted after the loop only if every store succeeded.
                var cleanupFolderOidOnFailure = default(Guid?);
                // Starts true and becomes false for good once any Store call returns zero or less.
                bool successfullyPasted = true;

                // This clipboard key selects the QC job branch; every other key takes the folder
                // branch below.
                if (stringKeyForDataCheckClipBoard.Equals("{7229F511-33E7-4DAC-963A-73F9FF61FEB9}"))
                {
                    if (!String.IsNullOrEmpty(dataXml))
                    {
                        // Expected layout is "key|entries". The first part must repeat the key, or
                        // nothing is stored.
                        string[] dataXmlParts = dataXml.Split(new char[] { '|' });
                        if ((dataXmlParts.Length >= 2) && (dataXmlParts[0] == "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}"))
                        {
                            // Entries are separated by ';'. Empty entries, such as one after a
                            // trailing ';', are skipped below.
                            string[] qcFolderList = dataXmlParts[1].Split(new char[] { ';' });

                            ExportQCJob exportQCJobBusinessLogic = new ExportQCJob();

                            foreach (string qcFolderXml in qcFolderList)
                            {
                                if (!qcFolderXml.Equals(""))
                                {
                                    // Part 0 is the compressed path. The remaining parts are
                                    // compressed data that was itself split on ':'.
                                    string[] qcFolderParts = qcFolderXml.Split(new char[] { ':' });

                                    if (qcFolderParts.Length > 1)
                                    {
                                        // Rejoins parts 1..n and turns ':' into '|'. For example,
                                        // "P:A:B" gives "A:B:", then "A:B" after TrimEnd, then
                                        // "A|B" for SetCompressedXml.
                                        StringBuilder compressedRef = new StringBuilder();
                                        for (int i = 1; i < qcFolderParts.Length; i++)
                                        {
                                            compressedRef.Append(qcFolderParts[i]).Append(":");
                                        }

                                        exportQCJobBusinessLogic.SetCompressedXml(compressedRef.ToString().TrimEnd(':').Replace(':', '|'), null);

                                        // Only part 1 is read as the folder structure. Its first
                                        // folder's parent supplies the GUID path used for the
                                        // cleanup target.
                                        FolderBO structure = StreamCompressor.DeCompressToDataSet<FolderBO>(qcFolderParts[1]);
                                        if (!cleanupFolderOidOnFailure.HasValue)
                                        {
                                            // folderPath[^n] picks the n-th entry from the end of
                                            // the parent's GUID path. With a two-segment path and
                                            // a GUID path [r, a, b, c], it picks b. The length
                                            // check keeps the index inside the list.
                                            string[] zw = StreamCompressor.DeCompress(qcFolderParts[0]).Split('/');
                                            IList<Guid>? folderPath = ColibriBusinessObjectFactory.GetFolderIfExists(structure.Folder.First().Parent_Folder_OID)?.GuidPath ?? new List<Guid>();
                                            if ((zw.Length > 0) && (zw.Length <= folderPath.Count))
                                            {
                                                cleanupFolderOidOnFailure = folderPath[^zw.Length];
                                            }
                                        }
                                    }

                                    // The decompressed path is split on '/' into the segment list
                                    // used to create the target folders.
                                    List<String> pathList2 = new List<string>();
                                    string zw_1 = StreamCompressor.DeCompress(qcFolderParts[0]);
                                    string[] paths = zw_1.Split(new char[] { '/' });
                                    if (paths.Length != 0)
                                    {
                                        foreach (string path_Part in paths)
                                        {
                                            pathList2.Add(path_Part);
                                        }
                                    }
                                    else
                                    {
                                        pathList2.Add(zw_1);
                                    }

                                    // Under an existing parent the sub-path is created first.
                                    // Store falls back to the parent itself when CreateSubPath
                                    // returns null.
                                    if (parentFolder != null)
                                    {
                                        var pasteParentFolder = ColibriBusinessObjectFactory.CreateSubPath(parentFolder.OID, FolderType.QcJobFolder, pathList2);
                                        int result = exportQCJobBusinessLogic.Store(pasteParentFolder ?? parentFolder, false, overrideUpdate);
                                        if (successfullyPasted)
                                        {
                                            successfullyPasted = result > 0;
                                        }
                                    }
                                    else
                                    {
                                        // Without an existing parent, the path is created from the
                                        // top level.
                                        var newPath = ColibriBusinessObjectFactory.CreatePath(FolderType.QcJobFolder, pathList2);
                                        successfullyPasted &= exportQCJobBusinessLogic.Store(newPath, false, overrideUpdate) > 0;
                                    }
                                }
                                // Runs after every entry, including empty ones, so compressed XML
                                // set for one entry never carries over to the next.
                                exportQCJobBusinessLogic.Clear();
                            }
                        }
                    }

                    // The delete runs only after a fully successful store and only when a folder
                    // was resolved from the first entry.
                    if (successfullyPasted && cleanupFolderOidOnFailure.HasValue)
                    {
                        // The cancellation check uses this local worker, which nothing else
                        // references.
                        BackgroundWorker worker = new BackgroundWorker();
                        CommandFolderDelete deleteServiceForCleanUp = new CommandFolderDelete("QcJobFolderCopyPasteCleanup");

                        FolderDsDelete fd = new FolderDsDelete();
                        fd.Delete(cleanupFolderOidOnFailure.Value,
                            overrideFatalError,
                            e =>
                            {
                                if (e is ProgressEventArgs pe)
                                {
                                    deleteServiceForCleanUp.FireProgressChanged(pe);
                                }
                            },
                            () => deleteServiceForCleanUp.CheckCancellationPending(worker),
                            deleteServiceForCleanUp.ResetProgressInfo);
                    }

                    // The QC branch returns the destination folder's row, or null when the
                    // destination folder does not exist.
                    addedRows = parentFolder?.FolderRow;
                }
                else
                {
                    // Layout: part 1 is the compressed FolderDS, part 2 is the key-specific
                    // content, and part 3 holds optional properties or images. With fewer than
                    // three parts, the indexing throws and the catch block reports it.
                    string[] parts = dataXml.Split(new char[] { '|' });

                    string folderXml = parts[1];
                    FolderDS addedFolder = new FolderDS();
                    // Filled only in the sample cases of the switch.
                    SampleBO sampleBO = new SampleBO();
                    StreamCompressor.DeCompress(addedFolder, folderXml);

                    // Holds every folder of the parent's type and is used to detect folders that
                    // already exist in the database.
                    FolderDS currentFolder = Folders.GetFolders(parentFolderType, true);

                    for (int i = 0; i < addedFolder.Folder.Count; i++)
                    {
                        FolderDS.FolderRow oFolder = addedFolder.Folder[i];
                        // A folder that already exists triggers the move question. A null answer
                        // counts as Yes, and any answer other than No ends the whole loop, so
                        // later folders get no rename checks. No aborts the paste with null.
                        if (currentFolder.Folder.FindByFolder_OID(oFolder.Folder_OID) != null)
                        {
                            String question = oFolder.Name + " " + LiteralsResx.ALREADY_EXIST_IN_DATABASE
                                + "\n\r" + LiteralsResx.YOU_WANT_TO_MOVE_THE_FOLDER;
                            OverrideTuple result = overrideYesAllYesNoQuestionMove(question) ?? new OverrideTuple(ButtonAnswerEnum.Yes);
                            if (result.Button != ButtonAnswerEnum.No)
                            {
                                break;
                            }
                            else
                            {
                                return null;
                            }
                        }

                        // Names are compared against all folders of the type when pasting at root
                        // or when the parent is missing. Otherwise they are compared against the
                        // parent's children.
                        FolderDS actualFolder = isRoot || parentFolder == null ? currentFolder : Folders.GetChildFolders(parentFolderType, parentFolder.OID);
                        // Remains true only when this folder's parent is not itself among the
                        // pasted folders, so only top-level pasted folders are checked for name
                        // clashes.
                        bool found = true;

                        foreach (FolderDS.FolderRow currentSelectedFolder in addedFolder.Folder)
                        {
                            if (!oFolder.IsParent_Folder_OIDNull() && (oFolder.Parent_Folder_OID == currentSelectedFolder.Folder_OID))
                            {
                                found = false;
                            }
                        }

                        if (found)
                        {
                            // Builds the rename suggestion. If "Data" and "Data (1)" exist, the
                            // loop tries "Data (1)", then "Data (2)", which is unique, and number
                            // ends at 3.
                            String nameNew = oFolder.Name;
                            int number = 1;

                            bool isUnique = true;
                            while (!IsFolderNameUniqueInFolder(nameNew, actualFolder))
                            {
                                nameNew = oFolder.Name + " (" + number + ")";
                                number++;
                                isUnique = false;
                            }
                            if (!isUnique)
                            {
                                int counter = 1;

                                // Repeats the question until the typed name is unique or the user
                                // chooses CancelAll. Any other button still leads to the
                                // uniqueness check.
                                while (counter != 0)
                                {
                                    string question = string.Format(LiteralsResx.RENAME_QUESTION, oFolder.Name);
                                    // A null answer becomes Yes with empty renamed text, and that
                                    // text is then checked like any typed name.
                                    OverrideSaveAnswerRenameTuple result = overrideCancelRenameQuestion(question, nameNew) ??
                                        new OverrideSaveAnswerRenameTuple(ButtonAnswerEnum.Yes, false, "");
                                    if (result.Button == ButtonAnswerEnum.CancelAll)
                                    {
                                        return null;
                                    }
                                    else
                                    {
                                        if (IsFolderNameUniqueInFolder(result.Renamed, actualFolder))
                                        {
                                            counter = 0;
                                            oFolder.Name = result.Renamed;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // For a non-root target, a paste into one of the pasted folders is refused
                    // with a warning. Otherwise the first folder is attached to the target row.
                    if (!isRoot)
                    {
                        bool isParent = false;
                        foreach (FolderDS.FolderRow oFolder in addedFolder.Folder)
                        {
                            if (oFolder.Folder_OID == parenFolderRow.Folder_OID)
                            {
                                isParent = true;
                                break;
                            }
                        }

                        if (isParent)
                        {
                            overrideErrorOrWarning(LiteralsResx.PASTE_AS_SUBFOLDER);
                            return null;
                        }
                        else
                        {
                            // Folder[0] is treated as the top of the pasted structure, and only it
                            // is re-parented.
                            if (addedFolder.Folder[0].Folder_OID != parenFolderRow.Folder_OID)
                            {
                                addedFolder.Folder[0].Parent_Folder_OID = parenFolderRow.Folder_OID;
                            }
                        }
                    }
                    else
                    {
                        // For a root target, the first folder is attached to the resolved parent
                        // folder's OID.
                        addedFolder.Folder[0].Parent_Folder_OID = parentFolder.OID;
                    }

                    //
                    // Check User-Group-Membership
                    //
                    bool isAMemberOfTargetGroup = false;
                    // Loads all user groups so the pasted group relations can be checked against
                    // them.
                    UserGroupDS userGroupDS = new UserGroupDS();
                    using (UserGroupDO ta = new UserGroupDO())
                    {
                        ta.GetUserGroups(userGroupDS);
                    }

                    // Counts relations whose group OID is not found among the loaded groups.
                    int missingMembershipCount = 0;
                    foreach (FolderDS.UserGroup_FolderRow userGroup_FolderRow in addedFolder.UserGroup_Folder)
                    {
                        if (userGroupDS.ColibriUserGroup.FindByColibriUserGroup_OID(userGroup_FolderRow.ColibriUserGroup_OID) == null)
                        {
                            missingMembershipCount++;
                        }
                    }

                    IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
                    var principal = userState.Principal;
                    //
                    // Create a new Relation "UserGroup_Folder" from current User
                    // when User has not member relations
                    //
                    if (missingMembershipCount > 0 ||
                          addedFolder.UserGroup_Folder.Count == 0)
                    {
                        // The table is emptied and its change state accepted before new rows are
                        // added.
                        addedFolder.UserGroup_Folder.Clear();
                        addedFolder.UserGroup_Folder.AcceptChanges();
                        if (!isRoot)
                        {
                            // The parent OID was set just above, so this loads the destination
                            // folder whose relations are copied.
                            FolderDS parentFolderStructure = Folders.GetFolder(addedFolder.Folder[0].Parent_Folder_OID);

                            foreach (FolderDS.FolderRow folder in addedFolder.Folder)
                            {
                                foreach (FolderDS.UserGroup_FolderRow usetGroup_FolderRow in
                                         parentFolderStructure.UserGroup_Folder)
                                {
                                    // Every pasted folder gets one new row per parent relation. A
                                    // null type becomes 0 and a null e-mail flag becomes false.
                                    addedFolder.UserGroup_Folder.AddUserGroup_FolderRow(
                                          SequentialGuidCreator.NewGuid(),
                                          usetGroup_FolderRow.ColibriUserGroup_OID,
                                          folder,
                                          usetGroup_FolderRow.IsTypeNull() ? 0 : usetGroup_FolderRow.Type,
                                          !usetGroup_FolderRow.IsEMailNotificationNull() && usetGroup_FolderRow.EMailNotification,
                                          ""); //->DbTriggerWarning: We assume that the principal is equal to the current User => Username="" !!!
                                }
                            }
                        }
                        else
                        {
                            //
                            // When user is not a member of the colibri groups,
                            // the folder will be associated with the default group.
                            //
                            var defaultGroupOid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                            // Both the OID and the name of the default group are needed, because
                            // the relation row stores the group name.
                            var defaultGroupName = ServiceLocator.ObjectFactory.Create<IColibriUserGroupRepository>().GetSingle(defaultGroupOid, CancellationToken.None).Name;

                            foreach (FolderDS.FolderRow folder in addedFolder.Folder)
                            {
                                // Each pasted folder is linked to the default group with type 0
                                // and no e-mail notification.
                                addedFolder.UserGroup_Folder.AddUserGroup_FolderRow(
                                    SequentialGuidCreator.NewGuid(),
                                    defaultGroupOid,
                                    folder,
                                    0,
                                    false,
                                    defaultGroupName);
                            }
                        }
                    }

                    //
                    // Check if user is a member of at least one AssocitedGroup; otherwise display missing Groups for that Folder
                    //
                    for (int i = 0; i < addedFolder.UserGroup_Folder.Count && !isAMemberOfTargetGroup; i++)
                    {
                        // The loop stops at the first group the user belongs to. Empty OIDs and a
                        // null principal never count as membership.
                        Guid userGroupOid = addedFolder.UserGroup_Folder[i].ColibriUserGroup_OID;
                        if (userGroupOid != Guid.Empty && principal != null && userState.IsInColibriGroup(userGroupOid) == true)
                        {
                            isAMemberOfTargetGroup = true;
                        }
                    }

                    if (!isAMemberOfTargetGroup)
                    {
                        // Collects each distinct group name once, one per line, for the membership
                        // question.
                        StringBuilder text = new StringBuilder(50);
                        ISet<Guid> set = new HashSet<Guid>();
                        foreach (FolderDS.UserGroup_FolderRow userGroup_FolderRow in addedFolder.UserGroup_Folder)
                        {
                            Guid actualOid = userGroup_FolderRow.ColibriUserGroup_OID;
                            if (!set.Contains(actualOid))
                            {
                                text.Append(userGroup_FolderRow.GroupName).Append("\n");
                                set.Add(actualOid);
                            }
                        }
                        // A null answer counts as Yes; only No cancels the paste before anything
                        // is saved.
                        OverrideTuple result = overrideYesNoQuestionGroup(LiteralsResx.MISSGING_GROUP_MEMBERSHIP, text.ToString()) ?? new OverrideTuple(ButtonAnswerEnum.Yes);
                        if (result.Button == ButtonAnswerEnum.No)
                        {
                            return null;
                        }
                    }

                    // The first save into the shared transaction; all key-specific saves below
                    // join it through tran.
                    Folders.SaveFolders(addedFolder, ref tran);

                    // From here on, the variable holds part 2, the key-specific content.
                    folderXml = parts[2];

                    TintingDS tintingDs = null;

                    // Keys not listed fall to default, so only the folders themselves are saved.
                    switch (stringKeyForDataCheckClipBoard)
                    {
                        case "{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}":
                        case "{34D01C60-5339-4F58-9908-8CF40D83146C}":
                        case "{412E06DC-B54E-4087-A263-C5220564329F}":
                        case "{369615C5-7454-44a8-A539-D42FE76261DA}":
                        case "{4E94D1E7-677C-415E-8BD5-D1D12FD9B652}":
                            // These keys carry a sample data set in part 2.
                            StreamCompressor.DeCompress(sampleBO, folderXml);

                            sampleBO.FixRelations();
                            sampleBO.GuessBandpassCorrectionStateIfUndefined();

                            SampleDS[] mainSampleRows = new SampleDS[sampleBO.Sample.Count];

                            // FixRelationen: alles immer geflickt, sonst hat AddSample(row) einen Access-Violation
                            for (int i = 0; i < sampleBO.Sample.Count; i++)
                            {
                                SampleDS.SampleRow row = sampleBO.Sample[i];
                                // Each listed column that refers to a sample outside the pasted
                                // set is set to DBNull.
                                foreach (string columnName in CommandFolderCopy.DependentSampleNames)
                                {
                                    if (!row.IsNull(columnName) &&
                                        sampleBO.Sample.FindBySample_OID((Guid)row[columnName]) == null)
                                    {
                                        row[columnName] = System.Convert.DBNull;
                                    }
                                }
                            }

                            for (int i = 0; i < sampleBO.Sample.Count; i++)
                            {
                                SampleDS.SampleRow row = sampleBO.Sample[i];
                                // For each pasted sample, the stored copy is looked up by OID.
                                // Index i in mainSampleRows matches index i in sampleBO.Sample,
                                // and the entry is null when the sample is new.
                                SampleDS sampleDsFromDb = Samples.GetSample(row.Sample_OID);
                                if (sampleDsFromDb.Sample.Count == 0)
                                {
                                    sampleDsFromDb = null;
                                }

                                mainSampleRows[i] = sampleDsFromDb;
                            }

                            IFolder backingImportFolder = null;

                            // Iterating from the end keeps the remaining indices valid if a
                            // deleted row leaves the table.
                            for (int i = sampleBO.Folder_Sample.Count - 1; i >= 0; i--)
                            {
                                SampleDS.Folder_SampleRow rowFolderSample = sampleBO.Folder_Sample[i];
                                // Only folder links that point outside the pasted folders are
                                // handled here.
                                if (addedFolder.Folder.FindByFolder_OID(rowFolderSample.Folder_OID) == null)
                                {
                                    // folder_oid <> parent_oid whole structure
                                    Guid sampleOid = rowFolderSample.Sample_OID;
                                    // Links of backing samples are moved to the backing import
                                    // folder, which is fetched once inside the transaction. All
                                    // other outside links are deleted.
                                    if (sampleBO.Sample.FindBySample_OID(sampleOid).SampleType == (int)SAMPLE_TYPE.Backing)
                                    {
                                        // special samples like histories... remapping needed
                                        if (backingImportFolder == null)
                                        {
                                            backingImportFolder = ColibriBusinessObjectFactory.GetBackingImportFolder(tran);
                                        }

                                        rowFolderSample.Folder_OID = backingImportFolder.OID;
                                    }
                                    else
                                    {
                                        rowFolderSample.Delete();
                                    }
                                }
                            }

                            for (int i = 0; i < sampleBO.Sample.Count; i++)
                            {
                                SampleDS addedSample = mainSampleRows[i];
                                // Only samples that already exist in the database are handled
                                // here, using their stored copy.
                                if (addedSample != null && addedSample.Sample.Count > 0)
                                {
                                    SampleDS.SampleRow sampleRow = addedSample.Sample[0];

                                    foreach (SampleDS.Folder_SampleRow folderSampleRow in sampleRow.GetFolder_SampleRows())
                                    {
                                        // The stored copy is adjusted for each of its folder
                                        // links, using the pasted sample at the same index, before
                                        // it is saved.
                                        DataBrowserHelper.MoveSampleInFolders(
                                             addedSample,
                                             sampleBO,
                                             sampleBO.Sample[i].Sample_OID,
                                             folderSampleRow.Folder_OID);
                                    }
                                    Samples.SaveSamples(addedSample, ref tran);
                                }
                            }

                            // do CalculateLabAndColorPreview too, so that the structres are transfered from imported instance
                            sampleBO.CalculateLabAndColorPreview(false);
                            // Lab values, colour preview and contrast are computed before the
                            // pasted samples are saved.
                            sampleBO.CalculateContrast(false);
                            Samples.SaveSamples(sampleBO, ref tran);
                            // Properties are read from part 3 only when there are more than four
                            // parts.
                            if ((parts.Length > 4))
                            {
                                PropertiesDS propertiesDs = new PropertiesDS();
                                string zw = parts[3];
                                StreamCompressor.DeCompress(propertiesDs, zw);
                                using (CustomPropertiesDO customPropertiesDO = new CustomPropertiesDO())
                                {
                                    // Called without the transaction argument, unlike the tinting
                                    // case.
                                    customPropertiesDO.SaveProperty(propertiesDs);
                                }
                            }
                            break;

                        case "{1E9C7A30-2C67-42A9-8C40-BABEFDA2CC9B}":
                            // Kept in tintingDs so the can-to-binder relations can be written
                            // after the commit.
                            tintingDs = new TintingDS();
                            StreamCompressor.DeCompress(tintingDs, folderXml);

                            using (TintingDO canDataDOSave = new TintingDO())
                            {
                                canDataDOSave.SaveCanData(tintingDs, ref tran);
                            }

                            // Same five-part condition as the sample case, but here the properties
                            // are saved inside the transaction.
                            if ((parts.Length > 4))
                            {
                                PropertiesDS propertiesDs = new PropertiesDS();
                                string zw = parts[3];
                                StreamCompressor.DeCompress(propertiesDs, zw);
                                using (CustomPropertiesDO customPropertiesDO = new CustomPropertiesDO())
                                {
                                    customPropertiesDO.SaveProperty(propertiesDs, ref tran);
                                }
                            }
                            break;

                        // Added for report settings to implement copy paste folder commands as well
                        case "{F7319112-3AF3-40AA-B357-E50F01DD8B92}":
                            var reportSettingsDs = new ReportSettingsDS();
                            StreamCompressor.DeCompress(reportSettingsDs, folderXml);
                            // For each setting for which ReportSettingsImpl finds a row, the
                            // pasted folder links are removed before saving.
                            foreach (var settings in reportSettingsDs.ReportSettings)
                            {
                                var reportSettings = new ReportSettingsImpl(settings.ReportSettings_OID);
                                if (reportSettings.ReportSettingsRow is not null)
                                {
                                    foreach (var folderRow in reportSettingsDs.ReportSettings.FindByReportSettings_OID(reportSettings.OID).GetFolder_ReportSettingsRows())
                                    {
                                        reportSettingsDs.Folder_ReportSettings.RemoveFolder_ReportSettingsRow(folderRow);
                                    }
                                }
                            }

                            // Images come from part 3 when at least four parts exist. Otherwise an
                            // empty ImageDS is passed to SaveImages.
                            var addedImagesForReportSettings = new ImageDS();
                            if (parts.Length > 3)
                            {
                                string zw = parts[3];
                                StreamCompressor.DeCompress(addedImagesForReportSettings, zw);
                            }

                            // Report settings join the transaction; the images are saved without
                            // it.
                            new ReportSettingsDO().SaveReportSettings(reportSettingsDs, ref tran);

                            using (ImageDO imageDOSave = new ImageDO())
                            {
                                imageDOSave.SaveImages(addedImagesForReportSettings);
                            }

                            break;

                        case "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}":
                        case "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}":
                            ResultBO addedResult = new ResultBO();
                            SampleDS tmpDependingSamples = new SampleDS();
                            // The column is added before decompression so each result row can
                            // carry its depending samples as an XML string.
                            addedResult.Result.Columns.Add("DependingSamples");
                            StreamCompressor.DeCompress(addedResult, folderXml);

                            const int DependingSamples = -1;
                            // Walks the results from last to first: with Count 3, the counter runs
                            // 2, 1, 0. Each row's XML is read with DTD processing prohibited.
                            for (int iCounter = addedResult.Result.Count + DependingSamples; iCounter >= 0; iCounter--)
                            {
                                tmpDependingSamples.Clear();
                                tmpDependingSamples.ReadXml(new XmlTextReader(new StringReader((String)addedResult.Result[iCounter]["DependingSamples"])) { DtdProcessing = DtdProcessing.Prohibit });

                                tmpDependingSamples.FixRelations(); // xml der Samples nicht mit Relations!
                                tmpDependingSamples.GuessBandpassCorrectionStateIfUndefined();

                                // Folder links of depending samples are dropped, so they are saved
                                // without any folder assignment.
                                tmpDependingSamples.Folder_Sample.Clear();
                                Samples.SaveSamples(tmpDependingSamples, ref tran);
                            }

                            // Empty recipe types are set to Recipe_Formulation before the results
                            // are saved.
                            addedResult.SetAllEmptyRecipeTypesTo(RECIPE_TYPE.Recipe_Formulation);
                            Results.SaveResults(addedResult, ref tran);

                            // Properties again require more than four parts and are saved without
                            // the transaction argument.
                            if ((parts.Length > 4))
                            {
                                PropertiesDS propertiesDs = new PropertiesDS();
                                string zw = parts[3];
                                StreamCompressor.DeCompress(propertiesDs, zw);
                                using (CustomPropertiesDO customPropertiesDO = new CustomPropertiesDO())
                                {
                                    customPropertiesDO.SaveProperty(propertiesDs);
                                }
                            }
                            break;

                        default:
                            break;
                    }

                    // Commit happens only if some save opened a transaction.
                    if (tran != null)
                    {
                        tran.Commit();
                    }

                    #region insert Can Data

                    // Runs after the commit and writes through the repository, outside the
                    // transaction.
                    if (tintingDs != null)
                    {
                        ICanDataRepository repository = ServiceLocator.ObjectFactory.Create<ICanDataRepository>();

                        foreach (TintingDS.CanDataRow canDataRow in tintingDs.CanData)
                        {
                            // Werden CanData save-en ohne Binder-Relation, nur so gehts:
                            Selratia.Domain.DbEntities.TintingAggregate.CanData canData = repository.GetSingle(canDataRow.CanData_OID, System.Threading.CancellationToken.None);
                            // Cans whose OID is not found through the repository are skipped
                            // without a message.
                            if (canData != null)
                            {
                                foreach (TintingDS.CanData_BinderRow relation in canDataRow.GetCanData_BinderRows())
                                {
                                    // Fields that are null in the data set row are left at the
                                    // model's default values.
                                    Selratia.Domain.DbEntities.TintingAggregate.CanData_Binder relationModel = new Selratia.Domain.DbEntities.TintingAggregate.CanData_Binder();
                                    relationModel.Oid = relation.CanData_Binder_OID;
                                    if (!relation.IsCanData_OIDNull())
                                        relationModel.CanDataOid = relation.CanData_OID;
                                    if (!relation.IsBinder_OIDNull())
                                        relationModel.BinderOid = relation.Binder_OID;
                                    if (!relation.IsPrefilledAmountNull())
                                        relationModel.PrefilledAmount = relation.PrefilledAmount;
                                    if (!relation.IsNominalAmountNull())
                                        relationModel.NominalAmount = relation.NominalAmount;
                                    if (!relation.IsCapacityNull())
                                        relationModel.Capacity = relation.Capacity;

                                    canData.AddCanDataBinder(relationModel);
                                }

                                // Each can is saved once, after all of its binder relations have
                                // been added.
                                repository.Save(canData, System.Threading.CancellationToken.None);
                            }
                        }
                    }
                    #endregion

                    // The first pasted folder, the top of the structure, is returned as the
                    // result.
                    addedRows = addedFolder.Folder[0];
                }
            }
            catch (Exception ex)
            {
                // Rolls back only if a transaction was opened. addedRows is assigned as the last
                // step of each branch, so it is still null here.
                if (tran != null)
                {
                    tran.Rollback();
                }

                // Errors are reported through the callback instead of being rethrown.
                overrideFatalError(ex);
            }
            return addedRows;
        }
    }
}
