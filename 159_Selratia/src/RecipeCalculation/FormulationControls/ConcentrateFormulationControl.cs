/*
 * Edits concentrate settings in three numeric boxes (production weight, pigment load limit and
 * dosage), and a range validator checks each box. A radio group switches between absolute and
 * percentage display. On Load, the designer's radio items are replaced with items whose values are
 * false (absolute) and true (%). Choosing % disables the production weight box.
 */
#region

using System;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;

#endregion

namespace Selratia.RecipeCalculation.FormulationControls
{
  public class ConcentrateFormulationControl : DevExpress.XtraEditors.XtraUserControl, ColibriFormulationControl
  {
    private Selratia.Ui.Validators.RangeValidator rangeValidatorDosage;
    private Selratia.Ui.Validators.RangeValidator rangeValidatorProductionWeight;
    private Selratia.Ui.Validators.RangeValidator rangeValidatorPigmentLoad;
    private Selratia.Ui.Validators.ContainerValidator containerValidator;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.LabelControl label3;
    private DevExpress.XtraEditors.LabelControl label4;
    internal DevExpress.XtraEditors.TextEdit textEditConcentrateProductionWeight;
    internal DevExpress.XtraEditors.TextEdit textEditConcentratePigmentLoadLimit;
    internal DevExpress.XtraEditors.TextEdit textEditConcentrateDosage;
    /// <summary>
    /// Its EditValue is read as a bool, which holds once the Load handler has installed the items.
    /// </summary>
    internal DevExpress.XtraEditors.RadioGroup radioGroupShowPercentage;
    private System.ComponentModel.Container components;

    public ConcentrateFormulationControl()
    {
      InitializeComponent();
    }

    private void ConcentrateFormulationControl_Load(object sender, EventArgs e)
    {
      // Runs on Load, after InitializeComponent, and discards the radio items that were loaded
      // from resources.
      this.InitShowPercentageRadioGroup();
    }

