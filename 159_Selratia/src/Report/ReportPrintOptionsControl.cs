/*
 * Lets a user edit one stored set of print settings: the printer, whether to show the printer
 * dialog and print preview, and optionally a named, switchable report template. On Load the
 * control reads the PrintSettings for PrintSettingsType from UserSettings and copies them into its
 * editors. AcceptData later validates the editors and writes them back onto the PrintSettings
 * fetched again for the same type. PrintSettingsType and DefaultPrintSettingsType must be set
 * before Load, because the layout and the settings lookup both depend on them. The chosen template
 * lives in the reportSettings field between the template button handler and AcceptData.
 */
namespace Selratia.Report
{
    using System;
    using System.Windows.Forms;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.Biz.LocalSettings;
    using Selratia.Biz.LocalSettings.Windows;
    using Selratia.DataBrowser.SelectionForms;
    using DevExpress.XtraEditors.Controls;
    using Selratia.Ui;
    using Selratia.Ui.Validators;
    using System.ComponentModel;

    /// <summary>
    /// This control is used for editing the print options of reports within Colibri.
    /// </summary>
    public class ReportPrintOptionsControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Template currently chosen, or null when none is chosen or it was cleared with the Delete
        /// button; AcceptData turns null into Guid.Empty.
        /// </summary>
        private ReportSettingsImpl reportSettings;
        /// <summary>
        /// Which stored settings this control edits; compared with defaultPrintSettingsType to
        /// decide the layout.
        /// </summary>
        private PrintSettingsType printSettingsType;
        /// <summary>
        /// When it equals printSettingsType, the control edits the default settings and hides the
        /// name, template and enable editors.
        /// </summary>
        private PrintSettingsType defaultPrintSettingsType;
        /// <summary>
        /// Designer component container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControlPrinter;
        private DevExpress.XtraEditors.CheckEdit checkEditShowPrintPreview;
        private DevExpress.XtraEditors.CheckEdit checkEditShowChoosePrinter;
        private DevExpress.XtraEditors.ButtonEdit buttonEditTemplate;
        private DevExpress.XtraEditors.LabelControl labelControlTemplate;
        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraEditors.LabelControl labelControlName;
        private DevExpress.XtraEditors.CheckEdit checkEditEnabled;
        private RequiredFieldValidator requiredFieldValidatorTemplate;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.ButtonEdit buttonEditPrinter;
        private RequiredFieldValidator requiredFieldValidatorName;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPrintOptionsControl"/> class.
        /// </summary>
        public ReportPrintOptionsControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void PrintOptionsControlControlLoad(object sender, EventArgs e)
        {
            // Runs before the DesignMode check, so the designer also shows the reduced default
            // layout.
            if (IsDefaultPrintSettings)
            {
                this.buttonEditTemplate.Visible = false;
                this.labelControlTemplate.Visible = false;
                this.labelControlName.Visible = false;
                this.textEditName.Visible = false;
                this.checkEditEnabled.Visible = false;
            }
            // In the designer, stop before reading user settings or the persistence connection.
            if (DesignMode)
            {
                return;
            }
            PrintSettings printSettings = UserSettings.Instance.GetPrintSettings(SelratiaPersistenceManager.Instance.ConnectionString, this.PrintSettingsType);

            checkEditShowChoosePrinter.Checked = printSettings.ShowPrinterDialog;
            checkEditShowPrintPreview.Checked = printSettings.ShowPrintPreview;
            buttonEditPrinter.Text = printSettings.PrinterName;
            textEditName.Text = printSettings.Name;
            // The enable checkbox is hidden for default settings, so it is only loaded, and only
            // gates the panel, for named settings.
            if (!IsDefaultPrintSettings)
            {
                checkEditEnabled.Checked = printSettings.Active;
                panelControl.Enabled = printSettings.Active;
            }
            // A stored printer name that is not installed is replaced by the system default
            // printer, which is what a new PrinterSettings reports.
            if (!ReportPrinter.PrinterExists(buttonEditPrinter.Text))
            {
                buttonEditPrinter.Text = new System.Drawing.Printing.PrinterSettings().PrinterName;
            }
            // Template lookup needs the persistence layer; without it the template box stays empty
            // and reportSettings stays null.
            if (SelratiaPersistenceManager.IsInitialized)
            {
                reportSettings = ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid);
                if (reportSettings != null)
                {
                    this.buttonEditTemplate.Text = reportSettings.Name;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks if data is valid.
        /// </summary>
        /// <returns></returns>
        public bool AcceptData()
        {
            // Name and template are required only for named settings that are switched on and
            // editable. For example, with the enable box unchecked, an empty name still passes.
            if ((Enabled && !IsDefaultPrintSettings) && checkEditEnabled.Checked)
            {
                // Validate name and template fields.
                requiredFieldValidatorName.Validate();
                // On the first invalid field the method focuses it and returns false without
                // writing any settings.
                if (!requiredFieldValidatorName.IsValid)
                {
                    textEditName.Focus();
                    return false;
                }
                requiredFieldValidatorTemplate.Validate();
                if (!requiredFieldValidatorTemplate.IsValid)
                {
                    buttonEditTemplate.Focus();
                    return false;
                }
            }

            // A disabled control still returns true but leaves the stored settings unchanged.
            if (this.Enabled)
            {
                PrintSettings printSettings = UserSettings.Instance.GetPrintSettings(SelratiaPersistenceManager.Instance.ConnectionString, this.PrintSettingsType);

                printSettings.PrinterName = buttonEditPrinter.Text;
                printSettings.ShowPrinterDialog = checkEditShowChoosePrinter.Checked;
                printSettings.ShowPrintPreview = checkEditShowPrintPreview.Checked;
                // No template, or one cleared with Delete, is stored as Guid.Empty.
                printSettings.ReportTemplateOid = (reportSettings == null) ? Guid.Empty : reportSettings.OID;
                printSettings.Name = textEditName.Text;
                printSettings.Active = checkEditEnabled.Checked;
            }

            return true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the standard print dialog; the printer text changes only on OK, and the editor
        /// itself does not allow typing.
        /// </summary>
        private void buttonEditPrinter_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                buttonEditPrinter.Text = printDialog.PrinterSettings.PrinterName;
            }
        }

        /// <summary>
        /// Delete clears the template; Ellipsis opens a template browser limited to the category
        /// that matches the default settings type.
        /// </summary>
        private void buttonEditTemplate_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                reportSettings = null;
                buttonEditTemplate.Text = "";
            }
            else if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                ReportSettingsSelectionForm reportSelection = new ReportSettingsSelectionForm();
                reportSelection.BrowseAllReportTemplates = false;
                // These three filters follow DefaultPrintSettingsType, not PrintSettingsType.
                reportSelection.BrowseAllStandardReportTemplates = IsStandardPrintSettings;
                reportSelection.BrowseAllRecipeReportTemplates = IsRecipePrintSettings;
                reportSelection.BrowseAllJobReportTemplates = IsQcPrintSettings;
                // A cancelled dialog or an empty selection leaves the current template as it is;
                // with several rows, only the first one is used.
                if (reportSelection.ShowDialog() == DialogResult.OK && reportSelection.ReportSettingsRows != null && reportSelection.ReportSettingsRows.Length > 0)
                {
                    reportSettings = new ReportSettingsImpl(reportSelection.ReportSettingsRows[0]);
                    this.buttonEditTemplate.Text = reportSettings.Name;
                    // The name is filled from the template only when it is still empty, so a name
                    // the user typed is kept.
                    if (string.IsNullOrEmpty(textEditName.Text))
                    {
                        textEditName.Text = reportSettings.Name;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type of the print settings.
        /// </summary>
        /// <value>The type of the print settings.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrintSettingsType PrintSettingsType
        {
            get { return printSettingsType; }
            set { printSettingsType = value; }
        }

        #endregion

        /// <summary>
        /// Named settings that are switched off keep their values but cannot be edited.
        /// </summary>
        private void checkEditEnabled_CheckedChanged(object sender, EventArgs e)
        {
            panelControl.Enabled = checkEditEnabled.Checked;
        }

        /// <summary>
        /// True when this control edits the default settings rather than a named set.
        /// </summary>
        private bool IsDefaultPrintSettings
        {
            get { return PrintSettingsType == DefaultPrintSettingsType; }
        }

        /// <summary>
        /// Selects standard report templates in the template browser when the default type is the
        /// standard report type.
        /// </summary>
        private bool IsStandardPrintSettings
        {
            get { return DefaultPrintSettingsType == PrintSettingsType.PrintSettingsStandardReport; }
        }

        /// <summary>
        /// Selects recipe report templates in the browser when the default type is the recipe type.
        /// </summary>
        private bool IsRecipePrintSettings
        {
            get { return DefaultPrintSettingsType == PrintSettingsType.PrintSettingsRecipe; }
        }

        /// <summary>
        /// Selects job report templates in the browser when the default type is the QC type.
        /// </summary>
        private bool IsQcPrintSettings
        {
            get { return DefaultPrintSettingsType == PrintSettingsType.PrintSettingsQc; }
        }

        /// <summary>
        /// Gets or sets the type of the default print settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrintSettingsType DefaultPrintSettingsType
        {
            get { return defaultPrintSettingsType; }
            set { defaultPrintSettingsType = value; }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Report.ReportPrintOptionsControl));
            this.labelControlPrinter = new DevExpress.XtraEditors.LabelControl();
            this.checkEditShowPrintPreview = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowChoosePrinter = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditTemplate = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControlTemplate = new DevExpress.XtraEditors.LabelControl();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.labelControlName = new DevExpress.XtraEditors.LabelControl();
            this.checkEditEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.requiredFieldValidatorTemplate = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.buttonEditPrinter = new DevExpress.XtraEditors.ButtonEdit();
            this.requiredFieldValidatorName = new Selratia.Ui.Validators.RequiredFieldValidator();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowPrintPreview.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowChoosePrinter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldValidatorTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditPrinter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldValidatorName)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlPrinter
            // 
            resources.ApplyResources(this.labelControlPrinter, "labelControlPrinter");
            this.labelControlPrinter.Name = "labelControlPrinter";
            // 
            // checkEditShowPrintPreview
            // 
            resources.ApplyResources(this.checkEditShowPrintPreview, "checkEditShowPrintPreview");
            this.checkEditShowPrintPreview.Name = "checkEditShowPrintPreview";
            this.checkEditShowPrintPreview.Properties.Caption = ((string)(resources.GetString("checkEditShowPrintPreview.Properties.Caption")));
            // 
            // checkEditShowChoosePrinter
            // 
            resources.ApplyResources(this.checkEditShowChoosePrinter, "checkEditShowChoosePrinter");
            this.checkEditShowChoosePrinter.Name = "checkEditShowChoosePrinter";
            this.checkEditShowChoosePrinter.Properties.Caption = ((string)(resources.GetString("checkEditShowChoosePrinter.Properties.Caption")));
            // 
            // buttonEditTemplate
            // 
            resources.ApplyResources(this.buttonEditTemplate, "buttonEditTemplate");
            this.buttonEditTemplate.Name = "buttonEditTemplate";
            this.buttonEditTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditTemplate.Properties.Buttons"))))});
            this.buttonEditTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditTemplate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditTemplate_ButtonClick);
            // 
            // labelControlTemplate
            // 
            resources.ApplyResources(this.labelControlTemplate, "labelControlTemplate");
            this.labelControlTemplate.Name = "labelControlTemplate";
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // labelControlName
            // 
            resources.ApplyResources(this.labelControlName, "labelControlName");
            this.labelControlName.Name = "labelControlName";
            // 
            // checkEditEnabled
            // 
            resources.ApplyResources(this.checkEditEnabled, "checkEditEnabled");
            this.checkEditEnabled.Name = "checkEditEnabled";
            this.checkEditEnabled.Properties.Caption = ((string)(resources.GetString("checkEditEnabled.Properties.Caption")));
            this.checkEditEnabled.CheckedChanged += new System.EventHandler(this.checkEditEnabled_CheckedChanged);
            // 
            // requiredFieldValidatorTemplate
            // 
            this.requiredFieldValidatorTemplate.ControlToValidate = this.buttonEditTemplate;
            resources.ApplyResources(this.requiredFieldValidatorTemplate, "requiredFieldValidatorTemplate");
            this.requiredFieldValidatorTemplate.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldValidatorTemplate.Icon")));
            // 
            // panelControl
            // 
            resources.ApplyResources(this.panelControl, "panelControl");
            this.panelControl.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControl.Appearance.BackColor")));
            this.panelControl.Appearance.Options.UseBackColor = true;
            this.panelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl.Controls.Add(this.buttonEditPrinter);
            this.panelControl.Controls.Add(this.labelControlName);
            this.panelControl.Controls.Add(this.labelControlPrinter);
            this.panelControl.Controls.Add(this.textEditName);
            this.panelControl.Controls.Add(this.buttonEditTemplate);
            this.panelControl.Controls.Add(this.checkEditShowChoosePrinter);
            this.panelControl.Controls.Add(this.labelControlTemplate);
            this.panelControl.Controls.Add(this.checkEditShowPrintPreview);
            this.panelControl.Name = "panelControl";
            // 
            // buttonEditPrinter
            // 
            resources.ApplyResources(this.buttonEditPrinter, "buttonEditPrinter");
            this.buttonEditPrinter.Name = "buttonEditPrinter";
            this.buttonEditPrinter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditPrinter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonEditPrinter.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditPrinter_ButtonClick);
            // 
            // requiredFieldValidatorName
            // 
            this.requiredFieldValidatorName.ControlToValidate = this.textEditName;
            resources.ApplyResources(this.requiredFieldValidatorName, "requiredFieldValidatorName");
            this.requiredFieldValidatorName.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldValidatorName.Icon")));
            // 
            // ReportPrintOptionsControl
            // 
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ReportPrintOptionsControl.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.checkEditEnabled);
            this.MinimumSize = new System.Drawing.Size(200, 107);
            this.Name = "ReportPrintOptionsControl";
            this.Load += new System.EventHandler(this.PrintOptionsControlControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowPrintPreview.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowChoosePrinter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldValidatorTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditPrinter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldValidatorName)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
