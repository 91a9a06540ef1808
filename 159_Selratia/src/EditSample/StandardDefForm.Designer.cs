namespace Selratia.EditSample
{
    partial class StandardDefForm
    {
        /// <summary> Erforderliche Designervariable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Alle verwendeten Ressourcen bereinigen. </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.KeyDown -= this.StandardDefForm_KeyDown;
            this.FormClosing -= this.StandardDefForm_FormClosing;
            if(this.buttonColorDef != null)
            {
                this.buttonColorDef.ItemClick -= this.buttonColorDef_ItemClick;
            }

            if(this.buttonMatrialDef != null)
            {
                this.buttonMatrialDef.ItemClick -= this.buttonMatrialDef_ItemClick;
            }

            if(this.barButtonItemChangeLog != null)
            {
                this.barButtonItemChangeLog.ItemClick -= this.barButtonItemChangeLog_ItemClick;
            }
            if(this.buttonLimits != null)
            {
                this.buttonLimits.ItemClick -= this.buttonLimits_ItemClick;
            }
            if(this.buttonFormulation != null)
            {
                this.buttonFormulation.ItemClick -= this.buttonFormulation_ItemClick;
            }
            if (this.buttonDependentStandards != null)
            {
                this.buttonDependentStandards.ItemClick -= this.buttonDependentStandards_ItemClick;
            }

            if(this.buttonAttributes != null)
            {
                this.buttonAttributes.ItemClick -= this.attributesBarButtonItem_ItemClick;
            }

            if (this.buttonHistory != null)
            {
                this.buttonHistory.ItemClick -= this.buttonHistory_ItemClick;
            }

            base.Dispose(disposing);

            this.CancelAndDisposeSpectrometerCancellationTokenSource();
        }

        #region Vom Komponentendesigner generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardDefForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.buttonColorDef = new DevExpress.XtraBars.BarButtonItem();
            this.buttonAttributes = new DevExpress.XtraBars.BarButtonItem();
            this.buttonLimits = new DevExpress.XtraBars.BarButtonItem();
            this.buttonFormulation = new DevExpress.XtraBars.BarButtonItem();
            this.buttonDependentStandards = new DevExpress.XtraBars.BarButtonItem();
            this.buttonHistory = new DevExpress.XtraBars.BarButtonItem();
            this.buttonMatrialDef = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemChangeLog = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelStandardDefControlContainer = new DevExpress.XtraEditors.PanelControl();
            this.matrialDefControl = new Selratia.EditSample.MatrialDefControl();
            this.changeLogControl = new Selratia.ChangeLog.ChangeLogControl();
            this.historyControl = new Selratia.EditSample.HistoryControl();
            this.dependentStandardControl = new Selratia.EditSample.DependentStandardControl();
            this.limitsControl = new Selratia.EditSample.StandardLimitsControl();
            this.standardAttributesControl = new Selratia.EditSample.StandardAttributesControl();
            this.formulationInputControl = new Selratia.EditSample.FormulationInputControl();
            this.standardColorDefControl = new Selratia.EditSample.StandardColorDefControl();
            this.panelAccessDenied = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonAccessDeniedOK = new DevExpress.XtraEditors.SimpleButton();
            this.labelAccessDenied = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonApplyVisibilitySettings = new DevExpress.XtraEditors.SimpleButton();
            this.buttonUploadToSpectro = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlOKCancel = new DevExpress.XtraEditors.PanelControl();
            this.simpleDropDownButtonChange = new Selratia.Controls.UI.SimpleDropDownButton();
            this.simpleDropDownButtonExport = new Selratia.Controls.UI.SimpleDropDownButton();
            this.saveAndCloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.saveButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.visibilityButton = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditViewAll = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelStandardDefControlContainer)).BeginInit();
            this.panelStandardDefControlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelAccessDenied)).BeginInit();
            this.panelAccessDenied.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOKCancel)).BeginInit();
            this.panelControlOKCancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditViewAll.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.buttonColorDef,
            this.buttonMatrialDef,
            this.barButtonItemChangeLog,
            this.buttonLimits,
            this.buttonFormulation,
            this.buttonAttributes,
            this.buttonDependentStandards,
            this.buttonHistory});
            this.barManager1.MaxItemId = 11;
            this.barManager1.StatusBar = this.bar1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonColorDef),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonAttributes),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonLimits),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonFormulation),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonDependentStandards),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonHistory),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonMatrialDef),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemChangeLog)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // buttonColorDef
            // 
            this.buttonColorDef.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.buttonColorDef, "buttonColorDef");
            this.buttonColorDef.Id = 0;
            this.buttonColorDef.Name = "buttonColorDef";
            this.buttonColorDef.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonColorDef_ItemClick);
            // 
            // buttonAttributes
            // 
            this.buttonAttributes.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.buttonAttributes, "buttonAttributes");
            this.buttonAttributes.Id = 4;
            this.buttonAttributes.Name = "buttonAttributes";
            this.buttonAttributes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.attributesBarButtonItem_ItemClick);
            // 
            // buttonLimits
            // 
            this.buttonLimits.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.buttonLimits, "buttonLimits");
            this.buttonLimits.Id = 2;
            this.buttonLimits.Name = "buttonLimits";
            this.buttonLimits.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonLimits_ItemClick);
            // 
            // buttonFormulation
            // 
            this.buttonFormulation.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.buttonFormulation, "buttonFormulation");
            this.buttonFormulation.Id = 3;
            this.buttonFormulation.Name = "buttonFormulation";
            this.buttonFormulation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonFormulation_ItemClick);
            // 
            // buttonDependentStandards
            // 
            resources.ApplyResources(this.buttonDependentStandards, "buttonDependentStandards");
            this.buttonDependentStandards.Id = 9;
            this.buttonDependentStandards.Name = "buttonDependentStandards";
            this.buttonDependentStandards.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonDependentStandards_ItemClick);
            // 
            // buttonHistory
            // 
            resources.ApplyResources(this.buttonHistory, "buttonHistory");
            this.buttonHistory.Id = 10;
            this.buttonHistory.Name = "buttonHistory";
            this.buttonHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonHistory_ItemClick);
            // 
            // buttonMatrialDef
            // 
            this.buttonMatrialDef.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.buttonMatrialDef, "buttonMatrialDef");
            this.buttonMatrialDef.Id = 7;
            this.buttonMatrialDef.Name = "buttonMatrialDef";
            this.buttonMatrialDef.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonMatrialDef_ItemClick);
            // 
            // barButtonItemChangeLog
            // 
            this.barButtonItemChangeLog.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemChangeLog, "barButtonItemChangeLog");
            this.barButtonItemChangeLog.Id = 11;
            this.barButtonItemChangeLog.Name = "barButtonItemChangeLog";
            this.barButtonItemChangeLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemChangeLog_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // panelStandardDefControlContainer
            // 
            resources.ApplyResources(this.panelStandardDefControlContainer, "panelStandardDefControlContainer");
            this.panelStandardDefControlContainer.Controls.Add(this.matrialDefControl);
            this.panelStandardDefControlContainer.Controls.Add(this.changeLogControl);
            this.panelStandardDefControlContainer.Controls.Add(this.historyControl);
            this.panelStandardDefControlContainer.Controls.Add(this.dependentStandardControl);
            this.panelStandardDefControlContainer.Controls.Add(this.limitsControl);
            this.panelStandardDefControlContainer.Controls.Add(this.standardAttributesControl);
            this.panelStandardDefControlContainer.Controls.Add(this.formulationInputControl);
            this.panelStandardDefControlContainer.Controls.Add(this.standardColorDefControl);
            this.panelStandardDefControlContainer.Name = "panelStandardDefControlContainer";
            // 
            // matrialDefControl
            // 
            resources.ApplyResources(this.matrialDefControl, "matrialDefControl");
            this.matrialDefControl.Name = "matrialDefControl";
            this.matrialDefControl.ReadOnly = false;
            this.matrialDefControl.StandardData = null;
            // 
            // changeLogControl
            // 
            resources.ApplyResources(this.changeLogControl, "changeLogControl");
            this.changeLogControl.Name = "changeLogControl";
            this.changeLogControl.ReadOnly = false;
            // 
            // historyControl
            // 
            resources.ApplyResources(this.historyControl, "historyControl");
            this.historyControl.Name = "historyControl";
            this.historyControl.ReadOnly = false;
            this.historyControl.StandardData = null;
            // 
            // dependentStandardControl
            // 
            resources.ApplyResources(this.dependentStandardControl, "dependentStandardControl");
            this.dependentStandardControl.Name = "dependentStandardControl";
            this.dependentStandardControl.ReadOnly = false;
            this.dependentStandardControl.StandardData = null;
            // 
            // limitsControl
            // 
            resources.ApplyResources(this.limitsControl, "limitsControl");
            this.limitsControl.Name = "limitsControl";
            this.limitsControl.ReadOnly = false;
            this.limitsControl.StandardData = null;
            // 
            // standardAttributesControl
            // 
            resources.ApplyResources(this.standardAttributesControl, "standardAttributesControl");
            this.standardAttributesControl.Name = "standardAttributesControl";
            this.standardAttributesControl.ReadOnly = false;
            this.standardAttributesControl.StandardData = null;
            // 
            // formulationInputControl
            // 
            resources.ApplyResources(this.formulationInputControl, "formulationInputControl");
            this.formulationInputControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.formulationInputControl.Name = "formulationInputControl";
            this.formulationInputControl.ReadOnly = false;
            this.formulationInputControl.StandardData = null;
            // 
            // standardColorDefControl
            // 
            resources.ApplyResources(this.standardColorDefControl, "standardColorDefControl");
            this.standardColorDefControl.Name = "standardColorDefControl";
            this.standardColorDefControl.ReadOnly = false;
            this.standardColorDefControl.StandardData = null;
            this.standardColorDefControl.StandardDefForm = null;
            // 
            // panelAccessDenied
            // 
            resources.ApplyResources(this.panelAccessDenied, "panelAccessDenied");
            this.panelAccessDenied.Controls.Add(this.simpleButtonAccessDeniedOK);
            this.panelAccessDenied.Controls.Add(this.labelAccessDenied);
            this.panelAccessDenied.Controls.Add(this.simpleButtonApplyVisibilitySettings);
            this.panelAccessDenied.Name = "panelAccessDenied";
            // 
            // simpleButtonAccessDeniedOK
            // 
            resources.ApplyResources(this.simpleButtonAccessDeniedOK, "simpleButtonAccessDeniedOK");
            this.simpleButtonAccessDeniedOK.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButtonAccessDeniedOK.Name = "simpleButtonAccessDeniedOK";
            this.simpleButtonAccessDeniedOK.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // labelAccessDenied
            // 
            resources.ApplyResources(this.labelAccessDenied, "labelAccessDenied");
            this.labelAccessDenied.Name = "labelAccessDenied";
            // 
            // simpleButtonApplyVisibilitySettings
            // 
            resources.ApplyResources(this.simpleButtonApplyVisibilitySettings, "simpleButtonApplyVisibilitySettings");
            this.simpleButtonApplyVisibilitySettings.Name = "simpleButtonApplyVisibilitySettings";
            this.simpleButtonApplyVisibilitySettings.Click += new System.EventHandler(this.simpleButtonApplyVisibilitySettings_Click);
            // 
            // buttonUploadToSpectro
            // 
            resources.ApplyResources(this.buttonUploadToSpectro, "buttonUploadToSpectro");
            this.buttonUploadToSpectro.Name = "buttonUploadToSpectro";
            this.buttonUploadToSpectro.Click += new System.EventHandler(this.buttonUploadToSpectro_Click);
            // 
            // panelControlOKCancel
            // 
            resources.ApplyResources(this.panelControlOKCancel, "panelControlOKCancel");
            this.panelControlOKCancel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlOKCancel.Controls.Add(this.simpleDropDownButtonChange);
            this.panelControlOKCancel.Controls.Add(this.simpleDropDownButtonExport);
            this.panelControlOKCancel.Controls.Add(this.saveAndCloseButton);
            this.panelControlOKCancel.Controls.Add(this.buttonUploadToSpectro);
            this.panelControlOKCancel.Controls.Add(this.saveButton);
            this.panelControlOKCancel.Controls.Add(this.cancelButton);
            this.panelControlOKCancel.Name = "panelControlOKCancel";
            // 
            // simpleDropDownButtonChange
            // 
            resources.ApplyResources(this.simpleDropDownButtonChange, "simpleDropDownButtonChange");
            this.simpleDropDownButtonChange.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.simpleDropDownButtonChange.Name = "simpleDropDownButtonChange";
            // 
            // simpleDropDownButtonExport
            // 
            resources.ApplyResources(this.simpleDropDownButtonExport, "simpleDropDownButtonExport");
            this.simpleDropDownButtonExport.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.simpleDropDownButtonExport.Name = "simpleDropDownButtonExport";
            // 
            // saveAndCloseButton
            // 
            resources.ApplyResources(this.saveAndCloseButton, "saveAndCloseButton");
            this.saveAndCloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.saveAndCloseButton.Name = "saveAndCloseButton";
            this.saveAndCloseButton.Click += new System.EventHandler(this.saveAndCloseButton_Click);
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // visibilityButton
            // 
            resources.ApplyResources(this.visibilityButton, "visibilityButton");
            this.visibilityButton.Name = "visibilityButton";
            this.visibilityButton.Click += new System.EventHandler(this.visibilityButton_Click);
            // 
            // checkEditViewAll
            // 
            resources.ApplyResources(this.checkEditViewAll, "checkEditViewAll");
            this.checkEditViewAll.Name = "checkEditViewAll";
            this.checkEditViewAll.Properties.Caption = resources.GetString("checkEditViewAll.Properties.Caption");
            this.checkEditViewAll.CheckedChanged += new System.EventHandler(this.checkEditViewAll_CheckedChanged);
            // 
            // StandardDefForm
            // 
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkEditViewAll);
            this.Controls.Add(this.visibilityButton);
            this.Controls.Add(this.panelControlOKCancel);
            this.Controls.Add(this.panelStandardDefControlContainer);
            this.Controls.Add(this.panelAccessDenied);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "StandardDefForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelStandardDefControlContainer)).EndInit();
            this.panelStandardDefControlContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelAccessDenied)).EndInit();
            this.panelAccessDenied.ResumeLayout(false);
            this.panelAccessDenied.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlOKCancel)).EndInit();
            this.panelControlOKCancel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditViewAll.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem buttonColorDef;
        private DevExpress.XtraBars.BarButtonItem buttonMatrialDef;
        private DevExpress.XtraBars.BarButtonItem barButtonItemChangeLog;
        private DevExpress.XtraBars.BarButtonItem buttonLimits;
        private DevExpress.XtraBars.BarButtonItem buttonFormulation;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.PanelControl panelStandardDefControlContainer;
        private FormulationInputControl formulationInputControl;
        private StandardColorDefControl standardColorDefControl;
        private StandardLimitsControl limitsControl;
        private StandardAttributesControl standardAttributesControl;
        private DevExpress.XtraBars.BarButtonItem buttonAttributes;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton saveButton;
        private DevExpress.XtraEditors.PanelControl panelControlOKCancel;
        private DependentStandardControl dependentStandardControl;
        private DevExpress.XtraBars.BarButtonItem buttonDependentStandards;
        private DevExpress.XtraEditors.SimpleButton visibilityButton;
        private DevExpress.XtraEditors.CheckEdit checkEditViewAll;
        private DevExpress.XtraEditors.SimpleButton simpleButtonApplyVisibilitySettings;
        private DevExpress.XtraBars.BarButtonItem buttonHistory;
        private HistoryControl historyControl;
        private DevExpress.XtraEditors.PanelControl panelAccessDenied;
        private DevExpress.XtraEditors.LabelControl labelAccessDenied;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAccessDeniedOK;
        private DevExpress.XtraEditors.SimpleButton saveAndCloseButton;
        private DevExpress.XtraEditors.SimpleButton buttonUploadToSpectro;
        private Selratia.Controls.UI.SimpleDropDownButton simpleDropDownButtonExport;
        private MatrialDefControl matrialDefControl;
        private Selratia.ChangeLog.ChangeLogControl changeLogControl;
        private Selratia.Controls.UI.SimpleDropDownButton simpleDropDownButtonChange;
    }
}
