/*
 * Pastes clipboard data into a folder tree. The clipboard string is split on '|' into parts, each
 * a compressed data set. One clipboard key takes a separate path that stores one QC job per entry
 * and returns early. Every other key re-parents the pasted folders under the destination, resolves
 * name clashes, repairs user-group links, saves the folders, and then saves the payload that the
 * key selects: samples, results, report settings or tinting can data. All user questions and
 * errors go through the caller's callbacks, and a null answer is treated as no button pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Xml;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    /// <summary>
    /// Holds no state; everything lives in PasteFolder's locals and in the transaction that it
    /// passes by ref through the save calls.
    /// </summary>
    public static class FolderDsPasteInternal
    {
        /// <summary>
        /// Compares trimmed names with the default ordinal, case-sensitive Equals, so "Red "
        /// clashes with "Red" but "red" does not; an empty folder table makes every name unique.
        /// </summary>
        private static bool IsFolderNameUniqueInFolder(string folderName, FolderDS folderDs)
        {
            return folderDs.Folder.All(folderRow => !folderRow.Name.Trim().Equals(folderName.Trim()));
        }
        /// <summary>
        /// The non-QC path reads dataXml as "key|compressed folders|compressed payload|optional
        /// extra...". It returns the first pasted folder row, or the destination row on the QC
        /// path, or null when the user cancels or an exception occurs.
        /// </summary>
        public static FolderDS.FolderRow PasteFolder(
            string dataXml,
            Guid parentFolderOid,
            bool isRoot,
            FolderType parentFolderType,
            FolderDS.FolderRow parenFolderRow,
            string stringKeyForDataCheckClipBoard,
            OverrideCancelAllRenameQuestionSaveAnswer overrideCancelRenameQuestion,
            OverrideFatalError overrideFatalError,
            OverrideYesAllYesNoQuestionSaveAnswer overrideUpdate,
            OverrideYesNoQuestion overrideYesNoQuestionGroup,
            DeleteCleanUp deleteCleanUp
            )
        {
           
            // Passed by ref to each save call so they can share one instance; it may still be null
            // at commit or rollback, hence the null-conditional calls.
            IClassicTransaction transaction = null;
                

            try
            {
                // Null when no folder with this OID exists; the QC path then builds its folder
                // paths from the root instead of under the destination.
                var destFolderBo = ColibriBusinessObjectFactory.GetFolderIfExists(parentFolderOid);
                // Taken from the first QC entry that yields a match and handed to deleteCleanUp at
                // the end.
                Guid? commonCommonPathOid = null;
                // Becomes false once any store under an existing destination returns zero or less,
                // and never turns true again.
                var res = true;

                // The QC path stops here and never reaches the folder handling below.
                if (stringKeyForDataCheckClipBoard.Equals("{7229F511-33E7-4DAC-963A-73F9FF61FEB9}"))
                {
                    if (!string.IsNullOrEmpty(dataXml))
                    {
                        var dataXmlSplitted = dataXml.Split('|');
                        // Expected layout is "key|entry;entry;...", where each entry is
                        // "compressedPath:part:part..."; empty entries are skipped.
                        if (dataXmlSplitted.Length >= 2 && dataXmlSplitted[0] == "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}")
                        {
                            var qcList = dataXmlSplitted[1].Split(';');
                            var exportQcJob = new ExportQCJob();
                            foreach (var stringRepOfQCJob in qcList)
                            {
                                if (!stringRepOfQCJob.Equals(""))
                                {
                                    var qcStrings = stringRepOfQCJob.Split(':');
                                    if (qcStrings.Length > 1)
                                    {
                                        // Rejoins every part after the path and swaps ':' for '|'.
                                        // For example, "p:a:b" gives "a:b:", then "a:b" after the
                                        // trim, then "a|b".
                                        var abc = new StringBuilder();
                                        for (var i = 1; i < qcStrings.Length; i++)
                                        {
                                            abc.Append(qcStrings[i]).Append(":");
                                        }
                                        exportQcJob.SetCompressedXml(abc.ToString().TrimEnd(':').Replace(':', '|'), null);
                                        // Only the second part is read as folder data, to find the
                                        // original parent folder of the copied job.
                                        var fBO = StreamCompressor.DeCompressToDataSet<FolderBO>(qcStrings[1]);
                                        if (!commonCommonPathOid.HasValue)
                                        {
                                            // Counts the segments of the copied path and walks
                                            // that many steps back from the end of the original
                                            // parent's OID path. For example, 2 segments and a
                                            // 5-element GuidPath pick fOids[3]. This is skipped
                                            // when the path is longer than the GuidPath.
                                            var pathOidsDictionaries = StreamCompressor.DeCompress(qcStrings[0]).Split('/');
                                            var fOids = ColibriBusinessObjectFactory.GetFolderIfExists(fBO.Folder.First().Parent_Folder_OID)?.GuidPath ?? new List<Guid>();
                                            if (pathOidsDictionaries.Length != 0 && pathOidsDictionaries.Length <= fOids.Count)
                                            {
                                                commonCommonPathOid = fOids[fOids.Count - pathOidsDictionaries.Length];
                                            }
                                        }

                                    }
                                    // Segment names of the copied path, rebuilt below the
                                    // destination or the root so the job keeps its relative
                                    // location.
                                    var listWithPath = new List<string>();
                                    var abcd = StreamCompressor.DeCompress(qcStrings[0]);
                                    var res1 = abcd.Split('/');
                                    if (res1.Length != 0)
                                    {
                                        foreach (var res2 in res1)
                                        {
                                            listWithPath.Add(res2);
                                        }
                                    }
                                    else
                                    {
                                        listWithPath.Add(abcd);
                                    }
                                    
                                    if (destFolderBo != null)
                                    {
                                        // Creates the QcJobFolder subpath under the destination;
                                        // if that returns null, the job is stored directly in the
                                        // destination.
                                        var folder = ColibriBusinessObjectFactory.CreateSubPath(destFolderBo.OID, FolderType.QcJobFolder, listWithPath);
                                        // A result above zero counts as success for the cleanup
                                        // decision.
                                        var result = exportQcJob.Store(folder ?? destFolderBo, false, overrideUpdate);
                                        if (res)
                                        {
                                            res = result > 0;
                                        }
                                    }
                                    else
                                    {
                                        // Without a destination, the path is created from the root
                                        // and the store result is not checked.
                                        var folder = ColibriBusinessObjectFactory.CreatePath(FolderType.QcJobFolder, listWithPath);
                                        exportQcJob.Store(folder, false, overrideUpdate);
                                    }

                                }
                                // Runs after every entry, including empty ones, so the next
                                // SetCompressedXml starts from an empty job.
                                exportQcJob.Clear();
                            }
                        }
                    }
                    // Cleanup runs only when a common OID was found and no checked store failed.
                    if (res && commonCommonPathOid.HasValue)
                    {
                        deleteCleanUp(commonCommonPathOid.Value);
                    }
                    return destFolderBo?.FolderRow;
                }

                // Too few parts makes the indexing below throw; the catch then reports the error
                // and returns null.
                var dataXmlSplit = dataXml.Split('|');

                var folderDsDataXml = dataXmlSplit[1];
                var folderDsDataSet = new FolderDS();
                var sampleBO = new SampleBO();

                StreamCompressor.DeCompress(folderDsDataSet, folderDsDataXml);

                // Every existing folder of the parent's type, used to detect pasted folders whose
                // OID is already stored.
                var currentFolders = Selratia.Data.DataBrowser.Folders.GetFolders(parentFolderType, true);

                for(var i = 0; i < folderDsDataSet.Folder.Count; i++)
                {
                    var folderRow = folderDsDataSet.Folder[i];

                    // For a folder that already exists, CancelAll aborts before anything is saved.
                    // A SaveAnswer of true stops the loop, so later rows get neither the existing
                    // check nor the rename.
                    if (currentFolders.Folder.FindByFolder_OID(folderRow.Folder_OID) != null)
                    {
                        var a =  folderRow.Name + " " + LiteralsResx.ALREADY_EXIST_IN_DATABASE + "\n\r" + LiteralsResx.YOU_WANT_TO_MOVE_THE_FOLDER;
                        var overResult = overrideUpdate(a) ?? new OverrideSaveAnswerTuple(ButtonAnswerEnum.None, false);
                        if (overResult.Button == ButtonAnswerEnum.CancelAll) return null; //Cancel
                        if (overResult.SaveAnswer)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // Names are checked against every folder of the type at the root or
                        // without a destination, and otherwise only against the destination's
                        // children.
                        var currentFolder = isRoot || destFolderBo == null ? currentFolders : Selratia.Data.DataBrowser.Folders.GetChildFolders(parentFolderType, destFolderBo.OID);

                        // Stays true unless this row's parent is itself among the pasted rows, so
                        // true marks a top-level pasted folder.
                        var directParentRowExist = true;
                        foreach (FolderDS.FolderRow row in folderDsDataSet.Folder)
                        {
                            if (!folderRow.IsParent_Folder_OIDNull() && folderRow.Parent_Folder_OID == row.Folder_OID)
                                directParentRowExist = false;
                        }

                        // If the directParent is in the folderDsDataSet, then no changes to the parent_folder are made.
                        // If the parent is NOT in the folderDsDataSet, we either are at the root level, or one back from the destination folder.
                        // IF we are one back from destination folder, the resulting parent is the same as the destination folder.
                        if (directParentRowExist)
                        {
                            // Set destination folder as parent
                            folderRow.Parent_Folder_OID = parentFolderOid;

                            // Each candidate is built from the original name, so the loop never
                            // produces "Red (1) (1)".
                            var nameOfFolderPasted = folderRow.Name;
                            var renameIteration = 1;
                            var first = true;

                            // find a free name if a folderRow with the same name exists in the destination folder
                            while (!IsFolderNameUniqueInFolder(nameOfFolderPasted, currentFolder)) // Rename
                            {
                                // Example: if "Red" and "Red (1)" exist, the loop tries "Red (1)"
                                // and then settles on "Red (2)".
                                nameOfFolderPasted = folderRow.Name + " (" + renameIteration + ")";
                                renameIteration = renameIteration + 1;
                                first = false;
                            }

                            // The user is asked only when the original name clashed; the generated
                            // name is offered as the suggestion.
                            if (!first)
                            {
                                var repeatRename = true;
                                while (repeatRename)
                                {
                                    // Opens Dialog, allowing the user to choose to abort the paste or rename the folder
                                    var message = string.Format(LiteralsResx.RENAME_QUESTION, folderRow.Name);
                                    // Only Cancel aborts here; the dialog repeats until the name
                                    // the user returns is unique in the destination.
                                    var mrResult = overrideCancelRenameQuestion(message, nameOfFolderPasted) ?? new OverrideSaveAnswerRenameTuple(ButtonAnswerEnum.None, false, "");
                                    if (mrResult.Button == ButtonAnswerEnum.Cancel) return null;

                                    if (IsFolderNameUniqueInFolder(mrResult.Renamed, currentFolder))
                                    {
                                        repeatRename = false;
                                        folderRow.Name = mrResult.Renamed;
                                    }
                                    // if name not available, show dialog again (repeatrename == true)
                                }

                            }
                        }
                    }
                }

                // Set destination folder as parent
                if (isRoot)
                    folderDsDataSet.Folder[0].Parent_Folder_OID = destFolderBo.OID;            
                else if (folderDsDataSet.Folder[0].Folder_OID != parenFolderRow.Folder_OID)
                    folderDsDataSet.Folder[0].Parent_Folder_OID = parenFolderRow.Folder_OID;

               
                // Loads every known user group so that group links carried in the pasted data can
                // be checked against them.
                var userGroups = new UserGroupDS();
                using(var userGroupDo = new UserGroupDO())
                    userGroupDo.GetUserGroups(userGroups);

                // Counts links whose group is unknown here.
                var cnt = 0;
                foreach (FolderDS.UserGroup_FolderRow ugf in folderDsDataSet.UserGroup_Folder)
                {
                    if (userGroups.ColibriUserGroup.FindByColibriUserGroup_OID(ugf.ColibriUserGroup_OID) == null)
                    {
                        cnt++;
                    }
                }

                // The principal is only checked for null in the membership test below.
                var us = ServiceLocator.ObjectFactory.Create<IUserState>();
                var pr = us.Principal;

                // A single unknown group, or no links at all, discards every link and rebuilds
                // them; valid links are not kept selectively.
                if (cnt > 0 || folderDsDataSet.UserGroup_Folder.Count == 0)
                {
                    folderDsDataSet.UserGroup_Folder.Clear();
                    folderDsDataSet.UserGroup_Folder.AcceptChanges();
                    // Set userGroupProperties from the parent folder
                    if (!isRoot)
                    {
                        // Not at the root: take the settings from the parent folder
                        var rre = Selratia.Data.DataBrowser.Folders.GetFolder(folderDsDataSet.Folder[0].Parent_Folder_OID);
                        // Every pasted folder receives a copy of each of the new parent's group
                        // links, each with a new sequential OID. A null Type becomes 0 and a null
                        // notification becomes false.
                        foreach (FolderDS.FolderRow r in folderDsDataSet.Folder)
                        {
                            foreach (var ugfr in rre.UserGroup_Folder)
                            {
                                folderDsDataSet.UserGroup_Folder.AddUserGroup_FolderRow(
                                    SequentialGuidCreator.NewGuid(),
                                    ugfr.ColibriUserGroup_OID,
                                    r,
                                    ugfr.IsTypeNull() ? 0 : ugfr.Type,
                                    !ugfr.IsEMailNotificationNull() && ugfr.EMailNotification, "");   // temporary group name, will be overwritten by model
                            }
                        }
                    }
                    else
                    {
                        // At the root, each pasted folder gets a single link to the user's default
                        // folder-access group, with type 0 and no e-mail notification. The group
                        // name is read from the repository.
                        var groupRepository = ServiceLocator.ObjectFactory.Create<IColibriUserGroupRepository>();
                        var groupOid = us.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());

                        var groupName = groupRepository.GetSingle(groupOid, CancellationToken.None).Name;
                        foreach (FolderDS.FolderRow r in folderDsDataSet.Folder)
                        {
                            folderDsDataSet.UserGroup_Folder.AddUserGroup_FolderRow(
                                SequentialGuidCreator.NewGuid(),
                                groupOid,
                                r,
                                0,
                                false, groupName);   // temporary group name, will be overwritten by model
                        }
                    }
                }

                // Stops at the first link whose group the current user belongs to; links with an
                // empty OID, or a null principal, never count.
                var isMemberOfAnyGroup = false;
                for (var i = 0; i < folderDsDataSet.UserGroup_Folder.Count && !isMemberOfAnyGroup; i++)
                {
                    var f = folderDsDataSet.UserGroup_Folder[i];
                    var uGroup = f.ColibriUserGroup_OID;
                    if (uGroup != Guid.Empty && pr != null && us.IsInColibriGroup(uGroup))
                        isMemberOfAnyGroup = true;
                }
                // Lists each distinct group name once, newline-separated, and warns the user; only
                // CancelAll aborts, and any other answer saves folders in none of whose groups the
                // user is a member.
                if (!isMemberOfAnyGroup)
                {
                    var b = new StringBuilder(50);
                    ISet<Guid> resultSet = new HashSet<Guid>();
                    foreach (var ugFolder in folderDsDataSet.UserGroup_Folder)
                    {
                        var groupOid = ugFolder.ColibriUserGroup_OID;
                        if (resultSet.Contains(groupOid)) continue;
                        b.Append(ugFolder.GroupName).Append("\n");
                        resultSet.Add(groupOid);
                    }

                    var description = LiteralsResx.MISSGING_GROUP_MEMBERSHIP;
                    var result = overrideYesNoQuestionGroup(description, b.ToString()) ?? new OverrideTuple(ButtonAnswerEnum.None);
                    if (result.Button == ButtonAnswerEnum.CancelAll) return null;
                }

                // Folders are saved before any payload, in the shared transaction.
                Selratia.Data.DataBrowser.Folders.SaveFolders(folderDsDataSet, ref transaction);

                // Every case of the switch reads its main data from the third part.
                var xmlZipped = dataXmlSplit[2];

                // Set only by the tinting case, and used after commit to write can-data binders.
                TintingDS tintingFormulaDs = null;

                // A key that matches no case saves only the folders.
                switch (stringKeyForDataCheckClipBoard)
                {
                    case "{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}":
                    case "{34D01C60-5339-4F58-9908-8CF40D83146C}":
                    case "{412E06DC-B54E-4087-A263-C5220564329F}":
                    case "{369615C5-7454-44a8-A539-D42FE76261DA}":
                    case "{4E94D1E7-677C-415E-8BD5-D1D12FD9B652}":
                        // The five keys above share this sample path.
                        StreamCompressor.DeCompress(sampleBO, xmlZipped);
                        sampleBO.FixRelations();
                        sampleBO.GuessBandpassCorrectionStateIfUndefined();

                        // Parallel to sampleBO.Sample by index: each slot holds the stored sample
                        // with the same OID, or null when none exists.
                        var samples = new SampleDS[sampleBO.Sample.Count];

                        for (var sampleCounter = 0; sampleCounter < sampleBO.Sample.Count; sampleCounter++)
                        {
                            var sampleRow = sampleBO.Sample[sampleCounter];
                            // References to dependent samples that are not part of the pasted set
                            // are cleared, so only links inside the pasted set are kept.
                            foreach (var comparableSampleKey in FolderDsExport.FolderDsImportExportShared.DependentSampleNames)
                            {
                                if (!sampleRow.IsNull(comparableSampleKey))
                                {
                                    var comparableSampleOid = (Guid)sampleRow[comparableSampleKey];
                                    if (sampleBO.Sample.FindBySample_OID(comparableSampleOid) == null)
                                    {
                                        sampleRow[comparableSampleKey] = DBNull.Value;
                                    }
                                }
                            }

                            // The lookup happens before anything is saved, so it sees the state
                            // from before the paste.
                            var foundOriginalSampleDS = Selratia.BusinessLayer.Samples.GetSample(sampleRow.Sample_OID);
                            if(foundOriginalSampleDS.Sample.Count == 0)
                            {
                                foundOriginalSampleDS = null;
                            }
                            samples[sampleCounter] = foundOriginalSampleDS;
                            
                        }

                        IFolder backingFolder = null;
                        // Walks backwards so that deleting a row does not shift the indexes still
                        // to be visited.
                        for (var i = sampleBO.Folder_Sample.Count - 1; i >= 0; i--)
                        {
                            var folderSamples = sampleBO.Folder_Sample[i];
                            // For a folder link whose folder is not being pasted, a sample with
                            // SampleType 1 is moved to the backing import folder, which is fetched
                            // once inside the transaction. Any other sample loses the link.
                            if (folderDsDataSet.Folder.FindByFolder_OID(folderSamples.Folder_OID) == null)
                            {
                                var refbra = folderSamples.Sample_OID;
                                if (sampleBO.Sample.FindBySample_OID(refbra).SampleType == 1)
                                {
                                    backingFolder ??= ColibriBusinessObjectFactory.GetBackingImportFolder(transaction);
                                    folderSamples.Folder_OID = backingFolder.OID;
                                }
                                else
                                {
                                    folderSamples.Delete();
                                }
                            }
                        }

                        // For each pasted sample that is already stored, each of its current
                        // folder links is passed to MoveSampleInFolders along with the pasted
                        // data. The stored data set is then saved before the pasted samples.
                        for (var sampleCounter = 0; sampleCounter < sampleBO.Sample.Count; sampleCounter++)
                        {
                            var originalSampleOfSameOid = samples[sampleCounter];
                            if (originalSampleOfSameOid != null && originalSampleOfSameOid.Sample.Count > 0)
                            {
                                foreach (var folderSample in originalSampleOfSameOid.Sample[0].GetFolder_SampleRows())
                                {
                                    DataBrowserHelper.MoveSampleInFolders(originalSampleOfSameOid, sampleBO,
                                        sampleBO.Sample[sampleCounter].Sample_OID,
                                        folderSample.Folder_OID);
                                }

                                Selratia.BusinessLayer.Samples.SaveSamples(originalSampleOfSameOid, ref transaction);
                            }
                        }


                        // Lab and color previews and contrast are computed before saving so the
                        // stored rows include them.
                        sampleBO.CalculateLabAndColorPreview(false);
                        sampleBO.CalculateContrast(false);

                        Selratia.BusinessLayer.Samples.SaveSamples(sampleBO, ref transaction);

                        // Custom properties in the fourth part are read only when there are more
                        // than four parts, and are saved without the shared transaction.
                        if (dataXmlSplit.Length > 4)
                        {
                            var customPropXml = dataXmlSplit[3];
                            var dsCustomProperties = new PropertiesDS();
                            StreamCompressor.DeCompress(dsCustomProperties, customPropXml);
                            var customPropertyDO = new CustomPropertiesDO();
                            try
                            {
                                customPropertyDO.SaveProperty(dsCustomProperties);
                            }
                            finally
                            {
                                customPropertyDO?.Dispose();
                            }
                        }

                        break;
                    // The two result keys share this path.
                    case "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}":
                    case "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}":

                        var resultBO = new ResultBO();

                        var soundSample = new SampleDS();

                        // Added before decompression so the column exists when each result's
                        // dependent-sample XML is read.
                        resultBO.Result.Columns.Add("DependingSamples");

                        StreamCompressor.DeCompress(resultBO, xmlZipped);

                        // Each result's dependent samples are parsed from XML with DTD processing
                        // prohibited, in a data set that is reused and cleared on every pass.
                        // Their folder links are dropped, so these samples are saved with no
                        // folder placement.
                        for (var i = resultBO.Result.Count - 1; i >= 0; i--)
                        {
                            soundSample.Clear();
                            soundSample.ReadXml(new XmlTextReader(new System.IO.StringReader((string)resultBO.Result[i]["DependingSamples"])) { DtdProcessing = DtdProcessing.Prohibit });
                            soundSample.FixRelations();
                            soundSample.GuessBandpassCorrectionStateIfUndefined();

                            soundSample.Folder_Sample.Clear();
                            Selratia.BusinessLayer.Samples.SaveSamples(soundSample, ref transaction);
                        }

                        // Empty recipe types are filled in before the results are saved.
                        resultBO.SetAllEmptyRecipeTypesTo(RECIPE_TYPE.Recipe_Formulation);

                        Selratia.BusinessLayer.Results.SaveResults(resultBO, ref transaction);

                        if (dataXmlSplit.Length > 4)
                        {
                            var customPropXml = dataXmlSplit[3];
                            var dsCustomProperties = new PropertiesDS();
                            StreamCompressor.DeCompress(dsCustomProperties, customPropXml);
                            var customPropertyDO = new CustomPropertiesDO();
                            try
                            {
                                customPropertyDO.SaveProperty(dsCustomProperties);
                            }
                            finally
                            {
                                customPropertyDO?.Dispose();
                            }
                        }
                        break;
                    case "{F7319112-3AF3-40AA-B357-E50F01DD8B92}":

                        var dsReportSettings = new ReportSettingsDS();
                        StreamCompressor.DeCompress(dsReportSettings, xmlZipped);

                        // remove existing folder/reportsettings associations of the imported report settings
                        foreach (var reportSettingsRow in dsReportSettings.ReportSettings)
                        {
                            // Only report settings that already exist lose their pasted folder
                            // links; new settings keep theirs.
                            var reportSettingsImpl = new ReportSettingsImpl(reportSettingsRow.ReportSettings_OID);
                            if (reportSettingsImpl.ReportSettingsRow != null)
                            {
                                foreach (var folderReportSettingsRow in dsReportSettings.ReportSettings.FindByReportSettings_OID(reportSettingsImpl.OID).GetFolder_ReportSettingsRows())
                                {
                                    dsReportSettings.Folder_ReportSettings.RemoveFolder_ReportSettingsRow(folderReportSettingsRow);
                                }
                            }
                        }

                        var imageDs = new ImageDS();
                        // Images in the fourth part are read when there are more than three parts.
                        if (dataXmlSplit.Length > 3)
                        {
                            var imagesXmlZipped = dataXmlSplit[3];
                            StreamCompressor.DeCompress(imageDs, imagesXmlZipped);
                        }

                        // Report settings go into the shared transaction, while images are saved
                        // without it.
                        new ReportSettingsDO().SaveReportSettings(dsReportSettings, ref transaction);
                        var imageDO = new ImageDO();
                        imageDO.SaveImages(imageDs);
                        imageDO.Dispose();
                        break;

                    case "{1E9C7A30-2C67-42A9-8C40-BABEFDA2CC9B}":
                        tintingFormulaDs = new TintingDS();
                        StreamCompressor.DeCompress(tintingFormulaDs, xmlZipped);

                        // Can data is saved within the shared transaction.
                        using (var tintingDo2 = new TintingDO())
                            tintingDo2.SaveCanData(tintingFormulaDs, ref transaction);

                        // Unlike the other cases, custom properties here are saved inside the
                        // shared transaction.
                        if (dataXmlSplit.Length <= 4) break;

                        var dsCustomPropertiesq = new PropertiesDS();
                        {
                            var customPropertiesXml = dataXmlSplit[3];
                            StreamCompressor.DeCompress(dsCustomPropertiesq, customPropertiesXml);
                            using var customPropertyDO2 = new CustomPropertiesDO();
                            customPropertyDO2.SaveProperty(dsCustomPropertiesq, ref transaction);
                        }

                        break;

                }

                // Commit stays null-safe because a transaction exists only if some save call
                // created one.
                transaction?.Commit();

                // After commit, binder rows for each pasted can data are copied onto the stored
                // entity and saved through the repository, outside the transaction. Only non-null
                // columns are copied, and can data not found in the repository is skipped.
                if (tintingFormulaDs != null)
                {
                    ICanDataRepository cdr = ServiceLocator.ObjectFactory.Create<ICanDataRepository>();
                    foreach (TintingDS.CanDataRow row in tintingFormulaDs.CanData)
                    {
                        CanData cd = cdr.GetSingle(row.CanData_OID, CancellationToken.None);
                        if (cd != null)
                        {
                            foreach (TintingDS.CanData_BinderRow r in row.GetCanData_BinderRows())
                            {
                                var binder = new CanData_Binder { Oid = r.CanData_Binder_OID };

                                if (!r.IsCanData_OIDNull()) binder.CanDataOid = r.CanData_OID;
                                if (!r.IsBinder_OIDNull()) binder.BinderOid = r.Binder_OID;
                                if (!r.IsPrefilledAmountNull()) binder.PrefilledAmount = r.PrefilledAmount;
                                if (!r.IsNominalAmountNull()) binder.NominalAmount = r.NominalAmount;
                                if (!r.IsCapacityNull()) binder.Capacity = r.Capacity;

                                cd.AddCanDataBinder(binder);
                            }
                            cdr.Save(cd, CancellationToken.None);
                        }
                    }
                }
                // The first folder row, which received the new parent, stands for the whole pasted
                // tree.
                return folderDsDataSet.Folder[0];
            }
            catch (Exception ex)
            {
                // Rolls back whatever the shared transaction holds, passes the exception to the
                // caller and returns null; user cancels also return null, but they happen before
                // any folder is saved.
                transaction?.Rollback();
                overrideFatalError(ex);
                return null;
            }
        }


    }
}
