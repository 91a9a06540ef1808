/*
 * Fills the detail view of a folder node with the jobs, or the templates, held in that folder,
 * using a JobListControl grid. Assigning a FolderNode to Node reloads the grid through UpdateData,
 * which loads the folder's children and reselects the job last remembered for that folder in
 * OpenFoldersKeeper. Moving the grid focus stores the job back there. A double-click raises
 * OnDoubleClick with the selected job.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Domain.Constants;
using Selratia.BusinessObject;

using DevExpress.XtraGrid.Views.Base;

namespace Selratia.DataBrowser.Explorer.DataView
{
  public class JobDetailControl : IDetailControl
  {
    protected JobListControl jobListControl;
    protected FolderNode folderNode;

    public JobDetailControl()
    {      
      jobListControl = new JobListControl();
      // A double-click raises OnDoubleClick only when a job is selected.
      jobListControl.Grid.DoubleClick += new EventHandler(jobListControl_DoubleClick);
      jobListControl.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
    }

    private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      if (folderNode != null)
      {
        // No item is remembered when the new or the previous focused row handle is int.MinValue,
        // as the grid has no row at one end of the move.
        if (jobListControl.GridView.FocusedRowHandle != int.MinValue &&
            e.PrevFocusedRowHandle != int.MinValue)
        {
          OpenFoldersKeeper.Instance.SetLastSelectedItem(folderNode.Folder.OID, jobListControl.SelectedJob.OID);
        }
        // Called on every focus change, even when no item was remembered.
        folderNode.SetOpenFolder();
      }
    }

    private void jobListControl_DoubleClick(object sender, EventArgs e)
    {
      object selectedItem = SelectedItem;
      if (selectedItem != null)
      {
        if (OnDoubleClick != null)
          OnDoubleClick(new DoubleClickEvent(selectedItem));
      }
    }

    public virtual Control Control
    {
      get { return jobListControl; }
    }

    public IExplorerNode Node
    {
      set
      {
        // A value that is not a FolderNode is ignored, so the previous folder and grid contents
        // stay.
        if (value is FolderNode)
        {
          folderNode = value as FolderNode;
          UpdateData();
        }
      }
    }

    public object SelectedItem
    {
      get { return jobListControl.SelectedJob; }
    }

    public void SetSelectedItem(object select)
    {
      jobListControl.SelectedJob = (IJob)select;
    }

    public int SelectedItemIndex
    {
      get { return jobListControl.SelectedIndex; }
    }

    public void SetSelectedItemIndex(int index)
    {
      jobListControl.SelectedIndex = index;
    }

    public event DoubleClickEventHandler OnDoubleClick;

    public void UpdateFolderAccess()
    {      
    }

    public IList ItemList
    {
      get 
      {
        // The grid's data source is passed through unchanged, so FolderExplorerForm checks names
        // against the rows that are loaded.
        return (IList)(object)jobListControl.GridView.DataSource;
      }
    }

    public IList SelectedItemList
    {
      get 
      {
        // Holds at most one element, since the grid gives a single selected job.
        List<object> itemsList = new List<object>();
        object selectedassay = SelectedItem;
        if (selectedassay != null)
        {
          itemsList.Add(selectedassay);
        }
        return itemsList;
      }
    }

    public void UpdateData()
    {
      // With no folder node, the empty list is loaded, which clears the grid.
      List<IFolder> list = new List<IFolder>();
      
      if (folderNode == null)
      {
        jobListControl.SetData(list.GetEnumerator());
      }
      else
      {
        IFolder folder = folderNode.Folder;

        if (folder != null)
        {
          // A QcTemplateFolder loads QcTemplate children; every other folder type loads QcJob
          // children.
          FolderType type = FolderType.QcJob;
          if (folder.FolderType == FolderType.QcTemplateFolder)
          {
              type = FolderType.QcTemplate;
          }

          FolderCollectionImpl folderCollection = new FolderCollectionImpl(type, folder.OID);
          folderCollection.GetChildrenOfFolder(list, folder.OID);
        }

        jobListControl.SetData(list.GetEnumerator());

        if (folder != null)
        {
          // Guid.Empty means nothing is remembered for this folder, and the selection is left as
          // SetData set it.
          Guid lastSelected = OpenFoldersKeeper.Instance.GetLastSelectedItem(folder.OID);
          if (lastSelected != Guid.Empty)
          {
            // Rows are scanned in order, so the first job whose OID matches becomes selected, by
            // its position in the grid.
            IList<IJob> jobs = jobListControl.GridView.DataSource as IList<IJob>;
            int index = 0;
            foreach (IJob job in jobs)
            {
              if (job.OID == lastSelected)
              {               
                SetSelectedItemIndex(index);
                break;
              }
              ++index;
            }
          }
        }
      }
      
    }
  }
}
