/*
 * Base for report configuration pages. It holds a ReportImpl and runs ApplyGridChanges from Apply
 * and, once loaded on an XtraTabPage, on every page switch of that tab control. The grid step is
 * empty here, for subclasses to override.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.BusinessObject;
using DevExpress.XtraTab;

namespace Selratia.Report
{
    public partial class ReportConfigurationControl : Selratia.Controls.UI.ScrollableDockControl
    {
        /// <summary>
        /// Starts as a new ReportImpl, so the getter returns an object until a caller assigns
        /// another value.
        /// </summary>
        private ReportImpl reportImpl = new ReportImpl();

        public ReportConfigurationControl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ReportImpl ReportImpl
        {
            get
            {
                return this.reportImpl;
            }
            set
            {
                this.reportImpl = value;
            }
        }

        #region Event handlers

        private void ReportConfigurationControl_Load(object sender, EventArgs e)
        {
            // Only a control whose direct parent is a tab page subscribes. Under any other parent
            // the page-change hook is skipped.
            XtraTabPage parentTabPage = Parent as XtraTabPage;
            if (parentTabPage != null)
            {
                parentTabPage.TabControl.SelectedPageChanged += new 
                    TabPageChangedEventHandler(TabControl_SelectedPageChanged); 
            }
        }
        #endregion

        #region Public methods
        public virtual void Apply()
        {
            ApplyGridChanges();
        }
        
        #endregion

        #region Handle Grid
        public virtual void ApplyGridChanges()
        {
        }

        /// <summary>
        /// Fires for any page change on the parent tab control, not only when leaving this page, so
        /// pending grid edits are applied on every switch.
        /// </summary>
        public virtual void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            ApplyGridChanges();
        }
        #endregion

    }
}
