/*
 * Shows the results stored on a recipe folder in a RecipeResultGrid. Setting Node stores a
 * FolderNode and calls UpdateData, which binds the folder's ResultBO dataset to the grid. A grid
 * row can hold several results of different types, so the selection members return fixed values
 * and the setters do nothing. ItemList builds result objects from the visible rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.DataBrowser.Explorer.DataView
{
    internal class RecipeDetailControl : IDetailControl
    {        
        private readonly RecipeResultGrid recipeResultGrid;        
        private FolderNode folderNode;

        public RecipeDetailControl()
        {            
            recipeResultGrid = new RecipeResultGrid();
            recipeResultGrid.Grid.DoubleClick += new EventHandler(grid_DoubleClick);
            recipeResultGrid.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
        }

        /// <summary>
        /// Only refreshes the open-folder state. Unlike the sample and job controls, it records no
        /// last-selected item.
        /// </summary>
        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (folderNode != null)
            {
                folderNode.SetOpenFolder();
            }
        }

        public System.Windows.Forms.Control Control
        {
            get
            {
                return recipeResultGrid;
            }
        }
        
        /// <summary>
        /// SelectedItem is never null, so OnDoubleClick is raised whenever a handler is attached,
        /// and it carries the boxed value 0.
        /// </summary>
        private void grid_DoubleClick(object sender, EventArgs e)
        {
            object item = SelectedItem;
            if (item != null && OnDoubleClick != null)
            {
                OnDoubleClick(new DoubleClickEvent(item));
            }            
        }



        public IExplorerNode Node
        {
            set
            {
                // A value that is not a FolderNode is ignored, and the previous data stays in
                // place.
                if (value is FolderNode)
                {
                    this.folderNode = value as FolderNode;
                    UpdateData();
                }
            }
        }

        public object SelectedItem
        {
            get
            {
                // Because this is a result gridview, there's no a single, concrete object of Result in DetailControl to pass to Workflow, as 
                // 1. different result has different type, such as R300 result, NSwatch result...
                // 2. one gridview row contains maybe several result (like MeasRecipeResult with several result sequences inside.
                // so 'SelectedItem' could NOT be a single Result... Just set to 0.
                return 0; 
            }
        }

        public void SetSelectedItem(object select)
        {
        }

        /// <summary>
        /// Always 0, to match SelectedItem.
        /// </summary>
        public int SelectedItemIndex
        {
            get { return 0; }
        }

        public void SetSelectedItemIndex(int index)
        {
        }


        public event DoubleClickEventHandler OnDoubleClick;

        public void UpdateFolderAccess()
        {
        }

        /// <summary>
        /// Makes a new RecipeResultImpl from each row's Result_OID, in the order of the grid's
        /// current DataView. A grid showing three rows therefore gives three results in the order
        /// they are shown.
        /// </summary>
        public System.Collections.IList ItemList
        {
            get 
            {
                List<RecipeResultImpl> results = new List<RecipeResultImpl>();
                System.Data.DataView dataView = (System.Data.DataView)this.recipeResultGrid.GridView.DataSource;

                for (int i = 0; i < dataView.Count; i++)
                {
                    Selratia.Biz.Datasets.ResultDS.ResultRow resultRow = (Selratia.Biz.Datasets.ResultDS.ResultRow)dataView[i].Row;
                    RecipeResultImpl result = new RecipeResultImpl(resultRow.Result_OID);
                    results.Add(result);
                }

                return results; 
            }
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public System.Collections.IList SelectedItemList
        {
            get 
            {
                // ref SelectedItem() - the SelectedItem is not a single concrete result, cannot return here.
                return null; 
            }
        }             

        public void UpdateData()
        {
            // Only a RecipeFolderNode with a folder loads data, and its folder is cast to
            // FolderImpl to reach ResultBO. Any other node leaves the grid unchanged.
            if (this.folderNode is RecipeFolderNode)
            {
                Selratia.Biz.Interfaces.IFolder folder = this.folderNode.Folder;
                if (folder != null)
                {
                    Selratia.Biz.Datasets.ResultDS resultData = ((FolderImpl)folder).ResultBO;
                    this.recipeResultGrid.SetDataSource(resultData);
                }
            }
        }
    }
}
