/*
 * Extends the DevExpress grid control with a default view created by name, double-click shortcuts
 * for Excel export and print preview, and optional drag-and-drop reordering of rows.
 * AllowRowDropping wires the drag and paint handlers. The view's mouse handlers start a drag whose
 * payload is a GridHitInfo. DragOver then keeps the target row in DropTargetRowHandle, Paint draws
 * an indicator line from it, and DragDrop reports source and target through MoveRow.
 * DropTargetRowHandle is the state these handlers share, and -1 means no target.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Drawing;
using Selratia.Localization.Abstractions;

namespace Selratia.XtraGrid
{
    public class SelratiaGridControl : GridControl
    {
        public SelratiaGridControl()
        {
            DoubleClick += new EventHandler(SelratiaGridControl_DoubleClick);
        }

        private void SelratiaGridControl_Paint(object sender, PaintEventArgs e)
        {
            // Any negative handle, including -1 for no target, draws nothing.
            if(DropTargetRowHandle < 0)
            {
                return;
            }

            var view = (DevExpress.XtraGrid.Views.Grid.GridView)((GridControl)sender).MainView;
            var dataRowCount = view.DataRowCount;
            // A target equal to DataRowCount means the pointer is below the last row; DragOver
            // sets this value when the pointer is over empty space.
            var isAfterLast = DropTargetRowHandle == dataRowCount;

            if (!((view.GetViewInfo() as GridViewInfo) is GridViewInfo viewInfo))
            {
                return;
            }

            // No row exists at the after-last handle, so the indicator is anchored to the last
            // row's bounds instead.
            var info = viewInfo.GetGridRowInfo(isAfterLast ? DropTargetRowHandle - 1 : DropTargetRowHandle);

            if(info == null)
            {
                return;
            }

            Point p1, p2;
            // After-last draws along the bottom edge of the last row; otherwise the line goes one
            // pixel above the target row's top, between it and the row before.
            if (isAfterLast)
            {
                p1 = new Point(info.Bounds.Left, info.Bounds.Bottom - 1);
                p2 = new Point(info.Bounds.Right, info.Bounds.Bottom - 1);
            }
            else
            {
                p1 = new Point(info.Bounds.Left, info.Bounds.Top - 1);
                p2 = new Point(info.Bounds.Right, info.Bounds.Top - 1);
            }

            e.Graphics.DrawLine(Pens.Blue, p1, p2);
        }

        private void SelratiaGridControl_DragLeave(object sender, EventArgs e)
        {
            // Clearing the target repaints through the property setter, which removes the
            // indicator.
            DropTargetRowHandle = -1;
        }

        private void SelratiaGridControl_DragDrop(object sender, DragEventArgs e)
        {
            // MoveRow is raised only when the drag payload is a GridHitInfo, as started by the
            // view.
            if (e.Data.GetData(typeof(GridHitInfo)) is GridHitInfo info)
            {
                int sourceIndex = info.RowHandle;
                int targetIndex = DropTargetRowHandle;
                
                if (MoveRow != null)
                {
                    // The payload is {source handle, target handle}, and the target may equal the
                    // data row count, meaning after the last row. Example: dragging row 2 into
                    // empty space below 5 rows gives {2, 5}.
                    MoveRow(this, new int[] { sourceIndex, targetIndex });
                }
            }

            // The reset runs whether or not a row was moved.
            DropTargetRowHandle = -1;
        }

        private void SelratiaGridControl_DragOver(object sender, DragEventArgs e)
        {
            var grid = (GridControl)sender;
            var point = new Point(e.X, e.Y);
            // Drag coordinates arrive in screen space and must be converted to client space before
            // hit testing.
            point = grid.PointToClient(point);

            var view = grid.GetViewAt(point) as DevExpress.XtraGrid.Views.Grid.GridView;

            if (view == null)
            {
                return;
            }

            var info = view.CalcHitInfo(point);

            // Every DragOver writes the target, and each write invalidates the control, so the
            // indicator follows the pointer.
            DropTargetRowHandle = info.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.EmptyRow
                ? view.DataRowCount 
                : info.RowHandle;

            // A negative handle (no row under the pointer) or a payload other than GridHitInfo
            // refuses the drop.
            if (DropTargetRowHandle >= 0 && e.Data.GetDataPresent(typeof(GridHitInfo)))
            {
                e.Effect = DragDropEffects.Move;
                return;
            }

            e.Effect = DragDropEffects.None;
        }

        #region Drop indicator

        private int dropTargetRowHandle = -1;
        
        private int DropTargetRowHandle
        {
            get => dropTargetRowHandle;
            // The setter invalidates even when the value is unchanged, so every assignment leads
            // to a repaint in which Paint redraws the indicator.
            set
            {
                dropTargetRowHandle = value;
                Invalidate();
            }
        }

        #endregion Drop indicator

        #region Doubleclick

        private void SelratiaGridControl_DoubleClick(object sender, EventArgs e)
        {
            // Shift opens the export dialog and Alt opens print preview; with both held, both run
            // one after the other.
            if (IsPrintingAvailable)
            {
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    SaveFileDialog dialog = new SaveFileDialog();

                    dialog.InitialDirectory = "";
                    dialog.ValidateNames = true;
                    dialog.Title = Literals.Instance.GetLiteral("EXPORT_EXCEL");
                    dialog.Filter = Literals.Instance.GetLiteral("EXCEL_FILEMASK");
                    // FilterIndex is one-based, so 2 preselects the second entry of the localized
                    // filter string.
                    dialog.FilterIndex = 2;
                    dialog.DefaultExt = "*.xlsx";
                    dialog.AddExtension = true;
                    dialog.CheckPathExists = true;

                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        // The check is case-insensitive: a name ending in .xls gets the legacy
                        // format, and anything else, including .xlsx, gets the Open XML export.
                        if (dialog.FileName.ToLower().EndsWith(".xls"))
                        {
                            DefaultView.ExportToXls(dialog.FileName, new XlsExportOptionsEx() { ExportType = DevExpress.Export.ExportType.WYSIWYG });
                        }
                        else
                        {
                            DefaultView.ExportToXlsx(dialog.FileName, new XlsxExportOptionsEx() { ExportType = DevExpress.Export.ExportType.WYSIWYG });
                        }
                    }

                    // The click is marked handled even when the dialog is cancelled, which stops
                    // further default handling of it.
                    DevExpress.Utils.DXMouseEventArgs.GetMouseArgs((MouseEventArgs)e).Handled = true;
                }

                if ((ModifierKeys & Keys.Alt) == Keys.Alt)
                {
                    ShowPrintPreview();
                    DevExpress.Utils.DXMouseEventArgs.GetMouseArgs((MouseEventArgs)e).Handled = true;
                }
            }
        }

        #endregion Doubleclick

        protected override BaseView CreateDefaultView()
        {
            // The name must match SelratiaGridViewInfoRegistrator.ViewName, which is registered
            // below.
            return CreateView("SelratiaGridView");
        }

        protected override void RegisterAvailableViewsCore(InfoCollection collection)
        {
            base.RegisterAvailableViewsCore(collection);
            // Base registrations are kept, so the standard views stay available alongside
            // SelratiaGridView.
            collection.Add(new SelratiaGridViewInfoRegistrator());
        }

        /// <summary>
        /// The grid reorders nothing itself; subscribers receive the two row handles and do the
        /// move.
        /// </summary>
        [Browsable(true)]
        public event EventHandler<int[]> MoveRow;

        /// <summary>
        /// Write-only property. Handlers are removed before they are added, so repeated true
        /// assignments never subscribe twice. False detaches the handlers but leaves AllowDrop as
        /// it was.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowRowDropping
        {
            set
            {
                if (value)
                {
                    DragOver -= this.SelratiaGridControl_DragOver;
                    DragDrop -= this.SelratiaGridControl_DragDrop;
                    DragLeave -= this.SelratiaGridControl_DragLeave;
                    Paint -= this.SelratiaGridControl_Paint;

                    DragOver += this.SelratiaGridControl_DragOver;
                    DragDrop += this.SelratiaGridControl_DragDrop;
                    DragLeave += this.SelratiaGridControl_DragLeave;
                    Paint += this.SelratiaGridControl_Paint;

                    AllowDrop = true;
                }
                else
                {
                    DragOver -= this.SelratiaGridControl_DragOver;
                    DragDrop -= this.SelratiaGridControl_DragDrop;
                    DragLeave -= this.SelratiaGridControl_DragLeave;
                    Paint -= this.SelratiaGridControl_Paint;
                }
            }
        }
    }
}
