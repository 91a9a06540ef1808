/*
 * Gives lazy, cached access to the folders of one folder type, either as a whole set or as the
 * children of one parent folder, through a FolderBO fetched from the persistence manager.
 * GetFolderBo loads the FolderBO on first use, and enumeration, child lookup and subfolder
 * creation all read through it. Save, Reload and CreateSubFolder drop the cached FolderBO so the
 * next access fetches fresh data. Folder wrappers come from the business object factory, with a
 * custom-properties type chosen from the folder type.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.BusinessLayer;

#endregion

namespace Selratia.BusinessObject
{
    public class FolderCollectionImpl
    {
        // ReSharper disable InconsistentNaming
        private readonly bool childrenList;
        /// <summary>
        /// Cached FolderBO; null until the first GetFolderBo call, and null again after Save,
        /// Reload or CreateSubFolder.
        /// </summary>
        private FolderBO folderBo;
        private readonly FolderType folderType;
        private readonly Guid parentFolderOid = Guid.Empty;
        /// <summary>
        /// Defaults to true and is passed on only by the child-folder query; the top-level query
        /// ignores it.
        /// </summary>
        private readonly bool withUserGroupCheck = true;
        public FolderCollectionImpl(FolderType folderType)
        {
            this.folderType = folderType;
        }

        public FolderCollectionImpl(FolderType folderType, Guid parentFolder)
        {
            this.folderType = folderType;
            parentFolderOid = parentFolder;
            childrenList = true;
        }

        /// <summary>
        /// Chains to the parent-folder constructor so childrenList is set before the check flag is
        /// overridden.
        /// </summary>
        public FolderCollectionImpl(FolderType folderType,Guid parentFolder, bool withUserGroupCheck): this(folderType, parentFolder)
        {
            this.withUserGroupCheck = withUserGroupCheck;
        }

        public FolderBO GetFolderBo()
        {
            if (folderBo == null)
            {
                // childrenList is true only when a parent folder was given, which selects the
                // child-folder query.
                if (childrenList)
                {
                    folderBo = SelratiaPersistenceManager.Instance.GetChildFolderBO(FolderType, parentFolderOid, withUserGroupCheck);
                }
                else
                {
                    folderBo = SelratiaPersistenceManager.Instance.GetFolderBO(FolderType, Guid.Empty);
                }
            }
            return folderBo;
        }


        public FolderType FolderType => folderType;

        
        public void Save()
        {
            // Does nothing when nothing was loaded; after saving, the cache is cleared so later
            // reads see the stored state.
            if (folderBo != null)
            {
                SelratiaPersistenceManager.Instance.Save(folderBo);
                folderBo = null;
            }
        }

        public void Reload()
        {
            folderBo = null;
        }


        public IEnumerator<IFolder> GetFolderEnum()
        {
            // Collects the wrappers into a list first and returns that list's enumerator, so the
            // returned sequence is fixed at call time.
            List<IFolder> folderList = new List<IFolder>();

            IEnumerator rowEnum = GetFolderBo().Folder.GetEnumerator();
            while (rowEnum.MoveNext())
            {
                FolderDS.FolderRow folderRow = (FolderDS.FolderRow)rowEnum.Current;
                // Rows marked deleted but not yet saved remain in the table and are skipped here.
                if(folderRow.RowState != DataRowState.Deleted)
                {
                    folderList.Add(ColibriBusinessObjectFactory.CreateFolder(GetFolderBo(), folderRow, GetPropertiesTableName()));
                }
            }
            return folderList.GetEnumerator();
        }

        public IList<IFolder> GetChildrenOfFolder(IList<IFolder> list, Guid parentFolderGuid)
        {
            FolderBO folderBo = GetFolderBo();
            // An empty GUID asks for top-level folders; a parent with no entry in the
            // parent-to-children map adds nothing, and the caller's list is returned in every case
            // with any found folders appended.
            if (parentFolderGuid == Guid.Empty)
            {
                IList<FolderDS.FolderRow> folderRows = folderBo.GetTopLevelFolders();
                FillFolderList(list, folderBo, folderRows);
            }
            else if (folderBo.GetParentToChildrenRows().ContainsKey(parentFolderGuid))
            {
                IList<FolderDS.FolderRow> folderRows = folderBo.GetParentToChildrenRows()[parentFolderGuid];
                FillFolderList(list, folderBo, folderRows);
            }
            return list;
        }

        private void FillFolderList(ICollection<IFolder> list, FolderBO theFolderBo, IEnumerable<FolderDS.FolderRow> folderRows)
        {
            foreach (FolderDS.FolderRow row in folderRows)
            {
                list.Add(ColibriBusinessObjectFactory.CreateFolder(theFolderBo, row, GetPropertiesTableName()));
            }
        }

      
        /// <summary>
        /// Brand maps to BRAND, QcJob to JOB, and every other type to FOLDER.
        /// </summary>
        private CustomPropertiesType GetPropertiesTableName()
        {
            if (FolderType == FolderType.Brand)
            {
                return CustomPropertiesType.BRAND;
            }
            if(FolderType == FolderType.QcJob)
            {
                return CustomPropertiesType.JOB;
            }
            return CustomPropertiesType.FOLDER;
        }

        public IFolder CreateSubFolder(Guid parentFolder, String name)
        {
            IFolder folder = ColibriBusinessObjectFactory.CreateFolder(FolderType, GetPropertiesTableName());
            // An empty parent places the new folder under the folder type's root folder.
            if (parentFolder != Guid.Empty)
            {
                folder.ParentFolder_OID = parentFolder;
            }
            else
            {
                folder.ParentFolder_OID = folderType.RootFolderOid;
            }
            folder.Name = name;
            folder.AddFolderAccessFromParentFolder();
            folder.Save();
            // Drops the cached FolderBO, including any unsaved changes in it, so the next read
            // includes the saved folder.
            Reload();
            return folder;
        }
    } // end of FolderCollectionImpl.cs
}
