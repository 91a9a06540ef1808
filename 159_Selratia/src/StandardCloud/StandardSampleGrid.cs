/*
 * Displays a list of standard samples from a BindingList in a read-only grid, sorted by each
 * sample's Index, where only the Checked box can be edited and an extra column holds a Remove
 * button. Focus changes and checkbox toggles are turned into an index read from the counter column
 * and published through IndexOfSelectedRow, which raises OnRowValueChanged. Cell drawing paints a
 * colour preview and tints the counter cell of checked samples, and clicking a Remove cell deletes
 * that sample from the bound list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.StandardCloud
{
    public partial class StandardSampleGrid : XtraUserControl
    {
        private RepositoryItemButtonEdit repositoryItemRemoveButton;
        /// <summary>
        /// Position given to the Remove column, set once in the constructor as the designer's
        /// column count plus one (eight columns, so 9).
        /// </summary>
        private readonly int columnIndex;
        private int rowIndex;
        /// <summary>
        /// Created here rather than in the designer, so InitRemoveButton must run before the grid
        /// is used to add it to the view.
        /// </summary>
        private readonly GridColumn gridColumnDelete = new GridColumn();
        private readonly Literals lit = Literals.Instance;

        public delegate void SelectedRowChangedHandler(object sender, RowValueChangedArgs rowValue);

        /// <summary>
        /// Raised on every write to IndexOfSelectedRow, even when the value is unchanged.
        /// </summary>
        public event SelectedRowChangedHandler OnRowValueChanged;

        public StandardSampleGrid()
        {
            InitializeComponent();
            gridView1.CustomDrawCell += gridView1_CustomDrawCell;
            gridView1.MouseUp += gridView1_MouseUp;
            gridView1.FocusedRowChanged += gridView1_FocusedRowChanged;
            standardItemCheckEdit1.CheckStateChanged += standardItemCheckEdit1_CheckStateChanged;
            // Must come after InitializeComponent, because the designer columns must exist for
            // Count to include them.
            columnIndex = gridView1.Columns.Count + 1;
            InitRemoveButton(columnIndex);
            gridView1.BestFitColumns();
        }

        public GridColumn DeltaColumn => gridColumnDeltaE;

        public GridColumn LColumn => gridColumnL;

        public GridColumn AColumn => gridColumnA;

        public GridColumn BColumn => gridColumnB;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int IndexOfSelectedRow
        {
            get => rowIndex;
            set
            {
                // Stores the value before raising the event, so handlers that read
                // IndexOfSelectedRow see the new index.
                rowIndex = value;
                var args = new RowValueChangedArgs(value);
                OnRowValueChanged?.Invoke(this, args);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<StandardCloudSample> DataSource
        {
            // The cast throws if the grid has been bound to anything other than a BindingList of
            // samples.
            get => (BindingList<StandardCloudSample>)gridControl1.DataSource;
            set => gridControl1.DataSource = value;
        }

        public void RefreshDataSourceOnGrid()
        {
        }

        internal void UpdateData()
        {
            gridView1.RefreshData();
        }

        /// <summary>
        /// The index comes from the displayed text of the counter column, not from the row handle;
        /// if that text is empty or not an integer, as with no focused row, -1 is reported.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (int.TryParse(gridView1.GetFocusedRowCellDisplayText(gridColumnCounter), out var index))
            {
                IndexOfSelectedRow = index;
                return;
            }
            IndexOfSelectedRow = -1;
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Row handles are view positions, so they are mapped back to positions in the bound
            // list; the range check skips handles that have no list entry, such as negative ones.
            var dataIndex = gridView1.GetDataSourceRowIndex(e.RowHandle);
            var samples = (BindingList<StandardCloudSample>)gridView1.DataSource;
            if (e.Column == gridColumnColorPreview)
            {
                C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
            }
            // Only the counter cell is recoloured, and only for samples whose Checked flag is set,
            // using that sample's PassedColor.
            if (dataIndex >= 0 && dataIndex < samples.Count && e.Column == gridColumnCounter && samples[dataIndex].Checked)
            {
                e.Appearance.BackColor = samples[dataIndex].PassedColor;
            }
        }

        private void gridView1_MouseUp(object sender, MouseEventArgs e)
        {
            var hitInfo = (sender as GridView).CalcHitInfo(new Point(e.X, e.Y));
            if (sender == null || hitInfo == null || hitInfo.Column == null || hitInfo.Column.Name == null)
            {
                return;
            }
            // The delete fires only on a data cell of the Remove column, not on its header.
            if (hitInfo.InRowCell && hitInfo.Column == gridColumnDelete)
            {
                DeleteRow();
            }
        }

        private void standardItemCheckEdit1_CheckStateChanged(object sender, EventArgs e)
        {
            // Ends the in-cell checkbox edit before the selection is re-reported; the handler
            // ignores its event args, so null is passed.
            gridView1.CloseEditor();
            gridView1_FocusedRowChanged(sender, null);
        }

        private void InitRemoveButton(int index)
        {
            repositoryItemRemoveButton = new RepositoryItemButtonEdit();
            repositoryItemRemoveButton.BorderStyle = BorderStyles.Default;
            repositoryItemRemoveButton.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Right, "Remove", 68, true, true, false, HorzAlignment.Center, (Image)null)
            });
            repositoryItemRemoveButton.ButtonsStyle = BorderStyles.Default;
            repositoryItemRemoveButton.LookAndFeel.Style = LookAndFeelStyle.Skin;
            repositoryItemRemoveButton.LookAndFeel.UseDefaultLookAndFeel = true;
            repositoryItemRemoveButton.Name = "repositoryItemRemoveButton";
            repositoryItemRemoveButton.Buttons[1].Kind = ButtonPredefines.Right;
            gridColumnDelete.VisibleIndex = index;
            gridColumnDelete.ColumnEdit = repositoryItemRemoveButton;
            gridColumnDelete.Name = "gridColumnDelete";
            gridColumnDelete.OptionsColumn.AllowEdit = false;
            gridColumnDelete.OptionsColumn.AllowFocus = false;
            gridColumnDelete.OptionsColumn.AllowGroup = DefaultBoolean.False;
            gridColumnDelete.OptionsColumn.AllowMove = false;
            gridColumnDelete.OptionsColumn.AllowSize = false;
            gridColumnDelete.OptionsColumn.AllowSort = DefaultBoolean.False;
            gridColumnDelete.OptionsColumn.FixedWidth = true;
            gridColumnDelete.OptionsColumn.ReadOnly = true;
            gridColumnDelete.OptionsColumn.ShowInCustomizationForm = false;
            gridColumnDelete.OptionsFilter.AllowFilter = false;
            gridColumnDelete.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            gridColumnDelete.Caption = lit.GetLiteral("REMOVE");
            // Fixed width of 80 pixels, which FixedWidth and AllowSize keep from changing on
            // resize or user drag.
            gridColumnDelete.Width = 80;
            gridView1.Columns.Add(gridColumnDelete);
        }

        private void DeleteRow()
        {
            // The hit test uses the current cursor position, converted to grid coordinates, so it
            // must run while the mouse is still over the clicked cell.
            var hitInfo = gridView1.CalcHitInfo(gridControl1.PointToClient(Control.MousePosition));
            // Negative handles such as headers or empty space are ignored, as is an empty list.
            if (hitInfo.RowHandle >= 0 && DataSource.Count > 0)
            {
                // Because rows are sorted by Index, the visible row order can differ from list
                // order, so the data source index is removed rather than the handle.
                var dataIndex = gridView1.GetDataSourceRowIndex(hitInfo.RowHandle);
                DataSource.RemoveAt(dataIndex);
                gridView1.RefreshData();
            }
        }

        private void StandardSampleGrid_VisibleChanged(object sender, EventArgs e)
        {
            // Column widths are refit each time the control becomes visible, so widths track
            // whatever data was loaded while it was hidden.
            if (Visible)
            {
                gridView1.BestFitColumns();
            }
        }
    }
}
