/*
 * Builds an in-memory tree of folders from the rows of a FolderDS dataset, limited to one folder
 * type. CreateFolderTree makes a root that has no row, wraps each matching row in a Folder, and
 * then links each one to its parent by parent OID. Folders whose parent is the type's
 * RootFolderOid go directly under that root. The public row constructor can instead recurse
 * through the table to gather all descendants. Lookups walk the children by name along a delimited
 * path, or depth-first by OID. CreateFolderPath walks the same way but calls AddNewChildFolder for
 * any missing name; that method reuses a stored folder of that name or adds a new row, attaches it
 * as a child and saves the dataset through FolderDO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Extensions;
using log4net;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Data.DataBrowser
{
    /// <summary>
    /// Holds entries corresponding tos em kind of directory.
    /// </summary>
    public class Folder
    {
        #region Fields

        /// <summary>
        /// Used to log folders left out of the tree and to trace path lookups.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger (typeof (Folder));

        /// <summary>
        /// New top-level rows are added to this dataset's Folder table. For row-based folders it is
        /// taken from the row's own table.
        /// </summary>
        private readonly FolderDS folderDs;
        private readonly FolderType folderType;
        /// <summary>
        /// Null for the root built by CreateFolderTree. Every other folder wraps exactly one row.
        /// </summary>
        private readonly FolderDS.FolderRow folderRow;
        private readonly ISet<Folder> children;
        /// <summary>
        /// A null parent marks the top of a tree, and Path and GetPath then return an empty string.
        /// </summary>
        private Folder parent;

        #endregion

        #region Constructors

        /// <summary>
        /// Root constructor with no row and no parent; CreateFolderTree hangs the top-level folders
        /// under it.
        /// </summary>
        protected Folder (FolderDS folderDs, FolderType folderType)
        {
            this.folderDs = folderDs;
            this.folderType = folderType;
            folderRow = null;
            parent = null;
            children = new HashSet<Folder> ();
        }

        /// <summary>
        /// When searchForChildren is true, each folder scans every row of the table for rows whose
        /// parent OID equals its own OID. Each child found repeats the scan, so the whole subtree
        /// is built and the table is scanned once per folder.
        /// </summary>
        protected Folder (Folder parentFolder, FolderDS.FolderRow folderRow, bool searchForChildren)
        {
            folderDs = (FolderDS) folderRow.Table.DataSet;
            this.folderRow = folderRow;
            parent = parentFolder;
            folderType = FolderType.GetFolderType (folderRow.FolderType);
            children = new HashSet<Folder> ();

            if (searchForChildren)
            {
                var folderOid = folderRow.Folder_OID;

                foreach (FolderDS.FolderRow row in folderRow.Table.Rows)
                {
                    // Top-level rows are skipped before their parent OID is read, so they are
                    // never taken as children here.
                    if (!row.IsTopLevelFolder ())
                    {
                        var childOid = row.GetParentFolderOid ();

                        if (childOid.HasValue && childOid == folderOid)
                        {
                            AddChild (row, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a row with no parent and no child search; CreateFolderTree sets the parent links
        /// afterwards.
        /// </summary>
        protected Folder (FolderDS.FolderRow folderRow) : this ((Folder) null, folderRow, false)
        {
        }

        /// <summary>
        /// Creates an entry for the given folder row and reads in its sub structures.
        /// </summary>
        public Folder (Folder parentFolder, FolderDS.FolderRow folderRow) : this (parentFolder, folderRow, true)
        {
        }

        #endregion

        #region Methods of System.Object

        /// <summary>
        /// Two Folder objects for the same row share a hash code. Equals is not overridden, so sets
        /// still compare folders by reference.
        /// </summary>
        public override int GetHashCode ()
        {
            return folderRow.Folder_OID.GetHashCode ();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Works in two passes. Example: rows A (parent = RootFolderOid), B (parent A) and C
        /// (parent OID not among the loaded rows of this type) put A under the result and B under
        /// A, while C is logged and left out. Rows with a null parent OID are skipped without a log
        /// entry.
        /// </summary>
        public static Folder CreateFolderTree (FolderDS folderDs, FolderType folderType)
        {
            var result = new Folder (folderDs, folderType);

            IDictionary<Guid, Folder> folderMap = new Dictionary<Guid, Folder> ();

            for (int i = 0; i < folderDs.Folder.Count; i++)
            {
                var folder = folderDs.Folder [i];

                // Only rows of the requested type enter the map. A repeated OID keeps the Folder
                // built from the last such row.
                if (folder.FolderType == (int) folderType)
                {
                    Folder fol = new Folder (folder);
                    folderMap [folder.Folder_OID] = fol;
                }
            }

            // Linking runs only after the map is complete, so a child listed before its parent
            // still finds it.
            foreach (var folder in folderMap.Values)
            {
                if (!folder.FolderRow.IsParent_Folder_OIDNull ())
                {
                    if (folder.folderRow.Parent_Folder_OID == folderType.RootFolderOid)
                    {
                        result.AddChild (folder);
                    }
                    else if (!folderMap.ContainsKey (folder.FolderRow.Parent_Folder_OID))
                    {
                        Log.Info ("Folder " + folder.FolderRow.Name + " has no (accessible) parent!");
                    }
                    else
                    {
                        folderMap [folder.FolderRow.Parent_Folder_OID].AddChild (folder);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The new Folder's constructor already sets this folder as its parent, so only the set
        /// insert is needed here.
        /// </summary>
        protected Folder AddChild (FolderDS.FolderRow row, bool searchForChildren)
        {
            var subEntry = new Folder (this, row, searchForChildren);

            children.Add (subEntry);

            return subEntry;
        }

        /// <summary>
        /// Links a Folder that was built elsewhere and overwrites its previous parent. Adding the
        /// same instance twice leaves the set unchanged.
        /// </summary>
        protected void AddChild (Folder childFolder)
        {
            childFolder.Parent = this;
            children.Add (childFolder);
        }

        #endregion

        #region Properties

        public FolderDS.FolderRow FolderRow
        {
            [DebuggerStepThrough]
            get { return folderRow; }
        }

        public Folder Parent
        {
            [DebuggerStepThrough]
            get { return parent; }
            [DebuggerStepThrough]
            set { parent = value; }
        }

        public ISet<Folder> Children
        {
            [DebuggerStepThrough]
            get { return children; }
        }

        public string Name => folderRow.Name;


        /// <summary>
        /// Linear scan using ordinal, case-sensitive string equality. It returns null when nothing
        /// matches. If two children share a name, set order decides which one is returned.
        /// </summary>
        public Folder GetChildFolder (string folderName)
        {
            foreach (Folder folder in children)
            {
                if (folder.Name == folderName)
                {
                    return folder;
                }
            }

            return null;
        }


        /// <summary>
        /// Joins names from the top down. A folder B under A under the root gives "/A/B", and the
        /// root itself gives "".
        /// </summary>
        public string Path
        {
            get
            {
                return parent == null ? "" : parent.Path + "/" + folderRow.Name;
            }
        }

        /// <summary>
        /// Joins the parent's Path and this folder's name with pathDelimiter, and returns "" at the
        /// top.
        /// </summary>
        public string GetPath (char pathDelimiter)
        {
            return parent == null ? "" : parent.Path + pathDelimiter + folderRow.Name;
        }

        /// <summary>
        /// Searches for a folder within the called entry defined by it's path
        /// (which is a concatenation of folder names seperated with slashes).
        /// </summary>
        /// <param name="folderPath">The path to the folder separated by slashes</param>
        /// <returns>The searched folder if it already exists; otherwise null</returns>
        public Folder GetFolder (string folderPath)
        {
            // Empty segments are dropped, so "/A//B/" resolves like "A/B". An empty path returns
            // this folder itself.
            Folder current = this;

            foreach (string pathPart in folderPath.Split(new char[] {'/'},
                      StringSplitOptions.RemoveEmptyEntries))
            {
                current = current.GetChildFolder (pathPart);

                if (current == null)
                {
                    return null;
                }
            }

            return current;
        }

        /// <summary>
        /// Same as GetFolder (string)
        /// </summary>
        /// <param name="folderPath">The path to the folder separated by pathDelimiter</param>
        /// <param name="pathDelimiter">Delimiter used to separate path parts</param>
        public Folder GetFolder (string folderPath, char pathDelimiter)
        {
            Folder current = this;

            // Each matched step is logged at Debug, and the first missing step is logged at Warn
            // before null is returned.
            foreach (string pathPart in folderPath.Split(new char[] {pathDelimiter}, StringSplitOptions.RemoveEmptyEntries))
            {
                current = current.GetChildFolder (pathPart);

                if (current == null)
                {
                    Log.Warn ("GetFolder pathPart NotFound: " + folderPath);
                    return null;
                }

                Log.Debug ("GetFolder pathPart Found: " + current.GetPath (pathDelimiter));
            }

            return current;
        }

        /// <summary>
        /// Searches for a folder within the called entry defined by it's path
        /// (which is a concatenation of folder names seperated with slashes).
        /// If a folder is not found it will be created.
        /// </summary>
        /// <param name="folderPath">The path to the folder separated by slashes</param>
        /// <returns>The searched folder</returns>
        public Folder CreateFolderPath (string folderPath)
        {
            // A null path returns null. "" or "/" splits to no parts, so the recursion returns
            // this folder.
            if (!String.IsNullOrEmpty (folderPath) && folderPath [0] == '/')
            {
                folderPath = folderPath.Substring (1);
            }

            if (folderPath != null)
            {
                String[] path = folderPath.Split (new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
                return CreateFolderPath (path, 0);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Recursively creates folders along a given path
        /// </summary>
        /// <param name="folderPath">The Path to the folder</param>
        /// <param name="currentPosition">The current part of the path that is to be created</param>
        /// <returns>The created folder</returns>
        protected Folder CreateFolderPath (String[] folderPath, int currentPosition)
        {
            // Once every part has been consumed, the deepest folder reached is the result.
            if (currentPosition >= folderPath.Length)
            {
                return this;
            }

            // Every folder created along a path uses the NONE group inheritance option.
            var folderCreationOption = new FolderCreationOption (FolderCreationGroupInheritanceEnum.NONE);
            // The lock covers both the lookup and any creation, so two callers cannot add the same
            // name under one folder at once. The recursion into the child takes the child's lock
            // while this one is still held, so locks are taken from the top of the path downward.
            lock (this)
            {
                Folder child = GetChildFolder (folderPath [currentPosition]) ?? 
                               AddNewChildFolder (folderPath [currentPosition], null, folderCreationOption);
                return child.CreateFolderPath (folderPath, currentPosition + 1);
            }
        }

        /// <summary>
        /// Asks FolderDO for stored folders under this folder, using Guid.Empty at the root. If one
        /// has the requested name, it is imported and reused; otherwise a new row is built. In both
        /// cases the row is attached as a child without a child search, and its dataset is saved.
        /// </summary>
        public Folder AddNewChildFolder (String folderName, String memo, FolderCreationOption folderCreationOption)
        {
            FolderDO folderDo = new FolderDO ();
            FolderDS existingFolders = new FolderDS ();
            FolderDS.FolderRow folder_deleted = null;
            folderDo.GetFolders (folderRow == null ? Guid.Empty : folderRow.Folder_OID, existingFolders, false, folderType);

            foreach (FolderDS.FolderRow folder in existingFolders.Folder)
            {
                // The first stored folder with an exactly equal name is reused.
                if (folder.Name == folderName)
                {
                    folder_deleted = folder;
                    break;
                }
            }

            var userState = ServiceLocator.ObjectFactory.Create<IUserState> ();

            if (folder_deleted == null)
            {
                // Under a real folder, the new row goes into the same table with this folder's OID
                // as its parent and the same type code.
                if (folderRow != null)
                {
                    folder_deleted = ((FolderDS.FolderDataTable) folderRow.Table).AddFolderRow (
                        SequentialGuidCreator.NewGuid (), folderRow.Folder_OID, folderRow.FolderType,
                        folderName, memo, DateTime.UtcNow, DateTime.UtcNow,
                        (string) null, LifeCycleStatus.CREATION.Code, Passed.UNDEFINED.Code, Guid.Empty,
                        userState.GetUserId (),
                        0, 0, 0, Guid.Empty, "", "", "");
                }
                else
                {
                    // Under the root, the parent OID ends up as the type's RootFolderOid, the
                    // value CreateFolderTree uses to place folders directly under the root.
                    folder_deleted = folderDs.Folder.NewFolderRow ();
                    folder_deleted.Folder_OID = SequentialGuidCreator.NewGuid ();
                    folder_deleted.SetParent_Folder_OIDNull ();
                    folder_deleted.FolderType = (int) folderType;
                    folder_deleted.Name = folderName;
                    folder_deleted.Memo = memo;
                    folder_deleted.CreationDate = DateTime.UtcNow;
                    folder_deleted.ModificationDate = DateTime.UtcNow;
                    folder_deleted.SetIDNull ();
                    folder_deleted.Status = LifeCycleStatus.CREATION.Code;
                    folder_deleted.Passed = Passed.UNDEFINED.Code;
                    folder_deleted.ColibriUser = userState.GetUserId ();
                    folder_deleted.RecordStatus = 0;
                    folder_deleted.Parent_Folder_OID = folderType.RootFolderOid;
                    folderDs.Folder.AddFolderRow (folder_deleted);
                }

                // These optional columns are cleared for both kinds of new row.
                folder_deleted.SetSlot_OIDNull ();
                folder_deleted.SetStrategyCodeNull ();
                folder_deleted.SetSharedBlob_OIDNull ();
                folder_deleted.SetSharedBlobDataNull ();
                folder_deleted.SetQCMethodNameNull ();
                folder_deleted.SetColorPreviewNull ();

                // Passes the new row's dataset, its OID and the creation option to FolderBO for
                // the folder's access entries.
                FolderBO.AddFolderAccessFromParentFolder ((FolderDS) folder_deleted.Table.DataSet, folder_deleted.Folder_OID,
                    folderCreationOption);
            }
            else
            {
                // ImportRow copies the stored row and its group rows into this dataset. The row is
                // then looked up again by OID so that later edits and the save act on the copy,
                // not on the row in existingFolders.
                folderDs.Folder.ImportRow (folder_deleted);

                foreach (FolderDS.UserGroup_FolderRow user_group_folder in folder_deleted.GetUserGroup_FolderRows ())
                {
                    folderDs.UserGroup_Folder.ImportRow (user_group_folder);
                }

                folder_deleted = folderDs.Folder.FindByFolder_OID (folder_deleted.Folder_OID);


                // Only when a principal is set does the reused folder also get an entry for the
                // user's default folder-access group.
                if (userState.Principal != null)
                {
                    var defaultGroupOid = userState.GetFolderAccessDefaultGroupOid (ServiceLocator.ObjectFactory.Create<IColibriLogger> ());

                    var groupName = GroupNameExtensions.GetGroupName (
                        ServiceLocator.ObjectFactory.Create<IColibriUserGroupCache> (), defaultGroupOid, CancellationToken.None);
                    folderDs.UserGroup_Folder.AddUserGroup_FolderRow (
                        SequentialGuidCreator.NewGuid (),
                        defaultGroupOid,
                        folder_deleted, 0, false, groupName);
                }

                folder_deleted.ModificationDate = DateTime.UtcNow;
            }

            // The save uses the dataset that holds the row, which for a child is its parent's
            // table.
            Folder result = AddChild (folder_deleted, false);
            folderDo.SaveFolders ((FolderDS) folder_deleted.Table.DataSet);

            return result;
        }

        /// <summary>
        /// Depth-first search that checks this folder before its children and returns the first
        /// match or null. The root has no row, so it is never matched itself.
        /// </summary>
        public Folder SearchChild (Guid folderOid)
        {
            if (folderRow != null && folderOid == folderRow.Folder_OID)
            {
                return this;
            }

            foreach (Folder folder in children)
            {
                Folder found = folder.SearchChild (folderOid);

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        #endregion
    }
}
