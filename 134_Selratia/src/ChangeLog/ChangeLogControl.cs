using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Localization.Abstractions;

namespace Selratia.ChangeLog
{
    /// <summary>
    /// Page that lists the change log of a sample or job: one row per entry with date, user, event
    /// type and message, read only. Shown by the editors' NavigationBarManager.
    /// </summary>
    // used by StandardDefForm, QCMainForm
    public class ChangeLogControl : XtraUserControl, INavigationBarControl, IReadOnly
    {
        private readonly GridControl gridControlChangeLog;
        private readonly GridView gridViewChangeLog;
        private IChangeLog changeLog;

        public ChangeLogControl()
        {
            gridControlChangeLog = new GridControl();
            gridViewChangeLog = new GridView(gridControlChangeLog);
            gridControlChangeLog.MainView = gridViewChangeLog;
            gridControlChangeLog.Dock = DockStyle.Fill;
            gridControlChangeLog.Name = "gridControlChangeLog";
            gridViewChangeLog.Name = "gridViewChangeLog";
            gridViewChangeLog.OptionsBehavior.Editable = false;
            gridViewChangeLog.Columns.AddVisible("Date", Literals.Instance.GetLiteral("DATE"));
            gridViewChangeLog.Columns.AddVisible("User", Literals.Instance.GetLiteral("USER"));
            gridViewChangeLog.Columns.AddVisible("EventType", Literals.Instance.GetLiteral("EVENT_TYPE"));
            gridViewChangeLog.Columns.AddVisible("ChangeMessage", Literals.Instance.GetLiteral("CHANGE"));
            Controls.Add(gridControlChangeLog);
            Name = "ChangeLogControl";
        }

        /// <summary>
        /// The change log shown; null shows an empty list. The entries are read when it is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public IChangeLog ChangeLog
        {
            get => changeLog;
            set
            {
                changeLog = value;
                gridControlChangeLog.DataSource = changeLog?.ChangeLogEntries;
            }
        }

        /// <summary>The list is never editable; the flag is kept for the editors that set it.</summary>
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        #region INavigationBarControl Members

        public UserControl UserControl => this;

        public IList<Control> VisibilityControlledControls => new List<Control>();

        public void UpdateVisibility()
        {
        }

        #endregion
    }
}
