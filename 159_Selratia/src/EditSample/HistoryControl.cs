/*
 * Lists the historized versions of the current standard in a non-editable grid and opens one in a
 * modal dialog on double click. UpdateData copies the standard's HistoryList into a new list,
 * sorts it and binds it as the grid's data source, so nothing in the standard's own list is
 * reordered. The double-click handler takes the focused row, wraps it in a new StandardData and
 * shows it, disposing the dialog once it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.EditSample.Interfaces;
using Selratia.EditSample.Model;
using Selratia.Localization.Abstractions;

namespace Selratia.EditSample
{
    /// <summary>
    /// The history page of the standard editor: the historized versions of the standard (its
    /// HistoryList), newest first, with name, creation and modification date and memo. A double
    /// click opens that version read only.
    /// </summary>
    public class HistoryControl : XtraUserControl, IStandardDataAccessor, INavigationBarControl, IReadOnly
    {
        private StandardData standardData;
        private GridControl gridControlHistory;
        private GridView gridViewHistory;

        public HistoryControl()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public StandardData StandardData
        {
            get { return standardData; }
            set { standardData = value; }
        }

        public IStandard Standard
        {
            get { return standardData?.Standard; }
        }

        /// <summary>
        /// The list cannot be edited; the flag is kept for the editor that sets it on all pages.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Shows the history of the current standard.
        /// </summary>
        public void UpdateData()
        {
            // A new list on each call; with no standard or no history the grid is bound to this
            // empty list.
            List<IStandard> history = new List<IStandard>();
            if (Standard != null && Standard.HistoryList != null)
            {
                history.AddRange(Standard.HistoryList);
                // Comparing y to x sorts descending, so the version with the later
                // ModificationDate comes first.
                history.Sort((x, y) => y.ModificationDate.CompareTo(x.ModificationDate));
            }
            gridControlHistory.DataSource = history;
        }

        private void gridViewHistory_DoubleClick(object sender, EventArgs e)
        {
            // Null when the click lands where no row is focused, or when the row is not an
            // IStandard; then nothing opens.
            IStandard historyStandard = gridViewHistory.GetFocusedRow() as IStandard;
            if (historyStandard == null)
            {
                return;
            }

            // The using block disposes the dialog after ShowDialog returns.
            using (StandardDefForm standardDefForm = new StandardDefForm(true))
            {
                standardDefForm.StandardData = new StandardData(historyStandard);
                standardDefForm.ShowDialog(this);
            }
        }

        #region INavigationBarControl Members

        public IList<Control> VisibilityControlledControls
        {
            get { return new List<Control>(); }
        }

        public UserControl UserControl
        {
            get { return this; }
        }

        public void UpdateVisibility()
        {
        }

        #endregion

        private void InitializeComponent()
        {
            Literals lit = Literals.Instance;
            this.gridControlHistory = new GridControl();
            this.gridViewHistory = new GridView();
            ((ISupportInitialize)(this.gridControlHistory)).BeginInit();
            ((ISupportInitialize)(this.gridViewHistory)).BeginInit();
            this.SuspendLayout();
            this.gridControlHistory.Dock = DockStyle.Fill;
            this.gridControlHistory.MainView = this.gridViewHistory;
            this.gridControlHistory.Name = "gridControlHistory";
            this.gridControlHistory.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewHistory });
            this.gridViewHistory.GridControl = this.gridControlHistory;
            this.gridViewHistory.Name = "gridViewHistory";
            this.gridViewHistory.OptionsBehavior.Editable = false;
            this.gridViewHistory.OptionsView.ShowGroupPanel = false;
            this.gridViewHistory.Columns.AddVisible("Name", lit.GetLiteral("NAME"));
            this.gridViewHistory.Columns.AddVisible("CreationDate", lit.GetLiteral("CREATION_DATE"));
            this.gridViewHistory.Columns.AddVisible("ModificationDate", lit.GetLiteral("MODIFICATION_DATE"));
            this.gridViewHistory.Columns.AddVisible("Memo", lit.GetLiteral("MEMO"));
            this.gridViewHistory.DoubleClick += new EventHandler(this.gridViewHistory_DoubleClick);
            this.Controls.Add(this.gridControlHistory);
            this.Name = "HistoryControl";
            ((ISupportInitialize)(this.gridControlHistory)).EndInit();
            ((ISupportInitialize)(this.gridViewHistory)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
