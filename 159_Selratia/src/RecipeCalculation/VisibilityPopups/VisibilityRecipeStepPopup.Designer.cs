namespace Selratia.RecipeCalculation.VisibilityPopups {
  public class VisibilityRecipeStepPopup : BaseVisibilityStepPopup {
    private System.ComponentModel.Container components = null;
    private DevExpress.XtraEditors.LabelControl label6;
    private VisibilitySelectorControl visibilityPrint;
    private DevExpress.XtraEditors.LabelControl label5;
    private VisibilitySelectorControl visibilitySaveAsStandard;
    private DevExpress.XtraEditors.LabelControl label4;
    private VisibilitySelectorControl visibilityExport;
    private DevExpress.XtraEditors.LabelControl label3;
    private VisibilitySelectorControl visibilitySaveAsLeftover;
    private DevExpress.XtraEditors.LabelControl label1;
    private VisibilitySelectorControl visibilityCopy;
    private DevExpress.XtraEditors.LabelControl label2;
    private VisibilitySelectorControl visibilityAdvancedButton;
    private DevExpress.XtraEditors.LabelControl label7;
    private VisibilitySelectorControl visibilityDelta;
    private DevExpress.XtraEditors.LabelControl label8;
    private VisibilitySelectorControl visibilityColorimetry;
    private DevExpress.XtraEditors.LabelControl label9;
    private VisibilitySelectorControl visibilityLightbox;
    private DevExpress.XtraEditors.LabelControl label10;
    private VisibilitySelectorControl visibilityLAB;
    private DevExpress.XtraEditors.LabelControl label11;
    private VisibilitySelectorControl visibilitySpectra;
    private DevExpress.XtraEditors.LabelControl label12;
    private VisibilitySelectorControl visibilityShade;
    private DevExpress.XtraEditors.LabelControl label13;
    private VisibilitySelectorControl visibilitySpectraTable;
    private System.Windows.Forms.Label label14;
    private VisibilitySelectorControl visibilitySpecCond;
    private DevExpress.XtraEditors.LabelControl label7Dispense;
    private VisibilitySelectorControl visibilityDispense;

    public VisibilityRecipeStepPopup() {
      InitializeComponent();
    }
    
    void VisibilityResultStepPopup_Load(object sender, System.EventArgs e) {
      checkEditIsStepVisible.Enabled = false;
      checkEditIsStepVisible.EditValue = true;
      checkEditIsStepVisible_CheckedChanged(this, new System.EventArgs());
      if(ColormatchTemplate == null)
        return;

      Biz.Temporary.ColormatchTemplateBO dto = ColormatchTemplate;

      visibilityAdvancedButton.EditValue = dto.AdvancedCorrectButtonState;
      visibilityPrint.EditValue = dto.PrintButtonState;
      visibilityCopy.EditValue = dto.CopyButtonState;
      visibilitySaveAsLeftover.EditValue = dto.LeftoverButtonState;
      visibilityExport.EditValue = dto.ExportButtonState;
      visibilitySaveAsStandard.EditValue = dto.SaveAsStandardButtonState;
      visibilityDispense.EditValue = dto.DispenseButtonState;
      visibilityShade.EditValue = dto.ShadeViewButtonState;
      visibilitySpectra.EditValue = dto.SpectraViewButtonState;
      visibilitySpectraTable.EditValue = dto.SpectraTableButtonState;
      visibilityLAB.EditValue = dto.LabViewButtonState;
      visibilityLightbox.EditValue = dto.LightboxButtonState;
      visibilityColorimetry.EditValue = dto.ColorimetryDataButtonState;
      visibilityDelta.EditValue = dto.DeltaDataButtonState;
      visibilitySpecCond.EditValue = dto.SpectrumConditionsButtonState;
    }

    protected internal override void AcceptChanges() {
      if(!IsLoaded)
        return;

      Biz.Temporary.ColormatchTemplateBO dto = ColormatchTemplate;
      dto.RecipeControlState[ 0 ].IsRecipeControlEnabled = ( bool )checkEditIsStepVisible.EditValue;
      dto.AdvancedCorrectButtonState = visibilityAdvancedButton.EditValue;
      dto.PrintButtonState = visibilityPrint.EditValue;
      dto.DispenseButtonState = visibilityDispense.EditValue;
      dto.CopyButtonState = visibilityCopy.EditValue;
      dto.LeftoverButtonState = visibilitySaveAsLeftover.EditValue;
      dto.ExportButtonState = visibilityExport.EditValue;
      dto.SaveAsStandardButtonState = visibilitySaveAsStandard.EditValue;
      dto.ShadeViewButtonState = visibilityShade.EditValue;
      dto.SpectraViewButtonState = visibilitySpectra.EditValue;
      dto.SpectraTableButtonState = visibilitySpectraTable.EditValue;
      dto.LabViewButtonState = visibilityLAB.EditValue;
      dto.LightboxButtonState = visibilityLightbox.EditValue;
      dto.ColorimetryDataButtonState = visibilityColorimetry.EditValue;
      dto.DeltaDataButtonState = visibilityDelta.EditValue;
      dto.SpectrumConditionsButtonState = visibilitySpecCond.EditValue;
    }

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityRecipeStepPopup));
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityAdvancedButton = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityCopy = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label3 = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySaveAsLeftover = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label4 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityExport = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label5 = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySaveAsStandard = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label6 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityPrint = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label7 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityDelta = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label8 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityColorimetry = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label9 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityLightbox = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label10 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityLAB = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label11 = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySpectra = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label12 = new DevExpress.XtraEditors.LabelControl();
      this.visibilityShade = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label13 = new DevExpress.XtraEditors.LabelControl();
      this.visibilitySpectraTable = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label14 = new System.Windows.Forms.Label();
      this.visibilitySpecCond = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      this.label7Dispense = new DevExpress.XtraEditors.LabelControl();
      this.visibilityDispense = new Selratia.RecipeCalculation.VisibilityPopups.VisibilitySelectorControl();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).BeginInit();
      this.groupBoxVisibilityOfElements.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxVisibilityOfElements
      // 
      resources.ApplyResources(this.groupBoxVisibilityOfElements, "groupBoxVisibilityOfElements");
      this.groupBoxVisibilityOfElements.Controls.Add(this.label7Dispense);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityDispense);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label14);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySpecCond);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label13);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySpectraTable);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label7);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityDelta);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label8);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityColorimetry);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label9);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLightbox);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label10);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityLAB);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label11);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySpectra);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label12);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityShade);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label6);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityPrint);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label5);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySaveAsStandard);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label4);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityExport);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label3);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilitySaveAsLeftover);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label1);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityCopy);
      this.groupBoxVisibilityOfElements.Controls.Add(this.label2);
      this.groupBoxVisibilityOfElements.Controls.Add(this.visibilityAdvancedButton);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // visibilityAdvancedButton
      // 
      resources.ApplyResources(this.visibilityAdvancedButton, "visibilityAdvancedButton");
      this.visibilityAdvancedButton.Name = "visibilityAdvancedButton";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // visibilityCopy
      // 
      resources.ApplyResources(this.visibilityCopy, "visibilityCopy");
      this.visibilityCopy.Name = "visibilityCopy";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // visibilitySaveAsLeftover
      // 
      resources.ApplyResources(this.visibilitySaveAsLeftover, "visibilitySaveAsLeftover");
      this.visibilitySaveAsLeftover.Name = "visibilitySaveAsLeftover";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // visibilityExport
      // 
      resources.ApplyResources(this.visibilityExport, "visibilityExport");
      this.visibilityExport.Name = "visibilityExport";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // visibilitySaveAsStandard
      // 
      resources.ApplyResources(this.visibilitySaveAsStandard, "visibilitySaveAsStandard");
      this.visibilitySaveAsStandard.Name = "visibilitySaveAsStandard";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // visibilityPrint
      // 
      resources.ApplyResources(this.visibilityPrint, "visibilityPrint");
      this.visibilityPrint.Name = "visibilityPrint";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // visibilityDelta
      // 
      resources.ApplyResources(this.visibilityDelta, "visibilityDelta");
      this.visibilityDelta.Name = "visibilityDelta";
      this.visibilityDelta.ShowDisabled = false;
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // visibilityColorimetry
      // 
      resources.ApplyResources(this.visibilityColorimetry, "visibilityColorimetry");
      this.visibilityColorimetry.Name = "visibilityColorimetry";
      this.visibilityColorimetry.ShowDisabled = false;
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // visibilityLightbox
      // 
      resources.ApplyResources(this.visibilityLightbox, "visibilityLightbox");
      this.visibilityLightbox.Name = "visibilityLightbox";
      this.visibilityLightbox.ShowDisabled = false;
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // visibilityLAB
      // 
      resources.ApplyResources(this.visibilityLAB, "visibilityLAB");
      this.visibilityLAB.Name = "visibilityLAB";
      this.visibilityLAB.ShowDisabled = false;
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // visibilitySpectra
      // 
      resources.ApplyResources(this.visibilitySpectra, "visibilitySpectra");
      this.visibilitySpectra.Name = "visibilitySpectra";
      this.visibilitySpectra.ShowDisabled = false;
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // visibilityShade
      // 
      resources.ApplyResources(this.visibilityShade, "visibilityShade");
      this.visibilityShade.Name = "visibilityShade";
      this.visibilityShade.ShowDisabled = false;
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      // 
      // visibilitySpectraTable
      // 
      resources.ApplyResources(this.visibilitySpectraTable, "visibilitySpectraTable");
      this.visibilitySpectraTable.Name = "visibilitySpectraTable";
      this.visibilitySpectraTable.ShowDisabled = false;
      // 
      // label14
      // 
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      // 
      // visibilitySpecCond
      // 
      resources.ApplyResources(this.visibilitySpecCond, "visibilitySpecCond");
      this.visibilitySpecCond.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
      this.visibilitySpecCond.LookAndFeel.UseDefaultLookAndFeel = false;
      this.visibilitySpecCond.Name = "visibilitySpecCond";
      this.visibilitySpecCond.ShowDisabled = false;
      // 
      // label7Dispense
      // 
      resources.ApplyResources(this.label7Dispense, "label7Dispense");
      this.label7Dispense.Name = "label7Dispense";
      // 
      // visibilityDispense
      // 
      resources.ApplyResources(this.visibilityDispense, "visibilityDispense");
      this.visibilityDispense.Name = "visibilityDispense";
      // 
      // VisibilityRecipeStepPopup
      // 
      this.Appearance.Options.UseBackColor = true;
      this.MinimumSize = new System.Drawing.Size(393, 423);
      this.Name = "VisibilityRecipeStepPopup";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.VisibilityResultStepPopup_Load);
      ((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupBoxVisibilityOfElements)).EndInit();
      this.groupBoxVisibilityOfElements.ResumeLayout(false);
      this.groupBoxVisibilityOfElements.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
