#pragma warning disable CS0108
namespace Selratia.Dispenser.UI
{
    partial class DisplayConfigurationControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayConfigurationControl));
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.groupControlDisplaySettings = new DevExpress.XtraEditors.GroupControl();
            this.snapSpinEditDecimalsPercentage = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditCorrTotalAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditInitialTotalAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditCorrDispenseAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditInitialPrefilledAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditInitialDispenseAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrPrefilledAbsolute = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditInitialPrefilledPercent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrPrefilledPercent = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditInitialTotalPercent = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCorrTotalPercent = new DevExpress.XtraEditors.CheckEdit();
            this.labelBatchCorrection = new DevExpress.XtraEditors.LabelControl();
            this.labelInitialDispensing = new DevExpress.XtraEditors.LabelControl();
            this.snapSpinEditDecimalsAbsolute = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelNoOfDecimals = new DevExpress.XtraEditors.LabelControl();
            this.selratiaGroupControlLabels = new DevExpress.XtraEditors.GroupControl();
            this.snapSpinEditAdditionalLabels = new Selratia.Controls.UI.SnapSpinEdit();
            this.snapSpinEditLabelsPerCan = new Selratia.Controls.UI.SnapSpinEdit();
            this.checkEditAutoPrintLabels = new DevExpress.XtraEditors.CheckEdit();
            this.labelAdditionalLabels = new DevExpress.XtraEditors.LabelControl();
            this.labelNoOfLabels = new DevExpress.XtraEditors.LabelControl();
            this.checkEditShowDispensedCost = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowRecipeCost = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowProductionCost = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDisplaySettings)).BeginInit();
            this.groupControlDisplaySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsPercentage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrDispenseAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialDispenseAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsAbsolute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlLabels)).BeginInit();
            this.selratiaGroupControlLabels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditAdditionalLabels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditLabelsPerCan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoPrintLabels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowDispensedCost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowRecipeCost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowProductionCost.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // groupControlDisplaySettings
            //  
            resources.ApplyResources(this.groupControlDisplaySettings, "groupControlDisplaySettings");
            this.groupControlDisplaySettings.Controls.Add(this.checkEditShowDispensedCost);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditShowRecipeCost);
            this.groupControlDisplaySettings.Controls.Add(this.checkEditShowProductionCost);
            this.groupControlDisplaySettings.Controls.Add(this.snapSpinEditDecimalsPercentage);
            this.groupControlDisplaySettings.Controls.Add(this.labelControl10);
            this.groupControlDisplaySettings.Controls.Add(this.panelControl3);
            this.groupControlDisplaySettings.Controls.Add(this.panelControl2);
            this.groupControlDisplaySettings.Controls.Add(this.labelBatchCorrection);
            this.groupControlDisplaySettings.Controls.Add(this.labelInitialDispensing);
            this.groupControlDisplaySettings.Controls.Add(this.snapSpinEditDecimalsAbsolute);
            this.groupControlDisplaySettings.Controls.Add(this.labelNoOfDecimals);
            this.groupControlDisplaySettings.Name = "groupControlDisplaySettings";
            // 
            // snapSpinEditDecimalsPercentage
            //  
            this.snapSpinEditDecimalsPercentage.DoubleValue = 2D;
            resources.ApplyResources(this.snapSpinEditDecimalsPercentage, "snapSpinEditDecimalsPercentage");
            this.snapSpinEditDecimalsPercentage.IntValue = 2;
            this.snapSpinEditDecimalsPercentage.Name = "snapSpinEditDecimalsPercentage";
            this.snapSpinEditDecimalsPercentage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditDecimalsPercentage.Properties.DisplayFormat.FormatString = "#0";
            this.snapSpinEditDecimalsPercentage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsPercentage.Properties.EditFormat.FormatString = "#0";
            this.snapSpinEditDecimalsPercentage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsPercentage.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // panelControl3
            //  
            this.panelControl3.Controls.Add(this.labelControl8);
            this.panelControl3.Controls.Add(this.labelControl6);
            this.panelControl3.Controls.Add(this.checkEditCorrTotalAbsolute);
            this.panelControl3.Controls.Add(this.labelControl5);
            this.panelControl3.Controls.Add(this.checkEditInitialTotalAbsolute);
            this.panelControl3.Controls.Add(this.labelControl4);
            this.panelControl3.Controls.Add(this.checkEditCorrDispenseAbsolute);
            this.panelControl3.Controls.Add(this.checkEditInitialPrefilledAbsolute);
            this.panelControl3.Controls.Add(this.checkEditInitialDispenseAbsolute);
            this.panelControl3.Controls.Add(this.checkEditCorrPrefilledAbsolute);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // checkEditCorrTotalAbsolute
            // 
            resources.ApplyResources(this.checkEditCorrTotalAbsolute, "checkEditCorrTotalAbsolute");
            this.checkEditCorrTotalAbsolute.Name = "checkEditCorrTotalAbsolute";
            this.checkEditCorrTotalAbsolute.Properties.Caption = resources.GetString("checkEditCorrTotalAbsolute.Properties.Caption");
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // checkEditInitialTotalAbsolute
            // 
            resources.ApplyResources(this.checkEditInitialTotalAbsolute, "checkEditInitialTotalAbsolute");
            this.checkEditInitialTotalAbsolute.Name = "checkEditInitialTotalAbsolute";
            this.checkEditInitialTotalAbsolute.Properties.Caption = resources.GetString("checkEditInitialTotalAbsolute.Properties.Caption");
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // checkEditCorrDispenseAbsolute
            // 
            resources.ApplyResources(this.checkEditCorrDispenseAbsolute, "checkEditCorrDispenseAbsolute");
            this.checkEditCorrDispenseAbsolute.Name = "checkEditCorrDispenseAbsolute";
            this.checkEditCorrDispenseAbsolute.Properties.Caption = resources.GetString("checkEditCorrDispenseAbsolute.Properties.Caption");
            // 
            // checkEditInitialPrefilledAbsolute
            // 
            resources.ApplyResources(this.checkEditInitialPrefilledAbsolute, "checkEditInitialPrefilledAbsolute");
            this.checkEditInitialPrefilledAbsolute.Name = "checkEditInitialPrefilledAbsolute";
            this.checkEditInitialPrefilledAbsolute.Properties.Caption = resources.GetString("checkEditInitialPrefilledAbsolute.Properties.Caption");
            // 
            // checkEditInitialDispenseAbsolute
            // 
            resources.ApplyResources(this.checkEditInitialDispenseAbsolute, "checkEditInitialDispenseAbsolute");
            this.checkEditInitialDispenseAbsolute.Name = "checkEditInitialDispenseAbsolute";
            this.checkEditInitialDispenseAbsolute.Properties.Caption = resources.GetString("checkEditInitialDispenseAbsolute.Properties.Caption");
            // 
            // checkEditCorrPrefilledAbsolute
            // 
            resources.ApplyResources(this.checkEditCorrPrefilledAbsolute, "checkEditCorrPrefilledAbsolute");
            this.checkEditCorrPrefilledAbsolute.Name = "checkEditCorrPrefilledAbsolute";
            this.checkEditCorrPrefilledAbsolute.Properties.Caption = resources.GetString("checkEditCorrPrefilledAbsolute.Properties.Caption");
            // 
            // panelControl2
            //  
            this.panelControl2.Controls.Add(this.labelControl9);
            this.panelControl2.Controls.Add(this.checkEditInitialPrefilledPercent);
            this.panelControl2.Controls.Add(this.checkEditCorrPrefilledPercent);
            this.panelControl2.Controls.Add(this.labelControl1);
            this.panelControl2.Controls.Add(this.labelControl3);
            this.panelControl2.Controls.Add(this.checkEditInitialTotalPercent);
            this.panelControl2.Controls.Add(this.checkEditCorrTotalPercent);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // checkEditInitialPrefilledPercent
            // 
            resources.ApplyResources(this.checkEditInitialPrefilledPercent, "checkEditInitialPrefilledPercent");
            this.checkEditInitialPrefilledPercent.Name = "checkEditInitialPrefilledPercent";
            this.checkEditInitialPrefilledPercent.Properties.Caption = resources.GetString("checkEditInitialPrefilledPercent.Properties.Caption");
            // 
            // checkEditCorrPrefilledPercent
            // 
            resources.ApplyResources(this.checkEditCorrPrefilledPercent, "checkEditCorrPrefilledPercent");
            this.checkEditCorrPrefilledPercent.Name = "checkEditCorrPrefilledPercent";
            this.checkEditCorrPrefilledPercent.Properties.Caption = resources.GetString("checkEditCorrPrefilledPercent.Properties.Caption");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // checkEditInitialTotalPercent
            // 
            resources.ApplyResources(this.checkEditInitialTotalPercent, "checkEditInitialTotalPercent");
            this.checkEditInitialTotalPercent.Name = "checkEditInitialTotalPercent";
            this.checkEditInitialTotalPercent.Properties.Caption = resources.GetString("checkEditInitialTotalPercent.Properties.Caption");
            // 
            // checkEditCorrTotalPercent
            // 
            resources.ApplyResources(this.checkEditCorrTotalPercent, "checkEditCorrTotalPercent");
            this.checkEditCorrTotalPercent.Name = "checkEditCorrTotalPercent";
            this.checkEditCorrTotalPercent.Properties.Caption = resources.GetString("checkEditCorrTotalPercent.Properties.Caption");
            // 
            // labelBatchCorrection
            // 
            this.labelBatchCorrection.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelBatchCorrection, "labelBatchCorrection");
            this.labelBatchCorrection.Name = "labelBatchCorrection";
            // 
            // labelInitialDispensing
            // 
            this.labelInitialDispensing.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelInitialDispensing, "labelInitialDispensing");
            this.labelInitialDispensing.Name = "labelInitialDispensing";
            // 
            // snapSpinEditDecimalsAbsolute
            // 
            this.snapSpinEditDecimalsAbsolute.DoubleValue = 3D;
            resources.ApplyResources(this.snapSpinEditDecimalsAbsolute, "snapSpinEditDecimalsAbsolute");
            this.snapSpinEditDecimalsAbsolute.IntValue = 3;
            this.snapSpinEditDecimalsAbsolute.Name = "snapSpinEditDecimalsAbsolute";
            this.snapSpinEditDecimalsAbsolute.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditDecimalsAbsolute.Properties.DisplayFormat.FormatString = "#0";
            this.snapSpinEditDecimalsAbsolute.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsAbsolute.Properties.EditFormat.FormatString = "#0";
            this.snapSpinEditDecimalsAbsolute.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditDecimalsAbsolute.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelNoOfDecimals
            // 
            resources.ApplyResources(this.labelNoOfDecimals, "labelNoOfDecimals");
            this.labelNoOfDecimals.Name = "labelNoOfDecimals";
            // 
            // selratiaGroupControlLabels
            // 
            this.selratiaGroupControlLabels.Controls.Add(this.snapSpinEditAdditionalLabels);
            this.selratiaGroupControlLabels.Controls.Add(this.snapSpinEditLabelsPerCan);
            this.selratiaGroupControlLabels.Controls.Add(this.checkEditAutoPrintLabels);
            this.selratiaGroupControlLabels.Controls.Add(this.labelAdditionalLabels);
            this.selratiaGroupControlLabels.Controls.Add(this.labelNoOfLabels);
            resources.ApplyResources(this.selratiaGroupControlLabels, "selratiaGroupControlLabels");
            this.selratiaGroupControlLabels.Name = "selratiaGroupControlLabels";
            // 
            // snapSpinEditAdditionalLabels
            // 
            this.snapSpinEditAdditionalLabels.DoubleValue = 0D;
            resources.ApplyResources(this.snapSpinEditAdditionalLabels, "snapSpinEditAdditionalLabels");
            this.snapSpinEditAdditionalLabels.Name = "snapSpinEditAdditionalLabels";
            this.snapSpinEditAdditionalLabels.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditAdditionalLabels.Properties.DisplayFormat.FormatString = "##0";
            this.snapSpinEditAdditionalLabels.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditAdditionalLabels.Properties.EditFormat.FormatString = "##0";
            this.snapSpinEditAdditionalLabels.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditAdditionalLabels.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // snapSpinEditLabelsPerCan
            // 
            this.snapSpinEditLabelsPerCan.DoubleValue = 0D;
            resources.ApplyResources(this.snapSpinEditLabelsPerCan, "snapSpinEditLabelsPerCan");
            this.snapSpinEditLabelsPerCan.Name = "snapSpinEditLabelsPerCan";
            this.snapSpinEditLabelsPerCan.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditLabelsPerCan.Properties.DisplayFormat.FormatString = "##0";
            this.snapSpinEditLabelsPerCan.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditLabelsPerCan.Properties.EditFormat.FormatString = "##0";
            this.snapSpinEditLabelsPerCan.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditLabelsPerCan.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // checkEditAutoPrintLabels
            // 
            resources.ApplyResources(this.checkEditAutoPrintLabels, "checkEditAutoPrintLabels");
            this.checkEditAutoPrintLabels.Name = "checkEditAutoPrintLabels";
            this.checkEditAutoPrintLabels.Properties.Caption = resources.GetString("checkEditAutoPrintLabels.Properties.Caption");
            // 
            // labelAdditionalLabels
            // 
            resources.ApplyResources(this.labelAdditionalLabels, "labelAdditionalLabels");
            this.labelAdditionalLabels.Name = "labelAdditionalLabels";
            // 
            // labelNoOfLabels
            // 
            resources.ApplyResources(this.labelNoOfLabels, "labelNoOfLabels");
            this.labelNoOfLabels.Name = "labelNoOfLabels";
            // 
            // checkEditShowDispensedCost
            // 
            resources.ApplyResources(this.checkEditShowDispensedCost, "checkEditShowDispensedCost");
            this.checkEditShowDispensedCost.Name = "checkEditShowDispensedCost";
            this.checkEditShowDispensedCost.Properties.Caption = resources.GetString("checkEditShowDispensedCost.Properties.Caption");
            // 
            // checkEditShowRecipeCost
            // 
            resources.ApplyResources(this.checkEditShowRecipeCost, "checkEditShowRecipeCost");
            this.checkEditShowRecipeCost.Name = "checkEditShowRecipeCost";
            this.checkEditShowRecipeCost.Properties.Caption = resources.GetString("checkEditShowRecipeCost.Properties.Caption");
            // 
            // checkEditShowProductionCost
            // 
            resources.ApplyResources(this.checkEditShowProductionCost, "checkEditShowProductionCost");
            this.checkEditShowProductionCost.Name = "checkEditShowProductionCost";
            this.checkEditShowProductionCost.Properties.Caption = resources.GetString("checkEditShowProductionCost.Properties.Caption");
            // 
            // DisplayConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selratiaGroupControlLabels);
            this.Controls.Add(this.groupControlDisplaySettings);
            this.Name = "DisplayConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDisplaySettings)).EndInit();
            this.groupControlDisplaySettings.ResumeLayout(false);
            this.groupControlDisplaySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsPercentage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrDispenseAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialDispenseAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialPrefilledPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrPrefilledPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInitialTotalPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCorrTotalPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDecimalsAbsolute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlLabels)).EndInit();
            this.selratiaGroupControlLabels.ResumeLayout(false);
            this.selratiaGroupControlLabels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditAdditionalLabels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditLabelsPerCan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoPrintLabels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowDispensedCost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowRecipeCost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowProductionCost.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private DevExpress.XtraEditors.GroupControl groupControlDisplaySettings;
        private DevExpress.XtraEditors.LabelControl labelNoOfDecimals;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrPrefilledPercent;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialPrefilledPercent;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditDecimalsAbsolute;
        private DevExpress.XtraEditors.LabelControl labelBatchCorrection;
        private DevExpress.XtraEditors.LabelControl labelInitialDispensing;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrTotalAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialTotalAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrDispenseAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialDispenseAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrPrefilledAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialPrefilledAbsolute;
        private DevExpress.XtraEditors.CheckEdit checkEditCorrTotalPercent;
        private DevExpress.XtraEditors.CheckEdit checkEditInitialTotalPercent;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditDecimalsPercentage;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.GroupControl selratiaGroupControlLabels;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditAdditionalLabels;
        private Selratia.Controls.UI.SnapSpinEdit snapSpinEditLabelsPerCan;
        private DevExpress.XtraEditors.CheckEdit checkEditAutoPrintLabels;
        private DevExpress.XtraEditors.LabelControl labelAdditionalLabels;
        private DevExpress.XtraEditors.LabelControl labelNoOfLabels;
        private DevExpress.XtraEditors.CheckEdit checkEditShowDispensedCost;
        private DevExpress.XtraEditors.CheckEdit checkEditShowRecipeCost;
        private DevExpress.XtraEditors.CheckEdit checkEditShowProductionCost;
    }
}
