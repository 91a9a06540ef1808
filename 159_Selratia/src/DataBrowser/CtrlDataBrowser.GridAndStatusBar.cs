/*
 * Drives the grid half of the data browser. It builds the product-template context menu from the
 * grid selection and clipboard state. It reacts to grid selection changes by starting colorant-set
 * work and raising the selected-item event. It reloads the grid by replaying the tree selection.
 * The database-work begin and end handlers share the callsToDbBegin counter, so the wait cursor
 * clears only once the end calls balance the begin calls. The status bar captions are refreshed
 * after every selection change and after each end of database work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser
{
  /// <summary>
  /// UserControl that works as tree-based database explorer.
  /// On the left side, a tree shows the contents from the tree-based DB.
  /// On the right side, a grid shows the contents of the node selected.
  /// </summary>
  public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
  {
    #region Private methods

    /// <summary>
    /// Create the list of productsTemplates.
    /// </summary>
    private void CreateProductTemplatesContextMenu(IList<ProductTemplate> productTemplates, GridView gv)
    {
      // Copy, cut, delete, rename and select-all need existing templates, but the paste check
      // below runs even for an empty list.
      if (productTemplates.Count > 0)
      {
        if (gv.SelectedRowsCount > 0)
        {
          this.popupMenu.ItemLinks.Add(cmdCopyProductTemplate);
          this.popupMenu.ItemLinks.Add(cmdCutProductTemplate);
          this.popupMenu.ItemLinks.Add(cmdDeleteProductTemplate);
        }

        // Rename is offered only when exactly one row is selected.
        if (gv.SelectedRowsCount == 1)
        {
          this.popupMenu.ItemLinks.Add(cmdRenameProductTemplate);
        }

        // Select-all goes into a new menu group and appears only when the grid allows multiple
        // selection.
        if (gridObjectsList.OptionsSelection.MultiSelect)
        {
          popupMenu.ItemLinks.Add(cmdGridSelectAll).BeginGroup = true;
        }
      }

      // The first tuple item says whether paste is allowed, and the second holds the reason it is
      // refused, which is logged.
      var respPaste = clipboardHelper.IsPasteCmdAllowed(FolderType.ProductTemplate, typeof(ProductTemplate), null, CancellationToken.None);
      if (respPaste.Item1)
      {
        this.popupMenu.ItemLinks.Add(cmdPasteProductTemplate);
      }
      else
      {
        Log?.WarnFormat("No paste of ProductTemplate: '{0}'.", respPaste.Item2);
      }

      // The popup opens at the mouse only if at least one item link is present.
      if (this.popupMenu.ItemLinks.Count > 0)
      {
        // ...finally show the menu.
        this.popupMenu.ShowPopup(Control.MousePosition);
      }
    }

    /// <summary>
    /// This method is called to check whether the ContentsList highlighted
    /// row has changed, usually because the user has used the keyboard or the
    /// mouse. When it happens, the selected object sends an event to its parent
    /// to notify dependent property grids and details control.
    /// </summary>
    /// <param name="sender">Sending object.</param>
    /// <param name="e">Event arguments.</param>
    private void GridObjectsListSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      GridView gv = (GridView)gridDb.DefaultView;
      if (gv.SelectedRowsCount > 0)
      {
        int[] selectedRows = gv.GetSelectedRows();
        var dv = gv.DataSource as DataView;
        // Colorant-set work starts only when the view is bound to a ColorantSetListDS, and only
        // for the first entry returned by GetSelectedRows.
        if (dv != null && dv.Table.DataSet is ColorantSetListDS)
        {
          ColorantSetListDS.ColorantSetRow row = (ColorantSetListDS.ColorantSetRow) gv.GetDataRow(selectedRows[0]);
          RunColorantSetWorker(row);
        }
      }

      object o = GetSelectedItem(false);
      if (o != null)
      {
        if (OnSelectGridItemChanged != null)
        {
          OnSelectGridItemChanged(this, new SelratiaObjectEventArgs(o));
        }
      }
      UpdateStatusBar();
    }

    public void RefreshGridView()
    {
      // Reloading reuses the tree's after-select handler for the current node, with a null sender.
      TreeDbAfterSelect(null, new TreeViewEventArgs(currentTreeNode));
    }

    public void RefreshGridView(Guid objectToSelect)
    {
      if (currentTreeNode != null)
      {
        // The object to select is stored as the last selected item under the current node's OID
        // before the reload, and this is skipped when no node is current.
        OpenFoldersKeeper.Instance.SetLastSelectedItem(currentTreeNode.OID, objectToSelect);
      }
      RefreshGridView();
    }

    private void OnDatabaseWorkBegin(object sender, EventArgs e)
    {
      Form form = FindForm();
      if (form is not null)
      {
        form.UseWaitCursor = true;
        Cursor = Cursors.WaitCursor;
        // The counter only grows while the control sits on a form, and it is changed under a lock
        // on the form's cursor object.
        lock (form.Cursor)
        {
          callsToDbBegin++;
        }
      }
    }

    private void OnDatabaseWorkEnd(object sender, EventArgs e)
    {
      // Once the control is disposed, neither the cursor nor the status bar is touched.
      if (!IsDisposed)
      {
        Form form = FindForm();
        if (form is not null)
        {
          lock (form.Cursor)
          {
            callsToDbBegin--;
            // Two begins followed by two ends bring the counter to 0, which restores the cursors
            // and hides the glass pane. An extra end is clamped back to 0 rather than left
            // negative.
            if (callsToDbBegin <= 0)
            {
              callsToDbBegin = 0;
              form.UseWaitCursor = false;
              Cursor = Cursors.Default;
              ActivateGlassPane(false);
            }
          }
        }
        UpdateStatusBar();
      }
    }

    private void UpdateStatusBar()
    {
      if (gridDb.DefaultView is GridView gv)
      {
        // The two status items are created on the first call, and the second one starts a new
        // group.
        if (barStatusBar.ItemLinks.Count == 0)
        {
          BarStaticItem barItem1 = new BarStaticItem();
          barItem1.Border = BorderStyles.NoBorder;
          barStatusBar.ItemLinks.Add(barItem1);
          BarStaticItem barItem2 = new BarStaticItem();
          barItem2.Border = BorderStyles.NoBorder;
          barStatusBar.ItemLinks.Add(barItem2, true);
        }
        // A RowCount of 1 picks BrowserItem, while 0 or 5 pick BrowserItems.
        barStatusBar.ItemLinks[0].Caption = string.Format(
          gv.RowCount == 1 ? Lit.GetLiteral("BrowserItem", gv.RowCount) : Lit.GetLiteral("BrowserItems", gv.RowCount));
        if (barStatusBar.ItemLinks.Count > 1)
        {
          // The selection count shows only while the grid has focus; otherwise the second caption
          // is cleared.
          if (gv.SelectedRowsCount > 0 && WhereIsFocus == WhereIsFocusEnum.FocusGrid)
          {
            barStatusBar.ItemLinks[1].Caption = string.Format(
              gv.SelectedRowsCount == 1 ? Lit.GetLiteral("BrowserSelectedItem", gv.SelectedRowsCount) : Lit.GetLiteral("BrowserSelectedItems", gv.SelectedRowsCount));
          }
          else
          {
            barStatusBar.ItemLinks[1].Caption = string.Empty;
          }

        }
      }
    }
    #endregion //Private methods
  } // class CtrlDataBrowser.
} // namespace Colibri.DataBrowser