    private void InitShowPercentageRadioGroup()
    {
      var literals = Literals.Instance;
      this.radioGroupShowPercentage.Properties.Items.Clear();
      // The value false stands for absolute and carries a localized label; true stands for
      // percentage.
      this.radioGroupShowPercentage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[]
      {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(false, literals.GetLiteral("ABSOLUTE")),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "%")
      });
    }

    private void radioGroupShowPercentage_SelectedIndexChanged(object sender, EventArgs e)
    {
      // True (%) disables production weight entry, and false (absolute) enables it again.
      if ((bool)this.radioGroupShowPercentage.EditValue)
        this.textEditConcentrateProductionWeight.Enabled = false;
      else
        this.textEditConcentrateProductionWeight.Enabled = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The validators accept doubles: dosage and pigment load from 0.1 to 100, and production
    /// weight from 0.1 to 10000000.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConcentrateFormulationControl));
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.textEditConcentrateProductionWeight = new DevExpress.XtraEditors.TextEdit();
      this.textEditConcentratePigmentLoadLimit = new DevExpress.XtraEditors.TextEdit();
      this.label3 = new DevExpress.XtraEditors.LabelControl();
      this.textEditConcentrateDosage = new DevExpress.XtraEditors.TextEdit();
      this.label4 = new DevExpress.XtraEditors.LabelControl();
      this.rangeValidatorDosage = new Selratia.Ui.Validators.RangeValidator();
      this.rangeValidatorProductionWeight = new Selratia.Ui.Validators.RangeValidator();
      this.rangeValidatorPigmentLoad = new Selratia.Ui.Validators.RangeValidator();
      this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
      this.radioGroupShowPercentage = new DevExpress.XtraEditors.RadioGroup();
      ((System.ComponentModel.ISupportInitialize)(this.textEditConcentrateProductionWeight.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditConcentratePigmentLoadLimit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditConcentrateDosage.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorDosage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorProductionWeight)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorPigmentLoad)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).BeginInit();
      this.SuspendLayout();
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // textEditConcentrateProductionWeight
      //
      resources.ApplyResources(this.textEditConcentrateProductionWeight, "textEditConcentrateProductionWeight");
      this.textEditConcentrateProductionWeight.Name = "textEditConcentrateProductionWeight";
      this.textEditConcentrateProductionWeight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditConcentrateProductionWeight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      //
      // textEditConcentratePigmentLoadLimit
      //
      resources.ApplyResources(this.textEditConcentratePigmentLoadLimit, "textEditConcentratePigmentLoadLimit");
      this.textEditConcentratePigmentLoadLimit.Name = "textEditConcentratePigmentLoadLimit";
      this.textEditConcentratePigmentLoadLimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditConcentratePigmentLoadLimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // textEditConcentrateDosage
      //
      resources.ApplyResources(this.textEditConcentrateDosage, "textEditConcentrateDosage");
      this.textEditConcentrateDosage.Name = "textEditConcentrateDosage";
      this.textEditConcentrateDosage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditConcentrateDosage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      //
      // label4
      //
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      //
      // rangeValidatorDosage
      //
      this.rangeValidatorDosage.ControlToValidate = this.textEditConcentrateDosage;
      resources.ApplyResources(this.rangeValidatorDosage, "rangeValidatorDosage");
      this.rangeValidatorDosage.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorDosage.Icon")));
      this.rangeValidatorDosage.MaximumValue = "100";
      this.rangeValidatorDosage.MinimumValue = "0.1";
      this.rangeValidatorDosage.Type = Selratia.Ui.Validators.ValidationDataType.Double;
      //
      // rangeValidatorProductionWeight
      //
      this.rangeValidatorProductionWeight.ControlToValidate = this.textEditConcentrateProductionWeight;
      resources.ApplyResources(this.rangeValidatorProductionWeight, "rangeValidatorProductionWeight");
      this.rangeValidatorProductionWeight.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorProductionWeight.Icon")));
      this.rangeValidatorProductionWeight.MaximumValue = "10000000";
      this.rangeValidatorProductionWeight.MinimumValue = "0.1";
      this.rangeValidatorProductionWeight.Type = Selratia.Ui.Validators.ValidationDataType.Double;
      //
      // rangeValidatorPigmentLoad
      //
      this.rangeValidatorPigmentLoad.ControlToValidate = this.textEditConcentratePigmentLoadLimit;
      resources.ApplyResources(this.rangeValidatorPigmentLoad, "rangeValidatorPigmentLoad");
      this.rangeValidatorPigmentLoad.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorPigmentLoad.Icon")));
      this.rangeValidatorPigmentLoad.MaximumValue = "100";
      this.rangeValidatorPigmentLoad.MinimumValue = "0.1";
      this.rangeValidatorPigmentLoad.Type = Selratia.Ui.Validators.ValidationDataType.Double;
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
      this.radioGroupShowPercentage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.radioGroupShowPercentage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[]
      {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupShowPercentage.Properties.Items"), resources.GetString("radioGroupShowPercentage.Properties.Items1")),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupShowPercentage.Properties.Items2"), resources.GetString("radioGroupShowPercentage.Properties.Items3"))
      });
      this.radioGroupShowPercentage.SelectedIndexChanged += new System.EventHandler(this.radioGroupShowPercentage_SelectedIndexChanged);
      //
      // ConcentrateFormulationControl
      //
      this.Controls.Add(this.radioGroupShowPercentage);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.textEditConcentrateDosage);
      this.Controls.Add(this.textEditConcentratePigmentLoadLimit);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.textEditConcentrateProductionWeight);
      this.MinimumSize = new System.Drawing.Size(318, 108);
      this.Name = "ConcentrateFormulationControl";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.ConcentrateFormulationControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.textEditConcentrateProductionWeight.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditConcentratePigmentLoadLimit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditConcentrateDosage.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorDosage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorProductionWeight)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorPigmentLoad)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
