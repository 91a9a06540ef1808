/*
 * Builds the step's editors, nested panels and range validators, and wires their event handlers.
 */
namespace Selratia.RecipeCalculation.RecipeWizardSteps;

public partial class StandardSelectionControl : BaseControl, IRecipeWizardStep
{
    #region Component Designer generated code

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardSelectionControl));
        DevExpress.XtraEditors.LabelControl label19;
        DevExpress.XtraEditors.LabelControl label15;
        DevExpress.XtraEditors.LabelControl label14;
        DevExpress.XtraEditors.LabelControl label13;
        DevExpress.XtraEditors.LabelControl label12;
        DevExpress.XtraEditors.LabelControl label3;
        DevExpress.XtraEditors.LabelControl label17;
        DevExpress.XtraEditors.LabelControl label16;
        DevExpress.XtraEditors.LabelControl label2;
        DevExpress.XtraEditors.LabelControl label21;
        DevExpress.XtraEditors.LabelControl label22;
        DevExpress.XtraEditors.LabelControl labelControl9;
        DevExpress.XtraEditors.LabelControl labelControl10;
        DevExpress.XtraEditors.LabelControl labelControl11;
        DevExpress.XtraEditors.LabelControl labelControl12;
        DevExpress.XtraEditors.LabelControl labelControl13;
        Selratia.Ui.Validators.RangeValidator validatorTiter;
        Selratia.Ui.Validators.RangeValidator validatorMinMaxBaseAmount;
        this.textEditTiter = new DevExpress.XtraEditors.TextEdit();
        this.textEditMinMaxBaseAmount = new DevExpress.XtraEditors.TextEdit();
        this.textEditSubstrate = new DevExpress.XtraEditors.TextEdit();
        this.textEditContrast = new DevExpress.XtraEditors.TextEdit();
        this.textEditThickness = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_LOffset = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_aOffset = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_bOffset = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_LOffset2 = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_COffset = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_hOffset = new DevExpress.XtraEditors.TextEdit();
        this.textEditStandard = new DevExpress.XtraEditors.TextEdit();
        this.textEditContrastLowerLimit = new DevExpress.XtraEditors.TextEdit();
        this.textEditContrastUpperLimit = new DevExpress.XtraEditors.TextEdit();
        this.labelSubstracteFactorLabel = new DevExpress.XtraEditors.LabelControl();
        this.buttonSelectBacking = new DevExpress.XtraEditors.SimpleButton();
        this.buttonMeasureStandard = new DevExpress.XtraEditors.SimpleButton();
        this.buttonCatalog = new DevExpress.XtraEditors.SimpleButton();
        this.buttonManualSpectrumInput = new DevExpress.XtraEditors.SimpleButton();
        this.groupBoxTargetParameters = new DevExpress.XtraEditors.GroupControl();
        this.colorantSetDefaultThicknessValuePanel = new System.Windows.Forms.Panel();
        this.labelControlThicknessDefinitionTargetThicknessValue = new DevExpress.XtraEditors.LabelControl();
        this.labelControlResultingTargetThicknessDescription = new DevExpress.XtraEditors.LabelControl();
        this.labelControlThicknessDefinitionColorantSetDefaultThicknessValue = new DevExpress.XtraEditors.LabelControl();
        this.labelControlColorantSetDefaultThicknessDescription = new DevExpress.XtraEditors.LabelControl();
        this.panelThicknessDefinition = new System.Windows.Forms.Panel();
        this.labelThicknessDefinitionFromAbsoluteInputValue = new DevExpress.XtraEditors.LabelControl();
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue = new Selratia.Controls.UI.SnapSpinEdit();
        this.checkEditThicknessDefinitionFromAbsoluteInputValue = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditThicknessDefinitionFromSelection = new DevExpress.XtraEditors.CheckEdit();
        this.lookUpEditThicknessDefinition = new DevExpress.XtraEditors.LookUpEdit();
        this.labelThicknessDefinitionFromRelativeInputValue = new DevExpress.XtraEditors.LabelControl();
        this.checkEditThicknessDefinitionFromRelativeInputValue = new DevExpress.XtraEditors.CheckEdit();
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue = new Selratia.Controls.UI.SnapSpinEdit();
        this.panelThickness = new DevExpress.XtraEditors.PanelControl();
        this.labelControlThicknessOr = new DevExpress.XtraEditors.LabelControl();
        this.checkEditThicknessFromTemplate = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditThicknessFromStandard = new DevExpress.XtraEditors.CheckEdit();
        this.labelThicknessUnit = new DevExpress.XtraEditors.LabelControl();
        this.labelThickness = new DevExpress.XtraEditors.LabelControl();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panelContrast = new DevExpress.XtraEditors.PanelControl();
        this.label4 = new DevExpress.XtraEditors.LabelControl();
        this.panelControlLowerLimit = new DevExpress.XtraEditors.PanelControl();
        this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
        this.buttonMeasureContrast = new DevExpress.XtraEditors.SimpleButton();
        this.panelControlUpperLimit = new DevExpress.XtraEditors.PanelControl();
        this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
        this.panelContrastOptimization = new DevExpress.XtraEditors.PanelControl();
        this.radioGroupContrastOptimization = new DevExpress.XtraEditors.RadioGroup();
        this.label18 = new DevExpress.XtraEditors.LabelControl();
        this.panelTiter = new DevExpress.XtraEditors.PanelControl();
        this.label25 = new DevExpress.XtraEditors.LabelControl();
        this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
        this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
        this.groupBoxRenderCorrrection = new DevExpress.XtraEditors.GroupControl();
        this.spinEditInstrumentOffsetNew = new Selratia.Controls.UI.SnapSpinEdit();
        this.label20 = new DevExpress.XtraEditors.LabelControl();
        this.label6 = new DevExpress.XtraEditors.LabelControl();
        this.lookUpEditRenderCorrectionType = new DevExpress.XtraEditors.LookUpEdit();
        this.spinEditInstrumentCorrection = new Selratia.Controls.UI.SnapSpinEdit();
        this.label23 = new DevExpress.XtraEditors.LabelControl();
        this.groupBoxLabOffset = new DevExpress.XtraEditors.GroupControl();
        this.panelControlOffsetStd = new DevExpress.XtraEditors.PanelControl();
        this.textEdit_COffsetStd = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_HOffsetStd = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_BOffsetStd = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_AOffsetStd = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_LOffsetStd = new DevExpress.XtraEditors.TextEdit();
        this.checkEditHideOffset = new DevExpress.XtraEditors.CheckEdit();
        this.panelControlOffset = new DevExpress.XtraEditors.PanelControl();
        this.label7 = new DevExpress.XtraEditors.LabelControl();
        this.label10 = new DevExpress.XtraEditors.LabelControl();
        this.radioGroupLab_LCh = new DevExpress.XtraEditors.RadioGroup();
        this.label11 = new DevExpress.XtraEditors.LabelControl();
        this.label9 = new DevExpress.XtraEditors.LabelControl();
        this.label8 = new DevExpress.XtraEditors.LabelControl();
        this.label1 = new DevExpress.XtraEditors.LabelControl();
        this.checkEditOffsetFromTemplate = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditOffsetFromStandard = new DevExpress.XtraEditors.CheckEdit();
        this.groupBoxSubstrate = new DevExpress.XtraEditors.GroupControl();
        this.lookUpEditAbsorbencyDefinitionSelection = new DevExpress.XtraEditors.LookUpEdit();
        this.panelSubstrateFactor = new DevExpress.XtraEditors.PanelControl();
        this.spinEditSubstrateFactor = new Selratia.Controls.UI.SnapSpinEdit();
        this.labelPercent = new DevExpress.XtraEditors.LabelControl();
        this.labelTechnology = new DevExpress.XtraEditors.LabelControl();
        this.groupBoxStandard = new DevExpress.XtraEditors.GroupControl();
        this.shadesButton = new DevExpress.XtraEditors.SimpleButton();
        this.panelLabStandard = new DevExpress.XtraEditors.PanelControl();
        this.labelIlluminantObserver = new DevExpress.XtraEditors.LabelControl();
        this.textEditZ = new DevExpress.XtraEditors.TextEdit();
        this.textEditX = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_y = new DevExpress.XtraEditors.TextEdit();
        this.textEditY = new DevExpress.XtraEditors.TextEdit();
        this.textEdit_x = new DevExpress.XtraEditors.TextEdit();
        this.textEditC = new DevExpress.XtraEditors.TextEdit();
        this.textEdith = new DevExpress.XtraEditors.TextEdit();
        this.textEditb = new DevExpress.XtraEditors.TextEdit();
        this.textEdita = new DevExpress.XtraEditors.TextEdit();
        this.textEditL1 = new DevExpress.XtraEditors.TextEdit();
        this.simpleButtonClearStandard = new DevExpress.XtraEditors.SimpleButton();
        this.buttonLab = new DevExpress.XtraEditors.SimpleButton();
        this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
        this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
        this.combiShadeView = new Selratia.Controls.UI.CombiShadeView();
        this.validatorSubstrate = new Selratia.Ui.Validators.RequiredFieldValidator();
        this.validatorContrast = new Selratia.Ui.Validators.RangeValidator();
        this.validatorThickness = new Selratia.Ui.Validators.RangeValidator();
        this.validator_OffsetL1 = new Selratia.Ui.Validators.RangeValidator();
        this.rangeValidator_Offseta = new Selratia.Ui.Validators.RangeValidator();
        this.rangeValidator_Offsetb = new Selratia.Ui.Validators.RangeValidator();
        this.validator_OffsetL2 = new Selratia.Ui.Validators.RangeValidator();
        this.rangeValidator_OffsetC = new Selratia.Ui.Validators.RangeValidator();
        this.rangeValidatorOffseth = new Selratia.Ui.Validators.RangeValidator();
        this.standardValidator = new Selratia.Ui.Validators.CustomValidator();
        this.standardSubstrateValidator = new Selratia.Ui.Validators.CustomValidator();
        this.standardColorantSetValidator = new Selratia.Ui.Validators.CustomValidator();
        this.validatorContrastLowerLimit = new Selratia.Ui.Validators.RangeValidator();
        this.validatorContrastUpperLimit = new Selratia.Ui.Validators.RangeValidator();
        this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
        label19 = new DevExpress.XtraEditors.LabelControl();
        label15 = new DevExpress.XtraEditors.LabelControl();
        label14 = new DevExpress.XtraEditors.LabelControl();
        label13 = new DevExpress.XtraEditors.LabelControl();
        label12 = new DevExpress.XtraEditors.LabelControl();
        label3 = new DevExpress.XtraEditors.LabelControl();
        label17 = new DevExpress.XtraEditors.LabelControl();
        label16 = new DevExpress.XtraEditors.LabelControl();
        label2 = new DevExpress.XtraEditors.LabelControl();
        label21 = new DevExpress.XtraEditors.LabelControl();
        label22 = new DevExpress.XtraEditors.LabelControl();
        labelControl9 = new DevExpress.XtraEditors.LabelControl();
        labelControl10 = new DevExpress.XtraEditors.LabelControl();
        labelControl11 = new DevExpress.XtraEditors.LabelControl();
        labelControl12 = new DevExpress.XtraEditors.LabelControl();
        labelControl13 = new DevExpress.XtraEditors.LabelControl();
        validatorTiter = new Selratia.Ui.Validators.RangeValidator();
        validatorMinMaxBaseAmount = new Selratia.Ui.Validators.RangeValidator();
        ((System.ComponentModel.ISupportInitialize)(validatorTiter)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditTiter.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(validatorMinMaxBaseAmount)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditMinMaxBaseAmount.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditSubstrate.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditContrast.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditThickness.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_LOffset.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_aOffset.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_bOffset.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_LOffset2.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_COffset.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_hOffset.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditStandard.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditContrastLowerLimit.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditContrastUpperLimit.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxTargetParameters)).BeginInit();
        this.groupBoxTargetParameters.SuspendLayout();
        this.colorantSetDefaultThicknessValuePanel.SuspendLayout();
        this.panelThicknessDefinition.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessDefinitionFromAbsoluteInputValue.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessDefinitionFromSelection.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lookUpEditThicknessDefinition.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessDefinitionFromRelativeInputValue.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).BeginInit();
        this.panelThickness.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessFromTemplate.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessFromStandard.Properties)).BeginInit();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelContrast)).BeginInit();
        this.panelContrast.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlLowerLimit)).BeginInit();
        this.panelControlLowerLimit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlUpperLimit)).BeginInit();
        this.panelControlUpperLimit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelContrastOptimization)).BeginInit();
        this.panelContrastOptimization.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupContrastOptimization.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelTiter)).BeginInit();
        this.panelTiter.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
        this.panelControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxRenderCorrrection)).BeginInit();
        this.groupBoxRenderCorrrection.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffsetNew.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lookUpEditRenderCorrectionType.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentCorrection.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxLabOffset)).BeginInit();
        this.groupBoxLabOffset.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlOffsetStd)).BeginInit();
        this.panelControlOffsetStd.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_COffsetStd.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_HOffsetStd.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_BOffsetStd.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_AOffsetStd.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_LOffsetStd.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditHideOffset.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlOffset)).BeginInit();
        this.panelControlOffset.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupLab_LCh.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditOffsetFromTemplate.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditOffsetFromStandard.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).BeginInit();
        this.groupBoxSubstrate.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.lookUpEditAbsorbencyDefinitionSelection.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelSubstrateFactor)).BeginInit();
        this.panelSubstrateFactor.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditSubstrateFactor.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxStandard)).BeginInit();
        this.groupBoxStandard.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelLabStandard)).BeginInit();
        this.panelLabStandard.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditZ.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditX.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_y.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditY.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_x.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditC.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdith.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditb.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdita.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditL1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
        this.panelControl2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
        this.panelControl3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorSubstrate)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorContrast)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorThickness)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offseta)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offsetb)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_OffsetC)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorOffseth)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.standardValidator)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.standardSubstrateValidator)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.standardColorantSetValidator)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorContrastLowerLimit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorContrastUpperLimit)).BeginInit();
        this.SuspendLayout();
        // 
        // label19
        // 
        resources.ApplyResources(label19, "label19");
        label19.Name = "label19";
        // 
        // label15
        // 
        resources.ApplyResources(label15, "label15");
        label15.Name = "label15";
        // 
        // label14
        // 
        resources.ApplyResources(label14, "label14");
        label14.Name = "label14";
        // 
        // label13
        // 
        resources.ApplyResources(label13, "label13");
        label13.Name = "label13";
        // 
        // label12
        // 
        resources.ApplyResources(label12, "label12");
        label12.Name = "label12";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // label17
        // 
        resources.ApplyResources(label17, "label17");
        label17.Name = "label17";
        // 
        // label16
        // 
        resources.ApplyResources(label16, "label16");
        label16.Name = "label16";
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // label21
        // 
        resources.ApplyResources(label21, "label21");
        label21.Name = "label21";
        // 
        // label22
        // 
        resources.ApplyResources(label22, "label22");
        label22.Name = "label22";
        // 
        // labelControl9
        // 
        resources.ApplyResources(labelControl9, "labelControl9");
        labelControl9.Name = "labelControl9";
        // 
        // labelControl10
        // 
        resources.ApplyResources(labelControl10, "labelControl10");
        labelControl10.Name = "labelControl10";
        // 
        // labelControl11
        // 
        resources.ApplyResources(labelControl11, "labelControl11");
        labelControl11.Name = "labelControl11";
        // 
        // labelControl12
        // 
        resources.ApplyResources(labelControl12, "labelControl12");
        labelControl12.Name = "labelControl12";
        // 
        // labelControl13
        // 
        resources.ApplyResources(labelControl13, "labelControl13");
        labelControl13.Name = "labelControl13";
        // 
        // validatorTiter
        // 
        validatorTiter.ControlToValidate = this.textEditTiter;
        resources.ApplyResources(validatorTiter, "validatorTiter");
        validatorTiter.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorTiter.Icon")));
        validatorTiter.MaximumValue = "100000";
        validatorTiter.MinimumValue = "0.00001";
        validatorTiter.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // textEditTiter
        // 
        resources.ApplyResources(this.textEditTiter, "textEditTiter");
        this.textEditTiter.Name = "textEditTiter";
        this.textEditTiter.Properties.DisplayFormat.FormatString = "f2";
        this.textEditTiter.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditTiter.Properties.EditFormat.FormatString = "f2";
        this.textEditTiter.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // validatorMinMaxBaseAmount
        // 
        validatorMinMaxBaseAmount.ControlToValidate = this.textEditMinMaxBaseAmount;
        resources.ApplyResources(validatorMinMaxBaseAmount, "validatorMinMaxBaseAmount");
        validatorMinMaxBaseAmount.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorMinMaxBaseAmount.Icon")));
        validatorMinMaxBaseAmount.MaximumValue = "10000000";
        validatorMinMaxBaseAmount.MinimumValue = "0.00001";
        validatorMinMaxBaseAmount.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // textEditMinMaxBaseAmount
        // 
        resources.ApplyResources(this.textEditMinMaxBaseAmount, "textEditMinMaxBaseAmount");
        this.textEditMinMaxBaseAmount.Name = "textEditMinMaxBaseAmount";
        this.textEditMinMaxBaseAmount.Properties.DisplayFormat.FormatString = "f2";
        this.textEditMinMaxBaseAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditMinMaxBaseAmount.Properties.EditFormat.FormatString = "f2";
        this.textEditMinMaxBaseAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEditSubstrate
        // 
        resources.ApplyResources(this.textEditSubstrate, "textEditSubstrate");
        this.textEditSubstrate.Name = "textEditSubstrate";
        this.textEditSubstrate.Properties.ReadOnly = true;
        this.textEditSubstrate.TabStop = false;
        // 
        // textEditContrast
        // 
        resources.ApplyResources(this.textEditContrast, "textEditContrast");
        this.textEditContrast.Name = "textEditContrast";
        this.textEditContrast.Properties.DisplayFormat.FormatString = "f2";
        this.textEditContrast.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditContrast.Properties.EditFormat.FormatString = "f2";
        this.textEditContrast.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditContrast.EditValueChanged += textEditContrast_EditValueChanged;
        // 
        // textEditThickness
        // 
        resources.ApplyResources(this.textEditThickness, "textEditThickness");
        this.textEditThickness.Name = "textEditThickness";
        this.textEditThickness.Properties.DisplayFormat.FormatString = "f2";
        this.textEditThickness.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditThickness.Properties.EditFormat.FormatString = "f2";
        this.textEditThickness.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEdit_LOffset
        // 
        resources.ApplyResources(this.textEdit_LOffset, "textEdit_LOffset");
        this.textEdit_LOffset.Name = "textEdit_LOffset";
        this.textEdit_LOffset.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_LOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_LOffset.Properties.EditFormat.FormatString = "f2";
        this.textEdit_LOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEdit_aOffset
        // 
        resources.ApplyResources(this.textEdit_aOffset, "textEdit_aOffset");
        this.textEdit_aOffset.Name = "textEdit_aOffset";
        this.textEdit_aOffset.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_aOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_aOffset.Properties.EditFormat.FormatString = "f2";
        this.textEdit_aOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEdit_bOffset
        // 
        resources.ApplyResources(this.textEdit_bOffset, "textEdit_bOffset");
        this.textEdit_bOffset.Name = "textEdit_bOffset";
        this.textEdit_bOffset.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_bOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_bOffset.Properties.EditFormat.FormatString = "f2";
        this.textEdit_bOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEdit_LOffset2
        // 
        resources.ApplyResources(this.textEdit_LOffset2, "textEdit_LOffset2");
        this.textEdit_LOffset2.Name = "textEdit_LOffset2";
        this.textEdit_LOffset2.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_LOffset2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_LOffset2.Properties.EditFormat.FormatString = "f2";
        this.textEdit_LOffset2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEdit_COffset
        // 
        resources.ApplyResources(this.textEdit_COffset, "textEdit_COffset");
        this.textEdit_COffset.Name = "textEdit_COffset";
        this.textEdit_COffset.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_COffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_COffset.Properties.EditFormat.FormatString = "f2";
        this.textEdit_COffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEdit_hOffset
        // 
        resources.ApplyResources(this.textEdit_hOffset, "textEdit_hOffset");
        this.textEdit_hOffset.Name = "textEdit_hOffset";
        this.textEdit_hOffset.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_hOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_hOffset.Properties.EditFormat.FormatString = "f2";
        this.textEdit_hOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEditStandard
        // 
        resources.ApplyResources(this.textEditStandard, "textEditStandard");
        this.textEditStandard.Name = "textEditStandard";
        this.textEditStandard.EditValueChanged += textEditStandard_EditValueChanged;
        // 
        // textEditContrastLowerLimit
        // 
        resources.ApplyResources(this.textEditContrastLowerLimit, "textEditContrastLowerLimit");
        this.textEditContrastLowerLimit.Name = "textEditContrastLowerLimit";
        this.textEditContrastLowerLimit.Properties.DisplayFormat.FormatString = "f2";
        this.textEditContrastLowerLimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditContrastLowerLimit.Properties.EditFormat.FormatString = "f2";
        this.textEditContrastLowerLimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // textEditContrastUpperLimit
        // 
        resources.ApplyResources(this.textEditContrastUpperLimit, "textEditContrastUpperLimit");
        this.textEditContrastUpperLimit.Name = "textEditContrastUpperLimit";
        this.textEditContrastUpperLimit.Properties.DisplayFormat.FormatString = "f2";
        this.textEditContrastUpperLimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditContrastUpperLimit.Properties.EditFormat.FormatString = "f2";
        this.textEditContrastUpperLimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        // 
        // labelSubstracteFactorLabel
        // 
        resources.ApplyResources(this.labelSubstracteFactorLabel, "labelSubstracteFactorLabel");
        this.labelSubstracteFactorLabel.Name = "labelSubstracteFactorLabel";
        // 
        // buttonSelectBacking
        // 
        resources.ApplyResources(this.buttonSelectBacking, "buttonSelectBacking");
        this.buttonSelectBacking.Name = "buttonSelectBacking";
        this.buttonSelectBacking.Click += changeSubstrateButton_Click;
        // 
        // buttonMeasureStandard
        // 
        resources.ApplyResources(this.buttonMeasureStandard, "buttonMeasureStandard");
        this.buttonMeasureStandard.Name = "buttonMeasureStandard";
        this.buttonMeasureStandard.Click += measureButton_Click;
        // 
        // buttonCatalog
        // 
        resources.ApplyResources(this.buttonCatalog, "buttonCatalog");
        this.buttonCatalog.Name = "buttonCatalog";
        this.buttonCatalog.Click += catalogButton_Click;
        // 
        // buttonManualSpectrumInput
        // 
        resources.ApplyResources(this.buttonManualSpectrumInput, "buttonManualSpectrumInput");
        this.buttonManualSpectrumInput.Name = "buttonManualSpectrumInput";
        this.buttonManualSpectrumInput.Click += buttonManualSpectrumInput_Click;
        // 
        // groupBoxTargetParameters
        // 
        resources.ApplyResources(this.groupBoxTargetParameters, "groupBoxTargetParameters");
        this.groupBoxTargetParameters.Controls.Add(this.colorantSetDefaultThicknessValuePanel);
        this.groupBoxTargetParameters.Controls.Add(this.panelThicknessDefinition);
        this.groupBoxTargetParameters.Controls.Add(this.panelThickness);
        this.groupBoxTargetParameters.Controls.Add(this.panel1);
        this.groupBoxTargetParameters.Name = "groupBoxTargetParameters";
        // 
        // colorantSetDefaultThicknessValuePanel
        // 
        this.colorantSetDefaultThicknessValuePanel.Controls.Add(this.labelControlThicknessDefinitionTargetThicknessValue);
        this.colorantSetDefaultThicknessValuePanel.Controls.Add(this.labelControlResultingTargetThicknessDescription);
        this.colorantSetDefaultThicknessValuePanel.Controls.Add(this.labelControlThicknessDefinitionColorantSetDefaultThicknessValue);
        this.colorantSetDefaultThicknessValuePanel.Controls.Add(this.labelControlColorantSetDefaultThicknessDescription);
        resources.ApplyResources(this.colorantSetDefaultThicknessValuePanel, "colorantSetDefaultThicknessValuePanel");
        this.colorantSetDefaultThicknessValuePanel.Name = "colorantSetDefaultThicknessValuePanel";
        // 
        // labelControlThicknessDefinitionTargetThicknessValue
        // 
        resources.ApplyResources(this.labelControlThicknessDefinitionTargetThicknessValue, "labelControlThicknessDefinitionTargetThicknessValue");
        this.labelControlThicknessDefinitionTargetThicknessValue.Name = "labelControlThicknessDefinitionTargetThicknessValue";
        // 
        // labelControlResultingTargetThicknessDescription
        // 
        resources.ApplyResources(this.labelControlResultingTargetThicknessDescription, "labelControlResultingTargetThicknessDescription");
        this.labelControlResultingTargetThicknessDescription.Name = "labelControlResultingTargetThicknessDescription";
        // 
        // labelControlThicknessDefinitionColorantSetDefaultThicknessValue
        // 
        resources.ApplyResources(this.labelControlThicknessDefinitionColorantSetDefaultThicknessValue, "labelControlThicknessDefinitionColorantSetDefaultThicknessValue");
        this.labelControlThicknessDefinitionColorantSetDefaultThicknessValue.Name = "labelControlThicknessDefinitionColorantSetDefaultThicknessValue";
        // 
        // labelControlColorantSetDefaultThicknessDescription
        // 
        resources.ApplyResources(this.labelControlColorantSetDefaultThicknessDescription, "labelControlColorantSetDefaultThicknessDescription");
        this.labelControlColorantSetDefaultThicknessDescription.Name = "labelControlColorantSetDefaultThicknessDescription";
        // 
        // panelThicknessDefinition
        // 
        this.panelThicknessDefinition.Controls.Add(this.labelThicknessDefinitionFromAbsoluteInputValue);
        this.panelThicknessDefinition.Controls.Add(this.snapSpinEditThicknessDefinitionFromRelativeInputValue);
        this.panelThicknessDefinition.Controls.Add(this.checkEditThicknessDefinitionFromAbsoluteInputValue);
        this.panelThicknessDefinition.Controls.Add(this.checkEditThicknessDefinitionFromSelection);
        this.panelThicknessDefinition.Controls.Add(this.lookUpEditThicknessDefinition);
        this.panelThicknessDefinition.Controls.Add(this.labelThicknessDefinitionFromRelativeInputValue);
        this.panelThicknessDefinition.Controls.Add(this.checkEditThicknessDefinitionFromRelativeInputValue);
        this.panelThicknessDefinition.Controls.Add(this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue);
        resources.ApplyResources(this.panelThicknessDefinition, "panelThicknessDefinition");
        this.panelThicknessDefinition.Name = "panelThicknessDefinition";
        // 
        // labelThicknessDefinitionFromAbsoluteInputValue
        // 
        resources.ApplyResources(this.labelThicknessDefinitionFromAbsoluteInputValue, "labelThicknessDefinitionFromAbsoluteInputValue");
        this.labelThicknessDefinitionFromAbsoluteInputValue.Name = "labelThicknessDefinitionFromAbsoluteInputValue";
        // 
        // snapSpinEditThicknessDefinitionFromRelativeInputValue
        // 
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.DoubleValue = 100D;
        resources.ApplyResources(this.snapSpinEditThicknessDefinitionFromRelativeInputValue, "snapSpinEditThicknessDefinitionFromRelativeInputValue");
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.IntValue = 100;
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.MaxValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Name = "snapSpinEditThicknessDefinitionFromRelativeInputValue";
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.DisplayFormat.FormatString = "n3";
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.EditFormat.FormatString = "n3";
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.MaxValue = new decimal(new int[] {
        500,
        0,
        0,
        0});
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties.MinValue = new decimal(new int[] {
        1,
        0,
        0,
        65536});
        this.snapSpinEditThicknessDefinitionFromRelativeInputValue.EditValueChanged += snapSpinEditThicknessDefinitionFromRelativeInputValue_EditValueChanged;
        // 
        // checkEditThicknessDefinitionFromAbsoluteInputValue
        // 
        resources.ApplyResources(this.checkEditThicknessDefinitionFromAbsoluteInputValue, "checkEditThicknessDefinitionFromAbsoluteInputValue");
        this.checkEditThicknessDefinitionFromAbsoluteInputValue.Name = "checkEditThicknessDefinitionFromAbsoluteInputValue";
        this.checkEditThicknessDefinitionFromAbsoluteInputValue.Properties.Caption = resources.GetString("checkEditThicknessDefinitionFromAbsoluteInputValue.Properties.Caption");
        this.checkEditThicknessDefinitionFromAbsoluteInputValue.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditThicknessDefinitionFromAbsoluteInputValue.Properties.RadioGroupIndex = 33;
        this.checkEditThicknessDefinitionFromAbsoluteInputValue.TabStop = false;
        this.checkEditThicknessDefinitionFromAbsoluteInputValue.CheckedChanged += checkEditThicknessDefinitionFromAbsoluteInputValue_CheckedChanged;
        // 
        // checkEditThicknessDefinitionFromSelection
        // 
        resources.ApplyResources(this.checkEditThicknessDefinitionFromSelection, "checkEditThicknessDefinitionFromSelection");
        this.checkEditThicknessDefinitionFromSelection.Name = "checkEditThicknessDefinitionFromSelection";
        this.checkEditThicknessDefinitionFromSelection.Properties.Caption = resources.GetString("checkEditThicknessDefinitionFromSelection.Properties.Caption");
        this.checkEditThicknessDefinitionFromSelection.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditThicknessDefinitionFromSelection.Properties.RadioGroupIndex = 33;
        this.checkEditThicknessDefinitionFromSelection.TabStop = false;
        this.checkEditThicknessDefinitionFromSelection.CheckedChanged += checkEditThicknessDefinitionFromSelection_CheckedChanged_1;
        // 
        // lookUpEditThicknessDefinition
        // 
        resources.ApplyResources(this.lookUpEditThicknessDefinition, "lookUpEditThicknessDefinition");
        this.lookUpEditThicknessDefinition.Name = "lookUpEditThicknessDefinition";
        this.lookUpEditThicknessDefinition.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        this.lookUpEditThicknessDefinition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Buttons"))))});
        this.lookUpEditThicknessDefinition.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditThicknessDefinition.Properties.Columns"), resources.GetString("lookUpEditThicknessDefinition.Properties.Columns1"), ((int)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Columns3"))), resources.GetString("lookUpEditThicknessDefinition.Properties.Columns4"), ((bool)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Columns6"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Columns7"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookUpEditThicknessDefinition.Properties.Columns8"))))});
        this.lookUpEditThicknessDefinition.Properties.DisplayMember = "ConvenienceDisplayNameWithRelativeThickness";
        this.lookUpEditThicknessDefinition.Properties.DropDownRows = 5;
        this.lookUpEditThicknessDefinition.Properties.NullText = resources.GetString("lookUpEditThicknessDefinition.Properties.NullText");
        this.lookUpEditThicknessDefinition.Properties.PopupWidth = 200;
        this.lookUpEditThicknessDefinition.Properties.ValueMember = "Oid";
        this.lookUpEditThicknessDefinition.EditValueChanged += lookUpEditThicknessDefinition_EditValueChanged_1;
        // 
        // labelThicknessDefinitionFromRelativeInputValue
        // 
        resources.ApplyResources(this.labelThicknessDefinitionFromRelativeInputValue, "labelThicknessDefinitionFromRelativeInputValue");
        this.labelThicknessDefinitionFromRelativeInputValue.Name = "labelThicknessDefinitionFromRelativeInputValue";
        // 
        // checkEditThicknessDefinitionFromRelativeInputValue
        // 
        resources.ApplyResources(this.checkEditThicknessDefinitionFromRelativeInputValue, "checkEditThicknessDefinitionFromRelativeInputValue");
        this.checkEditThicknessDefinitionFromRelativeInputValue.Name = "checkEditThicknessDefinitionFromRelativeInputValue";
        this.checkEditThicknessDefinitionFromRelativeInputValue.Properties.Caption = resources.GetString("checkEditThicknessDefinitionFromRelativeInputValue.Properties.Caption");
        this.checkEditThicknessDefinitionFromRelativeInputValue.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditThicknessDefinitionFromRelativeInputValue.Properties.RadioGroupIndex = 33;
        this.checkEditThicknessDefinitionFromRelativeInputValue.TabStop = false;
        this.checkEditThicknessDefinitionFromRelativeInputValue.CheckedChanged += checkEditThicknessDefinitionFromRelativeInputValue_CheckedChanged;
        // 
        // snapSpinEditThicknessDefinitionFromAbsoluteInputValue
        // 
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.DoubleValue = 1D;
        resources.ApplyResources(this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue, "snapSpinEditThicknessDefinitionFromAbsoluteInputValue");
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.IntValue = 1;
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.MaxValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Name = "snapSpinEditThicknessDefinitionFromAbsoluteInputValue";
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.Buttons"))))});
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.DisplayFormat.FormatString = "n3";
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.EditFormat.FormatString = "n3";
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.MaxValue = new decimal(new int[] {
        100000000,
        0,
        0,
        0});
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties.MinValue = new decimal(new int[] {
        1,
        0,
        0,
        65536});
        this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.EditValueChanged += snapSpinEditThicknessDefinitionFromAbsoluteInputValue_EditValueChanged;
        // 
        // panelThickness
        // 
        this.panelThickness.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelThickness.Controls.Add(this.labelControlThicknessOr);
        this.panelThickness.Controls.Add(this.checkEditThicknessFromTemplate);
        this.panelThickness.Controls.Add(this.checkEditThicknessFromStandard);
        this.panelThickness.Controls.Add(this.labelThicknessUnit);
        this.panelThickness.Controls.Add(this.textEditThickness);
        this.panelThickness.Controls.Add(this.labelThickness);
        resources.ApplyResources(this.panelThickness, "panelThickness");
        this.panelThickness.Name = "panelThickness";
        // 
        // labelControlThicknessOr
        // 
        this.labelControlThicknessOr.Appearance.Options.UseTextOptions = true;
        this.labelControlThicknessOr.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        resources.ApplyResources(this.labelControlThicknessOr, "labelControlThicknessOr");
        this.labelControlThicknessOr.Name = "labelControlThicknessOr";
        // 
        // checkEditThicknessFromTemplate
        // 
        resources.ApplyResources(this.checkEditThicknessFromTemplate, "checkEditThicknessFromTemplate");
        this.checkEditThicknessFromTemplate.Name = "checkEditThicknessFromTemplate";
        this.checkEditThicknessFromTemplate.Properties.Caption = resources.GetString("checkEditThicknessFromTemplate.Properties.Caption");
        this.checkEditThicknessFromTemplate.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditThicknessFromTemplate.Properties.RadioGroupIndex = 33;
        this.checkEditThicknessFromTemplate.CheckedChanged += checkEditThicknessFromTemplate_CheckedChanged;
        // 
        // checkEditThicknessFromStandard
        // 
        resources.ApplyResources(this.checkEditThicknessFromStandard, "checkEditThicknessFromStandard");
        this.checkEditThicknessFromStandard.Name = "checkEditThicknessFromStandard";
        this.checkEditThicknessFromStandard.Properties.Caption = resources.GetString("checkEditThicknessFromStandard.Properties.Caption");
        this.checkEditThicknessFromStandard.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditThicknessFromStandard.Properties.RadioGroupIndex = 33;
        this.checkEditThicknessFromStandard.TabStop = false;
        // 
        // labelThicknessUnit
        // 
        resources.ApplyResources(this.labelThicknessUnit, "labelThicknessUnit");
        this.labelThicknessUnit.Name = "labelThicknessUnit";
        // 
        // labelThickness
        // 
        resources.ApplyResources(this.labelThickness, "labelThickness");
        this.labelThickness.Name = "labelThickness";
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.panelContrast);
        this.panel1.Controls.Add(this.panelControlLowerLimit);
        this.panel1.Controls.Add(this.buttonMeasureContrast);
        this.panel1.Controls.Add(this.panelControlUpperLimit);
        this.panel1.Controls.Add(this.panelContrastOptimization);
        this.panel1.Controls.Add(this.panelTiter);
        this.panel1.Controls.Add(this.panelControl1);
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Name = "panel1";
        // 
        // panelContrast
        // 
        this.panelContrast.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelContrast.Controls.Add(this.textEditContrast);
        this.panelContrast.Controls.Add(this.label4);
        resources.ApplyResources(this.panelContrast, "panelContrast");
        this.panelContrast.Name = "panelContrast";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // panelControlLowerLimit
        // 
        this.panelControlLowerLimit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlLowerLimit.Controls.Add(this.textEditContrastLowerLimit);
        this.panelControlLowerLimit.Controls.Add(this.labelControl3);
        resources.ApplyResources(this.panelControlLowerLimit, "panelControlLowerLimit");
        this.panelControlLowerLimit.Name = "panelControlLowerLimit";
        // 
        // labelControl3
        // 
        resources.ApplyResources(this.labelControl3, "labelControl3");
        this.labelControl3.Name = "labelControl3";
        // 
        // buttonMeasureContrast
        // 
        resources.ApplyResources(this.buttonMeasureContrast, "buttonMeasureContrast");
        this.buttonMeasureContrast.Name = "buttonMeasureContrast";
        this.buttonMeasureContrast.Click += measureContrastButton_Click;
        // 
        // panelControlUpperLimit
        // 
        this.panelControlUpperLimit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlUpperLimit.Controls.Add(this.textEditContrastUpperLimit);
        this.panelControlUpperLimit.Controls.Add(this.labelControl4);
        resources.ApplyResources(this.panelControlUpperLimit, "panelControlUpperLimit");
        this.panelControlUpperLimit.Name = "panelControlUpperLimit";
        // 
        // labelControl4
        // 
        resources.ApplyResources(this.labelControl4, "labelControl4");
        this.labelControl4.Name = "labelControl4";
        // 
        // panelContrastOptimization
        // 
        this.panelContrastOptimization.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelContrastOptimization.Controls.Add(this.radioGroupContrastOptimization);
        this.panelContrastOptimization.Controls.Add(this.label18);
        resources.ApplyResources(this.panelContrastOptimization, "panelContrastOptimization");
        this.panelContrastOptimization.Name = "panelContrastOptimization";
        // 
        // radioGroupContrastOptimization
        // 
        resources.ApplyResources(this.radioGroupContrastOptimization, "radioGroupContrastOptimization");
        this.radioGroupContrastOptimization.Name = "radioGroupContrastOptimization";
        this.radioGroupContrastOptimization.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupContrastOptimization.Properties.Appearance.BackColor")));
        this.radioGroupContrastOptimization.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("radioGroupContrastOptimization.Properties.Appearance.Font")));
        this.radioGroupContrastOptimization.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupContrastOptimization.Properties.Appearance.Options.UseFont = true;
        this.radioGroupContrastOptimization.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupContrastOptimization.Properties.Columns = 2;
        this.radioGroupContrastOptimization.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupContrastOptimization.Properties.Items"), resources.GetString("radioGroupContrastOptimization.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupContrastOptimization.Properties.Items2"), resources.GetString("radioGroupContrastOptimization.Properties.Items3"))});
        // 
        // label18
        // 
        resources.ApplyResources(this.label18, "label18");
        this.label18.Name = "label18";
        // 
        // panelTiter
        // 
        this.panelTiter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelTiter.Controls.Add(this.textEditTiter);
        this.panelTiter.Controls.Add(this.label25);
        resources.ApplyResources(this.panelTiter, "panelTiter");
        this.panelTiter.Name = "panelTiter";
        // 
        // label25
        // 
        resources.ApplyResources(this.label25, "label25");
        this.label25.Name = "label25";
        // 
        // panelControl1
        // 
        this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControl1.Controls.Add(this.textEditMinMaxBaseAmount);
        this.panelControl1.Controls.Add(this.labelControl2);
        resources.ApplyResources(this.panelControl1, "panelControl1");
        this.panelControl1.Name = "panelControl1";
        // 
        // labelControl2
        // 
        resources.ApplyResources(this.labelControl2, "labelControl2");
        this.labelControl2.Name = "labelControl2";
        // 
        // groupBoxRenderCorrrection
        // 
        this.groupBoxRenderCorrrection.Controls.Add(this.spinEditInstrumentOffsetNew);
        this.groupBoxRenderCorrrection.Controls.Add(this.label20);
        this.groupBoxRenderCorrrection.Controls.Add(this.label6);
        this.groupBoxRenderCorrrection.Controls.Add(this.lookUpEditRenderCorrectionType);
        this.groupBoxRenderCorrrection.Controls.Add(this.spinEditInstrumentCorrection);
        this.groupBoxRenderCorrrection.Controls.Add(this.label23);
        resources.ApplyResources(this.groupBoxRenderCorrrection, "groupBoxRenderCorrrection");
        this.groupBoxRenderCorrrection.Name = "groupBoxRenderCorrrection";
        // 
        // spinEditInstrumentOffsetNew
        // 
        this.spinEditInstrumentOffsetNew.DoubleValue = 1D;
        resources.ApplyResources(this.spinEditInstrumentOffsetNew, "spinEditInstrumentOffsetNew");
        this.spinEditInstrumentOffsetNew.IntValue = 1;
        this.spinEditInstrumentOffsetNew.MaxValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.spinEditInstrumentOffsetNew.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.spinEditInstrumentOffsetNew.Name = "spinEditInstrumentOffsetNew";
        this.spinEditInstrumentOffsetNew.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
        this.spinEditInstrumentOffsetNew.Properties.DisplayFormat.FormatString = "n2";
        this.spinEditInstrumentOffsetNew.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditInstrumentOffsetNew.Properties.EditFormat.FormatString = "n2";
        this.spinEditInstrumentOffsetNew.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditInstrumentOffsetNew.Properties.Increment = new decimal(new int[] {
        1,
        0,
        0,
        131072});
        this.spinEditInstrumentOffsetNew.Properties.MaxValue = new decimal(new int[] {
        100,
        0,
        0,
        0});
        this.spinEditInstrumentOffsetNew.Properties.MinValue = new decimal(new int[] {
        100,
        0,
        0,
        -2147483648});
        this.spinEditInstrumentOffsetNew.EditValueChanged += spinEditInstrumentCorrection_EditValueChanged;
        // 
        // label20
        // 
        resources.ApplyResources(this.label20, "label20");
        this.label20.Name = "label20";
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // lookUpEditRenderCorrectionType
        // 
        resources.ApplyResources(this.lookUpEditRenderCorrectionType, "lookUpEditRenderCorrectionType");
        this.lookUpEditRenderCorrectionType.Name = "lookUpEditRenderCorrectionType";
        this.lookUpEditRenderCorrectionType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        this.lookUpEditRenderCorrectionType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Buttons"))))});
        this.lookUpEditRenderCorrectionType.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns"), resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns1"), ((int)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns3"))), resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns4"), ((bool)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns6"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns7"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns8")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns9"), resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns10"), ((int)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns11"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns12"))), resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns13"), ((bool)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns14"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns15"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns16"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns17")))),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns18"), resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns19"), ((int)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns20"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns21"))), resources.GetString("lookUpEditRenderCorrectionType.Properties.Columns22"), ((bool)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns23"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns24"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns25"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookUpEditRenderCorrectionType.Properties.Columns26"))))});
        this.lookUpEditRenderCorrectionType.Properties.DisplayMember = "Name";
        this.lookUpEditRenderCorrectionType.Properties.DropDownRows = 5;
        this.lookUpEditRenderCorrectionType.Properties.NullText = resources.GetString("lookUpEditRenderCorrectionType.Properties.NullText");
        this.lookUpEditRenderCorrectionType.Properties.PopupWidth = 200;
        this.lookUpEditRenderCorrectionType.Properties.ValueMember = "Value";
        this.lookUpEditRenderCorrectionType.EditValueChanged += radioGroupRenderCorrectionType_SelectedIndexChanged;
        // 
        // spinEditInstrumentCorrection
        // 
        this.spinEditInstrumentCorrection.DoubleValue = 1D;
        resources.ApplyResources(this.spinEditInstrumentCorrection, "spinEditInstrumentCorrection");
        this.spinEditInstrumentCorrection.IntValue = 1;
        this.spinEditInstrumentCorrection.MaxValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.spinEditInstrumentCorrection.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.spinEditInstrumentCorrection.Name = "spinEditInstrumentCorrection";
        this.spinEditInstrumentCorrection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
        this.spinEditInstrumentCorrection.Properties.DisplayFormat.FormatString = "n2";
        this.spinEditInstrumentCorrection.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditInstrumentCorrection.Properties.EditFormat.FormatString = "n2";
        this.spinEditInstrumentCorrection.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditInstrumentCorrection.Properties.Increment = new decimal(new int[] {
        1,
        0,
        0,
        131072});
        this.spinEditInstrumentCorrection.Properties.MaxValue = new decimal(new int[] {
        100,
        0,
        0,
        0});
        this.spinEditInstrumentCorrection.Properties.MinValue = new decimal(new int[] {
        1,
        0,
        0,
        131072});
        this.spinEditInstrumentCorrection.EditValueChanged += spinEditInstrumentCorrection_EditValueChanged;
        // 
        // label23
        // 
        resources.ApplyResources(this.label23, "label23");
        this.label23.Name = "label23";
        // 
        // groupBoxLabOffset
        // 
        this.groupBoxLabOffset.Controls.Add(this.panelControlOffsetStd);
        this.groupBoxLabOffset.Controls.Add(this.checkEditHideOffset);
        this.groupBoxLabOffset.Controls.Add(this.panelControlOffset);
        this.groupBoxLabOffset.Controls.Add(this.checkEditOffsetFromTemplate);
        this.groupBoxLabOffset.Controls.Add(this.checkEditOffsetFromStandard);
        resources.ApplyResources(this.groupBoxLabOffset, "groupBoxLabOffset");
        this.groupBoxLabOffset.Name = "groupBoxLabOffset";
        // 
        // panelControlOffsetStd
        // 
        this.panelControlOffsetStd.Controls.Add(this.textEdit_COffsetStd);
        this.panelControlOffsetStd.Controls.Add(this.textEdit_HOffsetStd);
        this.panelControlOffsetStd.Controls.Add(this.textEdit_BOffsetStd);
        this.panelControlOffsetStd.Controls.Add(this.textEdit_AOffsetStd);
        this.panelControlOffsetStd.Controls.Add(this.textEdit_LOffsetStd);
        this.panelControlOffsetStd.Controls.Add(labelControl9);
        this.panelControlOffsetStd.Controls.Add(labelControl10);
        this.panelControlOffsetStd.Controls.Add(labelControl11);
        this.panelControlOffsetStd.Controls.Add(labelControl12);
        this.panelControlOffsetStd.Controls.Add(labelControl13);
        resources.ApplyResources(this.panelControlOffsetStd, "panelControlOffsetStd");
        this.panelControlOffsetStd.Name = "panelControlOffsetStd";
        // 
        // textEdit_COffsetStd
        // 
        resources.ApplyResources(this.textEdit_COffsetStd, "textEdit_COffsetStd");
        this.textEdit_COffsetStd.Name = "textEdit_COffsetStd";
        this.textEdit_COffsetStd.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_COffsetStd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_COffsetStd.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_COffsetStd.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_COffsetStd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_COffsetStd.Properties.EditFormat.FormatString = "f2";
        this.textEdit_COffsetStd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_COffsetStd.Properties.ReadOnly = true;
        this.textEdit_COffsetStd.TabStop = false;
        // 
        // textEdit_HOffsetStd
        // 
        resources.ApplyResources(this.textEdit_HOffsetStd, "textEdit_HOffsetStd");
        this.textEdit_HOffsetStd.Name = "textEdit_HOffsetStd";
        this.textEdit_HOffsetStd.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_HOffsetStd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_HOffsetStd.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_HOffsetStd.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_HOffsetStd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_HOffsetStd.Properties.EditFormat.FormatString = "f2";
        this.textEdit_HOffsetStd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_HOffsetStd.Properties.ReadOnly = true;
        this.textEdit_HOffsetStd.TabStop = false;
        // 
        // textEdit_BOffsetStd
        // 
        resources.ApplyResources(this.textEdit_BOffsetStd, "textEdit_BOffsetStd");
        this.textEdit_BOffsetStd.Name = "textEdit_BOffsetStd";
        this.textEdit_BOffsetStd.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_BOffsetStd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_BOffsetStd.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_BOffsetStd.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_BOffsetStd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_BOffsetStd.Properties.EditFormat.FormatString = "f2";
        this.textEdit_BOffsetStd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_BOffsetStd.Properties.ReadOnly = true;
        this.textEdit_BOffsetStd.TabStop = false;
        // 
        // textEdit_AOffsetStd
        // 
        resources.ApplyResources(this.textEdit_AOffsetStd, "textEdit_AOffsetStd");
        this.textEdit_AOffsetStd.Name = "textEdit_AOffsetStd";
        this.textEdit_AOffsetStd.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_AOffsetStd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_AOffsetStd.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_AOffsetStd.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_AOffsetStd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_AOffsetStd.Properties.EditFormat.FormatString = "f2";
        this.textEdit_AOffsetStd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_AOffsetStd.Properties.ReadOnly = true;
        this.textEdit_AOffsetStd.TabStop = false;
        // 
        // textEdit_LOffsetStd
        // 
        resources.ApplyResources(this.textEdit_LOffsetStd, "textEdit_LOffsetStd");
        this.textEdit_LOffsetStd.Name = "textEdit_LOffsetStd";
        this.textEdit_LOffsetStd.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_LOffsetStd.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_LOffsetStd.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_LOffsetStd.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_LOffsetStd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_LOffsetStd.Properties.EditFormat.FormatString = "f2";
        this.textEdit_LOffsetStd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_LOffsetStd.Properties.ReadOnly = true;
        this.textEdit_LOffsetStd.TabStop = false;
        // 
        // checkEditHideOffset
        // 
        resources.ApplyResources(this.checkEditHideOffset, "checkEditHideOffset");
        this.checkEditHideOffset.Name = "checkEditHideOffset";
        this.checkEditHideOffset.Properties.Caption = resources.GetString("checkEditHideOffset.Properties.Caption");
        // 
        // panelControlOffset
        // 
        this.panelControlOffset.Controls.Add(this.label7);
        this.panelControlOffset.Controls.Add(this.label10);
        this.panelControlOffset.Controls.Add(this.radioGroupLab_LCh);
        this.panelControlOffset.Controls.Add(this.label11);
        this.panelControlOffset.Controls.Add(this.label9);
        this.panelControlOffset.Controls.Add(this.textEdit_COffset);
        this.panelControlOffset.Controls.Add(this.label8);
        this.panelControlOffset.Controls.Add(this.textEdit_LOffset);
        this.panelControlOffset.Controls.Add(this.textEdit_aOffset);
        this.panelControlOffset.Controls.Add(this.label1);
        this.panelControlOffset.Controls.Add(this.textEdit_bOffset);
        this.panelControlOffset.Controls.Add(this.textEdit_LOffset2);
        this.panelControlOffset.Controls.Add(this.textEdit_hOffset);
        resources.ApplyResources(this.panelControlOffset, "panelControlOffset");
        this.panelControlOffset.Name = "panelControlOffset";
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // radioGroupLab_LCh
        // 
        resources.ApplyResources(this.radioGroupLab_LCh, "radioGroupLab_LCh");
        this.radioGroupLab_LCh.Name = "radioGroupLab_LCh";
        this.radioGroupLab_LCh.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupLab_LCh.Properties.Appearance.BackColor")));
        this.radioGroupLab_LCh.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupLab_LCh.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupLab_LCh.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLab_LCh.Properties.Items"), resources.GetString("radioGroupLab_LCh.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLab_LCh.Properties.Items2"), resources.GetString("radioGroupLab_LCh.Properties.Items3"))});
        this.radioGroupLab_LCh.SelectedIndexChanged += radioGroupLab_LCh_SelectedIndexChanged;
        // 
        // label11
        // 
        resources.ApplyResources(this.label11, "label11");
        this.label11.Name = "label11";
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // checkEditOffsetFromTemplate
        // 
        resources.ApplyResources(this.checkEditOffsetFromTemplate, "checkEditOffsetFromTemplate");
        this.checkEditOffsetFromTemplate.Name = "checkEditOffsetFromTemplate";
        this.checkEditOffsetFromTemplate.Properties.Caption = resources.GetString("checkEditOffsetFromTemplate.Properties.Caption");
        this.checkEditOffsetFromTemplate.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditOffsetFromTemplate.Properties.RadioGroupIndex = 34;
        this.checkEditOffsetFromTemplate.CheckedChanged += checkEditOffsetFromTemplate_CheckedChanged;
        // 
        // checkEditOffsetFromStandard
        // 
        resources.ApplyResources(this.checkEditOffsetFromStandard, "checkEditOffsetFromStandard");
        this.checkEditOffsetFromStandard.Name = "checkEditOffsetFromStandard";
        this.checkEditOffsetFromStandard.Properties.Caption = resources.GetString("checkEditOffsetFromStandard.Properties.Caption");
        this.checkEditOffsetFromStandard.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEditOffsetFromStandard.Properties.RadioGroupIndex = 34;
        this.checkEditOffsetFromStandard.TabStop = false;
        this.checkEditOffsetFromStandard.CheckedChanged += checkEditOffsetFromStandard_CheckedChanged;
        // 
        // groupBoxSubstrate
        // 
        this.groupBoxSubstrate.Controls.Add(this.lookUpEditAbsorbencyDefinitionSelection);
        this.groupBoxSubstrate.Controls.Add(this.panelSubstrateFactor);
        this.groupBoxSubstrate.Controls.Add(this.labelTechnology);
        this.groupBoxSubstrate.Controls.Add(label19);
        this.groupBoxSubstrate.Controls.Add(this.textEditSubstrate);
        this.groupBoxSubstrate.Controls.Add(this.buttonSelectBacking);
        resources.ApplyResources(this.groupBoxSubstrate, "groupBoxSubstrate");
        this.groupBoxSubstrate.Name = "groupBoxSubstrate";
        // 
        // lookUpEditAbsorbencyDefinitionSelection
        // 
        resources.ApplyResources(this.lookUpEditAbsorbencyDefinitionSelection, "lookUpEditAbsorbencyDefinitionSelection");
        this.lookUpEditAbsorbencyDefinitionSelection.Name = "lookUpEditAbsorbencyDefinitionSelection";
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Buttons"))))});
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns"), resources.GetString("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns1"), ((int)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns3"))), resources.GetString("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns4"), ((bool)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns6"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns7"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lookUpEditAbsorbencyDefinitionSelection.Properties.Columns8"))))});
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.DisplayMember = "ConvenienceDisplayNameWithAbsorbency";
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.DropDownRows = 5;
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.NullText = resources.GetString("lookUpEditAbsorbencyDefinitionSelection.Properties.NullText");
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.PopupWidth = 200;
        this.lookUpEditAbsorbencyDefinitionSelection.Properties.ValueMember = "Oid";
        this.lookUpEditAbsorbencyDefinitionSelection.EditValueChanged += lookUpEditAbsorbencyDefinitionSelection_EditValueChanged;
        // 
        // panelSubstrateFactor
        // 
        this.panelSubstrateFactor.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelSubstrateFactor.Controls.Add(this.labelSubstracteFactorLabel);
        this.panelSubstrateFactor.Controls.Add(this.spinEditSubstrateFactor);
        this.panelSubstrateFactor.Controls.Add(this.labelPercent);
        resources.ApplyResources(this.panelSubstrateFactor, "panelSubstrateFactor");
        this.panelSubstrateFactor.Name = "panelSubstrateFactor";
        // 
        // spinEditSubstrateFactor
        // 
        this.spinEditSubstrateFactor.DoubleValue = 0D;
        resources.ApplyResources(this.spinEditSubstrateFactor, "spinEditSubstrateFactor");
        this.spinEditSubstrateFactor.MaxValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.spinEditSubstrateFactor.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
        this.spinEditSubstrateFactor.Name = "spinEditSubstrateFactor";
        this.spinEditSubstrateFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
        this.spinEditSubstrateFactor.Properties.DisplayFormat.FormatString = "f1";
        this.spinEditSubstrateFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditSubstrateFactor.Properties.EditFormat.FormatString = "f1";
        this.spinEditSubstrateFactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditSubstrateFactor.Properties.MaxValue = new decimal(new int[] {
        200,
        0,
        0,
        0});
        this.spinEditSubstrateFactor.EditValueChanged += spinEditSubstrateFactor_EditValueChanged;
        // 
        // labelPercent
        // 
        resources.ApplyResources(this.labelPercent, "labelPercent");
        this.labelPercent.Name = "labelPercent";
        // 
        // labelTechnology
        // 
        resources.ApplyResources(this.labelTechnology, "labelTechnology");
        this.labelTechnology.Name = "labelTechnology";
        // 
        // groupBoxStandard
        // 
        this.groupBoxStandard.Controls.Add(this.shadesButton);
        this.groupBoxStandard.Controls.Add(this.panelLabStandard);
        this.groupBoxStandard.Controls.Add(this.simpleButtonClearStandard);
        this.groupBoxStandard.Controls.Add(this.buttonLab);
        this.groupBoxStandard.Controls.Add(this.buttonManualSpectrumInput);
        this.groupBoxStandard.Controls.Add(this.buttonCatalog);
        this.groupBoxStandard.Controls.Add(this.textEditStandard);
        this.groupBoxStandard.Controls.Add(this.buttonMeasureStandard);
        resources.ApplyResources(this.groupBoxStandard, "groupBoxStandard");
        this.groupBoxStandard.Name = "groupBoxStandard";
        // 
        // shadesButton
        // 
        resources.ApplyResources(this.shadesButton, "shadesButton");
        this.shadesButton.Name = "shadesButton";
        this.shadesButton.Click += shadesButton_Click;
        // 
        // panelLabStandard
        // 
        this.panelLabStandard.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelLabStandard.Controls.Add(label22);
        this.panelLabStandard.Controls.Add(label21);
        this.panelLabStandard.Controls.Add(this.labelIlluminantObserver);
        this.panelLabStandard.Controls.Add(this.textEditZ);
        this.panelLabStandard.Controls.Add(this.textEditX);
        this.panelLabStandard.Controls.Add(this.textEdit_y);
        this.panelLabStandard.Controls.Add(this.textEditY);
        this.panelLabStandard.Controls.Add(label2);
        this.panelLabStandard.Controls.Add(label16);
        this.panelLabStandard.Controls.Add(this.textEdit_x);
        this.panelLabStandard.Controls.Add(label17);
        this.panelLabStandard.Controls.Add(this.textEditC);
        this.panelLabStandard.Controls.Add(this.textEdith);
        this.panelLabStandard.Controls.Add(this.textEditb);
        this.panelLabStandard.Controls.Add(this.textEdita);
        this.panelLabStandard.Controls.Add(this.textEditL1);
        this.panelLabStandard.Controls.Add(label3);
        this.panelLabStandard.Controls.Add(label12);
        this.panelLabStandard.Controls.Add(label13);
        this.panelLabStandard.Controls.Add(label14);
        this.panelLabStandard.Controls.Add(label15);
        resources.ApplyResources(this.panelLabStandard, "panelLabStandard");
        this.panelLabStandard.Name = "panelLabStandard";
        // 
        // labelIlluminantObserver
        // 
        resources.ApplyResources(this.labelIlluminantObserver, "labelIlluminantObserver");
        this.labelIlluminantObserver.Name = "labelIlluminantObserver";
        // 
        // textEditZ
        // 
        resources.ApplyResources(this.textEditZ, "textEditZ");
        this.textEditZ.Name = "textEditZ";
        this.textEditZ.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditZ.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditZ.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEditZ.Properties.DisplayFormat.FormatString = "f2";
        this.textEditZ.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditZ.Properties.EditFormat.FormatString = "f2";
        this.textEditZ.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditZ.Properties.ReadOnly = true;
        this.textEditZ.TabStop = false;
        // 
        // textEditX
        // 
        resources.ApplyResources(this.textEditX, "textEditX");
        this.textEditX.Name = "textEditX";
        this.textEditX.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditX.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditX.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEditX.Properties.DisplayFormat.FormatString = "f2";
        this.textEditX.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditX.Properties.EditFormat.FormatString = "f2";
        this.textEditX.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditX.Properties.ReadOnly = true;
        this.textEditX.TabStop = false;
        // 
        // textEdit_y
        // 
        resources.ApplyResources(this.textEdit_y, "textEdit_y");
        this.textEdit_y.Name = "textEdit_y";
        this.textEdit_y.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_y.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_y.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_y.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_y.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_y.Properties.EditFormat.FormatString = "f2";
        this.textEdit_y.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_y.Properties.ReadOnly = true;
        this.textEdit_y.TabStop = false;
        // 
        // textEditY
        // 
        resources.ApplyResources(this.textEditY, "textEditY");
        this.textEditY.Name = "textEditY";
        this.textEditY.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditY.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditY.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEditY.Properties.DisplayFormat.FormatString = "f2";
        this.textEditY.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditY.Properties.EditFormat.FormatString = "f2";
        this.textEditY.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditY.Properties.ReadOnly = true;
        this.textEditY.TabStop = false;
        // 
        // textEdit_x
        // 
        resources.ApplyResources(this.textEdit_x, "textEdit_x");
        this.textEdit_x.Name = "textEdit_x";
        this.textEdit_x.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdit_x.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdit_x.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdit_x.Properties.DisplayFormat.FormatString = "f2";
        this.textEdit_x.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_x.Properties.EditFormat.FormatString = "f2";
        this.textEdit_x.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdit_x.Properties.ReadOnly = true;
        this.textEdit_x.TabStop = false;
        // 
        // textEditC
        // 
        resources.ApplyResources(this.textEditC, "textEditC");
        this.textEditC.Name = "textEditC";
        this.textEditC.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditC.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditC.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEditC.Properties.DisplayFormat.FormatString = "f2";
        this.textEditC.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditC.Properties.EditFormat.FormatString = "f2";
        this.textEditC.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditC.Properties.ReadOnly = true;
        this.textEditC.TabStop = false;
        // 
        // textEdith
        // 
        resources.ApplyResources(this.textEdith, "textEdith");
        this.textEdith.Name = "textEdith";
        this.textEdith.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdith.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdith.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdith.Properties.DisplayFormat.FormatString = "f2";
        this.textEdith.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdith.Properties.EditFormat.FormatString = "f2";
        this.textEdith.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdith.Properties.ReadOnly = true;
        this.textEdith.TabStop = false;
        // 
        // textEditb
        // 
        resources.ApplyResources(this.textEditb, "textEditb");
        this.textEditb.Name = "textEditb";
        this.textEditb.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditb.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditb.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEditb.Properties.DisplayFormat.FormatString = "f2";
        this.textEditb.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditb.Properties.EditFormat.FormatString = "f2";
        this.textEditb.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditb.Properties.ReadOnly = true;
        this.textEditb.TabStop = false;
        // 
        // textEdita
        // 
        resources.ApplyResources(this.textEdita, "textEdita");
        this.textEdita.Name = "textEdita";
        this.textEdita.Properties.Appearance.Options.UseTextOptions = true;
        this.textEdita.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEdita.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEdita.Properties.DisplayFormat.FormatString = "f2";
        this.textEdita.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdita.Properties.EditFormat.FormatString = "f2";
        this.textEdita.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEdita.Properties.ReadOnly = true;
        this.textEdita.TabStop = false;
        // 
        // textEditL1
        // 
        resources.ApplyResources(this.textEditL1, "textEditL1");
        this.textEditL1.Name = "textEditL1";
        this.textEditL1.Properties.Appearance.Options.UseTextOptions = true;
        this.textEditL1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        this.textEditL1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.textEditL1.Properties.DisplayFormat.FormatString = "f2";
        this.textEditL1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditL1.Properties.EditFormat.FormatString = "f2";
        this.textEditL1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.textEditL1.Properties.ReadOnly = true;
        this.textEditL1.TabStop = false;
        // 
        // simpleButtonClearStandard
        // 
        this.simpleButtonClearStandard.Appearance.Options.UseFont = true;
        resources.ApplyResources(this.simpleButtonClearStandard, "simpleButtonClearStandard");
        this.simpleButtonClearStandard.Name = "simpleButtonClearStandard";
        this.simpleButtonClearStandard.Click += simpleButtonClearStandard_Click;
        // 
        // buttonLab
        // 
        resources.ApplyResources(this.buttonLab, "buttonLab");
        this.buttonLab.Name = "buttonLab";
        this.buttonLab.Click += buttonLab_Click;
        // 
        // panelControl2
        // 
        this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControl2.Controls.Add(this.groupBoxLabOffset);
        this.panelControl2.Controls.Add(this.groupBoxRenderCorrrection);
        resources.ApplyResources(this.panelControl2, "panelControl2");
        this.panelControl2.Name = "panelControl2";
        // 
        // panelControl3
        // 
        this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControl3.Controls.Add(this.combiShadeView);
        this.panelControl3.Controls.Add(this.groupBoxSubstrate);
        this.panelControl3.Controls.Add(this.groupBoxStandard);
        resources.ApplyResources(this.panelControl3, "panelControl3");
        this.panelControl3.Name = "panelControl3";
        // 
        // combiShadeView
        // 
        resources.ApplyResources(this.combiShadeView, "combiShadeView");
        this.combiShadeView.Name = "combiShadeView";
        this.combiShadeView.TabStop = false;
        // 
        // validatorSubstrate
        // 
        this.validatorSubstrate.ControlToValidate = this.textEditSubstrate;
        resources.ApplyResources(this.validatorSubstrate, "validatorSubstrate");
        this.validatorSubstrate.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorSubstrate.Icon")));
        // 
        // validatorContrast
        // 
        this.validatorContrast.ControlToValidate = this.textEditContrast;
        resources.ApplyResources(this.validatorContrast, "validatorContrast");
        this.validatorContrast.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorContrast.Icon")));
        this.validatorContrast.MaximumValue = "150.0";
        this.validatorContrast.MinimumValue = "0.0";
        this.validatorContrast.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // validatorThickness
        // 
        this.validatorThickness.ControlToValidate = this.textEditThickness;
        resources.ApplyResources(this.validatorThickness, "validatorThickness");
        this.validatorThickness.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorThickness.Icon")));
        this.validatorThickness.MaximumValue = "100";
        this.validatorThickness.MinimumValue = "0.00001";
        this.validatorThickness.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // validator_OffsetL1
        // 
        this.validator_OffsetL1.ControlToValidate = this.textEdit_LOffset;
        resources.ApplyResources(this.validator_OffsetL1, "validator_OffsetL1");
        this.validator_OffsetL1.Icon = ((System.Drawing.Icon)(resources.GetObject("validator_OffsetL1.Icon")));
        this.validator_OffsetL1.MaximumValue = "20.0";
        this.validator_OffsetL1.MinimumValue = "-20.0";
        this.validator_OffsetL1.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // rangeValidator_Offseta
        // 
        this.rangeValidator_Offseta.ControlToValidate = this.textEdit_aOffset;
        resources.ApplyResources(this.rangeValidator_Offseta, "rangeValidator_Offseta");
        this.rangeValidator_Offseta.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_Offseta.Icon")));
        this.rangeValidator_Offseta.MaximumValue = "20.0";
        this.rangeValidator_Offseta.MinimumValue = "-20.0";
        this.rangeValidator_Offseta.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // rangeValidator_Offsetb
        // 
        this.rangeValidator_Offsetb.ControlToValidate = this.textEdit_bOffset;
        resources.ApplyResources(this.rangeValidator_Offsetb, "rangeValidator_Offsetb");
        this.rangeValidator_Offsetb.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_Offsetb.Icon")));
        this.rangeValidator_Offsetb.MaximumValue = "20.0";
        this.rangeValidator_Offsetb.MinimumValue = "-20.0";
        this.rangeValidator_Offsetb.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // validator_OffsetL2
        // 
        this.validator_OffsetL2.ControlToValidate = this.textEdit_LOffset2;
        resources.ApplyResources(this.validator_OffsetL2, "validator_OffsetL2");
        this.validator_OffsetL2.Icon = ((System.Drawing.Icon)(resources.GetObject("validator_OffsetL2.Icon")));
        this.validator_OffsetL2.MaximumValue = "20.0";
        this.validator_OffsetL2.MinimumValue = "-20.0";
        this.validator_OffsetL2.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // rangeValidator_OffsetC
        // 
        this.rangeValidator_OffsetC.ControlToValidate = this.textEdit_COffset;
        resources.ApplyResources(this.rangeValidator_OffsetC, "rangeValidator_OffsetC");
        this.rangeValidator_OffsetC.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidator_OffsetC.Icon")));
        this.rangeValidator_OffsetC.MaximumValue = "20.0";
        this.rangeValidator_OffsetC.MinimumValue = "-20.0";
        this.rangeValidator_OffsetC.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // rangeValidatorOffseth
        // 
        this.rangeValidatorOffseth.ControlToValidate = this.textEdit_hOffset;
        resources.ApplyResources(this.rangeValidatorOffseth, "rangeValidatorOffseth");
        this.rangeValidatorOffseth.Icon = null;
        this.rangeValidatorOffseth.MaximumValue = "40.0";
        this.rangeValidatorOffseth.MinimumValue = "-40.0";
        this.rangeValidatorOffseth.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // standardValidator
        // 
        this.standardValidator.ControlToValidate = this.textEditStandard;
        resources.ApplyResources(this.standardValidator, "standardValidator");
        this.standardValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("standardValidator.Icon")));
        this.standardValidator.Validating += standardValidator_Validating;
        // 
        // standardSubstrateValidator
        // 
        this.standardSubstrateValidator.ControlToValidate = this.textEditSubstrate;
        resources.ApplyResources(this.standardSubstrateValidator, "standardSubstrateValidator");
        this.standardSubstrateValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("standardSubstrateValidator.Icon")));
        this.standardSubstrateValidator.Validating += standardSubstrateValidator_Validating;
        // 
        // standardColorantSetValidator
        // 
        this.standardColorantSetValidator.ControlToValidate = this.textEditStandard;
        resources.ApplyResources(this.standardColorantSetValidator, "standardColorantSetValidator");
        this.standardColorantSetValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("standardColorantSetValidator.Icon")));
        this.standardColorantSetValidator.Validating += standardColorantSetValidator_Validating;
        // 
        // validatorContrastLowerLimit
        // 
        this.validatorContrastLowerLimit.ControlToValidate = this.textEditContrastLowerLimit;
        this.validatorContrastLowerLimit.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorContrastLowerLimit.Icon")));
        this.validatorContrastLowerLimit.MaximumValue = "150.0";
        this.validatorContrastLowerLimit.MinimumValue = "0.0";
        this.validatorContrastLowerLimit.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // validatorContrastUpperLimit
        // 
        this.validatorContrastUpperLimit.ControlToValidate = this.textEditContrastUpperLimit;
        this.validatorContrastUpperLimit.Icon = ((System.Drawing.Icon)(resources.GetObject("validatorContrastUpperLimit.Icon")));
        this.validatorContrastUpperLimit.MaximumValue = "150.0";
        this.validatorContrastUpperLimit.MinimumValue = "0.0";
        this.validatorContrastUpperLimit.Type = Selratia.Ui.Validators.ValidationDataType.Double;
        // 
        // containerValidator
        // 
        this.containerValidator.ContainerToValidate = this;
        // 
        // StandardSelectionControl
        // 
        this.Controls.Add(this.panelControl2);
        this.Controls.Add(this.groupBoxTargetParameters);
        this.Controls.Add(this.panelControl3);
        this.Name = "StandardSelectionControl";
        resources.ApplyResources(this, "$this");
        this.Load += StandardSelectionControl_Load;
        this.Leave += StandardSelectionControl_Leave;
        ((System.ComponentModel.ISupportInitialize)(validatorTiter)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditTiter.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(validatorMinMaxBaseAmount)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditMinMaxBaseAmount.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditSubstrate.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditContrast.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditThickness.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_LOffset.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_aOffset.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_bOffset.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_LOffset2.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_COffset.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_hOffset.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditStandard.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditContrastLowerLimit.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditContrastUpperLimit.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxTargetParameters)).EndInit();
        this.groupBoxTargetParameters.ResumeLayout(false);
        this.colorantSetDefaultThicknessValuePanel.ResumeLayout(false);
        this.colorantSetDefaultThicknessValuePanel.PerformLayout();
        this.panelThicknessDefinition.ResumeLayout(false);
        this.panelThicknessDefinition.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditThicknessDefinitionFromRelativeInputValue.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessDefinitionFromAbsoluteInputValue.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessDefinitionFromSelection.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lookUpEditThicknessDefinition.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessDefinitionFromRelativeInputValue.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.snapSpinEditThicknessDefinitionFromAbsoluteInputValue.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelThickness)).EndInit();
        this.panelThickness.ResumeLayout(false);
        this.panelThickness.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessFromTemplate.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditThicknessFromStandard.Properties)).EndInit();
        this.panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelContrast)).EndInit();
        this.panelContrast.ResumeLayout(false);
        this.panelContrast.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlLowerLimit)).EndInit();
        this.panelControlLowerLimit.ResumeLayout(false);
        this.panelControlLowerLimit.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlUpperLimit)).EndInit();
        this.panelControlUpperLimit.ResumeLayout(false);
        this.panelControlUpperLimit.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelContrastOptimization)).EndInit();
        this.panelContrastOptimization.ResumeLayout(false);
        this.panelContrastOptimization.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupContrastOptimization.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelTiter)).EndInit();
        this.panelTiter.ResumeLayout(false);
        this.panelTiter.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
        this.panelControl1.ResumeLayout(false);
        this.panelControl1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxRenderCorrrection)).EndInit();
        this.groupBoxRenderCorrrection.ResumeLayout(false);
        this.groupBoxRenderCorrrection.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffsetNew.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lookUpEditRenderCorrectionType.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentCorrection.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxLabOffset)).EndInit();
        this.groupBoxLabOffset.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelControlOffsetStd)).EndInit();
        this.panelControlOffsetStd.ResumeLayout(false);
        this.panelControlOffsetStd.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_COffsetStd.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_HOffsetStd.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_BOffsetStd.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_AOffsetStd.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_LOffsetStd.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditHideOffset.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlOffset)).EndInit();
        this.panelControlOffset.ResumeLayout(false);
        this.panelControlOffset.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupLab_LCh.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditOffsetFromTemplate.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditOffsetFromStandard.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).EndInit();
        this.groupBoxSubstrate.ResumeLayout(false);
        this.groupBoxSubstrate.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.lookUpEditAbsorbencyDefinitionSelection.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelSubstrateFactor)).EndInit();
        this.panelSubstrateFactor.ResumeLayout(false);
        this.panelSubstrateFactor.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditSubstrateFactor.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxStandard)).EndInit();
        this.groupBoxStandard.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelLabStandard)).EndInit();
        this.panelLabStandard.ResumeLayout(false);
        this.panelLabStandard.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditZ.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditX.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_y.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditY.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdit_x.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditC.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdith.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditb.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEdita.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditL1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
        this.panelControl2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
        this.panelControl3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorSubstrate)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorContrast)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorThickness)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offseta)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_Offsetb)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validator_OffsetL2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidator_OffsetC)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorOffseth)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.standardValidator)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.standardSubstrateValidator)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.standardColorantSetValidator)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorContrastLowerLimit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.validatorContrastUpperLimit)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
