/*
 * A report template picker built on the data browser. Its browse properties pass through to the
 * browser to choose which kinds of report template are listed. Grouped setters switch a job,
 * standard or recipe pair, or all six kinds, at once. OK or a grid-item pick stores the browser's
 * selection as an array of report settings rows and closes with OK. A check box, whose visibility
 * callers control, exposes a report filter flag afterwards.
 */
#pragma warning disable 219
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Interfaces;
using Selratia.Images;

namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// Window for selecting report settings.
	/// </summary>
	public class ReportSettingsSelectionForm : RootForm2
	{
        /// <summary>
        /// The localization source, used in the constructor to set the window title.
        /// </summary>
        private readonly Literals lit;
        /// <summary>
        /// Stays null until OK, and becomes null if the browser's selection is not a
        /// ReportSettingsRow array.
        /// </summary>
        private ReportSettingsDS.ReportSettingsRow[] reportSettingsRows;


        #region Windows Forms Designer generated code
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private CtrlDataBrowser ctrlReportSettingsBrowser;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private DevExpress.XtraEditors.CheckEdit checkEditReportFilter;
        #endregion

        #region Constructors and Destructors

        public ReportSettingsSelectionForm()
		{
            lit = Literals.Instance;

            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ImageLoader imageLoader = ImageLoader.Instance;

			Icon = imageLoader.GetAdministrationIcon();			

            // Set after InitializeComponent, so it replaces any title applied from the resources.
            this.Text = lit.GetLiteral("SELECT_REPORT_TEMPLATE");
		}

        #endregion Constructors and Destructors

        #region Control events
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSettingsSelectionForm));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlReportSettingsBrowser = new CtrlDataBrowser();
            this.checkEditReportFilter = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlReportSettingsBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReportFilter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ctrlReportSettingsBrowser
            // 
            resources.ApplyResources(this.ctrlReportSettingsBrowser, "ctrlReportSettingsBrowser");
            this.ctrlReportSettingsBrowser.BrowseAdvancedJobReportTemplate = true;
            this.ctrlReportSettingsBrowser.BrowseJobReportTemplate = true;
            this.ctrlReportSettingsBrowser.EnableLastItemSelection = true;
            this.ctrlReportSettingsBrowser.FolderTypeToSelect = Selratia.Domain.Constants.FolderType.Unknown;
            this.ctrlReportSettingsBrowser.MultiSelect = true;
            this.ctrlReportSettingsBrowser.Name = "ctrlReportSettingsBrowser";
            this.ctrlReportSettingsBrowser.PreferPredictedInPreview = false;
            this.ctrlReportSettingsBrowser.SelectedTreeItem = null;
            this.ctrlReportSettingsBrowser.OnSelectGridItem += new ColibriGridObjectEventHandler(this.ctrlStandardBrowser_OnSelectGridItem);
            // 
            // checkEditReportFilter
            // 
            resources.ApplyResources(this.checkEditReportFilter, "checkEditReportFilter");
            this.checkEditReportFilter.Name = "checkEditReportFilter";
            this.checkEditReportFilter.Properties.Caption = resources.GetString("checkEditReportFilter.Properties.Caption");
            // 
            // ReportSettingsSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkEditReportFilter);
            this.Controls.Add(this.ctrlReportSettingsBrowser);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportSettingsSelectionForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ctrlReportSettingsBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReportFilter.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Closes with Cancel and leaves ReportSettingsRows holding whatever an earlier OK stored.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			// The 'as' cast gives null for any other selection type, and OK is still returned, so
			// callers then read null from ReportSettingsRows.
			reportSettingsRows = ctrlReportSettingsBrowser.SelectedItem as ReportSettingsDS.ReportSettingsRow[];


			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
		#endregion

        #region Properties

		#region Browse options
        /// <summary>
        /// Read-only; only the OK path fills it.
        /// </summary>
        [Category("ReportSettingsSelectionForm")]
		[DefaultValue(null)]
		public ReportSettingsDS.ReportSettingsRow[] ReportSettingsRows
		{
			get { return this.reportSettingsRows; }
		}
      
        /// <summary>
        /// This property and the other Browse properties store nothing here; they read and write
        /// the browser's own flags.
        /// </summary>
        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool BrowseJobReportTemplate 
		{ 
			get{ return ctrlReportSettingsBrowser.BrowseJobReportTemplate;}
			set{ ctrlReportSettingsBrowser.BrowseJobReportTemplate = value;}
		}

        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool BrowseAdvancedJobReportTemplate 
		{ 
			get{ return ctrlReportSettingsBrowser.BrowseAdvancedJobReportTemplate;}
			set{ ctrlReportSettingsBrowser.BrowseAdvancedJobReportTemplate = value;}
		}

        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool BrowseStandardReportTemplate 
		{ 
			get{ return ctrlReportSettingsBrowser.BrowseStandardReportTemplate;}
			set{ ctrlReportSettingsBrowser.BrowseStandardReportTemplate = value;}
		}

        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool BrowseAdvancedStandardReportTemplate
		{ 
			get{ return ctrlReportSettingsBrowser.BrowseAdvancedStandardReportTemplate;}
			set{ ctrlReportSettingsBrowser.BrowseAdvancedStandardReportTemplate = value;}
		}

        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool BrowseRecipeReportTemplate 
		{ 
			get{ return ctrlReportSettingsBrowser.BrowseRecipeReportTemplate;}
			set{ ctrlReportSettingsBrowser.BrowseRecipeReportTemplate = value;}
		}

        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool BrowseAdvancedRecipeReportTemplate 
		{  
			get{ return ctrlReportSettingsBrowser.BrowseAdvancedRecipeReportTemplate;}
			set{ ctrlReportSettingsBrowser.BrowseAdvancedRecipeReportTemplate = value;}
		}

		/// <summary>
		/// Switches both job template kinds together; there is no getter.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BrowseAllJobReportTemplates
		{
			set
			{
				BrowseAdvancedJobReportTemplate = value;
				BrowseJobReportTemplate = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BrowseAllStandardReportTemplates
		{
			set
			{
				BrowseStandardReportTemplate = value;
				BrowseAdvancedStandardReportTemplate = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BrowseAllRecipeReportTemplates
		{
			set
			{
				BrowseRecipeReportTemplate = value;
				BrowseAdvancedRecipeReportTemplate = value;
			}
		}

		/// <summary>
		/// Example: setting true calls the three group setters, which turn on all six template
		/// kinds in the browser.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BrowseAllReportTemplates
		{
			set
			{
				BrowseAllJobReportTemplates = value;
				BrowseAllStandardReportTemplates = value;
				BrowseAllRecipeReportTemplates = value;
			}
		}

        /// <summary>
        /// InitializeComponent sets the browser to true, so the declared default of false is not
        /// what a new form starts with.
        /// </summary>
        [Category("ReportSettingsSelectionForm")]
        [DefaultValue(false)]
        public bool MultiSelect 
		{ 
			get{ return ctrlReportSettingsBrowser.MultiSelect;}
			set{ ctrlReportSettingsBrowser.MultiSelect=value;}
		} 
		#endregion

        /// <summary>
        /// Only toggles visibility; ReportFilter still reads the box's Checked state while it is
        /// hidden.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowReportFilterSelection
		{
			set
			{
				checkEditReportFilter.Visible = value;
			}
		}

        /// <summary>
        /// A grid pick runs the OK path, closing the form with whatever the browser currently has
        /// selected.
        /// </summary>
        private void ctrlStandardBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            this.ButtonOK_Click(sender, e);
        }

        /// <summary>
        /// Read after the dialog closes to learn whether the filter box was ticked; its caption
        /// comes from the resources.
        /// </summary>
        public bool ReportFilter => this.checkEditReportFilter.Checked;

        #endregion
	}
}
