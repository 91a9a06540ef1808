/*
 * Custom grid view that the control creates by name. It hides column-header menu items, can forbid
 * dropping columns out of the header, builds a PrintTable snapshot of visible data and handles the
 * mouse side of row drag-and-drop. MouseDown stores a GridHitInfo in downHitInfo for a plain left
 * click on a data row. MouseMove starts a drag with that GridHitInfo once the pointer passes the
 * system drag threshold, and SelratiaGridControl's drag handlers then consume it. Internal
 * wrappers expose protected GridView members to other classes in the assembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using Selratia.BusinessObject;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Localization;
using Selratia.Controls.XtraGrid;

namespace Selratia.XtraGrid
{
    public class SelratiaGridView : GridView
    {
        /// <summary>
        /// Delegates with a null grid, so both constructors share one wiring path.
        /// </summary>
        public SelratiaGridView() : this(null)
        {
        }

        protected override string ViewName
        {
            get
            {
                // Must match the name used by SelratiaGridControl.CreateDefaultView and the
                // registrator.
                return "SelratiaGridView";
            }
        }

        protected override GridColumnCollection CreateColumnCollection()
        {
            return new ColibriGridColumnCollection(this);
        }

        protected override BaseViewPrintInfo CreatePrintInfoInstance(PrintInfoArgs printInfoArgs)
        {
            return new ColibriGridViewPrintInfo(printInfoArgs);
        }

        /// <summary>
        /// Calls the protected GetColumnIndent with its second argument set to false.
        /// </summary>
        internal int GetColumnIndentPublic(GridColumn column)
        {
            return GetColumnIndent(column, false);
        }

        internal bool IsSameColumnEditorPublic
        {
            get { return IsSameColumnEditor; }
        }

        internal string RaiseCustomColumnDisplayTextPublic(int rowHandle, GridColumn column, object value, string displayText)
        {
            // Fixed values fill the remaining parameters of the protected call.
            return RaiseCustomColumnDisplayText(0, rowHandle, column, value, displayText, false, null);
        }

        public SelratiaGridView(DevExpress.XtraGrid.GridControl grid) : base(grid)
        {
            // Hooks are attached in every construction, including the parameterless one.
            PopupMenuShowing += new PopupMenuShowingEventHandler(ShowGridMenuEventHandler);

            MouseMove += this.SelratiaGridView_MouseMove;
            MouseDown += this.SelratiaGridView_MouseDown;
        }

        private bool allowAnyRowHeight = false;
        private bool useOwnColumnWidthCalculation = false;
        /// <summary>
        /// True by default, which matches the initial state in which no DragObjectOver handler is
        /// attached.
        /// </summary>
        private bool allowColumnDropping = true;

        [DefaultValue(false)]
        [Category("SelratiaGrid")]
        public bool AllowAnyRowHeight
        {
            [DebuggerStepThrough]
            get { return this.allowAnyRowHeight; }
            [DebuggerStepThrough]
            set { this.allowAnyRowHeight = value; }
        }

        [DefaultValue(false)]
        [Category("SelratiaGrid")]
        public bool UseOwnColumnWidthCalculation
        {
            [DebuggerStepThrough]
            get { return this.useOwnColumnWidthCalculation; }
            [DebuggerStepThrough]
            set { this.useOwnColumnWidthCalculation = value; }
        }
        
        [DefaultValue(true)]
        [Category("SelratiaGrid")]
        public bool AllowColumnDropping
        {
            [DebuggerStepThrough]
            get { return this.allowColumnDropping; }
            set 
            {
                this.allowColumnDropping = value;

                // Setting true detaches the handler and setting false attaches it, so the check
                // below runs only while dropping is off.
                if (value)
                {
                    DragObjectOver -= this.DragObjectOverEventHandler;
                }
                else
                {
                    DragObjectOver += this.DragObjectOverEventHandler;
                }
            }
        }

        private void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e)
        {
            if (!this.allowColumnDropping)
            {
                // Only column drags to a negative drop index are invalidated, meaning drops that
                // place the column at no header position; moves to a valid index are unaffected.
                if (e.DragObject is GridColumn && e.DropInfo.Index < 0)
                {
                    e.DropInfo.Valid = false;
                }
            }
        }

        private static DXMenuItem GetItemByStringId(DXSubMenuItem menu, GridStringId id)
        {
            foreach (DXMenuItem item in menu.Items)
            {
                // Items are matched by caption against the active localizer's text, so the first
                // item with that caption wins; null is returned when none matches.
                if (item.Caption == GridLocalizer.Active.GetLocalizedString(id))
                {
                    return item;
                }
            }
            return null;
        }

        [Browsable(false)]
        [Category("SelratiaGrid")]
        public PrintTable PrintTable
        {
            get
            {
                // Built fresh on every get from the current rows, taking only visible columns in
                // collection order.
                IList<string> header = new List<string>();
                IList<Color> headerColors = new List<Color>();

                foreach (GridColumn column in Columns)
                {
                    if(column.Visible)
                    {
                        header.Add(column.Caption);
                        // Holds each visible column's cell back color, parallel to the header
                        // list.
                        headerColors.Add(column.AppearanceCell.BackColor);
                    }
                }
                
                IList<IList<string>> rows = new List<IList<string>>();
                // i is used as a row handle; data row handles run from 0 to DataRowCount - 1.
                for (int i = 0; i < DataRowCount; ++i)
                {
                    IList<string> row = new List<string>();
                    foreach (GridColumn column in Columns)
                    {
                        if(column.Visible)
                        {
                            var value = GetRowCellValue(i, column.FieldName);

                            // Double NaN values print as an empty string; every other value,
                            // including null, uses the grid's display text.
                            string displayText = (value is double && double.IsNaN((double) value)) ? "" : GetRowCellDisplayText(i, column.FieldName);
                            
                            row.Add(displayText);
                        }
                    }
                    rows.Add(row);
                }

                return new PrintTable(header, rows) { Colors = headerColors };
            }
        }

        private static void HideMenuItem(PopupMenuShowingEventArgs e, GridStringId gridStringId)
        {
            // A command missing from the menu is ignored.
            DXMenuItem item = GetItemByStringId(e.Menu, gridStringId);
            
            if(item != null)
            {
                item.Visible = false;
            }
        }

        private void ShowGridMenuEventHandler(object sender, PopupMenuShowingEventArgs e)
        {
            // Only the column header menu is filtered; other menu types pass unchanged.
            if (e.MenuType == GridMenuType.Column)
            {
                // The column customization entry is hidden while column dropping is off.
                if (!this.allowColumnDropping)
                {
                    HideMenuItem(e, GridStringId.MenuColumnColumnCustomization);
                }

                if (!OptionsCustomization.AllowSort)
                {
                    HideMenuItem(e, GridStringId.MenuColumnSortAscending);
                    HideMenuItem(e, GridStringId.MenuColumnSortDescending);
                    HideMenuItem(e, GridStringId.MenuColumnClearSorting);
                }

                if (!OptionsCustomization.AllowGroup)
                {
                    HideMenuItem(e, GridStringId.MenuColumnColumnGroup);
                    HideMenuItem(e, GridStringId.MenuColumnGroupBox);
                }

                if (!OptionsCustomization.AllowFilter)
                {
                    HideMenuItem(e, GridStringId.MenuColumnFilter);
                    HideMenuItem(e, GridStringId.Cmd_Filter_ClearFilter);
                    HideMenuItem(e, GridStringId.MenuColumnAutoFilterRow);
                }
            }
        }

        #region Drag'n'drop support

        private GridHitInfo downHitInfo = null;

        private void SelratiaGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared on every press, so a press outside a data row cancels any pending drag.
            downHitInfo = null;

            if (sender is GridView view)
            {
                GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
                // With any modifier key held, no drag is prepared.
                if (ModifierKeys != Keys.None)
                {
                    return;
                }
                    
                // The new item row is excluded because it is not a data row that could be moved.
                if (e.Button == MouseButtons.Left && hitInfo.InRow && hitInfo.RowHandle != DevExpress.XtraGrid.GridControl.NewItemRowHandle)
                {
                    this.downHitInfo = hitInfo;
                }
            }
        }

        private void SelratiaGridView_MouseMove(object sender, MouseEventArgs e)
        {
            var view = sender as GridView;

            if (e.Button == MouseButtons.Left && this.downHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                // A rectangle of system DragSize centred on the press point. Example: DragSize 4x4
                // and a press at (100, 50) give x 98–101 and y 48–51; moving to x 102 starts the
                // drag.
                Rectangle dragOverlay = new Rectangle(new Point(this.downHitInfo.HitPoint.X - dragSize.Width / 2,
                    this.downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                if (view != null && !dragOverlay.Contains(new Point(e.X, e.Y)))
                {
                    // DoDragDrop blocks until the drop ends; the payload is the GridHitInfo that
                    // SelratiaGridControl's DragDrop reads for the source handle.
                    view.GridControl.DoDragDrop(this.downHitInfo, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
                    // Cleared afterwards, so further moves with the button held do not start
                    // another drag.
                    this.downHitInfo = null;
                }
            }
        }

        #endregion Drag'n'drop support
    }
}
