namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    partial class FormulationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulationControl));
            this.rangeValidatorFixed = new Selratia.Ui.Validators.RangeValidator();
            this.textEditPigmentLoad = new DevExpress.XtraEditors.TextEdit();
            this.rangeValidatorLowerLimit = new Selratia.Ui.Validators.RangeValidator();
            this.textEditPigmentLoadLowerLimit = new DevExpress.XtraEditors.TextEdit();
            this.rangeValidatorUpperLimit = new Selratia.Ui.Validators.RangeValidator();
            this.textEditPigmentLoadUpperLimit = new DevExpress.XtraEditors.TextEdit();
            this.limitsValidator = new Selratia.Ui.Validators.CustomValidator();
            this.fixedLimitValidator = new Selratia.Ui.Validators.CustomValidator();
            this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
            this.groupBoxBatchCorrection = new DevExpress.XtraEditors.GroupControl();
            this.checkEditAllowLeftovers = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditEnforceConstraints = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditAllowAddPigment = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlLimitBatchAddition = new DevExpress.XtraEditors.PanelControl();
            this.checkEditBADeltaE = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditDeltaEBatchAddition = new Selratia.Controls.UI.SnapSpinEdit();
            this.checkEditBAAmount = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditBAPercent = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditLimitBatchAddition = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditNoLimitBatchAddition = new DevExpress.XtraEditors.CheckEdit();
            this.radioGroupBatchCalculationMode = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxPigmentLoad = new DevExpress.XtraEditors.GroupControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroupPigmentLoadSettings = new DevExpress.XtraEditors.RadioGroup();
            this.checkEditKeepPigmentLoadDuringCorrection = new DevExpress.XtraEditors.CheckEdit();
            this.radioGroupFormulationType = new DevExpress.XtraEditors.RadioGroup();
            this.masterbatchControl = new Selratia.RecipeCalculation.FormulationControls.MasterbatchControl();
            this.concentrateFormulationControl = new Selratia.RecipeCalculation.FormulationControls.ConcentrateFormulationControl();
            this.weightFormulationControl = new Selratia.RecipeCalculation.FormulationControls.WeightFormulationControl();
            this.groupBoxFormulationOptions = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxTintStrength = new DevExpress.XtraEditors.GroupControl();
            this.checkEditUseTintStrength = new DevExpress.XtraEditors.CheckEdit();
            this.groupBoxParameters = new DevExpress.XtraEditors.GroupControl();
            this.xtraScrollableControlParameters = new DevExpress.XtraEditors.XtraScrollableControl();
            this.shotFormulationControl = new Selratia.RecipeCalculation.FormulationControls.ShotFormulationControl();
            this.volumeFormulationControl = new Selratia.RecipeCalculation.FormulationControls.VolumeFormulationControl();
            this.groupBoxInkDisplayType = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupInkDisplay = new DevExpress.XtraEditors.RadioGroup();
            this.groupBoxFormulationType = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxViscosity = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxViscosityUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEditViscosity = new DevExpress.XtraEditors.TextEdit();
            this.groupBoxRecipeRanking = new DevExpress.XtraEditors.GroupControl();
            this.panelManualRanking = new DevExpress.XtraEditors.PanelControl();
            this.spinEditRankingDeltaE = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditRankingContrast = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditRankingCost = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditRankingMetamerism = new Selratia.Controls.UI.SnapSpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroupRecipeRanking = new DevExpress.XtraEditors.RadioGroup();
            this.radioGroupModelGravimetricVolumetric = new DevExpress.XtraEditors.RadioGroup();
            this.colibriGroupControlGravimetricVolumetric = new DevExpress.XtraEditors.GroupControl();
            this.colibriGroupControlCanSize = new DevExpress.XtraEditors.GroupControl();
            this.snapSpinEditCanSize = new Selratia.Controls.UI.SnapSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorFixed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoad.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorLowerLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoadLowerLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorUpperLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoadUpperLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.limitsValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fixedLimitValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBatchCorrection)).BeginInit();
            this.groupBoxBatchCorrection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAllowLeftovers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnforceConstraints.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAllowAddPigment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLimitBatchAddition)).BeginInit();
            this.panelControlLimitBatchAddition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBADeltaE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaEBatchAddition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLimitBatchAddition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditNoLimitBatchAddition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBatchCalculationMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPigmentLoad)).BeginInit();
            this.groupBoxPigmentLoad.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupPigmentLoadSettings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditKeepPigmentLoadDuringCorrection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupFormulationType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFormulationOptions)).BeginInit();
            this.groupBoxFormulationOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxTintStrength)).BeginInit();
            this.groupBoxTintStrength.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseTintStrength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxParameters)).BeginInit();
            this.groupBoxParameters.SuspendLayout();
            this.xtraScrollableControlParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInkDisplayType)).BeginInit();
            this.groupBoxInkDisplayType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupInkDisplay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFormulationType)).BeginInit();
            this.groupBoxFormulationType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxViscosity)).BeginInit();
            this.groupBoxViscosity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxViscosityUnit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditViscosity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRecipeRanking)).BeginInit();
            this.groupBoxRecipeRanking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelManualRanking)).BeginInit();
            this.panelManualRanking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingDeltaE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingContrast.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingCost.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingMetamerism.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeRanking.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupModelGravimetricVolumetric.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlGravimetricVolumetric)).BeginInit();
            this.colibriGroupControlGravimetricVolumetric.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlCanSize)).BeginInit();
            this.colibriGroupControlCanSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditCanSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // rangeValidatorFixed
            // 
            this.rangeValidatorFixed.ControlToValidate = this.textEditPigmentLoad;
            resources.ApplyResources(this.rangeValidatorFixed, "rangeValidatorFixed");
            this.rangeValidatorFixed.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorFixed.Icon")));
            this.rangeValidatorFixed.MaximumValue = "100";
            this.rangeValidatorFixed.MinimumValue = "0";
            this.rangeValidatorFixed.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // textEditPigmentLoad
            // 
            resources.ApplyResources(this.textEditPigmentLoad, "textEditPigmentLoad");
            this.textEditPigmentLoad.Name = "textEditPigmentLoad";
            this.textEditPigmentLoad.Properties.DisplayFormat.FormatString = "f2";
            this.textEditPigmentLoad.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditPigmentLoad.Properties.EditFormat.FormatString = "f2";
            this.textEditPigmentLoad.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // rangeValidatorLowerLimit
            // 
            this.rangeValidatorLowerLimit.ControlToValidate = this.textEditPigmentLoadLowerLimit;
            resources.ApplyResources(this.rangeValidatorLowerLimit, "rangeValidatorLowerLimit");
            this.rangeValidatorLowerLimit.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorLowerLimit.Icon")));
            this.rangeValidatorLowerLimit.MaximumValue = "100";
            this.rangeValidatorLowerLimit.MinimumValue = "0";
            this.rangeValidatorLowerLimit.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // textEditPigmentLoadLowerLimit
            // 
            resources.ApplyResources(this.textEditPigmentLoadLowerLimit, "textEditPigmentLoadLowerLimit");
            this.textEditPigmentLoadLowerLimit.Name = "textEditPigmentLoadLowerLimit";
            this.textEditPigmentLoadLowerLimit.Properties.DisplayFormat.FormatString = "f2";
            this.textEditPigmentLoadLowerLimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditPigmentLoadLowerLimit.Properties.EditFormat.FormatString = "f2";
            this.textEditPigmentLoadLowerLimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // rangeValidatorUpperLimit
            // 
            this.rangeValidatorUpperLimit.ControlToValidate = this.textEditPigmentLoadUpperLimit;
            resources.ApplyResources(this.rangeValidatorUpperLimit, "rangeValidatorUpperLimit");
            this.rangeValidatorUpperLimit.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorUpperLimit.Icon")));
            this.rangeValidatorUpperLimit.MaximumValue = "100";
            this.rangeValidatorUpperLimit.MinimumValue = "0";
            this.rangeValidatorUpperLimit.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // textEditPigmentLoadUpperLimit
            // 
            resources.ApplyResources(this.textEditPigmentLoadUpperLimit, "textEditPigmentLoadUpperLimit");
            this.textEditPigmentLoadUpperLimit.Name = "textEditPigmentLoadUpperLimit";
            this.textEditPigmentLoadUpperLimit.Properties.DisplayFormat.FormatString = "f2";
            this.textEditPigmentLoadUpperLimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditPigmentLoadUpperLimit.Properties.EditFormat.FormatString = "f2";
            this.textEditPigmentLoadUpperLimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // limitsValidator
            // 
            this.limitsValidator.ControlToValidate = this.textEditPigmentLoadUpperLimit;
            resources.ApplyResources(this.limitsValidator, "limitsValidator");
            this.limitsValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("limitsValidator.Icon")));
            this.limitsValidator.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.limitsValidator_Validating);
            // 
            // fixedLimitValidator
            // 
            this.fixedLimitValidator.ControlToValidate = this.textEditPigmentLoad;
            resources.ApplyResources(this.fixedLimitValidator, "fixedLimitValidator");
            this.fixedLimitValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("fixedLimitValidator.Icon")));
            this.fixedLimitValidator.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler(this.fixedLimitValidator_Validating);
            // 
            // containerValidator
            // 
            this.containerValidator.ContainerToValidate = this;
            // 
            // groupBoxBatchCorrection
            // 
            resources.ApplyResources(this.groupBoxBatchCorrection, "groupBoxBatchCorrection");
            this.groupBoxBatchCorrection.Controls.Add(this.checkEditAllowLeftovers);
            this.groupBoxBatchCorrection.Controls.Add(this.checkEditEnforceConstraints);
            this.groupBoxBatchCorrection.Controls.Add(this.checkEditAllowAddPigment);
            this.groupBoxBatchCorrection.Controls.Add(this.panelControlLimitBatchAddition);
            this.groupBoxBatchCorrection.Controls.Add(this.radioGroupBatchCalculationMode);
            this.groupBoxBatchCorrection.Name = "groupBoxBatchCorrection";
            // 
            // checkEditAllowLeftovers
            // 
            resources.ApplyResources(this.checkEditAllowLeftovers, "checkEditAllowLeftovers");
            this.checkEditAllowLeftovers.Name = "checkEditAllowLeftovers";
            this.checkEditAllowLeftovers.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("checkEditAllowLeftovers.Properties.Appearance.BackColor")));
            this.checkEditAllowLeftovers.Properties.Appearance.Options.UseBackColor = true;
            this.checkEditAllowLeftovers.Properties.Caption = resources.GetString("checkEditAllowLeftovers.Properties.Caption");
            // 
            // checkEditEnforceConstraints
            // 
            resources.ApplyResources(this.checkEditEnforceConstraints, "checkEditEnforceConstraints");
            this.checkEditEnforceConstraints.Name = "checkEditEnforceConstraints";
            this.checkEditEnforceConstraints.Properties.Caption = resources.GetString("checkEditEnforceConstraints.Properties.Caption");
            this.checkEditEnforceConstraints.CheckedChanged += new System.EventHandler(this.checkEditEnforceConstraints_CheckedChanged);
            // 
            // checkEditAllowAddPigment
            // 
            resources.ApplyResources(this.checkEditAllowAddPigment, "checkEditAllowAddPigment");
            this.checkEditAllowAddPigment.Name = "checkEditAllowAddPigment";
            this.checkEditAllowAddPigment.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("checkEditAllowAddPigment.Properties.Appearance.BackColor")));
            this.checkEditAllowAddPigment.Properties.Appearance.Options.UseBackColor = true;
            this.checkEditAllowAddPigment.Properties.Caption = resources.GetString("checkEditAllowAddPigment.Properties.Caption");
            // 
            // panelControlLimitBatchAddition
            // 
            this.panelControlLimitBatchAddition.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControlLimitBatchAddition.Appearance.BackColor")));
            this.panelControlLimitBatchAddition.Appearance.Options.UseBackColor = true;
            this.panelControlLimitBatchAddition.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditBADeltaE);
            this.panelControlLimitBatchAddition.Controls.Add(this.spinEditDeltaEBatchAddition);
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditBAAmount);
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditBAPercent);
            this.panelControlLimitBatchAddition.Controls.Add(this.spinEditLimitBatchAddition);
            this.panelControlLimitBatchAddition.Controls.Add(this.labelControl1);
            this.panelControlLimitBatchAddition.Controls.Add(this.checkEditNoLimitBatchAddition);
            resources.ApplyResources(this.panelControlLimitBatchAddition, "panelControlLimitBatchAddition");
            this.panelControlLimitBatchAddition.Name = "panelControlLimitBatchAddition";
            this.panelControlLimitBatchAddition.Click += new System.EventHandler(this.panelControl1_Click);
            // 
            // checkEditBADeltaE
            // 
            resources.ApplyResources(this.checkEditBADeltaE, "checkEditBADeltaE");
            this.checkEditBADeltaE.Name = "checkEditBADeltaE";
            this.checkEditBADeltaE.Properties.Caption = resources.GetString("checkEditBADeltaE.Properties.Caption");
            this.checkEditBADeltaE.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditBADeltaE.Properties.RadioGroupIndex = 4;
            this.checkEditBADeltaE.TabStop = false;
            this.checkEditBADeltaE.CheckedChanged += new System.EventHandler(this.checkEditBADeltaE_CheckedChanged);
            // 
            // spinEditDeltaEBatchAddition
            // 
            this.spinEditDeltaEBatchAddition.DoubleValue = 1D;
            resources.ApplyResources(this.spinEditDeltaEBatchAddition, "spinEditDeltaEBatchAddition");
            this.spinEditDeltaEBatchAddition.IntValue = 1;
            this.spinEditDeltaEBatchAddition.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditDeltaEBatchAddition.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditDeltaEBatchAddition.Name = "spinEditDeltaEBatchAddition";
            this.spinEditDeltaEBatchAddition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditDeltaEBatchAddition.Properties.DisplayFormat.FormatString = "##0.0#";
            this.spinEditDeltaEBatchAddition.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDeltaEBatchAddition.Properties.EditFormat.FormatString = "##0.0#";
            this.spinEditDeltaEBatchAddition.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDeltaEBatchAddition.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditDeltaEBatchAddition.Properties.MaxValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // checkEditBAAmount
            // 
            resources.ApplyResources(this.checkEditBAAmount, "checkEditBAAmount");
            this.checkEditBAAmount.Name = "checkEditBAAmount";
            this.checkEditBAAmount.Properties.Caption = resources.GetString("checkEditBAAmount.Properties.Caption");
            this.checkEditBAAmount.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditBAAmount.Properties.RadioGroupIndex = 4;
            this.checkEditBAAmount.TabStop = false;
            this.checkEditBAAmount.CheckedChanged += new System.EventHandler(this.checkEditBAAmount_CheckedChanged);
            // 
            // checkEditBAPercent
            // 
            resources.ApplyResources(this.checkEditBAPercent, "checkEditBAPercent");
            this.checkEditBAPercent.Name = "checkEditBAPercent";
            this.checkEditBAPercent.Properties.Caption = resources.GetString("checkEditBAPercent.Properties.Caption");
            this.checkEditBAPercent.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditBAPercent.Properties.RadioGroupIndex = 4;
            this.checkEditBAPercent.TabStop = false;
            this.checkEditBAPercent.CheckedChanged += new System.EventHandler(this.checkEditBAPercent_CheckedChanged);
            // 
            // spinEditLimitBatchAddition
            // 
            this.spinEditLimitBatchAddition.DoubleValue = 10D;
            resources.ApplyResources(this.spinEditLimitBatchAddition, "spinEditLimitBatchAddition");
            this.spinEditLimitBatchAddition.IntValue = 10;
            this.spinEditLimitBatchAddition.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditLimitBatchAddition.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditLimitBatchAddition.Name = "spinEditLimitBatchAddition";
            this.spinEditLimitBatchAddition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditLimitBatchAddition.Properties.DisplayFormat.FormatString = "##0.##";
            this.spinEditLimitBatchAddition.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLimitBatchAddition.Properties.EditFormat.FormatString = "##0.##";
            this.spinEditLimitBatchAddition.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLimitBatchAddition.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.spinEditLimitBatchAddition.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // checkEditNoLimitBatchAddition
            // 
            resources.ApplyResources(this.checkEditNoLimitBatchAddition, "checkEditNoLimitBatchAddition");
            this.checkEditNoLimitBatchAddition.Name = "checkEditNoLimitBatchAddition";
            this.checkEditNoLimitBatchAddition.Properties.Caption = resources.GetString("checkEditNoLimitBatchAddition.Properties.Caption");
            this.checkEditNoLimitBatchAddition.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditNoLimitBatchAddition.Properties.RadioGroupIndex = 4;
            // 
            // radioGroupBatchCalculationMode
            // 
            resources.ApplyResources(this.radioGroupBatchCalculationMode, "radioGroupBatchCalculationMode");
            this.radioGroupBatchCalculationMode.Name = "radioGroupBatchCalculationMode";
            this.radioGroupBatchCalculationMode.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupBatchCalculationMode.Properties.Appearance.BackColor")));
            this.radioGroupBatchCalculationMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupBatchCalculationMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupBatchCalculationMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items"), resources.GetString("radioGroupBatchCalculationMode.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items2"), resources.GetString("radioGroupBatchCalculationMode.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items4"), resources.GetString("radioGroupBatchCalculationMode.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items6"), resources.GetString("radioGroupBatchCalculationMode.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupBatchCalculationMode.Properties.Items8"), resources.GetString("radioGroupBatchCalculationMode.Properties.Items9"))});
            this.radioGroupBatchCalculationMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupBatchCalculationMode_SelectedIndexChanged);
            // 
            // groupBoxPigmentLoad
            // 
            this.groupBoxPigmentLoad.Controls.Add(this.label5);
            this.groupBoxPigmentLoad.Controls.Add(this.label4);
            this.groupBoxPigmentLoad.Controls.Add(this.label3);
            this.groupBoxPigmentLoad.Controls.Add(this.label2);
            this.groupBoxPigmentLoad.Controls.Add(this.textEditPigmentLoadLowerLimit);
            this.groupBoxPigmentLoad.Controls.Add(this.textEditPigmentLoad);
            this.groupBoxPigmentLoad.Controls.Add(this.textEditPigmentLoadUpperLimit);
            this.groupBoxPigmentLoad.Controls.Add(this.radioGroupPigmentLoadSettings);
            this.groupBoxPigmentLoad.Controls.Add(this.checkEditKeepPigmentLoadDuringCorrection);
            resources.ApplyResources(this.groupBoxPigmentLoad, "groupBoxPigmentLoad");
            this.groupBoxPigmentLoad.Name = "groupBoxPigmentLoad";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioGroupPigmentLoadSettings
            // 
            resources.ApplyResources(this.radioGroupPigmentLoadSettings, "radioGroupPigmentLoadSettings");
            this.radioGroupPigmentLoadSettings.Name = "radioGroupPigmentLoadSettings";
            this.radioGroupPigmentLoadSettings.Properties.AllowFocused = false;
            this.radioGroupPigmentLoadSettings.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupPigmentLoadSettings.Properties.Appearance.BackColor")));
            this.radioGroupPigmentLoadSettings.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupPigmentLoadSettings.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupPigmentLoadSettings.Properties.Columns = 1;
            this.radioGroupPigmentLoadSettings.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupPigmentLoadSettings.Properties.Items"), resources.GetString("radioGroupPigmentLoadSettings.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupPigmentLoadSettings.Properties.Items2"), resources.GetString("radioGroupPigmentLoadSettings.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupPigmentLoadSettings.Properties.Items4"), resources.GetString("radioGroupPigmentLoadSettings.Properties.Items5"))});
            this.radioGroupPigmentLoadSettings.SelectedIndexChanged += new System.EventHandler(this.radioGroupPigmentLoadSettings_SelectedIndexChanged);
            // 
            // checkEditKeepPigmentLoadDuringCorrection
            // 
            resources.ApplyResources(this.checkEditKeepPigmentLoadDuringCorrection, "checkEditKeepPigmentLoadDuringCorrection");
            this.checkEditKeepPigmentLoadDuringCorrection.Name = "checkEditKeepPigmentLoadDuringCorrection";
            this.checkEditKeepPigmentLoadDuringCorrection.Properties.Caption = resources.GetString("checkEditKeepPigmentLoadDuringCorrection.Properties.Caption");
            this.checkEditKeepPigmentLoadDuringCorrection.CheckedChanged += new System.EventHandler(this.checkEditKeepPigmentLoadDuringCorrection_CheckedChanged);
            // 
            // radioGroupFormulationType
            // 
            resources.ApplyResources(this.radioGroupFormulationType, "radioGroupFormulationType");
            this.radioGroupFormulationType.Name = "radioGroupFormulationType";
            this.radioGroupFormulationType.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupFormulationType.Properties.Appearance.BackColor")));
            this.radioGroupFormulationType.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupFormulationType.Properties.Appearance.Options.UseTextOptions = true;
            this.radioGroupFormulationType.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.radioGroupFormulationType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupFormulationType.Properties.Columns = 1;
            this.radioGroupFormulationType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFormulationType.Properties.Items"), resources.GetString("radioGroupFormulationType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFormulationType.Properties.Items2"), resources.GetString("radioGroupFormulationType.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFormulationType.Properties.Items4"), resources.GetString("radioGroupFormulationType.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFormulationType.Properties.Items6"), resources.GetString("radioGroupFormulationType.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFormulationType.Properties.Items8"), resources.GetString("radioGroupFormulationType.Properties.Items9")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupFormulationType.Properties.Items10"), resources.GetString("radioGroupFormulationType.Properties.Items11"))});
            this.radioGroupFormulationType.SelectedIndexChanged += new System.EventHandler(this.radioGroupFormulationType_SelectedIndexChanged);
            // 
            // masterbatchControl
            // 
            resources.ApplyResources(this.masterbatchControl, "masterbatchControl");
            this.masterbatchControl.Name = "masterbatchControl";
            // 
            // concentrateFormulationControl
            // 
            resources.ApplyResources(this.concentrateFormulationControl, "concentrateFormulationControl");
            this.concentrateFormulationControl.Name = "concentrateFormulationControl";
            // 
            // weightFormulationControl
            // 
            resources.ApplyResources(this.weightFormulationControl, "weightFormulationControl");
            this.weightFormulationControl.Model = null;
            this.weightFormulationControl.Name = "weightFormulationControl";
            // 
            // groupBoxFormulationOptions
            // 
            resources.ApplyResources(this.groupBoxFormulationOptions, "groupBoxFormulationOptions");
            this.groupBoxFormulationOptions.Controls.Add(this.groupBoxTintStrength);
            this.groupBoxFormulationOptions.Controls.Add(this.groupBoxParameters);
            this.groupBoxFormulationOptions.Controls.Add(this.groupBoxInkDisplayType);
            this.groupBoxFormulationOptions.Controls.Add(this.groupBoxFormulationType);
            this.groupBoxFormulationOptions.Controls.Add(this.groupBoxViscosity);
            this.groupBoxFormulationOptions.Name = "groupBoxFormulationOptions";
            // 
            // groupBoxTintStrength
            // 
            this.groupBoxTintStrength.Controls.Add(this.checkEditUseTintStrength);
            resources.ApplyResources(this.groupBoxTintStrength, "groupBoxTintStrength");
            this.groupBoxTintStrength.Name = "groupBoxTintStrength";
            // 
            // checkEditUseTintStrength
            // 
            resources.ApplyResources(this.checkEditUseTintStrength, "checkEditUseTintStrength");
            this.checkEditUseTintStrength.Name = "checkEditUseTintStrength";
            this.checkEditUseTintStrength.Properties.Caption = resources.GetString("checkEditUseTintStrength.Properties.Caption");
            // 
            // groupBoxParameters
            // 
            this.groupBoxParameters.Controls.Add(this.xtraScrollableControlParameters);
            resources.ApplyResources(this.groupBoxParameters, "groupBoxParameters");
            this.groupBoxParameters.Name = "groupBoxParameters";
            // 
            // xtraScrollableControlParameters
            // 
            this.xtraScrollableControlParameters.Controls.Add(this.weightFormulationControl);
            this.xtraScrollableControlParameters.Controls.Add(this.shotFormulationControl);
            this.xtraScrollableControlParameters.Controls.Add(this.volumeFormulationControl);
            this.xtraScrollableControlParameters.Controls.Add(this.concentrateFormulationControl);
            this.xtraScrollableControlParameters.Controls.Add(this.masterbatchControl);
            resources.ApplyResources(this.xtraScrollableControlParameters, "xtraScrollableControlParameters");
            this.xtraScrollableControlParameters.Name = "xtraScrollableControlParameters";
            // 
            // shotFormulationControl
            // 
            resources.ApplyResources(this.shotFormulationControl, "shotFormulationControl");
            this.shotFormulationControl.Name = "shotFormulationControl";
            // 
            // volumeFormulationControl
            // 
            resources.ApplyResources(this.volumeFormulationControl, "volumeFormulationControl");
            this.volumeFormulationControl.Model = null;
            this.volumeFormulationControl.Name = "volumeFormulationControl";
            // 
            // groupBoxInkDisplayType
            // 
            this.groupBoxInkDisplayType.Controls.Add(this.radioGroupInkDisplay);
            resources.ApplyResources(this.groupBoxInkDisplayType, "groupBoxInkDisplayType");
            this.groupBoxInkDisplayType.Name = "groupBoxInkDisplayType";
            // 
            // radioGroupInkDisplay
            // 
            resources.ApplyResources(this.radioGroupInkDisplay, "radioGroupInkDisplay");
            this.radioGroupInkDisplay.Name = "radioGroupInkDisplay";
            this.radioGroupInkDisplay.Properties.AllowFocused = false;
            this.radioGroupInkDisplay.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupInkDisplay.Properties.Appearance.BackColor")));
            this.radioGroupInkDisplay.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupInkDisplay.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupInkDisplay.Properties.Columns = 1;
            this.radioGroupInkDisplay.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupInkDisplay.Properties.Items"), resources.GetString("radioGroupInkDisplay.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupInkDisplay.Properties.Items2"), resources.GetString("radioGroupInkDisplay.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupInkDisplay.Properties.Items4"), resources.GetString("radioGroupInkDisplay.Properties.Items5"))});
            // 
            // groupBoxFormulationType
            // 
            this.groupBoxFormulationType.Controls.Add(this.radioGroupFormulationType);
            resources.ApplyResources(this.groupBoxFormulationType, "groupBoxFormulationType");
            this.groupBoxFormulationType.Name = "groupBoxFormulationType";
            // 
            // groupBoxViscosity
            // 
            this.groupBoxViscosity.Controls.Add(this.comboBoxViscosityUnit);
            this.groupBoxViscosity.Controls.Add(this.textEditViscosity);
            resources.ApplyResources(this.groupBoxViscosity, "groupBoxViscosity");
            this.groupBoxViscosity.Name = "groupBoxViscosity";
            // 
            // comboBoxViscosityUnit
            // 
            resources.ApplyResources(this.comboBoxViscosityUnit, "comboBoxViscosityUnit");
            this.comboBoxViscosityUnit.Name = "comboBoxViscosityUnit";
            this.comboBoxViscosityUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxViscosityUnit.Properties.Buttons"))))});
            this.comboBoxViscosityUnit.SelectedValueChanged += new System.EventHandler(this.comboBoxViscosityUnit_SelectedValueChanged);
            this.comboBoxViscosityUnit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboBoxViscosityUnit_EditValueChanging);
            // 
            // textEditViscosity
            // 
            resources.ApplyResources(this.textEditViscosity, "textEditViscosity");
            this.textEditViscosity.Name = "textEditViscosity";
            this.textEditViscosity.Properties.DisplayFormat.FormatString = "f1";
            this.textEditViscosity.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditViscosity.Properties.EditFormat.FormatString = "f1";
            this.textEditViscosity.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // groupBoxRecipeRanking
            // 
            this.groupBoxRecipeRanking.Controls.Add(this.panelManualRanking);
            this.groupBoxRecipeRanking.Controls.Add(this.radioGroupRecipeRanking);
            resources.ApplyResources(this.groupBoxRecipeRanking, "groupBoxRecipeRanking");
            this.groupBoxRecipeRanking.Name = "groupBoxRecipeRanking";
            // 
            // panelManualRanking
            // 
            resources.ApplyResources(this.panelManualRanking, "panelManualRanking");
            this.panelManualRanking.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelManualRanking.Controls.Add(this.spinEditRankingDeltaE);
            this.panelManualRanking.Controls.Add(this.spinEditRankingContrast);
            this.panelManualRanking.Controls.Add(this.labelControl2);
            this.panelManualRanking.Controls.Add(this.labelControl5);
            this.panelManualRanking.Controls.Add(this.labelControl3);
            this.panelManualRanking.Controls.Add(this.spinEditRankingCost);
            this.panelManualRanking.Controls.Add(this.spinEditRankingMetamerism);
            this.panelManualRanking.Controls.Add(this.labelControl4);
            this.panelManualRanking.Name = "panelManualRanking";
            // 
            // spinEditRankingDeltaE
            // 
            this.spinEditRankingDeltaE.DoubleValue = 10D;
            resources.ApplyResources(this.spinEditRankingDeltaE, "spinEditRankingDeltaE");
            this.spinEditRankingDeltaE.IntValue = 10;
            this.spinEditRankingDeltaE.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingDeltaE.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingDeltaE.Name = "spinEditRankingDeltaE";
            this.spinEditRankingDeltaE.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditRankingDeltaE.Properties.DisplayFormat.FormatString = "##0";
            this.spinEditRankingDeltaE.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingDeltaE.Properties.EditFormat.FormatString = "##0";
            this.spinEditRankingDeltaE.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingDeltaE.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // spinEditRankingContrast
            // 
            this.spinEditRankingContrast.DoubleValue = 8D;
            resources.ApplyResources(this.spinEditRankingContrast, "spinEditRankingContrast");
            this.spinEditRankingContrast.IntValue = 8;
            this.spinEditRankingContrast.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingContrast.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingContrast.Name = "spinEditRankingContrast";
            this.spinEditRankingContrast.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditRankingContrast.Properties.DisplayFormat.FormatString = "##0";
            this.spinEditRankingContrast.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingContrast.Properties.EditFormat.FormatString = "##0";
            this.spinEditRankingContrast.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingContrast.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEditRankingCost
            // 
            this.spinEditRankingCost.DoubleValue = 5D;
            resources.ApplyResources(this.spinEditRankingCost, "spinEditRankingCost");
            this.spinEditRankingCost.IntValue = 5;
            this.spinEditRankingCost.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingCost.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingCost.Name = "spinEditRankingCost";
            this.spinEditRankingCost.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditRankingCost.Properties.DisplayFormat.FormatString = "##0";
            this.spinEditRankingCost.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingCost.Properties.EditFormat.FormatString = "##0";
            this.spinEditRankingCost.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingCost.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // spinEditRankingMetamerism
            // 
            this.spinEditRankingMetamerism.DoubleValue = 7D;
            resources.ApplyResources(this.spinEditRankingMetamerism, "spinEditRankingMetamerism");
            this.spinEditRankingMetamerism.IntValue = 7;
            this.spinEditRankingMetamerism.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingMetamerism.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditRankingMetamerism.Name = "spinEditRankingMetamerism";
            this.spinEditRankingMetamerism.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditRankingMetamerism.Properties.DisplayFormat.FormatString = "##0";
            this.spinEditRankingMetamerism.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingMetamerism.Properties.EditFormat.FormatString = "##0";
            this.spinEditRankingMetamerism.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditRankingMetamerism.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // radioGroupRecipeRanking
            // 
            resources.ApplyResources(this.radioGroupRecipeRanking, "radioGroupRecipeRanking");
            this.radioGroupRecipeRanking.Name = "radioGroupRecipeRanking";
            this.radioGroupRecipeRanking.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupRecipeRanking.Properties.Appearance.BackColor")));
            this.radioGroupRecipeRanking.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupRecipeRanking.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupRecipeRanking.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeRanking.Properties.Items"), resources.GetString("radioGroupRecipeRanking.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeRanking.Properties.Items2"), resources.GetString("radioGroupRecipeRanking.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeRanking.Properties.Items4"), resources.GetString("radioGroupRecipeRanking.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRecipeRanking.Properties.Items6"), resources.GetString("radioGroupRecipeRanking.Properties.Items7"))});
            this.radioGroupRecipeRanking.SelectedIndexChanged += new System.EventHandler(this.radioGroupRecipeRanking_SelectedIndexChanged);
            // 
            // radioGroupModelGravimetricVolumetric
            // 
            resources.ApplyResources(this.radioGroupModelGravimetricVolumetric, "radioGroupModelGravimetricVolumetric");
            this.radioGroupModelGravimetricVolumetric.Name = "radioGroupModelGravimetricVolumetric";
            this.radioGroupModelGravimetricVolumetric.Properties.AccessibleName = resources.GetString("radioGroupModelGravimetricVolumetric.Properties.AccessibleName");
            this.radioGroupModelGravimetricVolumetric.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupModelGravimetricVolumetric.Properties.Appearance.BackColor")));
            this.radioGroupModelGravimetricVolumetric.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupModelGravimetricVolumetric.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupModelGravimetricVolumetric.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupModelGravimetricVolumetric.Properties.Items"), resources.GetString("radioGroupModelGravimetricVolumetric.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupModelGravimetricVolumetric.Properties.Items2"), resources.GetString("radioGroupModelGravimetricVolumetric.Properties.Items3"))});
            this.radioGroupModelGravimetricVolumetric.SelectedIndexChanged += new System.EventHandler(this.radioGroupModelGravimetricVolumetric_SelectedIndexChanged);
            // 
            // colibriGroupControlGravimetricVolumetric
            // 
            this.colibriGroupControlGravimetricVolumetric.Controls.Add(this.radioGroupModelGravimetricVolumetric);
            resources.ApplyResources(this.colibriGroupControlGravimetricVolumetric, "colibriGroupControlGravimetricVolumetric");
            this.colibriGroupControlGravimetricVolumetric.Name = "colibriGroupControlGravimetricVolumetric";
            // 
            // colibriGroupControlCanSize
            // 
            this.colibriGroupControlCanSize.Controls.Add(this.snapSpinEditCanSize);
            resources.ApplyResources(this.colibriGroupControlCanSize, "colibriGroupControlCanSize");
            this.colibriGroupControlCanSize.Name = "colibriGroupControlCanSize";
            // 
            // snapSpinEditCanSize
            // 
            this.snapSpinEditCanSize.DoubleValue = 100D;
            resources.ApplyResources(this.snapSpinEditCanSize, "snapSpinEditCanSize");
            this.snapSpinEditCanSize.IntValue = 100;
            this.snapSpinEditCanSize.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditCanSize.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.snapSpinEditCanSize.Name = "snapSpinEditCanSize";
            this.snapSpinEditCanSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.snapSpinEditCanSize.Properties.DisplayFormat.FormatString = "##0";
            this.snapSpinEditCanSize.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditCanSize.Properties.EditFormat.FormatString = "##0";
            this.snapSpinEditCanSize.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.snapSpinEditCanSize.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.snapSpinEditCanSize.EditValueChanged += new System.EventHandler(this.snapSpinEditCanSize_EditValueChanged);
            // 
            // FormulationControl
            // 
            this.Controls.Add(this.colibriGroupControlCanSize);
            this.Controls.Add(this.colibriGroupControlGravimetricVolumetric);
            this.Controls.Add(this.groupBoxRecipeRanking);
            this.Controls.Add(this.groupBoxBatchCorrection);
            this.Controls.Add(this.groupBoxPigmentLoad);
            this.Controls.Add(this.groupBoxFormulationOptions);
            this.Name = "FormulationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.FormulationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorFixed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoad.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorLowerLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoadLowerLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorUpperLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoadUpperLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.limitsValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fixedLimitValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBatchCorrection)).EndInit();
            this.groupBoxBatchCorrection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAllowLeftovers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEnforceConstraints.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAllowAddPigment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLimitBatchAddition)).EndInit();
            this.panelControlLimitBatchAddition.ResumeLayout(false);
            this.panelControlLimitBatchAddition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBADeltaE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaEBatchAddition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBAPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLimitBatchAddition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditNoLimitBatchAddition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBatchCalculationMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPigmentLoad)).EndInit();
            this.groupBoxPigmentLoad.ResumeLayout(false);
            this.groupBoxPigmentLoad.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupPigmentLoadSettings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditKeepPigmentLoadDuringCorrection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupFormulationType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFormulationOptions)).EndInit();
            this.groupBoxFormulationOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxTintStrength)).EndInit();
            this.groupBoxTintStrength.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseTintStrength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxParameters)).EndInit();
            this.groupBoxParameters.ResumeLayout(false);
            this.xtraScrollableControlParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxInkDisplayType)).EndInit();
            this.groupBoxInkDisplayType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupInkDisplay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFormulationType)).EndInit();
            this.groupBoxFormulationType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxViscosity)).EndInit();
            this.groupBoxViscosity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxViscosityUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditViscosity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRecipeRanking)).EndInit();
            this.groupBoxRecipeRanking.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelManualRanking)).EndInit();
            this.panelManualRanking.ResumeLayout(false);
            this.panelManualRanking.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingDeltaE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingContrast.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingCost.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditRankingMetamerism.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRecipeRanking.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupModelGravimetricVolumetric.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlGravimetricVolumetric)).EndInit();
            this.colibriGroupControlGravimetricVolumetric.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlCanSize)).EndInit();
            this.colibriGroupControlCanSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditCanSize.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        internal DevExpress.XtraEditors.RadioGroup radioGroupFormulationType;
        internal FormulationControls.MasterbatchControl masterbatchControl;
        internal FormulationControls.ConcentrateFormulationControl concentrateFormulationControl;
        private DevExpress.XtraEditors.GroupControl groupBoxFormulationOptions;
        internal DevExpress.XtraEditors.CheckEdit checkEditUseTintStrength;
        internal FormulationControls.WeightFormulationControl weightFormulationControl;
        internal DevExpress.XtraEditors.RadioGroup radioGroupPigmentLoadSettings;
        internal DevExpress.XtraEditors.TextEdit textEditPigmentLoadLowerLimit;
        internal DevExpress.XtraEditors.TextEdit textEditPigmentLoad;
        internal DevExpress.XtraEditors.TextEdit textEditPigmentLoadUpperLimit;
        private DevExpress.XtraEditors.GroupControl groupBoxPigmentLoad;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label5;
        internal DevExpress.XtraEditors.TextEdit textEditViscosity;
        private DevExpress.XtraEditors.GroupControl groupBoxViscosity;
        private DevExpress.XtraEditors.GroupControl groupBoxBatchCorrection;
        internal DevExpress.XtraEditors.RadioGroup radioGroupBatchCalculationMode;
        internal DevExpress.XtraEditors.ComboBoxEdit comboBoxViscosityUnit;
        internal DevExpress.XtraEditors.RadioGroup radioGroupInkDisplay;
        private DevExpress.XtraEditors.GroupControl groupBoxFormulationType;
        private DevExpress.XtraEditors.GroupControl groupBoxInkDisplayType;
        private DevExpress.XtraEditors.GroupControl groupBoxParameters;
        internal FormulationControls.VolumeFormulationControl volumeFormulationControl;
        internal FormulationControls.ShotFormulationControl shotFormulationControl;
        private DevExpress.XtraEditors.GroupControl groupBoxTintStrength;
        internal DevExpress.XtraEditors.CheckEdit checkEditKeepPigmentLoadDuringCorrection;
        internal DevExpress.XtraEditors.CheckEdit checkEditNoLimitBatchAddition;
        internal Selratia.Controls.UI.SnapSpinEdit spinEditLimitBatchAddition;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.GroupControl groupBoxRecipeRanking;
        internal DevExpress.XtraEditors.RadioGroup radioGroupRecipeRanking;
        internal DevExpress.XtraEditors.PanelControl panelControlLimitBatchAddition;
        internal DevExpress.XtraEditors.CheckEdit checkEditEnforceConstraints;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.PanelControl panelManualRanking;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        internal DevExpress.XtraEditors.CheckEdit checkEditAllowAddPigment;
        internal DevExpress.XtraEditors.CheckEdit checkEditAllowLeftovers;
        private Ui.Validators.ContainerValidator containerValidator;
        private Ui.Validators.RangeValidator rangeValidatorFixed;
        private Ui.Validators.RangeValidator rangeValidatorLowerLimit;
        private Ui.Validators.RangeValidator rangeValidatorUpperLimit;
        private Ui.Validators.CustomValidator limitsValidator;
        private Ui.Validators.CustomValidator fixedLimitValidator;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControlParameters;
        internal Selratia.Controls.UI.SnapSpinEdit spinEditRankingDeltaE;
        internal Selratia.Controls.UI.SnapSpinEdit spinEditRankingContrast;
        internal Selratia.Controls.UI.SnapSpinEdit spinEditRankingCost;
        internal Selratia.Controls.UI.SnapSpinEdit spinEditRankingMetamerism;
        internal DevExpress.XtraEditors.CheckEdit checkEditBADeltaE;
        internal Selratia.Controls.UI.SnapSpinEdit spinEditDeltaEBatchAddition;
        internal DevExpress.XtraEditors.CheckEdit checkEditBAAmount;
        internal DevExpress.XtraEditors.CheckEdit checkEditBAPercent;
        internal DevExpress.XtraEditors.RadioGroup radioGroupModelGravimetricVolumetric;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlGravimetricVolumetric;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlCanSize;
        internal Selratia.Controls.UI.SnapSpinEdit snapSpinEditCanSize;
    }
}
