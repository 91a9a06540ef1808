namespace Selratia.RecipeCalculation.RecipeWizardSteps;

/// <summary>
/// The controls of the standard selection step, as its InitializeComponent creates them.
/// </summary>
public partial class StandardSelectionControl
{
    private System.ComponentModel.IContainer components = null;
    internal DevExpress.XtraEditors.SimpleButton buttonCatalog;
    internal DevExpress.XtraEditors.SimpleButton buttonLab;
    internal DevExpress.XtraEditors.SimpleButton buttonManualSpectrumInput;
    internal DevExpress.XtraEditors.SimpleButton buttonMeasureContrast;
    internal DevExpress.XtraEditors.SimpleButton buttonMeasureStandard;
    internal DevExpress.XtraEditors.SimpleButton buttonSelectBacking;
    internal DevExpress.XtraEditors.CheckEdit checkEditHideOffset;
    internal DevExpress.XtraEditors.CheckEdit checkEditOffsetFromStandard;
    internal DevExpress.XtraEditors.CheckEdit checkEditOffsetFromTemplate;
    internal DevExpress.XtraEditors.CheckEdit checkEditThicknessDefinitionFromAbsoluteInputValue;
    internal DevExpress.XtraEditors.CheckEdit checkEditThicknessDefinitionFromRelativeInputValue;
    internal DevExpress.XtraEditors.CheckEdit checkEditThicknessDefinitionFromSelection;
    internal DevExpress.XtraEditors.CheckEdit checkEditThicknessFromStandard;
    internal DevExpress.XtraEditors.CheckEdit checkEditThicknessFromTemplate;
    internal System.Windows.Forms.Panel colorantSetDefaultThicknessValuePanel;
    internal Selratia.Controls.UI.CombiShadeView combiShadeView;
    internal Selratia.Ui.Validators.ContainerValidator containerValidator;
    internal DevExpress.XtraEditors.GroupControl groupBoxLabOffset;
    internal DevExpress.XtraEditors.GroupControl groupBoxRenderCorrrection;
    internal DevExpress.XtraEditors.GroupControl groupBoxStandard;
    internal DevExpress.XtraEditors.GroupControl groupBoxSubstrate;
    internal DevExpress.XtraEditors.GroupControl groupBoxTargetParameters;
    internal DevExpress.XtraEditors.LabelControl label1;
    internal DevExpress.XtraEditors.LabelControl label10;
    internal DevExpress.XtraEditors.LabelControl label11;
    internal DevExpress.XtraEditors.LabelControl label18;
    internal DevExpress.XtraEditors.LabelControl label20;
    internal DevExpress.XtraEditors.LabelControl label23;
    internal DevExpress.XtraEditors.LabelControl label25;
    internal DevExpress.XtraEditors.LabelControl label4;
    internal DevExpress.XtraEditors.LabelControl label6;
    internal DevExpress.XtraEditors.LabelControl label7;
    internal DevExpress.XtraEditors.LabelControl label8;
    internal DevExpress.XtraEditors.LabelControl label9;
    internal DevExpress.XtraEditors.LabelControl labelControl2;
    internal DevExpress.XtraEditors.LabelControl labelControl3;
    internal DevExpress.XtraEditors.LabelControl labelControl4;
    internal DevExpress.XtraEditors.LabelControl labelControlColorantSetDefaultThicknessDescription;
    internal DevExpress.XtraEditors.LabelControl labelControlResultingTargetThicknessDescription;
    internal DevExpress.XtraEditors.LabelControl labelControlThicknessDefinitionColorantSetDefaultThicknessValue;
    internal DevExpress.XtraEditors.LabelControl labelControlThicknessDefinitionTargetThicknessValue;
    internal DevExpress.XtraEditors.LabelControl labelControlThicknessOr;
    internal DevExpress.XtraEditors.LabelControl labelIlluminantObserver;
    internal DevExpress.XtraEditors.LabelControl labelPercent;
    internal DevExpress.XtraEditors.LabelControl labelSubstracteFactorLabel;
    internal DevExpress.XtraEditors.LabelControl labelTechnology;
    internal DevExpress.XtraEditors.LabelControl labelThickness;
    internal DevExpress.XtraEditors.LabelControl labelThicknessDefinitionFromAbsoluteInputValue;
    internal DevExpress.XtraEditors.LabelControl labelThicknessDefinitionFromRelativeInputValue;
    internal DevExpress.XtraEditors.LabelControl labelThicknessUnit;
    internal DevExpress.XtraEditors.LookUpEdit lookUpEditAbsorbencyDefinitionSelection;
    internal DevExpress.XtraEditors.LookUpEdit lookUpEditRenderCorrectionType;
    internal DevExpress.XtraEditors.LookUpEdit lookUpEditThicknessDefinition;
    internal System.Windows.Forms.Panel panel1;
    internal DevExpress.XtraEditors.PanelControl panelContrast;
    internal DevExpress.XtraEditors.PanelControl panelContrastOptimization;
    internal DevExpress.XtraEditors.PanelControl panelControl1;
    internal DevExpress.XtraEditors.PanelControl panelControl2;
    internal DevExpress.XtraEditors.PanelControl panelControl3;
    internal DevExpress.XtraEditors.PanelControl panelControlLowerLimit;
    internal DevExpress.XtraEditors.PanelControl panelControlOffset;
    internal DevExpress.XtraEditors.PanelControl panelControlOffsetStd;
    internal DevExpress.XtraEditors.PanelControl panelControlUpperLimit;
    internal DevExpress.XtraEditors.PanelControl panelLabStandard;
    internal DevExpress.XtraEditors.PanelControl panelSubstrateFactor;
    internal DevExpress.XtraEditors.PanelControl panelThickness;
    internal System.Windows.Forms.Panel panelThicknessDefinition;
    internal DevExpress.XtraEditors.PanelControl panelTiter;
    internal DevExpress.XtraEditors.RadioGroup radioGroupContrastOptimization;
    internal DevExpress.XtraEditors.RadioGroup radioGroupLab_LCh;
    internal Selratia.Ui.Validators.RangeValidator rangeValidatorOffseth;
    internal Selratia.Ui.Validators.RangeValidator rangeValidator_OffsetC;
    internal Selratia.Ui.Validators.RangeValidator rangeValidator_Offseta;
    internal Selratia.Ui.Validators.RangeValidator rangeValidator_Offsetb;
    internal DevExpress.XtraEditors.SimpleButton shadesButton;
    internal DevExpress.XtraEditors.SimpleButton simpleButtonClearStandard;
    internal Selratia.Controls.UI.SnapSpinEdit snapSpinEditThicknessDefinitionFromAbsoluteInputValue;
    internal Selratia.Controls.UI.SnapSpinEdit snapSpinEditThicknessDefinitionFromRelativeInputValue;
    internal Selratia.Controls.UI.SnapSpinEdit spinEditInstrumentCorrection;
    internal Selratia.Controls.UI.SnapSpinEdit spinEditInstrumentOffsetNew;
    internal Selratia.Controls.UI.SnapSpinEdit spinEditSubstrateFactor;
    internal Selratia.Ui.Validators.CustomValidator standardColorantSetValidator;
    internal Selratia.Ui.Validators.CustomValidator standardSubstrateValidator;
    internal Selratia.Ui.Validators.CustomValidator standardValidator;
    internal DevExpress.XtraEditors.TextEdit textEditC;
    internal DevExpress.XtraEditors.TextEdit textEditContrast;
    internal DevExpress.XtraEditors.TextEdit textEditContrastLowerLimit;
    internal DevExpress.XtraEditors.TextEdit textEditContrastUpperLimit;
    internal DevExpress.XtraEditors.TextEdit textEditL1;
    internal DevExpress.XtraEditors.TextEdit textEditMinMaxBaseAmount;
    internal DevExpress.XtraEditors.TextEdit textEditStandard;
    internal DevExpress.XtraEditors.TextEdit textEditSubstrate;
    internal DevExpress.XtraEditors.TextEdit textEditThickness;
    internal DevExpress.XtraEditors.TextEdit textEditTiter;
    internal DevExpress.XtraEditors.TextEdit textEditX;
    internal DevExpress.XtraEditors.TextEdit textEditY;
    internal DevExpress.XtraEditors.TextEdit textEditZ;
    internal DevExpress.XtraEditors.TextEdit textEdit_AOffsetStd;
    internal DevExpress.XtraEditors.TextEdit textEdit_BOffsetStd;
    internal DevExpress.XtraEditors.TextEdit textEdit_COffset;
    internal DevExpress.XtraEditors.TextEdit textEdit_COffsetStd;
    internal DevExpress.XtraEditors.TextEdit textEdit_HOffsetStd;
    internal DevExpress.XtraEditors.TextEdit textEdit_LOffset;
    internal DevExpress.XtraEditors.TextEdit textEdit_LOffset2;
    internal DevExpress.XtraEditors.TextEdit textEdit_LOffsetStd;
    internal DevExpress.XtraEditors.TextEdit textEdit_aOffset;
    internal DevExpress.XtraEditors.TextEdit textEdit_bOffset;
    internal DevExpress.XtraEditors.TextEdit textEdit_hOffset;
    internal DevExpress.XtraEditors.TextEdit textEdit_x;
    internal DevExpress.XtraEditors.TextEdit textEdit_y;
    internal DevExpress.XtraEditors.TextEdit textEdita;
    internal DevExpress.XtraEditors.TextEdit textEditb;
    internal DevExpress.XtraEditors.TextEdit textEdith;
    internal Selratia.Ui.Validators.RangeValidator validatorContrast;
    internal Selratia.Ui.Validators.RangeValidator validatorContrastLowerLimit;
    internal Selratia.Ui.Validators.RangeValidator validatorContrastUpperLimit;
    internal Selratia.Ui.Validators.RequiredFieldValidator validatorSubstrate;
    internal Selratia.Ui.Validators.RangeValidator validatorThickness;
    internal Selratia.Ui.Validators.RangeValidator validator_OffsetL1;
    internal Selratia.Ui.Validators.RangeValidator validator_OffsetL2;

    /// <summary>
    /// Set while the manual input dialog is open; target changes are then not shown.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool InManual { get; set; }

    /// <summary>
    /// Set while the result step writes the standard back; changes of the standard are then not
    /// taken over again.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool InStandardUpdate { get; set; }
}
