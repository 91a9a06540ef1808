/*
 * A DevExpress user control that takes numeric dosage, pigment load limit, production weight and
 * carrier inputs, plus a choice between absolute and percentage values. InitializeComponent builds
 * the editors, range validators and a container validator over the whole control. On load, the
 * radio group's items become a localized absolute item with value false and a "%" item with value
 * true. Picking "%" disables the production weight editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Selratia.Localization.Abstractions;

namespace Selratia.RecipeCalculation.FormulationControls
{
    public class MasterbatchControl : DevExpress.XtraEditors.XtraUserControl, ColibriFormulationControl
    {
        /// <summary>
        /// The limits are set in InitializeComponent as strings of type Double: dosage and pigment
        /// load limit run from 0.1 to 100, and production weight from 0.1 to 10000000000. The
        /// carrier editor has no range validator.
        /// </summary>
        private Selratia.Ui.Validators.RangeValidator rangeValidatorDosage;
        private Selratia.Ui.Validators.RangeValidator rangeValidatorProductionWeight;
        private Selratia.Ui.Validators.RangeValidator rangeValidatorPigmentLoadLimit;
        private Selratia.Ui.Validators.ContainerValidator containerValidator;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label3;
        internal DevExpress.XtraEditors.TextEdit textEditDosage;
        internal DevExpress.XtraEditors.TextEdit textEditPigmentLoadLimit;
        private DevExpress.XtraEditors.LabelControl label1;
        internal DevExpress.XtraEditors.TextEdit textEditProductionWeight;
        private DevExpress.XtraEditors.LabelControl label2;
        internal DevExpress.XtraEditors.TextEdit textEditCarrier;
        internal DevExpress.XtraEditors.RadioGroup radioGroupShowPercentage;
        private System.ComponentModel.Container components = null;

        public MasterbatchControl()
        {
            InitializeComponent();
        }

        private void InitShowPercentageRadioGroup()
        {
            Literals literals = Literals.Instance;

            // Clearing first drops the items that InitializeComponent loaded from resources;
            // without it the group would show both sets.
            radioGroupShowPercentage.Properties.Items.Clear();
            radioGroupShowPercentage.Properties.Items.AddRange(
                new DevExpress.XtraEditors.Controls.RadioGroupItem[]
                {
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(false, literals.GetLiteral("ABSOLUTE")),
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(true,  "%")
                });
        }

        private void MasterbatchControl_Load(object sender, EventArgs e)
        {
            InitShowPercentageRadioGroup();
        }

        private void radioGroupShowPercentage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // EditValue is the bool value of the selected item as set in
            // InitShowPercentageRadioGroup, so percentage mode locks the production weight editor.
            if ((bool)radioGroupShowPercentage.EditValue)
            {
                textEditProductionWeight.Enabled = false;
            }
            else
            {
                textEditProductionWeight.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterbatchControl));
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditDosage = new DevExpress.XtraEditors.TextEdit();
            this.textEditPigmentLoadLimit = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditProductionWeight = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditCarrier = new DevExpress.XtraEditors.TextEdit();
            this.rangeValidatorDosage = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidatorProductionWeight = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidatorPigmentLoadLimit = new Selratia.Ui.Validators.RangeValidator();
            this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
            this.radioGroupShowPercentage = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDosage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoadLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProductionWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCarrier.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorDosage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorProductionWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorPigmentLoadLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).BeginInit();
            this.SuspendLayout();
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
            // textEditDosage
            // 
            resources.ApplyResources(this.textEditDosage, "textEditDosage");
            this.textEditDosage.Name = "textEditDosage";
            this.textEditDosage.Properties.AccessibleName = resources.GetString("textEditDosage.Properties.AccessibleName");
            this.textEditDosage.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.textEditDosage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditDosage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // textEditPigmentLoadLimit
            // 
            resources.ApplyResources(this.textEditPigmentLoadLimit, "textEditPigmentLoadLimit");
            this.textEditPigmentLoadLimit.Name = "textEditPigmentLoadLimit";
            this.textEditPigmentLoadLimit.Properties.AccessibleName = resources.GetString("textEditPigmentLoadLimit.Properties.AccessibleName");
            this.textEditPigmentLoadLimit.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.textEditPigmentLoadLimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditPigmentLoadLimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textEditProductionWeight
            // 
            resources.ApplyResources(this.textEditProductionWeight, "textEditProductionWeight");
            this.textEditProductionWeight.Name = "textEditProductionWeight";
            this.textEditProductionWeight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditProductionWeight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textEditCarrier
            // 
            resources.ApplyResources(this.textEditCarrier, "textEditCarrier");
            this.textEditCarrier.Name = "textEditCarrier";
            this.textEditCarrier.Properties.AccessibleName = resources.GetString("textEditCarrier.Properties.AccessibleName");
            this.textEditCarrier.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.textEditCarrier.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditCarrier.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // rangeValidatorDosage
            // 
            this.rangeValidatorDosage.ControlToValidate = this.textEditDosage;
            resources.ApplyResources(this.rangeValidatorDosage, "rangeValidatorDosage");
            this.rangeValidatorDosage.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorDosage.Icon")));
            this.rangeValidatorDosage.MaximumValue = "100";
            this.rangeValidatorDosage.MinimumValue = "0.1";
            this.rangeValidatorDosage.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidatorProductionWeight
            // 
            this.rangeValidatorProductionWeight.ControlToValidate = this.textEditProductionWeight;
            resources.ApplyResources(this.rangeValidatorProductionWeight, "rangeValidatorProductionWeight");
            this.rangeValidatorProductionWeight.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorProductionWeight.Icon")));
            this.rangeValidatorProductionWeight.MaximumValue = "10000000000";
            this.rangeValidatorProductionWeight.MinimumValue = "0.1";
            this.rangeValidatorProductionWeight.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidatorPigmentLoadLimit
            // 
            this.rangeValidatorPigmentLoadLimit.ControlToValidate = this.textEditPigmentLoadLimit;
            resources.ApplyResources(this.rangeValidatorPigmentLoadLimit, "rangeValidatorPigmentLoadLimit");
            this.rangeValidatorPigmentLoadLimit.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorPigmentLoadLimit.Icon")));
            this.rangeValidatorPigmentLoadLimit.MaximumValue = "100";
            this.rangeValidatorPigmentLoadLimit.MinimumValue = "0.1";
            this.rangeValidatorPigmentLoadLimit.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // containerValidator
            // 
            this.containerValidator.ContainerToValidate = this;
            // 
            // radioGroupShowPercentage
            // 
            resources.ApplyResources(this.radioGroupShowPercentage, "radioGroupShowPercentage");
            this.radioGroupShowPercentage.Name = "radioGroupShowPercentage";
            this.radioGroupShowPercentage.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupShowPercentage.Properties.Appearance.BackColor")));
            this.radioGroupShowPercentage.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupShowPercentage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.radioGroupShowPercentage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupShowPercentage.Properties.Items"), resources.GetString("radioGroupShowPercentage.Properties.Items1")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupShowPercentage.Properties.Items2"), resources.GetString("radioGroupShowPercentage.Properties.Items3"))});
            this.radioGroupShowPercentage.SelectedIndexChanged += new System.EventHandler(this.radioGroupShowPercentage_SelectedIndexChanged);
            // 
            // MasterbatchControl
            // 
            this.Controls.Add(this.radioGroupShowPercentage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textEditCarrier);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textEditDosage);
            this.Controls.Add(this.textEditPigmentLoadLimit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textEditProductionWeight);
            this.MinimumSize = new System.Drawing.Size(299, 108);
            this.Name = "MasterbatchControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.MasterbatchControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditDosage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPigmentLoadLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProductionWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCarrier.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorDosage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorProductionWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorPigmentLoadLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
