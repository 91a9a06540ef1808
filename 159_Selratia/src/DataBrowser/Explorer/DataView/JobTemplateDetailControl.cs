/*
 * Lists the templates and jobs in a folder, in a JobGrid. Setting Node stores the folder node,
 * fills the grid from two folder collections and reselects the item last remembered for that
 * folder in OpenFoldersKeeper. Moving the focus records the new job in OpenFoldersKeeper and calls
 * SetOpenFolder on the node. Double-clicking raises OnDoubleClick with the selected job.
 * UpdateData does nothing, so the grid is reloaded only when Node is set again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Domain.Constants;
using DevExpress.XtraGrid.Views.Base;
using Selratia;

namespace Selratia.DataBrowser.Explorer.DataView
{
    public class JobTemplateDetailControl : IDetailControl
    {
        protected JobGrid jobGrid;
        protected FolderNode folderNode;

        /// <summary>
        /// Handlers are attached before SetTemplateGrid, so the grid is wired up before it is set
        /// up as a template grid.
        /// </summary>
        public JobTemplateDetailControl()
        {
            jobGrid = new JobGrid();
            jobGrid.Grid.DoubleClick += new EventHandler(jobGrid_DoubleClick);
            jobGrid.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
            jobGrid.SetTemplateGrid();
        }

        /// <summary>
        /// The selection is saved only when neither the current nor the previous row handle is
        /// int.MinValue. Focus moving from or to no row therefore leaves the stored item as it was.
        /// SetOpenFolder runs in both cases.
        /// </summary>
        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (folderNode != null)
            {
                if (jobGrid.GridView.FocusedRowHandle != int.MinValue && e.PrevFocusedRowHandle != int.MinValue)
                {
                    OpenFoldersKeeper.Instance.SetLastSelectedItem(folderNode.Folder.OID, jobGrid.SelectedJob.OID);
                }
                folderNode.SetOpenFolder();
            }
        }

        /// <summary>
        /// Raised only when a job is selected and at least one handler is attached.
        /// </summary>
        private void jobGrid_DoubleClick(object sender, EventArgs e)
        {
            object item = SelectedItem;
            if (item != null && OnDoubleClick != null)
            {
                OnDoubleClick(new DoubleClickEvent(item));
            }
        }

        public System.Windows.Forms.Control Control
        {
            get
            {
                return jobGrid;
            }
        }

        public IExplorerNode Node
        {
            set
            {
                // A value that is not a FolderNode is ignored, and the previous node and grid data
                // stay in place.
                if (value is FolderNode)
                {
                    this.folderNode = value as FolderNode;
                    IFolder folder = folderNode.Folder;
                    List<IFolder> folderList = new List<IFolder>(); 
                    if (folder != null)
                    {
                        // Both collections are rooted at the folder's OID and add to the same
                        // list, so templates come first and jobs after them.
                        FolderCollectionImpl tplFolderCollection = new FolderCollectionImpl(FolderType.QcTemplate, folder.OID);
                        tplFolderCollection.GetChildrenOfFolder(folderList, folder.OID);

                        FolderCollectionImpl jobFolderCollection = new FolderCollectionImpl(FolderType.QcJob, folder.OID);
                        jobFolderCollection.GetChildrenOfFolder(folderList, folder.OID);
                    }

                    // Runs even for a root node with no folder, in which case the empty list
                    // clears the grid.
                    jobGrid.SetData(folderList.GetEnumerator());

                    if (folder != null)
                    {
                        // Guid.Empty means nothing is remembered. Otherwise the grid's row list is
                        // searched, and the position of the first matching OID is selected. If the
                        // item has gone, nothing is selected.
                        Guid lastSelectedItemOid = OpenFoldersKeeper.Instance.GetLastSelectedItem(folder.OID);
                        if (lastSelectedItemOid != Guid.Empty)
                        {
                            List<IFolder> folders = jobGrid.GridView.DataSource as List<IFolder>;
                            int index = 0;
                            foreach (IFolder iFolder in folders)
                            {
                                if (iFolder.OID == lastSelectedItemOid)
                                {
                                    SetSelectedItemIndex(index);
                                    break;
                                }
                                index++;
                            }
                        }
                    }
                }
            }
        }

        public object SelectedItem
        {
            get
            {
                return jobGrid.SelectedJob;
            }
        }

        /// <summary>
        /// The argument is cast to IJob, so any other type throws InvalidCastException.
        /// </summary>
        public void SetSelectedItem(object select)
        {
            jobGrid.SelectedJob = (IJob)select;
        }

        public int SelectedItemIndex
        {
            get
            {
                return jobGrid.SelectedIndex;
            }
        }

        public void SetSelectedItemIndex(int index)
        {
            jobGrid.SelectedIndex = index;
        }


        public event DoubleClickEventHandler OnDoubleClick;

        public void UpdateFolderAccess()
        {
            jobGrid.UpdateFolderAccess();
        }

        public IList ItemList
        {
            get { return (IList)jobGrid.GridView.DataSource; }
        }

        /// <summary>
        /// Holds the single selected job, or nothing, because this grid is used for single
        /// selection here.
        /// </summary>
        public IList SelectedItemList
        {
            get
            {
                List<object> jobs = new List<object>();
                object job1 = SelectedItem;
                if (job1 != null)
                {
                    jobs.Add(job1);
                }
                return jobs;
            }
        }

        public void UpdateData()
        {

        }
    }
}
