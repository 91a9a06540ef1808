namespace Selratia.Controls
{
    partial class ColorantSetPropertiesControl
    {
        private readonly System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorantSetPropertiesControl));
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.cboxViscosityUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelViscosityUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelDefaultThickness = new DevExpress.XtraEditors.LabelControl();
            this.cboxDefaultThicknessUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelIndustry = new DevExpress.XtraEditors.LabelControl();
            this.labelSubindustry = new DevExpress.XtraEditors.LabelControl();
            this.cboxDefaultFormulationType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelDefaultFormulationType = new DevExpress.XtraEditors.LabelControl();
            this.textEditDefaultTiter = new DevExpress.XtraEditors.TextEdit();
            this.labelDefaultTiter = new DevExpress.XtraEditors.LabelControl();
            this.checkEditHasViscosity = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHasTechnicalBinder = new DevExpress.XtraEditors.CheckEdit();
            this.labelTopcoatThickness = new DevExpress.XtraEditors.LabelControl();
            this.checkEditWorkWithDefaultBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWorkWithDefaultWhite = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditOpticalContact = new DevExpress.XtraEditors.CheckEdit();
            this.cboxIndustry = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cboxSubindustry = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEditTopcoatThickness = new DevExpress.XtraEditors.TextEdit();
            this.labelMicronsForTopcoat = new DevExpress.XtraEditors.LabelControl();
            this.textEditSolventName = new DevExpress.XtraEditors.TextEdit();
            this.labelSolventName = new DevExpress.XtraEditors.LabelControl();
            this.panelControlSolventName = new DevExpress.XtraEditors.PanelControl();
            this.panelControlTechnicalBinder = new DevExpress.XtraEditors.PanelControl();
            this.labelTechnicalBinderName = new DevExpress.XtraEditors.LabelControl();
            this.textEditTechnicalBinderName = new DevExpress.XtraEditors.TextEdit();
            this.textEditDefaultThickness = new DevExpress.XtraEditors.SpinEdit();
            this.labelAbbreviation = new DevExpress.XtraEditors.LabelControl();
            this.textEditAbbreviation = new DevExpress.XtraEditors.TextEdit();
            this.labelMinimumThickness = new DevExpress.XtraEditors.LabelControl();
            this.spinEditMinimumThickness = new DevExpress.XtraEditors.SpinEdit();
            this.labelMaximumThickness = new DevExpress.XtraEditors.LabelControl();
            this.spinEditMaximumThickness = new DevExpress.XtraEditors.SpinEdit();
            this.labelControlThicknessStep = new DevExpress.XtraEditors.LabelControl();
            this.spinEditThicknessStep = new DevExpress.XtraEditors.SpinEdit();
            this.reqName = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.cmpDefaultThickness = new Selratia.Ui.Validators.CompareValidator();
            this.cmpDefaultTiter = new Selratia.Ui.Validators.CompareValidator();
            this.cmpTopcoatThickness = new Selratia.Ui.Validators.CompareValidator();
            this.formValidator = new Selratia.Ui.Validators.FormValidator();
            this.checkEditVolumetricCalculation = new DevExpress.XtraEditors.CheckEdit();
            this.labelDefaultUsThickness = new DevExpress.XtraEditors.LabelControl();
            this.cboxDefaultUsThicknessUnit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cboxValidator = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.labelControlDefaultViscosity = new DevExpress.XtraEditors.LabelControl();
            this.spinEditDefaultViscosity = new DevExpress.XtraEditors.SpinEdit();
            this.checkEditIsOpaque = new DevExpress.XtraEditors.CheckEdit();
            this.groupBoxDALTELIXProperties = new DevExpress.XtraEditors.GroupControl();
            this.checkEditIsTransparent = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxViscosityUnit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxDefaultThicknessUnit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxDefaultFormulationType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultTiter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHasViscosity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHasTechnicalBinder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWorkWithDefaultBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWorkWithDefaultWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOpticalContact.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxIndustry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxSubindustry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTopcoatThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSolventName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSolventName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTechnicalBinder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTechnicalBinderName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAbbreviation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMinimumThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaximumThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditThicknessStep.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reqName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpDefaultThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpDefaultTiter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpTopcoatThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVolumetricCalculation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxDefaultUsThicknessUnit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDefaultViscosity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIsOpaque.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxDALTELIXProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIsTransparent.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // cboxViscosityUnit
            // 
            resources.ApplyResources(this.cboxViscosityUnit, "cboxViscosityUnit");
            this.cboxViscosityUnit.Name = "cboxViscosityUnit";
            this.cboxViscosityUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxViscosityUnit.Properties.Buttons"))))});
            this.cboxViscosityUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboxViscosityUnit.SelectedIndexChanged += new System.EventHandler(this.cboxViscosityUnit_SelectedIndexChanged);
            // 
            // labelViscosityUnit
            // 
            resources.ApplyResources(this.labelViscosityUnit, "labelViscosityUnit");
            this.labelViscosityUnit.Name = "labelViscosityUnit";
            // 
            // labelDefaultThickness
            // 
            resources.ApplyResources(this.labelDefaultThickness, "labelDefaultThickness");
            this.labelDefaultThickness.Name = "labelDefaultThickness";
            // 
            // cboxDefaultThicknessUnit
            // 
            resources.ApplyResources(this.cboxDefaultThicknessUnit, "cboxDefaultThicknessUnit");
            this.cboxDefaultThicknessUnit.Name = "cboxDefaultThicknessUnit";
            this.cboxDefaultThicknessUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxDefaultThicknessUnit.Properties.Buttons"))))});
            this.cboxDefaultThicknessUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboxDefaultThicknessUnit.SelectedIndexChanged += new System.EventHandler(this.cboxDefaultThicknessUnit_SelectedIndexChanged);
            // 
            // labelIndustry
            // 
            resources.ApplyResources(this.labelIndustry, "labelIndustry");
            this.labelIndustry.Name = "labelIndustry";
            // 
            // labelSubindustry
            // 
            resources.ApplyResources(this.labelSubindustry, "labelSubindustry");
            this.labelSubindustry.Name = "labelSubindustry";
            // 
            // cboxDefaultFormulationType
            // 
            resources.ApplyResources(this.cboxDefaultFormulationType, "cboxDefaultFormulationType");
            this.cboxDefaultFormulationType.Name = "cboxDefaultFormulationType";
            this.cboxDefaultFormulationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxDefaultFormulationType.Properties.Buttons"))))});
            this.cboxDefaultFormulationType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelDefaultFormulationType
            // 
            resources.ApplyResources(this.labelDefaultFormulationType, "labelDefaultFormulationType");
            this.labelDefaultFormulationType.Name = "labelDefaultFormulationType";
            // 
            // textEditDefaultTiter
            // 
            resources.ApplyResources(this.textEditDefaultTiter, "textEditDefaultTiter");
            this.textEditDefaultTiter.Name = "textEditDefaultTiter";
            // 
            // labelDefaultTiter
            // 
            resources.ApplyResources(this.labelDefaultTiter, "labelDefaultTiter");
            this.labelDefaultTiter.Name = "labelDefaultTiter";
            // 
            // checkEditHasViscosity
            // 
            resources.ApplyResources(this.checkEditHasViscosity, "checkEditHasViscosity");
            this.checkEditHasViscosity.Name = "checkEditHasViscosity";
            this.checkEditHasViscosity.Properties.Caption = resources.GetString("checkEditHasViscosity.Properties.Caption");
            this.checkEditHasViscosity.CheckedChanged += new System.EventHandler(this.checkEditHasViscosity_CheckedChanged);
            // 
            // checkEditHasTechnicalBinder
            // 
            resources.ApplyResources(this.checkEditHasTechnicalBinder, "checkEditHasTechnicalBinder");
            this.checkEditHasTechnicalBinder.Name = "checkEditHasTechnicalBinder";
            this.checkEditHasTechnicalBinder.Properties.Caption = resources.GetString("checkEditHasTechnicalBinder.Properties.Caption");
            this.checkEditHasTechnicalBinder.CheckedChanged += new System.EventHandler(this.checkEditHasTechnicalBinder_CheckedChanged);
            // 
            // labelTopcoatThickness
            // 
            resources.ApplyResources(this.labelTopcoatThickness, "labelTopcoatThickness");
            this.labelTopcoatThickness.Name = "labelTopcoatThickness";
            // 
            // checkEditWorkWithDefaultBlack
            // 
            resources.ApplyResources(this.checkEditWorkWithDefaultBlack, "checkEditWorkWithDefaultBlack");
            this.checkEditWorkWithDefaultBlack.Name = "checkEditWorkWithDefaultBlack";
            this.checkEditWorkWithDefaultBlack.Properties.Caption = resources.GetString("checkEditWorkWithDefaultBlack.Properties.Caption");
            // 
            // checkEditWorkWithDefaultWhite
            // 
            resources.ApplyResources(this.checkEditWorkWithDefaultWhite, "checkEditWorkWithDefaultWhite");
            this.checkEditWorkWithDefaultWhite.Name = "checkEditWorkWithDefaultWhite";
            this.checkEditWorkWithDefaultWhite.Properties.Caption = resources.GetString("checkEditWorkWithDefaultWhite.Properties.Caption");
            // 
            // checkEditOpticalContact
            // 
            resources.ApplyResources(this.checkEditOpticalContact, "checkEditOpticalContact");
            this.checkEditOpticalContact.Name = "checkEditOpticalContact";
            this.checkEditOpticalContact.Properties.Caption = resources.GetString("checkEditOpticalContact.Properties.Caption");
            // 
            // cboxIndustry
            // 
            resources.ApplyResources(this.cboxIndustry, "cboxIndustry");
            this.cboxIndustry.Name = "cboxIndustry";
            this.cboxIndustry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxIndustry.Properties.Buttons"))))});
            this.cboxIndustry.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboxIndustry.SelectedIndexChanged += new System.EventHandler(this.cboxIndustry_SelectedIndexChanged);
            // 
            // cboxSubindustry
            // 
            resources.ApplyResources(this.cboxSubindustry, "cboxSubindustry");
            this.cboxSubindustry.Name = "cboxSubindustry";
            this.cboxSubindustry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxSubindustry.Properties.Buttons"))))});
            this.cboxSubindustry.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboxSubindustry.SelectedIndexChanged += new System.EventHandler(this.cboxSubindustry_SelectedIndexChanged);
            // 
            // textEditTopcoatThickness
            // 
            resources.ApplyResources(this.textEditTopcoatThickness, "textEditTopcoatThickness");
            this.textEditTopcoatThickness.Name = "textEditTopcoatThickness";
            // 
            // labelMicronsForTopcoat
            // 
            resources.ApplyResources(this.labelMicronsForTopcoat, "labelMicronsForTopcoat");
            this.labelMicronsForTopcoat.Name = "labelMicronsForTopcoat";
            // 
            // textEditSolventName
            // 
            resources.ApplyResources(this.textEditSolventName, "textEditSolventName");
            this.textEditSolventName.Name = "textEditSolventName";
            // 
            // labelSolventName
            // 
            resources.ApplyResources(this.labelSolventName, "labelSolventName");
            this.labelSolventName.Name = "labelSolventName";
            // 
            // panelControlSolventName
            // 
            this.panelControlSolventName.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlSolventName.Controls.Add(this.labelSolventName);
            this.panelControlSolventName.Controls.Add(this.textEditSolventName);
            resources.ApplyResources(this.panelControlSolventName, "panelControlSolventName");
            this.panelControlSolventName.Name = "panelControlSolventName";
            // 
            // panelControlTechnicalBinder
            // 
            this.panelControlTechnicalBinder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlTechnicalBinder.Controls.Add(this.labelTechnicalBinderName);
            this.panelControlTechnicalBinder.Controls.Add(this.textEditTechnicalBinderName);
            resources.ApplyResources(this.panelControlTechnicalBinder, "panelControlTechnicalBinder");
            this.panelControlTechnicalBinder.Name = "panelControlTechnicalBinder";
            // 
            // labelTechnicalBinderName
            // 
            resources.ApplyResources(this.labelTechnicalBinderName, "labelTechnicalBinderName");
            this.labelTechnicalBinderName.Name = "labelTechnicalBinderName";
            // 
            // textEditTechnicalBinderName
            // 
            resources.ApplyResources(this.textEditTechnicalBinderName, "textEditTechnicalBinderName");
            this.textEditTechnicalBinderName.Name = "textEditTechnicalBinderName";
            // 
            // textEditDefaultThickness
            // 
            resources.ApplyResources(this.textEditDefaultThickness, "textEditDefaultThickness");
            this.textEditDefaultThickness.Name = "textEditDefaultThickness";
            this.textEditDefaultThickness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("textEditDefaultThickness.Properties.Buttons"))))});
            this.textEditDefaultThickness.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.textEditDefaultThickness.Properties.Mask.EditMask = resources.GetString("textEditDefaultThickness.Properties.Mask.EditMask");
            this.textEditDefaultThickness.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEditDefaultThickness.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEditDefaultThickness.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // labelAbbreviation
            // 
            resources.ApplyResources(this.labelAbbreviation, "labelAbbreviation");
            this.labelAbbreviation.Name = "labelAbbreviation";
            // 
            // textEditAbbreviation
            // 
            resources.ApplyResources(this.textEditAbbreviation, "textEditAbbreviation");
            this.textEditAbbreviation.Name = "textEditAbbreviation";
            // 
            // labelMinimumThickness
            // 
            resources.ApplyResources(this.labelMinimumThickness, "labelMinimumThickness");
            this.labelMinimumThickness.Name = "labelMinimumThickness";
            // 
            // spinEditMinimumThickness
            // 
            resources.ApplyResources(this.spinEditMinimumThickness, "spinEditMinimumThickness");
            this.spinEditMinimumThickness.Name = "spinEditMinimumThickness";
            this.spinEditMinimumThickness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditMinimumThickness.Properties.Buttons"))))});
            this.spinEditMinimumThickness.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.spinEditMinimumThickness.Properties.Mask.EditMask = resources.GetString("spinEditMinimumThickness.Properties.Mask.EditMask");
            this.spinEditMinimumThickness.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditMinimumThickness.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spinEditMinimumThickness.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // labelMaximumThickness
            // 
            resources.ApplyResources(this.labelMaximumThickness, "labelMaximumThickness");
            this.labelMaximumThickness.Name = "labelMaximumThickness";
            // 
            // spinEditMaximumThickness
            // 
            resources.ApplyResources(this.spinEditMaximumThickness, "spinEditMaximumThickness");
            this.spinEditMaximumThickness.Name = "spinEditMaximumThickness";
            this.spinEditMaximumThickness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditMaximumThickness.Properties.Buttons"))))});
            this.spinEditMaximumThickness.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.spinEditMaximumThickness.Properties.Mask.EditMask = resources.GetString("spinEditMaximumThickness.Properties.Mask.EditMask");
            this.spinEditMaximumThickness.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditMaximumThickness.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spinEditMaximumThickness.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // labelControlThicknessStep
            // 
            resources.ApplyResources(this.labelControlThicknessStep, "labelControlThicknessStep");
            this.labelControlThicknessStep.Name = "labelControlThicknessStep";
            // 
            // spinEditThicknessStep
            // 
            resources.ApplyResources(this.spinEditThicknessStep, "spinEditThicknessStep");
            this.spinEditThicknessStep.Name = "spinEditThicknessStep";
            this.spinEditThicknessStep.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditThicknessStep.Properties.Buttons"))))});
            this.spinEditThicknessStep.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.spinEditThicknessStep.Properties.Mask.EditMask = resources.GetString("spinEditThicknessStep.Properties.Mask.EditMask");
            this.spinEditThicknessStep.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditThicknessStep.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spinEditThicknessStep.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // reqName
            // 
            this.reqName.ControlToValidate = this.textEditName;
            resources.ApplyResources(this.reqName, "reqName");
            this.reqName.Icon = ((System.Drawing.Icon)(resources.GetObject("reqName.Icon")));
            // 
            // cmpDefaultThickness
            // 
            resources.ApplyResources(this.cmpDefaultThickness, "cmpDefaultThickness");
            this.cmpDefaultThickness.Icon = ((System.Drawing.Icon)(resources.GetObject("cmpDefaultThickness.Icon")));
            this.cmpDefaultThickness.Operator = Selratia.Ui.Validators.ValidationCompareOperator.GreaterThan;
            this.cmpDefaultThickness.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            this.cmpDefaultThickness.ValueToCompare = "0";
            // 
            // cmpDefaultTiter
            // 
            this.cmpDefaultTiter.ControlToValidate = this.textEditDefaultTiter;
            resources.ApplyResources(this.cmpDefaultTiter, "cmpDefaultTiter");
            this.cmpDefaultTiter.Icon = ((System.Drawing.Icon)(resources.GetObject("cmpDefaultTiter.Icon")));
            this.cmpDefaultTiter.Operator = Selratia.Ui.Validators.ValidationCompareOperator.GreaterThanEqual;
            this.cmpDefaultTiter.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            this.cmpDefaultTiter.ValueToCompare = "0";
            // 
            // cmpTopcoatThickness
            // 
            this.cmpTopcoatThickness.ControlToValidate = this.textEditTopcoatThickness;
            resources.ApplyResources(this.cmpTopcoatThickness, "cmpTopcoatThickness");
            this.cmpTopcoatThickness.Icon = ((System.Drawing.Icon)(resources.GetObject("cmpTopcoatThickness.Icon")));
            this.cmpTopcoatThickness.Operator = Selratia.Ui.Validators.ValidationCompareOperator.GreaterThanEqual;
            this.cmpTopcoatThickness.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            this.cmpTopcoatThickness.ValueToCompare = "0";
            // 
            // checkEditVolumetricCalculation
            // 
            resources.ApplyResources(this.checkEditVolumetricCalculation, "checkEditVolumetricCalculation");
            this.checkEditVolumetricCalculation.Name = "checkEditVolumetricCalculation";
            this.checkEditVolumetricCalculation.Properties.Caption = resources.GetString("checkEditVolumetricCalculation.Properties.Caption");
            // 
            // labelDefaultUsThickness
            // 
            resources.ApplyResources(this.labelDefaultUsThickness, "labelDefaultUsThickness");
            this.labelDefaultUsThickness.Name = "labelDefaultUsThickness";
            // 
            // cboxDefaultUsThicknessUnit
            // 
            resources.ApplyResources(this.cboxDefaultUsThicknessUnit, "cboxDefaultUsThicknessUnit");
            this.cboxDefaultUsThicknessUnit.Name = "cboxDefaultUsThicknessUnit";
            this.cboxDefaultUsThicknessUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxDefaultUsThicknessUnit.Properties.Buttons"))))});
            this.cboxDefaultUsThicknessUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboxDefaultUsThicknessUnit.SelectedIndexChanged += new System.EventHandler(this.cboxDefaultUsThicknessUnit_SelectedIndexChanged);
            // 
            // cboxValidator
            // 
            this.cboxValidator.ControlToValidate = this.cboxSubindustry;
            resources.ApplyResources(this.cboxValidator, "cboxValidator");
            this.cboxValidator.Icon = ((System.Drawing.Icon)(resources.GetObject("cboxValidator.Icon")));
            // 
            // labelControlDefaultViscosity
            // 
            resources.ApplyResources(this.labelControlDefaultViscosity, "labelControlDefaultViscosity");
            this.labelControlDefaultViscosity.Name = "labelControlDefaultViscosity";
            // 
            // spinEditDefaultViscosity
            // 
            resources.ApplyResources(this.spinEditDefaultViscosity, "spinEditDefaultViscosity");
            this.spinEditDefaultViscosity.Name = "spinEditDefaultViscosity";
            this.spinEditDefaultViscosity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditDefaultViscosity.Properties.Buttons"))))});
            this.spinEditDefaultViscosity.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.spinEditDefaultViscosity.Properties.Mask.EditMask = resources.GetString("spinEditDefaultViscosity.Properties.Mask.EditMask");
            this.spinEditDefaultViscosity.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditDefaultViscosity.Properties.Mask.UseMaskAsDisplayFormat")));
            this.spinEditDefaultViscosity.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            // 
            // checkEditIsOpaque
            // 
            resources.ApplyResources(this.checkEditIsOpaque, "checkEditIsOpaque");
            this.checkEditIsOpaque.Name = "checkEditIsOpaque";
            this.checkEditIsOpaque.Properties.Caption = resources.GetString("checkEditIsOpaque.Properties.Caption");
            // 
            // groupBoxDALTELIXProperties
            // 
            this.groupBoxDALTELIXProperties.Controls.Add(this.checkEditIsOpaque);
            this.groupBoxDALTELIXProperties.Controls.Add(this.checkEditIsTransparent);
            resources.ApplyResources(this.groupBoxDALTELIXProperties, "groupBoxDALTELIXProperties");
            this.groupBoxDALTELIXProperties.Name = "groupBoxDALTELIXProperties";
            // 
            // checkEditIsTransparent
            // 
            resources.ApplyResources(this.checkEditIsTransparent, "checkEditIsTransparent");
            this.checkEditIsTransparent.Name = "checkEditIsTransparent";
            this.checkEditIsTransparent.Properties.Caption = resources.GetString("checkEditIsTransparent.Properties.Caption");
            // 
            // ColorantSetPropertiesControl
            // 
            this.Appearance.Options.UseBackColor = true;
            this.Controls.Add(this.spinEditDefaultViscosity);
            this.Controls.Add(this.labelControlDefaultViscosity);
            this.Controls.Add(this.cboxDefaultUsThicknessUnit);
            this.Controls.Add(this.labelDefaultUsThickness);
            this.Controls.Add(this.checkEditVolumetricCalculation);
            this.Controls.Add(this.labelControlThicknessStep);
            this.Controls.Add(this.spinEditThicknessStep);
            this.Controls.Add(this.labelMaximumThickness);
            this.Controls.Add(this.spinEditMaximumThickness);
            this.Controls.Add(this.labelMinimumThickness);
            this.Controls.Add(this.spinEditMinimumThickness);
            this.Controls.Add(this.labelAbbreviation);
            this.Controls.Add(this.textEditAbbreviation);
            this.Controls.Add(this.panelControlTechnicalBinder);
            this.Controls.Add(this.panelControlSolventName);
            this.Controls.Add(this.labelMicronsForTopcoat);
            this.Controls.Add(this.textEditTopcoatThickness);
            this.Controls.Add(this.cboxSubindustry);
            this.Controls.Add(this.cboxIndustry);
            this.Controls.Add(this.checkEditOpticalContact);
            this.Controls.Add(this.checkEditWorkWithDefaultWhite);
            this.Controls.Add(this.checkEditWorkWithDefaultBlack);
            this.Controls.Add(this.labelTopcoatThickness);
            this.Controls.Add(this.checkEditHasTechnicalBinder);
            this.Controls.Add(this.checkEditHasViscosity);
            this.Controls.Add(this.textEditDefaultTiter);
            this.Controls.Add(this.labelDefaultTiter);
            this.Controls.Add(this.cboxDefaultFormulationType);
            this.Controls.Add(this.labelDefaultFormulationType);
            this.Controls.Add(this.labelSubindustry);
            this.Controls.Add(this.labelIndustry);
            this.Controls.Add(this.cboxDefaultThicknessUnit);
            this.Controls.Add(this.labelViscosityUnit);
            this.Controls.Add(this.cboxViscosityUnit);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textEditName);
            this.Controls.Add(this.groupBoxDALTELIXProperties);
            this.Controls.Add(this.labelDefaultThickness);
            this.Controls.Add(this.textEditDefaultThickness);
            this.Name = "ColorantSetPropertiesControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ColorantSetPropertiesForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxViscosityUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxDefaultThicknessUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxDefaultFormulationType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultTiter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHasViscosity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHasTechnicalBinder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWorkWithDefaultBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWorkWithDefaultWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOpticalContact.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxIndustry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxSubindustry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTopcoatThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSolventName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSolventName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTechnicalBinder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTechnicalBinderName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDefaultThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAbbreviation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMinimumThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaximumThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditThicknessStep.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reqName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpDefaultThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpDefaultTiter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpTopcoatThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVolumetricCalculation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxDefaultUsThicknessUnit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboxValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDefaultViscosity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIsOpaque.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxDALTELIXProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIsTransparent.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.ComboBoxEdit cboxDefaultFormulationType;
        private DevExpress.XtraEditors.ComboBoxEdit cboxDefaultThicknessUnit;
        private DevExpress.XtraEditors.ComboBoxEdit cboxDefaultUsThicknessUnit;
        private DevExpress.XtraEditors.ComboBoxEdit cboxIndustry;
        private DevExpress.XtraEditors.ComboBoxEdit cboxSubindustry;
        private Selratia.Ui.Validators.RequiredFieldValidator cboxValidator;
        private DevExpress.XtraEditors.ComboBoxEdit cboxViscosityUnit;
        private DevExpress.XtraEditors.CheckEdit checkEditHasTechnicalBinder;
        private DevExpress.XtraEditors.CheckEdit checkEditHasViscosity;
        private DevExpress.XtraEditors.CheckEdit checkEditIsOpaque;
        public DevExpress.XtraEditors.CheckEdit checkEditIsTransparent;
        private DevExpress.XtraEditors.CheckEdit checkEditOpticalContact;
        private DevExpress.XtraEditors.CheckEdit checkEditVolumetricCalculation;
        private DevExpress.XtraEditors.CheckEdit checkEditWorkWithDefaultBlack;
        private DevExpress.XtraEditors.CheckEdit checkEditWorkWithDefaultWhite;
        private Selratia.Ui.Validators.CompareValidator cmpDefaultThickness;
        private Selratia.Ui.Validators.CompareValidator cmpDefaultTiter;
        private Selratia.Ui.Validators.CompareValidator cmpTopcoatThickness;
        public Selratia.Ui.Validators.FormValidator formValidator;
        private DevExpress.XtraEditors.GroupControl groupBoxDALTELIXProperties;
        private DevExpress.XtraEditors.LabelControl labelAbbreviation;
        private DevExpress.XtraEditors.LabelControl labelControlDefaultViscosity;
        private DevExpress.XtraEditors.LabelControl labelControlThicknessStep;
        private DevExpress.XtraEditors.LabelControl labelDefaultFormulationType;
        private DevExpress.XtraEditors.LabelControl labelDefaultThickness;
        private DevExpress.XtraEditors.LabelControl labelDefaultTiter;
        private DevExpress.XtraEditors.LabelControl labelDefaultUsThickness;
        private DevExpress.XtraEditors.LabelControl labelIndustry;
        private DevExpress.XtraEditors.LabelControl labelMaximumThickness;
        private DevExpress.XtraEditors.LabelControl labelMicronsForTopcoat;
        private DevExpress.XtraEditors.LabelControl labelMinimumThickness;
        private DevExpress.XtraEditors.LabelControl labelName;
        private DevExpress.XtraEditors.LabelControl labelSolventName;
        private DevExpress.XtraEditors.LabelControl labelSubindustry;
        private DevExpress.XtraEditors.LabelControl labelTechnicalBinderName;
        private DevExpress.XtraEditors.LabelControl labelTopcoatThickness;
        private DevExpress.XtraEditors.LabelControl labelViscosityUnit;
        private DevExpress.XtraEditors.PanelControl panelControlSolventName;
        private DevExpress.XtraEditors.PanelControl panelControlTechnicalBinder;
        private Selratia.Ui.Validators.RequiredFieldValidator reqName;
        private DevExpress.XtraEditors.SpinEdit spinEditDefaultViscosity;
        private DevExpress.XtraEditors.SpinEdit spinEditMaximumThickness;
        private DevExpress.XtraEditors.SpinEdit spinEditMinimumThickness;
        private DevExpress.XtraEditors.SpinEdit spinEditThicknessStep;
        private DevExpress.XtraEditors.TextEdit textEditAbbreviation;
        private DevExpress.XtraEditors.SpinEdit textEditDefaultThickness;
        private DevExpress.XtraEditors.TextEdit textEditDefaultTiter;
        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraEditors.TextEdit textEditSolventName;
        private DevExpress.XtraEditors.TextEdit textEditTechnicalBinderName;
        private DevExpress.XtraEditors.TextEdit textEditTopcoatThickness;
    }
}
