namespace Selratia.RecipeCalculation
{
  partial class ColorSelectionControl
  {
    #region Component Designer generated code

    private void InitializeComponent()
    {
      DevExpress.XtraEditors.LabelControl label1;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorSelectionControl));
      this.groupControlColorDefinition = new DevExpress.XtraEditors.GroupControl();
      this.snapSpinEditContrast = new Selratia.Controls.UI.SnapSpinEdit();
      this.checkEditContrast = new DevExpress.XtraEditors.CheckEdit();
      this.snapSpinEditDeltaContrast = new Selratia.Controls.UI.SnapSpinEdit();
      this.combiShadeView = new Selratia.Controls.LABCombiShadeView();
      this.labelIlluminantObserver = new DevExpress.XtraEditors.LabelControl();
      this.checkEditUseColor = new DevExpress.XtraEditors.CheckEdit();
      this.buttonStandard = new DevExpress.XtraEditors.SimpleButton();
      this.numericUpDownDeltaELimit = new Selratia.Controls.UI.SnapSpinEdit();
      this.buttonMeasure = new DevExpress.XtraEditors.SimpleButton();
      this.numericUpDownH = new Selratia.Controls.UI.SnapSpinEdit();
      this.buttonManual = new DevExpress.XtraEditors.SimpleButton();
      this.numericUpDownC = new Selratia.Controls.UI.SnapSpinEdit();
      this.spinEditL = new Selratia.Controls.UI.SnapSpinEdit();
      this.numericUpDownB = new Selratia.Controls.UI.SnapSpinEdit();
      this.numericUpDownA = new Selratia.Controls.UI.SnapSpinEdit();
      label1 = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl label3 = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl label4 = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl label5 = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl label6 = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl labelControlContrast = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl labelControlDeltaContrast = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlColorDefinition)).BeginInit();
      this.groupControlColorDefinition.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditContrast.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditContrast.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDeltaContrast.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditUseColor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeltaELimit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownH.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditL.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownB.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownA.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(label2, "label2");
      label2.Name = "label2";
      // 
      // label3
      // 
      resources.ApplyResources(label3, "label3");
      label3.Name = "label3";
      // 
      // label4
      // 
      resources.ApplyResources(label4, "label4");
      label4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label4.Appearance.Font")));
      label4.Name = "label4";
      // 
      // label5
      // 
      resources.ApplyResources(label5, "label5");
      label5.Name = "label5";
      // 
      // label6
      // 
      resources.ApplyResources(label6, "label6");
      label6.Name = "label6";
      // 
      // labelControlContrast
      // 
      resources.ApplyResources(labelControlContrast, "labelControlContrast");
      labelControlContrast.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlContrast.Appearance.Font")));
      labelControlContrast.Name = "labelControlContrast";
      // 
      // labelControlDeltaContrast
      // 
      resources.ApplyResources(labelControlDeltaContrast, "labelControlDeltaContrast");
      labelControlDeltaContrast.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlDeltaContrast.Appearance.Font")));
      labelControlDeltaContrast.Name = "labelControlDeltaContrast";
      // 
      // groupControlColorDefinition
      // 
      resources.ApplyResources(this.groupControlColorDefinition, "groupControlColorDefinition");
      this.groupControlColorDefinition.Controls.Add(this.snapSpinEditContrast);
      this.groupControlColorDefinition.Controls.Add(labelControlContrast);
      this.groupControlColorDefinition.Controls.Add(this.checkEditContrast);
      this.groupControlColorDefinition.Controls.Add(this.snapSpinEditDeltaContrast);
      this.groupControlColorDefinition.Controls.Add(labelControlDeltaContrast);
      this.groupControlColorDefinition.Controls.Add(this.combiShadeView);
      this.groupControlColorDefinition.Controls.Add(this.labelIlluminantObserver);
      this.groupControlColorDefinition.Controls.Add(this.checkEditUseColor);
      this.groupControlColorDefinition.Controls.Add(this.buttonStandard);
      this.groupControlColorDefinition.Controls.Add(this.numericUpDownDeltaELimit);
      this.groupControlColorDefinition.Controls.Add(label4);
      this.groupControlColorDefinition.Controls.Add(this.buttonMeasure);
      this.groupControlColorDefinition.Controls.Add(this.numericUpDownH);
      this.groupControlColorDefinition.Controls.Add(this.buttonManual);
      this.groupControlColorDefinition.Controls.Add(label1);
      this.groupControlColorDefinition.Controls.Add(this.numericUpDownC);
      this.groupControlColorDefinition.Controls.Add(this.spinEditL);
      this.groupControlColorDefinition.Controls.Add(label3);
      this.groupControlColorDefinition.Controls.Add(label2);
      this.groupControlColorDefinition.Controls.Add(this.numericUpDownB);
      this.groupControlColorDefinition.Controls.Add(label6);
      this.groupControlColorDefinition.Controls.Add(label5);
      this.groupControlColorDefinition.Controls.Add(this.numericUpDownA);
      this.groupControlColorDefinition.Name = "groupControlColorDefinition";
      // 
      // snapSpinEditContrast
      // 
      resources.ApplyResources(this.snapSpinEditContrast, "snapSpinEditContrast");
      this.snapSpinEditContrast.DoubleValue = 0D;
      this.snapSpinEditContrast.Name = "snapSpinEditContrast";
      this.snapSpinEditContrast.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("snapSpinEditContrast.Properties.Appearance.Font")));
      this.snapSpinEditContrast.Properties.Appearance.Options.UseFont = true;
      this.snapSpinEditContrast.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.snapSpinEditContrast.Properties.DisplayFormat.FormatString = "##0.###";
      this.snapSpinEditContrast.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.snapSpinEditContrast.Properties.EditFormat.FormatString = "##0.###";
      this.snapSpinEditContrast.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.snapSpinEditContrast.Properties.Mask.EditMask = resources.GetString("snapSpinEditContrast.Properties.Mask.EditMask");
      this.snapSpinEditContrast.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // checkEditContrast
      // 
      resources.ApplyResources(this.checkEditContrast, "checkEditContrast");
      this.checkEditContrast.Name = "checkEditContrast";
      this.checkEditContrast.Properties.Caption = resources.GetString("checkEditContrast.Properties.Caption");
      this.checkEditContrast.CheckedChanged += new System.EventHandler(this.checkEditContrast_CheckedChanged);
      // 
      // snapSpinEditDeltaContrast
      // 
      resources.ApplyResources(this.snapSpinEditDeltaContrast, "snapSpinEditDeltaContrast");
      this.snapSpinEditDeltaContrast.DoubleValue = 5D;
      this.snapSpinEditDeltaContrast.IntValue = 5;
      this.snapSpinEditDeltaContrast.Name = "snapSpinEditDeltaContrast";
      this.snapSpinEditDeltaContrast.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("snapSpinEditDeltaContrast.Properties.Appearance.Font")));
      this.snapSpinEditDeltaContrast.Properties.Appearance.Options.UseFont = true;
      this.snapSpinEditDeltaContrast.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.snapSpinEditDeltaContrast.Properties.DisplayFormat.FormatString = "##0.#";
      this.snapSpinEditDeltaContrast.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.snapSpinEditDeltaContrast.Properties.EditFormat.FormatString = "##0.#";
      this.snapSpinEditDeltaContrast.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.snapSpinEditDeltaContrast.Properties.Mask.EditMask = resources.GetString("snapSpinEditDeltaContrast.Properties.Mask.EditMask");
      this.snapSpinEditDeltaContrast.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // combiShadeView
      // 
      this.combiShadeView.A = 0D;
      resources.ApplyResources(this.combiShadeView, "combiShadeView");
      this.combiShadeView.B = 0D;
      this.combiShadeView.L = 0D;
      this.combiShadeView.Name = "combiShadeView";
      this.combiShadeView.SampleBO = null;
      // 
      // labelIlluminantObserver
      // 
      resources.ApplyResources(this.labelIlluminantObserver, "labelIlluminantObserver");
      this.labelIlluminantObserver.Name = "labelIlluminantObserver";
      // 
      // checkEditUseColor
      // 
      resources.ApplyResources(this.checkEditUseColor, "checkEditUseColor");
      this.checkEditUseColor.Name = "checkEditUseColor";
      this.checkEditUseColor.Properties.Caption = resources.GetString("checkEditUseColor.Properties.Caption");
      this.checkEditUseColor.CheckedChanged += new System.EventHandler(this.checkEditUseColor_CheckedChanged);
      // 
      // buttonStandard
      // 
      resources.ApplyResources(this.buttonStandard, "buttonStandard");
      this.buttonStandard.Name = "buttonStandard";
      this.buttonStandard.Click += new System.EventHandler(this.buttonStandard_Click);
      // 
      // numericUpDownDeltaELimit
      // 
      resources.ApplyResources(this.numericUpDownDeltaELimit, "numericUpDownDeltaELimit");
      this.numericUpDownDeltaELimit.DoubleValue = 5D;
      this.numericUpDownDeltaELimit.IntValue = 5;
      this.numericUpDownDeltaELimit.Name = "numericUpDownDeltaELimit";
      this.numericUpDownDeltaELimit.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownDeltaELimit.Properties.Appearance.Font")));
      this.numericUpDownDeltaELimit.Properties.Appearance.Options.UseFont = true;
      this.numericUpDownDeltaELimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.numericUpDownDeltaELimit.Properties.DisplayFormat.FormatString = "##0.#";
      this.numericUpDownDeltaELimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownDeltaELimit.Properties.EditFormat.FormatString = "##0.#";
      this.numericUpDownDeltaELimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownDeltaELimit.Properties.Mask.EditMask = resources.GetString("numericUpDownDeltaELimit.Properties.Mask.EditMask");
      this.numericUpDownDeltaELimit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // buttonMeasure
      // 
      resources.ApplyResources(this.buttonMeasure, "buttonMeasure");
      this.buttonMeasure.Name = "buttonMeasure";
      this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
      // 
      // numericUpDownH
      // 
      resources.ApplyResources(this.numericUpDownH, "numericUpDownH");
      this.numericUpDownH.DoubleValue = 0D;
      this.numericUpDownH.Name = "numericUpDownH";
      this.numericUpDownH.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.numericUpDownH.Properties.DisplayFormat.FormatString = "##0.###";
      this.numericUpDownH.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownH.Properties.EditFormat.FormatString = "##0.###";
      this.numericUpDownH.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownH.Properties.Mask.EditMask = resources.GetString("numericUpDownH.Properties.Mask.EditMask");
      this.numericUpDownH.Properties.MaxValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
      this.numericUpDownH.Properties.MinValue = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
      this.numericUpDownH.ValueChanged += new System.EventHandler(this.numericUpDownCH_ValueChanged);
      this.numericUpDownH.Leave += new System.EventHandler(this.numericUpDownCH_ValueChanged);
      // 
      // buttonManual
      // 
      resources.ApplyResources(this.buttonManual, "buttonManual");
      this.buttonManual.Name = "buttonManual";
      this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
      // 
      // numericUpDownC
      // 
      resources.ApplyResources(this.numericUpDownC, "numericUpDownC");
      this.numericUpDownC.DoubleValue = 0D;
      this.numericUpDownC.Name = "numericUpDownC";
      this.numericUpDownC.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.numericUpDownC.Properties.DisplayFormat.FormatString = "##0.###";
      this.numericUpDownC.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownC.Properties.EditFormat.FormatString = "##0.###";
      this.numericUpDownC.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownC.Properties.Mask.EditMask = resources.GetString("numericUpDownC.Properties.Mask.EditMask");
      this.numericUpDownC.Properties.MaxValue = new decimal(new int[] {
            192,
            0,
            0,
            0});
      this.numericUpDownC.ValueChanged += new System.EventHandler(this.numericUpDownCH_ValueChanged);
      this.numericUpDownC.Leave += new System.EventHandler(this.numericUpDownCH_ValueChanged);
      // 
      // spinEditL
      // 
      resources.ApplyResources(this.spinEditL, "spinEditL");
      this.spinEditL.DoubleValue = 0D;
      this.spinEditL.Name = "spinEditL";
      this.spinEditL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinEditL.Properties.DisplayFormat.FormatString = "##0.###";
      this.spinEditL.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.spinEditL.Properties.EditFormat.FormatString = "##0.###";
      this.spinEditL.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.spinEditL.Properties.Mask.EditMask = resources.GetString("spinEditL.Properties.Mask.EditMask");
      this.spinEditL.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.spinEditL.EditValueChanged += new System.EventHandler(this.spinEditL_EditValueChanged);
      // 
      // numericUpDownB
      // 
      resources.ApplyResources(this.numericUpDownB, "numericUpDownB");
      this.numericUpDownB.DoubleValue = 0D;
      this.numericUpDownB.Name = "numericUpDownB";
      this.numericUpDownB.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.numericUpDownB.Properties.DisplayFormat.FormatString = "##0.###";
      this.numericUpDownB.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownB.Properties.EditFormat.FormatString = "##0.###";
      this.numericUpDownB.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownB.Properties.Mask.EditMask = resources.GetString("numericUpDownB.Properties.Mask.EditMask");
      this.numericUpDownB.Properties.MaxValue = new decimal(new int[] {
            128,
            0,
            0,
            0});
      this.numericUpDownB.Properties.MinValue = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
      this.numericUpDownB.ValueChanged += new System.EventHandler(this.numericUpDownAB_ValueChanged);
      this.numericUpDownB.Leave += new System.EventHandler(this.numericUpDownAB_ValueChanged);
      // 
      // numericUpDownA
      // 
      resources.ApplyResources(this.numericUpDownA, "numericUpDownA");
      this.numericUpDownA.DoubleValue = 0D;
      this.numericUpDownA.Name = "numericUpDownA";
      this.numericUpDownA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.numericUpDownA.Properties.DisplayFormat.FormatString = "##0.###";
      this.numericUpDownA.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownA.Properties.EditFormat.FormatString = "##0.###";
      this.numericUpDownA.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.numericUpDownA.Properties.Mask.EditMask = resources.GetString("numericUpDownA.Properties.Mask.EditMask");
      this.numericUpDownA.Properties.MaxValue = new decimal(new int[] {
            128,
            0,
            0,
            0});
      this.numericUpDownA.Properties.MinValue = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
      this.numericUpDownA.ValueChanged += new System.EventHandler(this.numericUpDownAB_ValueChanged);
      this.numericUpDownA.Leave += new System.EventHandler(this.numericUpDownAB_ValueChanged);
      // 
      // ColorSelectionControl
      // 
      this.Controls.Add(this.groupControlColorDefinition);
      this.Name = "ColorSelectionControl";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.ColorSelectionControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.groupControlColorDefinition)).EndInit();
      this.groupControlColorDefinition.ResumeLayout(false);
      this.groupControlColorDefinition.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditContrast.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditContrast.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditDeltaContrast.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditUseColor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeltaELimit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownH.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditL.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownB.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownA.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Selratia.Controls.UI.SnapSpinEdit spinEditL;
    private DevExpress.XtraEditors.CheckEdit checkEditUseColor;
    private Selratia.Controls.UI.SnapSpinEdit numericUpDownA;
    private Selratia.Controls.UI.SnapSpinEdit numericUpDownH;
    private Selratia.Controls.UI.SnapSpinEdit numericUpDownC;
    private Selratia.Controls.UI.SnapSpinEdit numericUpDownB;
    private Selratia.Controls.UI.SnapSpinEdit numericUpDownDeltaELimit;
    private DevExpress.XtraEditors.SimpleButton buttonManual;
    private DevExpress.XtraEditors.SimpleButton buttonStandard;
    private DevExpress.XtraEditors.SimpleButton buttonMeasure;
    private DevExpress.XtraEditors.LabelControl labelIlluminantObserver;
    private Selratia.Controls.LABCombiShadeView combiShadeView;
    private DevExpress.XtraEditors.GroupControl groupControlColorDefinition;
    private Selratia.Controls.UI.SnapSpinEdit snapSpinEditContrast;
    private DevExpress.XtraEditors.CheckEdit checkEditContrast;
    private Selratia.Controls.UI.SnapSpinEdit snapSpinEditDeltaContrast;
  }
}
