/*
 * Edits the shop details printed on dispenser labels, plus two sets of print options: one for
 * recipes and one for labels. The constructor loads the site parameters into the text boxes. The
 * design buttons open the report designer with the current template and write the result back to
 * the matching options control. OK saves the site parameters and then both print option sets,
 * while Cancel closes without saving anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.Report;
using Selratia.Dispenser;
using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.DataBrowser.SelectionForms;
using Selratia.BusinessObject;
using Selratia.Reporting.Reports;


namespace Selratia.Tinting
{
    public class LabelConfigurationForm : RootForm2
    {
		/// <summary>
		/// Holds the site parameters shown and edited here; it is created once per form, and
		/// AcceptData saves it.
		/// </summary>
		private readonly DispenserConfigSite dispenserConfigSite;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		private DevExpress.XtraEditors.SimpleButton simpleButtonDesignRecipe;
		private DevExpress.XtraEditors.SimpleButton simpleButtonDesignLabel;
		private Selratia.Controls.UI.ScrollableDockControl scrollableDockControl1;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.TextEdit textEditLabelAdress3;
		private DevExpress.XtraEditors.LabelControl label7;
		private DevExpress.XtraEditors.TextEdit textEditLabelName;
		private DevExpress.XtraEditors.TextEdit textEditLabelAdress2;
		private DevExpress.XtraEditors.LabelControl label5;
		private DevExpress.XtraEditors.LabelControl label6;
		private DevExpress.XtraEditors.TextEdit textEditLabelAdress1;
		private DispenserPrintOptionsControl dispenserPrintOptionsControl1;
		private DispenserPrintOptionsControl dispenserPrintOptionsControl2;

        /// <summary>
        /// InitializeComponent must run first, because SetData writes into the text boxes it
        /// creates.
        /// </summary>
        public LabelConfigurationForm()
        {
            InitializeComponent();
            this.Icon = Selratia.Images.ImageLoader.Instance.GetTintingIcon();
			dispenserConfigSite = new DispenserConfigSite();
            SetData();

            // Replaces the designer's literal captions with localized ones.
            this.dispenserPrintOptionsControl1.PrintOptionsName = Selratia.Localization.Abstractions.LiteralsResx.PrintOptionsRecipe;
            this.dispenserPrintOptionsControl2.PrintOptionsName = Selratia.Localization.Abstractions.LiteralsResx.PrintOptionsLabel;
        }

        private void simpleButtonDesignRecipe_Click(object sender, EventArgs e)
        {
			// A null result from the designer is passed straight to the setter, which then clears
			// the template text.
			ReportSettingsImpl settings = AdvancedRecipeReportDesigner.ShowDispenserRecipe(new SaveReportTemplateForm(), this.dispenserPrintOptionsControl1.ReportSettings);
            this.dispenserPrintOptionsControl1.ReportSettings = settings;
        }

        private void simpleButtonDesignLabel_Click(object sender, EventArgs e)
        {
			ReportSettingsImpl settings = AdvancedRecipeReportDesigner.ShowDispenserLabel(new SaveReportTemplateForm(), this.dispenserPrintOptionsControl2.ReportSettings);
            this.dispenserPrintOptionsControl2.ReportSettings = settings;
        }


        /// <summary>
        /// DialogResult is set before saving, so the caller sees OK even though the save steps run
        /// afterwards.
        /// </summary>
        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            AcceptData();
            this.Close();
        }

        /// <summary>
        /// Nothing is written, so the edits made in the text boxes and the options controls are
        /// discarded.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void SetData()
        {
        	this.textEditLabelName.Text = dispenserConfigSite.DispenserSiteParameters.LabelSiteName;
			this.textEditLabelAdress1.Text = dispenserConfigSite.DispenserSiteParameters.LabelSiteAdress1;
			this.textEditLabelAdress2.Text = dispenserConfigSite.DispenserSiteParameters.LabelSiteAdress2;
			// The third address box maps to the city/phone parameter, not to a third address line.
			this.textEditLabelAdress3.Text = dispenserConfigSite.DispenserSiteParameters.LabelSiteCityPhone;
        }
		
		/// <summary>
		/// The site parameters are saved first, then each options control copies its editors into
		/// its print settings; the return values are not checked.
		/// </summary>
		private void AcceptData()
		{
			dispenserConfigSite.DispenserSiteParameters.LabelSiteName = this.textEditLabelName.Text;
			dispenserConfigSite.DispenserSiteParameters.LabelSiteAdress1 = this.textEditLabelAdress1.Text;
			dispenserConfigSite.DispenserSiteParameters.LabelSiteAdress2 = this.textEditLabelAdress2.Text;
			dispenserConfigSite.DispenserSiteParameters.LabelSiteCityPhone = this.textEditLabelAdress3.Text;
			dispenserConfigSite.SaveLocalSiteSetting();

			this.dispenserPrintOptionsControl1.AcceptData();
            this.dispenserPrintOptionsControl2.AcceptData();
        }
		
		/// <summary>
		/// The title is set on Load, replacing the resource caption.
		/// </summary>
		private void LabelConfigurationForm_Load(object sender, EventArgs e)
		{
			this.Text = Selratia.Localization.Abstractions.LiteralsResx.LABEL_CONFIGURATION;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelConfigurationForm));
			this.scrollableDockControl1 = new Selratia.Controls.UI.ScrollableDockControl();
			this.dispenserPrintOptionsControl2 = new DispenserPrintOptionsControl();
			this.dispenserPrintOptionsControl1 = new DispenserPrintOptionsControl();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.textEditLabelAdress3 = new DevExpress.XtraEditors.TextEdit();
			this.label7 = new DevExpress.XtraEditors.LabelControl();
			this.textEditLabelName = new DevExpress.XtraEditors.TextEdit();
			this.textEditLabelAdress2 = new DevExpress.XtraEditors.TextEdit();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.label6 = new DevExpress.XtraEditors.LabelControl();
			this.textEditLabelAdress1 = new DevExpress.XtraEditors.TextEdit();
			this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonDesignRecipe = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonDesignLabel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.scrollableDockControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scrollableDockControl1.ScrollableArea)).BeginInit();
			this.scrollableDockControl1.ScrollableArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelAdress3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelAdress2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelAdress1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// scrollableDockControl1
			// 
			resources.ApplyResources(this.scrollableDockControl1, "scrollableDockControl1");
			this.scrollableDockControl1.MinimumScrollSize = new System.Drawing.Size(416, 373);
			this.scrollableDockControl1.Name = "scrollableDockControl1";
			// 
			// scrollableDockControl1.ScrollableArea
			// 
			this.scrollableDockControl1.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.dispenserPrintOptionsControl2);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.dispenserPrintOptionsControl1);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.label3);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.textEditLabelAdress3);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.label7);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.textEditLabelName);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.textEditLabelAdress2);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.label5);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.label6);
			this.scrollableDockControl1.ScrollableArea.Controls.Add(this.textEditLabelAdress1);
			resources.ApplyResources(this.scrollableDockControl1.ScrollableArea, "scrollableDockControl1.ScrollableArea");
			this.scrollableDockControl1.ScrollableArea.Name = "ScrollableArea";
			// 
			// dispenserPrintOptionsControl2
			// 
			resources.ApplyResources(this.dispenserPrintOptionsControl2, "dispenserPrintOptionsControl2");
			this.dispenserPrintOptionsControl2.Name = "dispenserPrintOptionsControl2";
			this.dispenserPrintOptionsControl2.PrintOptionsName = "Print Options Label";
			this.dispenserPrintOptionsControl2.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsDispenserLabel;
			// 
			// dispenserPrintOptionsControl1
			// 
			resources.ApplyResources(this.dispenserPrintOptionsControl1, "dispenserPrintOptionsControl1");
			this.dispenserPrintOptionsControl1.Name = "dispenserPrintOptionsControl1";
			this.dispenserPrintOptionsControl1.PrintOptionsName = "Print Options Recipe";
			this.dispenserPrintOptionsControl1.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsDispenserRecipe;
			// 
			// label3
			// 
			this.label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textEditLabelAdress3
			// 
			resources.ApplyResources(this.textEditLabelAdress3, "textEditLabelAdress3");
			this.textEditLabelAdress3.Name = "textEditLabelAdress3";
			this.textEditLabelAdress3.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditLabelAdress3.Properties.Appearance.Font")));
			this.textEditLabelAdress3.Properties.Appearance.Options.UseFont = true;
			// 
			// label7
			// 
			this.label7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label7.Appearance.Font")));
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// textEditLabelName
			// 
			resources.ApplyResources(this.textEditLabelName, "textEditLabelName");
			this.textEditLabelName.Name = "textEditLabelName";
			this.textEditLabelName.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditLabelName.Properties.Appearance.Font")));
			this.textEditLabelName.Properties.Appearance.Options.UseFont = true;
			// 
			// textEditLabelAdress2
			// 
			resources.ApplyResources(this.textEditLabelAdress2, "textEditLabelAdress2");
			this.textEditLabelAdress2.Name = "textEditLabelAdress2";
			this.textEditLabelAdress2.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditLabelAdress2.Properties.Appearance.Font")));
			this.textEditLabelAdress2.Properties.Appearance.Options.UseFont = true;
			// 
			// label5
			// 
			this.label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			this.label6.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label6.Appearance.Font")));
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// textEditLabelAdress1
			// 
			resources.ApplyResources(this.textEditLabelAdress1, "textEditLabelAdress1");
			this.textEditLabelAdress1.Name = "textEditLabelAdress1";
			this.textEditLabelAdress1.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditLabelAdress1.Properties.Appearance.Font")));
			this.textEditLabelAdress1.Properties.Appearance.Options.UseFont = true;
			// 
			// simpleButtonOK
			// 
			resources.ApplyResources(this.simpleButtonOK, "simpleButtonOK");
			this.simpleButtonOK.Name = "simpleButtonOK";
			this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
			// 
			// simpleButtonDesignRecipe
			// 
			resources.ApplyResources(this.simpleButtonDesignRecipe, "simpleButtonDesignRecipe");
			this.simpleButtonDesignRecipe.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonDesignRecipe.Appearance.Font")));
			this.simpleButtonDesignRecipe.Appearance.Options.UseFont = true;
			this.simpleButtonDesignRecipe.Appearance.Options.UseTextOptions = true;
			this.simpleButtonDesignRecipe.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.simpleButtonDesignRecipe.Name = "simpleButtonDesignRecipe";
			this.simpleButtonDesignRecipe.Click += new System.EventHandler(this.simpleButtonDesignRecipe_Click);
			// 
			// simpleButtonDesignLabel
			// 
			resources.ApplyResources(this.simpleButtonDesignLabel, "simpleButtonDesignLabel");
			this.simpleButtonDesignLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonDesignLabel.Appearance.Font")));
			this.simpleButtonDesignLabel.Appearance.Options.UseFont = true;
			this.simpleButtonDesignLabel.Appearance.Options.UseTextOptions = true;
			this.simpleButtonDesignLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.simpleButtonDesignLabel.Name = "simpleButtonDesignLabel";
			this.simpleButtonDesignLabel.Click += new System.EventHandler(this.simpleButtonDesignLabel_Click);
			// 
			// LabelConfigurationForm
			// 
			this.AcceptButton = this.simpleButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.simpleButtonCancel;
			this.Controls.Add(this.scrollableDockControl1);
			this.Controls.Add(this.simpleButtonDesignRecipe);
			this.Controls.Add(this.simpleButtonDesignLabel);
			this.Controls.Add(this.simpleButtonOK);
			this.Controls.Add(this.simpleButtonCancel);
			this.Name = "LabelConfigurationForm";
			this.Load += new System.EventHandler(this.LabelConfigurationForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.scrollableDockControl1.ScrollableArea)).EndInit();
			this.scrollableDockControl1.ScrollableArea.ResumeLayout(false);
			this.scrollableDockControl1.ScrollableArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.scrollableDockControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelAdress3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelAdress2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditLabelAdress1.Properties)).EndInit();
			this.ResumeLayout(false);

		}
    }
}
