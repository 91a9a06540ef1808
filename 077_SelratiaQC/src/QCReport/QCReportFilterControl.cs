/*
 * Hosts the QC report's filter panels and search button as a navigation-bar page, exposing each
 * panel and the button so the owner can read the criteria and hook up the search. Initialization
 * runs once: InitData fills the job and limit lists and builds the job custom property container.
 * The customProperties field doubles as the flag that this has already happened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;

namespace Selratia.QC.QCReport
{
    /// <summary>
    /// The filter page of the QC report: job, standard, sample and limit filters, the job custom
    /// properties to match (all start disabled, as in the job search) and the search button that
    /// runs the report.
    /// </summary>
    public class QCReportFilterControl : XtraUserControl, INavigationBarControl
    {
        private PanelControl panelFilters;
        private JobFilterPanel jobFilterPanel;
        private StandardFilterPanel standardFilterPanel;
        private SampleFilterPanel sampleFilterPanel;
        private LimitFilterPanel limitFilterPanel;
        private GroupControl groupControlCustomProperties;
        private CustomPropertiesControl customPropertiesControl;
        private SimpleButton searchButton;

        /// <summary>
        /// The job custom properties the search matches: each enabled one with a value becomes a
        /// criterion. Loaded on the first <see cref="InitData"/>.
        /// </summary>
        public CustomPropertyContainerImpl customProperties;

        public QCReportFilterControl()
        {
            InitializeComponent();
        }

        public JobFilterPanel JobFilterPanel
        {
            get { return jobFilterPanel; }
        }

        public StandardFilterPanel StandardFilterPanel
        {
            get { return standardFilterPanel; }
        }

        public SampleFilterPanel SampleFilterPanel
        {
            get { return sampleFilterPanel; }
        }

        public LimitFilterPanel LimitFilterPanel
        {
            get { return limitFilterPanel; }
        }

        public CustomPropertiesControl CustomPropertiesControl
        {
            get { return customPropertiesControl; }
        }

        public SimpleButton SearchButton
        {
            get { return searchButton; }
        }

        #region INavigationBarControl Members

        /// <summary>
        /// The navigation bar shows this control itself.
        /// </summary>
        public UserControl UserControl
        {
            get { return this; }
        }

        /// <summary>The filter page has no controls governed by a job's visibility table.</summary>
        public IList<Control> VisibilityControlledControls
        {
            get { return null; }
        }

        /// <summary>
        /// Nothing to do, because no control here is controlled by visibility.
        /// </summary>
        public void UpdateVisibility()
        {
        }

        #endregion

        /// <summary>
        /// Fills the lists of the filter panels and loads the job custom properties, all disabled
        /// so that none filters until the user enables it. Runs once; skipped in the designer.
        /// </summary>
        public void InitData()
        {
            // customProperties is assigned only below. Once set, it marks the data as loaded, and
            // later calls, including the one from OnLoad, return at once.
            if (DesignMode || customProperties != null)
            {
                return;
            }

            // Only the job and limit panels are filled here; the standard and sample panels get no
            // data from this method.
            jobFilterPanel.InitData();
            limitFilterPanel.InitData();

            // The container for job properties supplies the property set that the custom
            // properties control shows.
            customProperties = new CustomPropertyContainerImpl(CustomPropertiesType.JOB);
            PropertiesBO propertiesBO = customProperties.PropertiesBo;
            foreach (Property property in propertiesBO.PropertySet)
            {
                // Clearing Enabled on every property means a fresh search matches no custom
                // property until the user ticks one in the check-box control.
                property.Enabled = false;
            }
            customPropertiesControl.PropertiesBO = propertiesBO;
            customPropertiesControl.CustomPropertiesType = CustomPropertiesType.JOB;
            // Called only after both the business object and the type are set, so the control is
            // filled from them.
            customPropertiesControl.PropagateData();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Safe to repeat after an explicit InitData, because of the guard at the top of that
            // method.
            InitData();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCReportFilterControl));
            this.panelFilters = new DevExpress.XtraEditors.PanelControl();
            this.jobFilterPanel = new Selratia.QC.QCReport.JobFilterPanel();
            this.standardFilterPanel = new Selratia.QC.QCReport.StandardFilterPanel();
            this.sampleFilterPanel = new Selratia.QC.QCReport.SampleFilterPanel();
            this.limitFilterPanel = new Selratia.QC.QCReport.LimitFilterPanel();
            this.groupControlCustomProperties = new DevExpress.XtraEditors.GroupControl();
            this.customPropertiesControl = new Selratia.Controls.UI.CustomPropertiesControl();
            this.searchButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelFilters)).BeginInit();
            this.panelFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCustomProperties)).BeginInit();
            this.groupControlCustomProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFilters
            // 
            resources.ApplyResources(this.panelFilters, "panelFilters");
            this.panelFilters.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelFilters.Controls.Add(this.groupControlCustomProperties);
            this.panelFilters.Controls.Add(this.limitFilterPanel);
            this.panelFilters.Controls.Add(this.sampleFilterPanel);
            this.panelFilters.Controls.Add(this.standardFilterPanel);
            this.panelFilters.Controls.Add(this.jobFilterPanel);
            this.panelFilters.Name = "panelFilters";
            // 
            // jobFilterPanel
            // 
            resources.ApplyResources(this.jobFilterPanel, "jobFilterPanel");
            this.jobFilterPanel.Name = "jobFilterPanel";
            // 
            // standardFilterPanel
            // 
            resources.ApplyResources(this.standardFilterPanel, "standardFilterPanel");
            this.standardFilterPanel.Name = "standardFilterPanel";
            // 
            // sampleFilterPanel
            // 
            resources.ApplyResources(this.sampleFilterPanel, "sampleFilterPanel");
            this.sampleFilterPanel.Name = "sampleFilterPanel";
            // 
            // limitFilterPanel
            // 
            resources.ApplyResources(this.limitFilterPanel, "limitFilterPanel");
            this.limitFilterPanel.Name = "limitFilterPanel";
            // 
            // groupControlCustomProperties
            // 
            resources.ApplyResources(this.groupControlCustomProperties, "groupControlCustomProperties");
            this.groupControlCustomProperties.Controls.Add(this.customPropertiesControl);
            this.groupControlCustomProperties.Name = "groupControlCustomProperties";
            // 
            // customPropertiesControl
            // 
            resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
            this.customPropertiesControl.HasCheckBoxes = true;
            this.customPropertiesControl.Name = "customPropertiesControl";
            // 
            // searchButton
            // 
            resources.ApplyResources(this.searchButton, "searchButton");
            this.searchButton.Name = "searchButton";
            // 
            // QCReportFilterControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelFilters);
            this.Controls.Add(this.searchButton);
            this.Name = "QCReportFilterControl";
            ((System.ComponentModel.ISupportInitialize)(this.panelFilters)).EndInit();
            this.panelFilters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCustomProperties)).EndInit();
            this.groupControlCustomProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
