/*
 * A DevExpress user control for shot-based inputs (amount, shot volume, fraction and round-off),
 * each a numeric editor with a range validator, plus a scale-to radio group. InitializeComponent
 * fills the group with three items from resources. SetIndustryType stores an industry and rebuilds
 * the group from that industry's weight modes, so the choices follow the industry only after that
 * call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.RecipeCalculation.FormulationControls
{
    public class ShotFormulationControl : DevExpress.XtraEditors.XtraUserControl, ColibriFormulationControl
    {
        private Selratia.Ui.Validators.ContainerValidator containerValidator;
        private Selratia.Ui.Validators.RangeValidator rangeValidatorAmount;
        private Selratia.Ui.Validators.RangeValidator rangeValidatorVolume;
        private Selratia.Ui.Validators.RangeValidator rangeValidatorFraction;
        private Selratia.Ui.Validators.RangeValidator rangeValidatorRoundoff;
        internal DevExpress.XtraEditors.TextEdit textEditShotVolume;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label3;
        internal DevExpress.XtraEditors.TextEdit textEditRoundOff;
        private DevExpress.XtraEditors.LabelControl label2;
        internal DevExpress.XtraEditors.TextEdit textEditFraction;
        private DevExpress.XtraEditors.LabelControl label5;
        internal DevExpress.XtraEditors.TextEdit textEditAmount;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        internal DevExpress.XtraEditors.RadioGroup radioGroupScaleTo;
        private System.ComponentModel.Container components = null;

        public void SetIndustryType(IndustryTypeSafe anIndustryTypeSafe)
        {
            industryType = anIndustryTypeSafe;
            InitScaleRadioGroup();
        }

        /// <summary>
        /// Stays Unknown until SetIndustryType is called; while it is Unknown, InitScaleRadioGroup
        /// leaves the group with no items.
        /// </summary>
        IndustryTypeSafe industryType = IndustryTypeSafe.Unknown;

        public ShotFormulationControl()
        {
            InitializeComponent();
        }

        private void InitScaleRadioGroup()
        {
            List<RadioGroupItem> scale_to_weight_modes = new List<RadioGroupItem>();

            // Casting both sides to object compares references and skips any overloaded equality,
            // so only the Unknown instance itself yields an empty item list.
            if ((object)IndustryTypeSafe.Unknown != (object)industryType)
            {
                foreach (WeightMode a_weight_mode in WeightMode.WeightModesForIndustry(industryType))
                {
                    // Each item's value is the mode's Enum and its caption is its
                    // VolumeDisplayName, so the group's EditValue for a selection is that Enum.
                    scale_to_weight_modes.Add(
                        new RadioGroupItem(
                            a_weight_mode.Enum,
                            a_weight_mode.VolumeDisplayName));
                }
            }

            radioGroupScaleTo.Properties.Items.Clear();
            radioGroupScaleTo.Properties.Items.AddRange(scale_to_weight_modes.ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The "0.######" formats show up to six decimals with no trailing zeros: 2.50 shows as 2.5
        /// and 0.0000012 as 0.000001, which matches the round-off minimum of 0.000001.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShotFormulationControl));
            this.textEditShotVolume = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditFraction = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRoundOff = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.textEditAmount = new DevExpress.XtraEditors.TextEdit();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.rangeValidatorAmount = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidatorVolume = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidatorFraction = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidatorRoundoff = new Selratia.Ui.Validators.RangeValidator();
            this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
            this.radioGroupScaleTo = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.textEditShotVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFraction.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRoundOff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorRoundoff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScaleTo.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditShotVolume
            // 
            resources.ApplyResources(this.textEditShotVolume, "textEditShotVolume");
            this.textEditShotVolume.Name = "textEditShotVolume";
            this.textEditShotVolume.Properties.DisplayFormat.FormatString = "0.######";
            this.textEditShotVolume.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditShotVolume.Properties.EditFormat.FormatString = "0.######";
            this.textEditShotVolume.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textEditFraction
            // 
            resources.ApplyResources(this.textEditFraction, "textEditFraction");
            this.textEditFraction.Name = "textEditFraction";
            this.textEditFraction.Properties.DisplayFormat.FormatString = "0.######";
            this.textEditFraction.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditFraction.Properties.EditFormat.FormatString = "0.######";
            this.textEditFraction.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textEditRoundOff
            // 
            resources.ApplyResources(this.textEditRoundOff, "textEditRoundOff");
            this.textEditRoundOff.Name = "textEditRoundOff";
            this.textEditRoundOff.Properties.DisplayFormat.FormatString = "0.######";
            this.textEditRoundOff.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditRoundOff.Properties.EditFormat.FormatString = "0.######";
            this.textEditRoundOff.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textEditAmount
            // 
            resources.ApplyResources(this.textEditAmount, "textEditAmount");
            this.textEditAmount.Name = "textEditAmount";
            this.textEditAmount.Properties.DisplayFormat.FormatString = "0.######";
            this.textEditAmount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditAmount.Properties.EditFormat.FormatString = "0.######";
            this.textEditAmount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textEditShotVolume);
            this.groupBox1.Controls.Add(this.textEditFraction);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textEditRoundOff);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // rangeValidatorAmount
            // 
            this.rangeValidatorAmount.ControlToValidate = this.textEditAmount;
            resources.ApplyResources(this.rangeValidatorAmount, "rangeValidatorAmount");
            this.rangeValidatorAmount.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorAmount.Icon")));
            this.rangeValidatorAmount.MaximumValue = "99999";
            this.rangeValidatorAmount.MinimumValue = "0.1";
            this.rangeValidatorAmount.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidatorVolume
            // 
            this.rangeValidatorVolume.ControlToValidate = this.textEditShotVolume;
            resources.ApplyResources(this.rangeValidatorVolume, "rangeValidatorVolume");
            this.rangeValidatorVolume.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorVolume.Icon")));
            this.rangeValidatorVolume.MaximumValue = "999";
            this.rangeValidatorVolume.MinimumValue = "0.001";
            this.rangeValidatorVolume.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidatorFraction
            // 
            this.rangeValidatorFraction.ControlToValidate = this.textEditFraction;
            resources.ApplyResources(this.rangeValidatorFraction, "rangeValidatorFraction");
            this.rangeValidatorFraction.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorFraction.Icon")));
            this.rangeValidatorFraction.MaximumValue = "9999";
            this.rangeValidatorFraction.MinimumValue = "1";
            this.rangeValidatorFraction.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rangeValidatorRoundoff
            // 
            this.rangeValidatorRoundoff.ControlToValidate = this.textEditRoundOff;
            resources.ApplyResources(this.rangeValidatorRoundoff, "rangeValidatorRoundoff");
            this.rangeValidatorRoundoff.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorRoundoff.Icon")));
            this.rangeValidatorRoundoff.MaximumValue = "1000000";
            this.rangeValidatorRoundoff.MinimumValue = "0.000001";
            this.rangeValidatorRoundoff.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // containerValidator
            // 
            this.containerValidator.ContainerToValidate = this;
            // 
            // radioGroupScaleTo
            // 
            resources.ApplyResources(this.radioGroupScaleTo, "radioGroupScaleTo");
            this.radioGroupScaleTo.Name = "radioGroupScaleTo";
            this.radioGroupScaleTo.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupScaleTo.Properties.Appearance.BackColor")));
            this.radioGroupScaleTo.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupScaleTo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.radioGroupScaleTo.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScaleTo.Properties.Items"), resources.GetString("radioGroupScaleTo.Properties.Items1")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScaleTo.Properties.Items2"), resources.GetString("radioGroupScaleTo.Properties.Items3")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScaleTo.Properties.Items4"), resources.GetString("radioGroupScaleTo.Properties.Items5"))});
            // 
            // ShotFormulationControl
            // 
            this.Controls.Add(this.radioGroupScaleTo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textEditAmount);
            resources.ApplyResources(this, "$this");
            this.Name = "ShotFormulationControl";
            ((System.ComponentModel.ISupportInitialize)(this.textEditShotVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFraction.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRoundOff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorRoundoff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScaleTo.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
