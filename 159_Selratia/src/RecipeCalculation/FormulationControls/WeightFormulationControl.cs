/*
 * Provides the entry panel for a weight amount, with a scale-to mode and a choice between an
 * absolute amount and a percentage. The percentage group is refilled on Load and the scale-to
 * group by SetIndustryType. A range validator limits the weight box to doubles from 0.1 to
 * 9999999999, and a container validator covers the whole control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Selratia.Domain.Constants;

namespace Selratia.RecipeCalculation.FormulationControls
{
	public class WeightFormulationControl : UnitControl, ColibriFormulationControl
    {
        public static string VssId = "$Id$";

		private Selratia.Ui.Validators.RangeValidator rangeValidatorWeight;
		private Selratia.Ui.Validators.ContainerValidator containerValidator;
		private DevExpress.XtraEditors.LabelControl label1;
        internal DevExpress.XtraEditors.TextEdit textEditWeight;
        internal DevExpress.XtraEditors.RadioGroup radioGroupScaleTo;
        internal DevExpress.XtraEditors.RadioGroup radioGroupShowPercentage;        

        /// <summary>
        /// Sets the field before InitScaleRadioGroup, which reads it. Each call replaces the
        /// scale-to items.
        /// </summary>
        public void SetIndustryType(IndustryTypeSafe anIndustryTypeSafe)
        {
            this.industryType = anIndustryTypeSafe;

            InitScaleRadioGroup();
        }

        private IndustryTypeSafe industryType = IndustryTypeSafe.Unknown;

		public WeightFormulationControl()
		{
			InitializeComponent();
        }

        private void WeightFormulationControl_Load(object sender, EventArgs e)
        {
            InitShowPercentageRadioGroup();
        }

        private void InitShowPercentageRadioGroup()
        {
            var literals = Selratia.Localization.Abstractions.Literals.Instance;

            radioGroupShowPercentage.Properties.Items.Clear();

            radioGroupShowPercentage.Properties.Items.AddRange(
                new DevExpress.XtraEditors.Controls.RadioGroupItem[]
                    {
                        new DevExpress.XtraEditors.Controls.RadioGroupItem(false, literals.GetLiteral("ABSOLUTE")),
                        new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "%")
                    });
        }

        /// <summary>
        /// Builds items valued by each mode's Enum, with its DisplayName as the caption. An Unknown
        /// industry leaves the group empty after the Clear.
        /// </summary>
        private void InitScaleRadioGroup()
        {
            System.Collections.Generic.List<DevExpress.XtraEditors.Controls.RadioGroupItem> radioGroupItems = new System.Collections.Generic.List<DevExpress.XtraEditors.Controls.RadioGroupItem>();

            if(IndustryTypeSafe.Unknown != this.industryType)
            {
                foreach(var weightMode in WeightMode.WeightModesForIndustry(this.industryType))
                {
                    radioGroupItems.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(weightMode.Enum, weightMode.DisplayName));
                }
            }

            radioGroupScaleTo.Properties.Items.Clear();

            radioGroupScaleTo.Properties.Items.AddRange(radioGroupItems.ToArray());
        }

        /// <summary>
        /// Relies on the bool item values from InitShowPercentageRadioGroup. True (%) disables the
        /// weight box; false (absolute) enables it.
        /// </summary>
        private void radioGroupShowPercentage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((bool)this.radioGroupShowPercentage.EditValue)
            {
                this.textEditWeight.Enabled = false;
            }
            else
            {
                this.textEditWeight.Enabled = true;
            }
        }

		/// <summary>
		/// The format string 0.###### shows up to six decimals without trailing zeros, so 2.5
		/// displays as 2.5 and 1.1234567 as 1.123457.
		/// </summary>
		private void InitializeComponent()
		{
			var controlResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(WeightFormulationControl));
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.textEditWeight = new DevExpress.XtraEditors.TextEdit();
            this.radioGroupScaleTo = new DevExpress.XtraEditors.RadioGroup();
			this.radioGroupShowPercentage = new DevExpress.XtraEditors.RadioGroup();
			this.rangeValidatorWeight = new Selratia.Ui.Validators.RangeValidator();
			this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
            ((System.ComponentModel.ISupportInitialize)(this.textEditWeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupScaleTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rangeValidatorWeight)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			controlResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textEditWeight
			// 
			controlResourceManager.ApplyResources(this.textEditWeight, "textEditWeight");
			this.textEditWeight.Name = "textEditWeight";
            // 
            // textEditWeight.Properties
            // 
            this.textEditWeight.Properties.DisplayFormat.FormatString = "0.######";
            this.textEditWeight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditWeight.Properties.EditFormat.FormatString = "0.######";
            this.textEditWeight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // radioGroupScaleTo
            // 
            controlResourceManager.ApplyResources(this.radioGroupScaleTo, "radioGroupScaleTo");
            this.radioGroupScaleTo.Name = "radioGroupScaleTo";
            // 
            // radioGroupScaleTo.Properties
            // 
            this.radioGroupScaleTo.Properties.Appearance.BackColor = ((System.Drawing.Color)(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Appearance.BackColor")));
            this.radioGroupScaleTo.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupScaleTo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupScaleTo.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Items"), controlResourceManager.GetString("radioGroupScaleTo.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Items2"), controlResourceManager.GetString("radioGroupScaleTo.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Items4"), controlResourceManager.GetString("radioGroupScaleTo.Properties.Items5"))});
			// 
			// radioGroupShowPercentage
			// 
			controlResourceManager.ApplyResources(this.radioGroupShowPercentage, "radioGroupShowPercentage");
			this.radioGroupShowPercentage.Name = "radioGroupShowPercentage";
			// 
			// radioGroupShowPercentage.Properties
			// 
			this.radioGroupShowPercentage.Properties.Appearance.BackColor = ((System.Drawing.Color)(controlResourceManager.GetObject("radioGroupShowPercentage.Properties.Appearance.BackColor")));
			this.radioGroupShowPercentage.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupShowPercentage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupShowPercentage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupShowPercentage.Properties.Items"), controlResourceManager.GetString("radioGroupShowPercentage.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupShowPercentage.Properties.Items2"), controlResourceManager.GetString("radioGroupShowPercentage.Properties.Items3"))});
            this.radioGroupShowPercentage.SelectedIndexChanged += new System.EventHandler(this.radioGroupShowPercentage_SelectedIndexChanged);
			// 
			// rangeValidatorWeight
			// 
			this.rangeValidatorWeight.ControlToValidate = this.textEditWeight;
			controlResourceManager.ApplyResources(this.rangeValidatorWeight, "rangeValidatorWeight");
			this.rangeValidatorWeight.Icon = ((System.Drawing.Icon)(controlResourceManager.GetObject("rangeValidatorWeight.Icon")));
			this.rangeValidatorWeight.MaximumValue = "9999999999";
			this.rangeValidatorWeight.MinimumValue = "0.1";
			this.rangeValidatorWeight.Type = Selratia.Ui.Validators.ValidationDataType.Double;
			// 
			// containerValidator
			// 
			this.containerValidator.ContainerToValidate = this;
			// 
			// WeightFormulationControl
			// 
			controlResourceManager.ApplyResources(this, "$this");
			this.Controls.Add(this.radioGroupShowPercentage);
			this.Controls.Add(this.textEditWeight);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioGroupScaleTo);
			this.Name = "WeightFormulationControl";
			this.Load += new System.EventHandler(this.WeightFormulationControl_Load);
            this.Controls.SetChildIndex(this.radioGroupScaleTo, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.textEditWeight, 0);
			this.Controls.SetChildIndex(this.radioGroupShowPercentage, 0);
			((System.ComponentModel.ISupportInitialize)(this.textEditWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScaleTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rangeValidatorWeight)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
