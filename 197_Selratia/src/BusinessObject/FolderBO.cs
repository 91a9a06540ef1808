using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.StringUtils;
using Selratia.Services.Compressors;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// <para>A representation of a selratia folder hierarchy.
    /// The selratia folder hierarchy is the primary means by which
    /// selratia organises project data.</para>
    /// </summary>
    [Serializable()]
    public class FolderBO : FolderDS
    {
        public new static string XML_TAG_START_FOLDER = "<" + nameof(FolderDS);
        
        [Obsolete("Obsolete")]
        public FolderBO(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public FolderBO(){
        }

        public FolderBO(FolderDS folderDs)
        {
            // Round-tripping through XML copies all tables into this dataset without sharing rows
            // with folderDs.
            MemoryStream dsXml = new MemoryStream();
            folderDs.WriteXml(dsXml);
            dsXml.Seek(0, SeekOrigin.Begin);
            ReadXml(dsXml);
            // Accepting marks the loaded rows as Unchanged, so a later save sends only edits made
            // after construction.
            AcceptChanges();
        }

        /// <summary>
        /// A new folder business object will be created from the
        /// xml string passed in, which has been previously compressed
        /// and serialized from another business object.
        /// </summary>
        public FolderBO (string compressedData)
        {
            // next call modifies this BO through this parameter
            StreamCompressor.DeCompress(this, XmlReadMode.InferSchema, compressedData);
            // Same as above: decompressed rows start Unchanged.
            AcceptChanges();
        }

        public void Set(FolderDS folderDs)
        {
            // Clear first, or ReadXml would merge into existing rows and could clash on primary
            // keys.
            Clear();
            MemoryStream dsXml = new MemoryStream();
            folderDs.WriteXml(dsXml);
            dsXml.Seek(0, SeekOrigin.Begin);
            // No AcceptChanges here, so the loaded rows keep the Added state that ReadXml gives
            // them.
            ReadXml(dsXml);
        }

        public void Set(StringReader stream)
        {
            // Existing content is discarded before the inferred-schema read.
            Clear();
            ReadXml(stream, XmlReadMode.InferSchema);
            AcceptChanges();
        }

        public int GetNumberOfDirectChildren(Guid parentFolderOid)
        {
            int numberOfDirectChildren = 0;
            foreach (FolderRow row in Folder)
            {
                // Deleted rows are skipped because reading columns of a deleted DataRow throws.
                if ((row.RowState != DataRowState.Deleted) && (!row.IsTopLevelFolder())
                    && (row.GetParentFolderOid() == parentFolderOid))
                {
                    numberOfDirectChildren++;
                }
            }

            return numberOfDirectChildren;
        }

        public IList<FolderRow> GetDirectChildFolders(Guid parentFolderOid)
        {
            IList<FolderRow> rows = new List<FolderRow>();
            foreach (FolderRow row in Folder)
            {
                if ((row.RowState != DataRowState.Deleted) && (!row.IsTopLevelFolder())
                    && (row.Parent_Folder_OID == parentFolderOid))
                {
                    rows.Add(row);
                }
            }

            return rows;
        }

        public IDictionary<Guid, ISet<Guid>> GetParentToChildren()
        {
            return GetParentToChildren(this);
        }

        public static IDictionary<Guid, ISet<Guid>> GetParentToChildren(FolderDS folderDs)
        {
            IDictionary<Guid, ISet<Guid>> result = new Dictionary<Guid, ISet<Guid>>();

            foreach( FolderDS.FolderRow folderRow in folderDs.Folder)
            {
                if (folderRow.RowState != DataRowState.Deleted)
                {
                    // Folders with a null parent are grouped under Guid.Empty, so they share a key
                    // with any folder whose parent is Guid.Empty.
                    var parentOid = folderRow.IsParent_Folder_OIDNull() ? Guid.Empty : folderRow.Parent_Folder_OID;

                    if (!result.ContainsKey(parentOid))
                    {
                        result.Add(parentOid, new HashSet<Guid>());
                    }
                    // The set ignores a repeated folder OID, so each child appears at most once
                    // per parent.
                    result[parentOid].Add(folderRow.Folder_OID);

                }
            }

            return result;
        }


        public FolderDS SelectFolderWithChildFolder(Guid rootFolderOid)
        {
            return SelectFolderWithChildFolder(this, rootFolderOid);
        }


        public static FolderDS SelectFolderWithChildFolder(FolderDS folderDs, Guid rootFolderOid)
        {
            IDictionary<Guid, ISet<Guid>> tempParentToChildren = GetParentToChildren(folderDs);


            FolderDS result = new FolderDS();

            // FindByFolder_OID returns null when the OID is not in the table.
            FolderDS.FolderRow rootRow = folderDs.Folder.FindByFolder_OID(rootFolderOid);

            result.Folder.ImportRow(rootRow);

            // no root folder found or no child folder got imported (meaning somebody does not have the current root folder)
            if (rootRow == null || result.Folder.Count == 0)
                return result;

            // add user group to folder 
            foreach (FolderDS.UserGroup_FolderRow groupFolderRow in rootRow.GetUserGroup_FolderRows())
            {
                // The root's access rows travel with it so the result is complete for saving.
                result.UserGroup_Folder.ImportRow(groupFolderRow);
            }


            GetChildRows(result, rootRow, tempParentToChildren);

            // Imported rows keep their row state, so accepting here makes the whole result
            // Unchanged.
            result.AcceptChanges();
            return result;
        }


        /// <summary>
        /// Add all descendant folders of parameter "parentFolderRow" to resultFolderDs.
        /// </summary>
        /// <param name="resultFolderDs">A reference to the folders dataset containing all
        ///     nested child folders. This parameter is modified.</param>
        /// <param name="parentFolderRow">A reference to the folder row which is checked for child folders.</param>
        /// <param name="tempParentToChildren">A mapping of parent folder OIDs to their child folder OIDs.</param>
        private static void GetChildRows(FolderDS resultFolderDs, FolderDS.FolderRow parentFolderRow, IDictionary<Guid, ISet<Guid>> tempParentToChildren)
        {            
            
            // root level folders are not checked for children having same FolderType because they are not assigned a FolderType at all (see AddSpectroMeterFolderRow
            if (tempParentToChildren.TryGetValue(parentFolderRow.Folder_OID, out var childs))
            {
                // traverse all child rows
                foreach (Guid childOid in childs)
                {
                    // The child is looked up in the source table that the parent row belongs to,
                    // not in the result dataset, because only the source has every row.
                    var childRow = ( (FolderDS.FolderDataTable) parentFolderRow.Table).FindByFolder_OID(childOid);
                    // A child whose FolderType differs from its parent's is skipped together with
                    // its whole subtree, so the result holds only the connected run of same-typed
                    // descendants.
                    if (childRow.RowState != DataRowState.Deleted && !childRow.IsTopLevelFolder() &&
                        childRow.Parent_Folder_OID == parentFolderRow.Folder_OID && childRow.FolderType == parentFolderRow.FolderType)
                    {
                        resultFolderDs.Folder.ImportRow(childRow);

                        // add user group to folder 
                        foreach (FolderDS.UserGroup_FolderRow groupFolderRow in childRow.GetUserGroup_FolderRows())
                        {
                            resultFolderDs.UserGroup_Folder.ImportRow(groupFolderRow);
                        }

                        GetChildRows(resultFolderDs, childRow, tempParentToChildren);
                    }
                }
            }
        }


        /// <summary>
        /// Get the full path for a given folder row in the dataset.
        /// </summary>
        /// <param name="childFolderOid">The OID of the folder of which we need the full path.</param>
        /// <returns>A string representation of the full path belonging to the given row.</returns>
        public string GetFolderPath(Guid childFolderOid)
        {
            StringBuilder folderPath = new StringBuilder(80);
            FolderDS.FolderRow row = Folder.FindByFolder_OID(childFolderOid);
            if (row != null)
            {
                // For A holding B holding C, GetFolderPath(C) gives "/A/B/C". An unknown OID gives
                // "", and a missing ancestor stops the path at the last folder found.
                folderPath.Append("/").Append(row.Name);
                while ((row != null) && (!row.IsParent_Folder_OIDNull()))
                {
                    row = Folder.FindByFolder_OID(row.Parent_Folder_OID);

                    if (row != null)
                    {
                        StringHelper.Prepend(folderPath, "/" + row.Name);
                    }
                }
            }

            return folderPath.ToString();
        }

        public FolderDS.FolderRow AddFolderRow(int folderType)
        {
            {
                DateTime now = DateTime.UtcNow;
                // The new OID is a sequential GUID.
                Guid newID = SequentialGuidCreator.NewGuid();
                FolderDS.FolderRow folderRow = (FolderDS.FolderRow) Folder.NewRow();
                folderRow.Folder_OID = newID;
                folderRow.FolderType = folderType;
                // Non-null text columns get empty strings so the row can be added without a
                // constraint error.
                folderRow.Name = "";
                folderRow.Memo = "";
                folderRow.ModificationDate = now;
                folderRow.CreationDate = now;
                folderRow.ID = "";
                // New folders start in the creation status with an undefined passed state.
                folderRow.Status = LifeCycleStatus.CREATION.Code;
                folderRow.Passed = Passed.UNDEFINED.Code;
                // The row enters the table in Added state and is saved only when the dataset is
                // saved.
                Folder.AddFolderRow(folderRow);
                return folderRow;
            }
        }


        public void AddSpectroMeterFolderRow(string folderName, string memo)
        {
            {
                // Both dates take separate UtcNow readings, so they can differ slightly.
                Folder.AddFolderRow(
                    SequentialGuidCreator.NewGuid(),
                    Guid.Empty,
                    (int) FolderType.SpectroMeter,
                    folderName,
                    memo,
                    DateTime.UtcNow,
                    DateTime.UtcNow,
                    string.Empty, // ID row not null field
                    0,
                    0,
                    Guid.Empty,
                    string.Empty, // CreatedByUserName row not null field
                    0,
                    0,
                    0,
                    Guid.Empty,
                    string.Empty, // SpectroMeter row not null field
                    string.Empty, // Operator row not null field
                    string.Empty); // RecordStatus row not null field
            }
        }

        /// <summary>
        /// This method will insert a new folderaccess entry (UserGroup_Folder entry)
        /// using the access information of the parent folder pointed to by the <code>newFolderRow</code>.
        /// </summary>
        /// <param name="newFolderOid">The row representing the folder for which some new
        /// folderAccess entries are to be calculated. This folder MUST BE ADDED TO THE FOLDERS DATASET AFTER THIS
        /// FUNCTION INVOCATION.</param>
        public void AddFolderAccessFromParentFolder(Guid newFolderOid, FolderCreationOption folderCreationOption)
        {
            AddFolderAccessFromParentFolder(this, newFolderOid, folderCreationOption);
        }

        public static void AddFolderAccessFromParentFolder(FolderDS folderDs, Guid newFolderOid, FolderCreationOption folderCreationOption)
        {
            // Under TakeDefaultGroupAsFallback every parent entry maps to the one returned group.
            // Single throws unless the set holds exactly one group.
            Guid GetGroupToBeAddedValue(HashSet<Guid> groupsForNewFolder, FolderDS.UserGroup_FolderRow userGroupFolderRow, FolderCreationOption creationOption)

            {
                if (creationOption.GroupInheritance == FolderCreationGroupInheritanceEnum.TakeDefaultGroupAsFallback)
                {
                    return groupsForNewFolder.Single();
                }

                else if (!groupsForNewFolder.Contains(userGroupFolderRow.ColibriUserGroup_OID))
                    return Guid.Empty;

                return userGroupFolderRow.ColibriUserGroup_OID;
            }

            FolderDS.UserGroup_FolderDataTable userGroup_FolderTable = folderDs.UserGroup_Folder;
            // The new folder row must already be in folderDs. A null result fails at the parent
            // check below.
            FolderDS.FolderRow newFolderRow = folderDs.Folder.FindByFolder_OID(newFolderOid);
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            IColibriLoggerSingleton log = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

            // A null parent and a Guid.Empty parent are both treated as top level and get only the
            // default group.
            if ((!newFolderRow.IsParent_Folder_OIDNull()) && (newFolderRow.Parent_Folder_OID != Guid.Empty))
            {
                // we are copying folder access from parent folders accessGroups
                // where where group GroupID made it over the Right Filter
              
                DataView dv = new DataView(folderDs.UserGroup_Folder, "Folder_OID = '" + newFolderRow.Parent_Folder_OID.ToString() + "'", "", DataViewRowState.CurrentRows);
                var groupToFolderAccessOfParent = new List<FolderDS.UserGroup_FolderRow>();
               
               
                // The rows are copied to a list first because adding group rows to the same table
                // below would change the view while it is being read.
                for (int i = 0; i < dv.Count; i++)
                {
                   
                    FolderDS.UserGroup_FolderRow groupFolderRow = (FolderDS.UserGroup_FolderRow)dv[i].Row;
                    groupToFolderAccessOfParent.Add(groupFolderRow);
                }



                var groupsForNewFolder = new HashSet<Guid> (FolderRepositoryExtension.GetUserGroupsForNewFolder(
                    new HashSet<Guid>(  groupToFolderAccessOfParent.Select(i=>i.ColibriUserGroup_OID)),     
                    folderCreationOption,
                    userState,
                    log
                    )
                );


                foreach (FolderDS.UserGroup_FolderRow groupFolderRow in groupToFolderAccessOfParent)
                {
                    var toBeAdded = GetGroupToBeAddedValue(groupsForNewFolder, groupFolderRow, folderCreationOption);
                    
                    if (toBeAdded == Guid.Empty)
                        continue;

                    userGroup_FolderTable.AddUserGroup_FolderRow(
                        SequentialGuidCreator.NewGuid(),
                        toBeAdded,
                        newFolderRow,
                        groupFolderRow.IsTypeNull() ? 0 : groupFolderRow.Type,
                        !groupFolderRow.IsEMailNotificationNull() && groupFolderRow.EMailNotification,
                        groupFolderRow.IsGroupNameNull() ? "" : groupFolderRow.GroupName);
                }
            }
            else
            {
                // we are a top level folder
                // get default id for ColibriUserGroup_OID
                var guidDefaultGroup = userState.GetFolderAccessDefaultGroupOid(log);

                if (guidDefaultGroup == Guid.Empty)
                {
                    // A top-level folder without any access group cannot be created, so a missing
                    // default group is an error rather than an empty access list.
                    throw new MissingFolderAccessDefaultGroupException();
                }

                string groupName = ServiceLocator.ObjectFactory.Create<IColibriUserGroupCache>()
                    .GetGroupName(guidDefaultGroup, CancellationToken.None);


                userGroup_FolderTable.AddUserGroup_FolderRow(
                    SequentialGuidCreator.NewGuid(),
                    guidDefaultGroup,
                    newFolderRow,
                    0,
                    false,
                    groupName);
            }
        }



        /// <summary>
        /// <para>Moves a folder, including its whole subtree
        /// (underlying child folders and their respective users
        /// groups), </para>
        /// </summary>
        /// <param name="folderDs">The folders DataSet containing the folder hierarchy.</param>
        /// <param name="sourceRow">The folder row specifying
        /// the folder to be moved.</param>
        /// <param name="newParentOid">The Guid for the folder row specifying the new parent folder. null means: move to root</param>
        /// <param name="inheritFromParent">True if the user group's on the new parent should be 
        /// inherited by the folder's child folder, false if the user group's of the
        /// folder to move shold be retained.</param>
        public static void MoveFolder(FolderDS folderDs, FolderDS.FolderRow sourceRow, Guid? newParentOid, bool inheritFromParent)
        {
            // Without inheritance only the parent pointer changes and the whole folderDs is saved,
            // so group rows are kept as they are.
            if (!inheritFromParent)
            {
                if (newParentOid.HasValue)
                    sourceRow.Parent_Folder_OID = newParentOid.Value;
                else
                    sourceRow.SetParent_Folder_OIDNull();

                Selratia.Data.DataBrowser.Folders.SaveFolders(folderDs);
                return;
            }


            Guid sourceFolderOid = sourceRow.Folder_OID;
            
            // load all child folder (including the source) and all there children (only OIDs, paren <-> child mapping preserved)
            var structure = SelectFolderWithChildFolder(folderDs, sourceFolderOid); // folder table: source folder + all children

            // This is the copy inside structure. Edits here do not change sourceRow in folderDs.
            FolderDS.FolderRow localSourceFolderRow = structure.Folder.FindByFolder_OID(sourceFolderOid);
           
            // set new parent
            if ((!sourceRow.IsParent_Folder_OIDNull())) 
                localSourceFolderRow.Parent_Folder_OID = sourceRow.Parent_Folder_OID;
            else
                localSourceFolderRow.SetParent_Folder_OIDNull();
       
            // now we have the new structure below (no matter whether it's too level or not) and the flag whether or not it inherits it's group from it's parent
            structure.AcceptChanges();

            
            // special case QC Templates / QC Jobs: there must be included all SOGs
            if (sourceRow.FolderType == (int) FolderType.QcJobFolder || sourceRow.FolderType == (int) FolderType.QcTemplateFolder)
            {
                // there is no link between the QC Template SOG and the QC Template Folder -> we have to load all of them manually
                var sogFolderType = FolderType.QcJob;
                // A QC template folder pulls in QC template SOGs. Any other QC folder pulls in QC
                // jobs.
                if(sourceRow.FolderType == (int) FolderType.QcTemplateFolder)
                    sogFolderType = FolderType.QcTemplate;

                     
                // ToList takes a snapshot because Merge adds rows to structure.Folder while the
                // loop runs.
                foreach (var folderRow in structure.Folder.ToList())
                {
                    var x = Selratia.Data.DataBrowser.Folders.GetChildFolders(sogFolderType, folderRow.Folder_OID);
                    structure.Merge(x);
                }

            }
           
            
           
            // remove all group assignments
            foreach (FolderDS.UserGroup_FolderRow folderUserGroupRow in structure.UserGroup_Folder.ToList())
            {
                // Every group row in the structure is deleted, including rows brought in by the QC
                // merge, so no previous access right of the subtree survives the move.
                folderUserGroupRow.Delete();
            }

            // we will always inherit the group of our parent
            if (newParentOid.HasValue)
            {
                FolderDS.FolderRow newParentRow = folderDs.Folder.FindByFolder_OID(newParentOid.Value);

                // copy the new parent row into our structure
                structure.Folder.ImportRow(newParentRow);
                foreach (var g in newParentRow.GetUserGroup_FolderRows().ToList())
                {
                    
                    structure.UserGroup_Folder.ImportRow(g);
                }

                localSourceFolderRow.Parent_Folder_OID = newParentOid.Value;

            }
            else
            {
                localSourceFolderRow.SetParent_Folder_OIDNull();
            }

            // now we have either a new parent row, or no parent and we inherit the group from the parent (i.e. we add all group user from parent)
            FolderCreationOption folderCreationOption;

            // With no new parent the source row has a null parent, so
            // AddFolderAccessFromParentFolder takes its top-level branch and gives the default
            // group. The fallback option has no effect there.
            if(!newParentOid.HasValue)
                folderCreationOption = new FolderCreationOption(FolderCreationGroupInheritanceEnum.TakeDefaultGroupAsFallback);
            else
                folderCreationOption = new FolderCreationOption(FolderCreationGroupInheritanceEnum.TakeAllGroups);
            
            AddFolderAccessFromParentFolder(structure, sourceFolderOid, folderCreationOption);


            // Whatever groups the moved folder received from its new parent are copied to every
            // descendant, so the whole subtree ends up with the same access rights.
            var groupsToAddToChildren = localSourceFolderRow.GetUserGroup_FolderRows().ToList();
            
            // now add 
            foreach (var sourceFolder in structure.Folder.ToList())
            {
                if (sourceFolder.Folder_OID == sourceFolderOid )
                    continue;

                // The imported new parent sits in the same table but must not get groups added,
                // since it is not part of the moved subtree.
                if(newParentOid.HasValue && sourceFolder.Folder_OID == newParentOid.Value)
                    continue;
               
               foreach (var groupToInclude in groupsToAddToChildren)
               {
                   // Group names are left empty on the copied child entries.
                   structure.UserGroup_Folder.AddUserGroup_FolderRow(Guid.NewGuid(), groupToInclude.ColibriUserGroup_OID, sourceFolder, 
                        groupToInclude.IsTypeNull() ? 0 : groupToInclude.Type, 
                        !groupToInclude.IsEMailNotificationNull() && groupToInclude.EMailNotification, "");
               }

            }
            
            // save only the folder structure we have selected: we selected exactly this.
            // we we have not included the root, as MergeUtilities assumes that MergeTargetFolder exists already in the database
            Selratia.Data.DataBrowser.Folders.SaveFolders(structure);


            if (sourceRow.FolderType == (int) FolderType.QcJobFolder || sourceRow.FolderType == (int) FolderType.QcTemplateFolder)
            {
                // QC folders pull in SOG folders loaded separately, so the identity cache is
                // cleared to drop their stale copies.
                ColibriBusinessObjectFactory.ClearIdentityCache();
            }
        }

        /// <summary>
        /// <para>This methods collects all parentOIDs for the DataRow represented
        /// by the currentFolderRow parameter.</para>
        /// </summary>
        /// <param name="currentFolderRow">The currentRow for which we want to get all parentFolder.</param>
        /// <returns>A Guid collection containing all parent folder OIDs for the current folder row.</returns>
        public Guid[] CollectParentOIDs(FolderDS.FolderRow  currentFolderRow)
        {
            return CollectParentOIDs(new Guid[] {},currentFolderRow );
        }

        /// <summary>
        /// <para>This recursive method collects all parentOIDs for the DataRow represented
        /// by the currentFolderRow parameter. It is a helper method for the public
        /// CollectParentOIDs (FolderRow currentFolderRow), which is the intended entry
        /// point for this functionality.</para>
        /// </summary>
        /// <param name="parentOiDs">The Guid array collected thru the recursion up to now.</param>
        /// <param name="currentFolderRow">The FolderRow we are about to collect the OIDs for.</param>
        /// <returns>A Guid array containing the OIDs for the current foldar row and all its
        /// parent folders.</returns>
        private Guid[] CollectParentOIDs(Guid[] parentOiDs, FolderDS.FolderRow currentFolderRow)
        {
            // For C under B under A this returns [B, A], nearest parent first. A top-level or null
            // row returns the array unchanged, so an empty array on the first call.
            if ((currentFolderRow != null) && (!currentFolderRow.IsParent_Folder_OIDNull()))
            {
                Guid[] newParentOids = new Guid[parentOiDs.Length + 1];
                for (int ii = 0; ii < parentOiDs.Length; ii++)
                {
                    // Stopping at an OID already collected ends the recursion if the parent chain
                    // loops back on itself.
                    if (parentOiDs[ii] == currentFolderRow.Parent_Folder_OID)
                    {
                        return parentOiDs;
                    }

                    newParentOids[ii] = parentOiDs[ii];
                }

                newParentOids[parentOiDs.Length] = currentFolderRow.Parent_Folder_OID;
                parentOiDs = newParentOids;
                // A parent OID that is not in the table ends the chain after that OID is added,
                // because the lookup returns null.
                parentOiDs = CollectParentOIDs(parentOiDs, Folder.FindByFolder_OID(currentFolderRow.Parent_Folder_OID));
            }

            return parentOiDs;
        }

        public bool IsParentOf(Guid parentFolderId, Guid childFolderId)
        {
            // go up the parent chain starting at childFolder and stop when parentFolder found
            FolderDS.FolderRow currentChild = Folder.FindByFolder_OID(childFolderId);

            while (currentChild != null)
            {
                // A top-level row ends the walk, so IsParentOf returns false when the two folders
                // are in different trees or the child OID is unknown.
                if (currentChild.IsTopLevelFolder())
                    currentChild = null;
                else
            {
                    if (currentChild.Parent_Folder_OID == parentFolderId)
                        return true;

                    currentChild = Folder.FindByFolder_OID(currentChild.Parent_Folder_OID);
                }
            }

            return false;
        }

        /// <summary>
        /// <para>This method permanently removes all deleted folder from the database.</para>
        /// </summary>
        public void RemoveDeletedFolders()
        {
            // remove from end to front because while null-ing/removing parents the row count decreases
            for (int folderRowCount = Folder.Count - 1; folderRowCount >= 0; folderRowCount--)
            {
                FolderDS.FolderRow folderRow = Folder[folderRowCount];
                if (folderRow.RowState != DataRowState.Deleted && !folderRow.IsRecordStatusNull() && folderRow.RecordStatus == 1)
                {
                    // The parent link is cleared before Delete so the deleted row does not point
                    // at a folder that may itself be removed.
                    folderRow.SetParent_Folder_OIDNull();
                    folderRow.Delete();
                }

            }
            // AcceptChanges drops the deleted rows from the table entirely, so they are gone from
            // memory rather than pending as deletes.
            AcceptChanges();
        }

        private IList<FolderDS.FolderRow> topLevelFolders;

        private IDictionary<Guid, IList<FolderDS.FolderRow>> parentToChildren;

        /// <summary>
        /// Returns a list of folders that are reported as top-level folders from FolderDS::IsTopLevelFolder.
        /// More exactly, it creates a cached list of all top-level rows and returns it. Subsequent function call
        /// return the cached data and will not include changes in the folder table.
        /// </summary>
        /// <returns>A list of top-level folder rows.</returns>
        public IList<FolderDS.FolderRow> GetTopLevelFolders()
        {
            CreateTopLevelFolderAndChildrenMapping();
            return topLevelFolders;
        }

        /// <summary>
        /// Returns a mapping containing the prent folder OID as key, the child rows as value.
        /// The content is cached on first function call and never updated on subsequent calls.
        /// </summary>
        /// <returns>A mapping parent OID to child rows.</returns>
        public IDictionary<Guid, IList<FolderDS.FolderRow>> GetParentToChildrenRows()
        {
            CreateTopLevelFolderAndChildrenMapping();
            return parentToChildren;
        }

        /// <summary>
        /// Creates the two internal caches #topLevelFolders and #parentToChildren. If the caches
        /// are not null, nothing is done.
        /// </summary>
        private void CreateTopLevelFolderAndChildrenMapping()
        {
            // The cache is built only once. Rows added, deleted or reparented later are not
            // reflected until a new object is made.
            if (topLevelFolders == null)
            {
                // init a new mapping: parentOid -> children
                topLevelFolders = new List<FolderDS.FolderRow>();
                parentToChildren = new Dictionary<Guid, IList<FolderDS.FolderRow>>();

                foreach (FolderDS.FolderRow folderRow in Folder)
                {
                    // Root folders appear neither as top-level folders nor as children.
                    if (!folderRow.IsRootFolder())
                    {
                        if (folderRow.IsTopLevelFolder())
                        {
                            topLevelFolders.Add(folderRow);
                        }
                        else
                        {
                            // A null parent is grouped under Guid.Empty.
                            var parentOid = folderRow.GetParentFolderOid() ?? Guid.Empty;
                            
                            if (!parentToChildren.ContainsKey(parentOid))
                            {
                                parentToChildren[parentOid] = new List<FolderDS.FolderRow>();
                            }
                            parentToChildren[parentOid].Add(folderRow);
                        }
                    }
                }
            }
        }
    }
}
