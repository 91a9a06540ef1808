/*
 * Edits the first row of a Ci4200Config dataset through a specular selector and a
 * calibration-interval spinner, and writes each change straight back to that row. On load, the
 * driver of the hosting form decides whether the editors are enabled; if it is not allowed, only
 * the license message is shown. The calibration-required label is refreshed when the interval
 * changes and whenever the dataset raises a row change, through a handler that the constructor
 * subscribes and Dispose removes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;

namespace AlraLioCi4200
{
  public class ConfigurationControl : ConfigurationControlBase
  {
    private readonly Ci4200Config configurationDs;
    private System.ComponentModel.IContainer? components;
    private GroupControl colibriGroupControlSpecular;
    private ComboBoxEdit comboBoxEditSpecular;
    private GroupControl groupBoxCalibInterval;
    private LabelControl labelCalibrationRequired;
    private LabelControl labelControl2;
    private SpinEdit spinEditCalibrationInterval;
    private LabelControl labelControlPermission;

    public ConfigurationControl(Ci4200Config configurationDs)
    {
      InitializeComponent();
      this.configurationDs = configurationDs;
      configurationDs.Configuration.ConfigurationRowChanged +=
        Configuration_ConfigurationRowChanged;
    }

    private void Configuration_ConfigurationRowChanged(object? sender,
      Ci4200Config.ConfigurationRowChangeEvent? e)
    {
      UpdateGuiCalibrationRequired();
    }

    private void SetSpecular()
    {
      comboBoxEditSpecular.Properties.Items.AddRange(GalsaTia.SpecularComponent
        .CompatibleElements());
      comboBoxEditSpecular.SelectedItem =
        ConfigurationRow.IsSpecularNull()
          ? GalsaTia.SpecularComponent.Default()
          : GalsaTia.SpecularComponent.FromIdOrDefault(
            ConfigurationRow.Specular);
    }

    public override System.Data.DataSet ConfigurationDS => configurationDs;

    /// <summary>
    /// All reads and writes go to row 0, so the Configuration table must already hold at least one
    /// row.
    /// </summary>
    private Ci4200Config.ConfigurationRow ConfigurationRow =>
      configurationDs.Configuration[0];

    private void comboBoxEditSpecular_SelectedIndexChanged(object? sender,
      EventArgs? e)
    {
      // A null selection leaves the stored id unchanged.
      if (comboBoxEditSpecular.SelectedItem != null)
        ConfigurationRow.Specular =
          ((GalsaTia.SpecularComponent)comboBoxEditSpecular.SelectedItem)
          .Id;
    }

    private AlraLioCi4200SpectroDriver? CurrentDriver()
    {
      var f = FindForm() as IHasSpectroDriverForm;
      return f?.Driver as AlraLioCi4200SpectroDriver;
    }

    private void ConfigurationControl_Load(object? sender, EventArgs? e)
    {
      // The control must sit in a form whose Driver is an AlraLioCi4200SpectroDriver, because
      // CurrentDriver returns null otherwise.
      if (!CurrentDriver()!.IsUsageAllowed())
      {
        Enabled = false;
        labelControlPermission.Visible = true;
        return;
      }

      Enabled = true;
      labelControlPermission.Visible = false;
      SetSpecular();
      // A row without an interval is shown as 24 hours.
      spinEditCalibrationInterval.EditValue =
        ConfigurationRow.IsCalibrationIntervalNull()
          ? 24
          : ConfigurationRow.CalibrationInterval;
      UpdateGuiCalibrationRequired();
    }

    private void spinEditCalibrationInterval_EditValueChanged(
      object? sender, EventArgs? e)
    {
      // The spinner holds a decimal, but it accepts whole numbers only and tops out at 1000000000,
      // so the cast stays within int range.
      ConfigurationRow.CalibrationInterval =
        (int)spinEditCalibrationInterval.Value;
      UpdateGuiCalibrationRequired();
    }

    private void UpdateGuiCalibrationRequired()
    {
      labelCalibrationRequired.Visible =
        AlraLioCi4200SpectroDriver.IsCalibrationRequired(ConfigurationRow);
    }

    protected override void Dispose(bool disposing)
    {
      // This runs even when disposing is false, so the dataset's event stops referencing this
      // control.
      configurationDs.Configuration.ConfigurationRowChanged -=
        Configuration_ConfigurationRowChanged;
      if (disposing)
        components?.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.colibriGroupControlSpecular = new GroupControl();
      this.comboBoxEditSpecular = new ComboBoxEdit();
      this.groupBoxCalibInterval = new GroupControl();
      this.spinEditCalibrationInterval = new SpinEdit();
      this.labelCalibrationRequired = new LabelControl();
      this.labelControl2 = new LabelControl();
      this.labelControlPermission = new LabelControl();
      ((System.ComponentModel.ISupportInitialize)this.colibriGroupControlSpecular)
        .BeginInit();
      this.colibriGroupControlSpecular.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.comboBoxEditSpecular
        .Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.groupBoxCalibInterval)
        .BeginInit();
      this.groupBoxCalibInterval.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.spinEditCalibrationInterval
        .Properties).BeginInit();
      this.SuspendLayout();
      // 
      // colibriGroupControlSpecular
      // 
      this.colibriGroupControlSpecular.Controls.Add(
        this.comboBoxEditSpecular);
      this.colibriGroupControlSpecular.Location =
        new System.Drawing.Point(3, 3);
      this.colibriGroupControlSpecular.Name =
        "colibriGroupControlSpecular";
      this.colibriGroupControlSpecular.Size =
        new System.Drawing.Size(129, 51);
      this.colibriGroupControlSpecular.TabIndex = 11;
      this.colibriGroupControlSpecular.Text = "Specular";
      // 
      // comboBoxEditSpecular
      // 
      this.comboBoxEditSpecular.Anchor =
          ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
          | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditSpecular.Location = new System.Drawing.Point(5, 25);
      this.comboBoxEditSpecular.Name = "comboBoxEditSpecular";
      this.comboBoxEditSpecular.Properties.Buttons.AddRange(
        new DevExpress.XtraEditors.Controls.EditorButton[] {
          new DevExpress.XtraEditors.Controls.EditorButton(
            DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditSpecular.Properties.TextEditStyle =
        DevExpress.XtraEditors.Controls.TextEditStyles
          .DisableTextEditor;
      this.comboBoxEditSpecular.Size = new System.Drawing.Size(119, 20);
      this.comboBoxEditSpecular.TabIndex = 0;
      this.comboBoxEditSpecular.SelectedIndexChanged +=
        new EventHandler(this
          .comboBoxEditSpecular_SelectedIndexChanged);
      // 
      // groupBoxCalibInterval
      // 
      this.groupBoxCalibInterval.Anchor =
          ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
          | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxCalibInterval.Controls.Add(this.spinEditCalibrationInterval);
      this.groupBoxCalibInterval.Controls.Add(this.labelCalibrationRequired);
      this.groupBoxCalibInterval.Controls.Add(this.labelControl2);
      this.groupBoxCalibInterval.Location = new System.Drawing.Point(138, 3);
      this.groupBoxCalibInterval.Name = "groupBoxCalibInterval";
      this.groupBoxCalibInterval.Size = new System.Drawing.Size(179, 51);
      this.groupBoxCalibInterval.TabIndex = 12;
      this.groupBoxCalibInterval.Text = "Calibration Interval";
      // 
      // spinEditCalibrationInterval
      // 
      this.spinEditCalibrationInterval.EditValue =
          ((object)(new decimal(new int[] {
            0,
            0,
            0,
            0})));
      this.spinEditCalibrationInterval.Location = new System.Drawing.Point(5, 25);
      this.spinEditCalibrationInterval.Name =
        "spinEditCalibrationInterval";
      this.spinEditCalibrationInterval.Properties.Buttons.AddRange(
        new DevExpress.XtraEditors.Controls.EditorButton[] {
          new DevExpress.XtraEditors.Controls.EditorButton(
            DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.spinEditCalibrationInterval.Properties.IsFloatValue = false;
      this.spinEditCalibrationInterval.Properties.Mask.EditMask = "N00";
      this.spinEditCalibrationInterval.Properties.MaxValue =
          ((decimal)(new decimal(new int[] {
            1000000000,
            0,
            0,
            0})));
      this.spinEditCalibrationInterval.Size = new System.Drawing.Size(46, 20);
      this.spinEditCalibrationInterval.TabIndex = 15;
      this.spinEditCalibrationInterval.EditValueChanged +=
        new EventHandler(this.spinEditCalibrationInterval_EditValueChanged);
      // 
      // labelCalibrationRequired
      // 
      this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
      this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
      this.labelCalibrationRequired.Location = new System.Drawing.Point(69, 28);
      this.labelCalibrationRequired.Name = "labelCalibrationRequired";
      this.labelCalibrationRequired.Size = new System
        .Drawing.Size(97, 13);
      this.labelCalibrationRequired.TabIndex = 11;
      this.labelCalibrationRequired.Text = "Calibration Required";
      // 
      // labelControl2
      // 
      this.labelControl2.Location = new System.Drawing.Point(57, 28);
      this.labelControl2.Name = "labelControl2";
      this.labelControl2.Size = new System.Drawing.Size(6, 13);
      this.labelControl2.TabIndex = 14;
      this.labelControl2.Text = "h";
      // 
      // labelControlPermission
      // 
      this.labelControlPermission.Anchor =
          ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Bottom)
          | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
      this.labelControlPermission.Appearance.ForeColor = System.Drawing.Color.Red;
      this.labelControlPermission.Appearance.Options.UseForeColor = true;
      this.labelControlPermission.Appearance.Options.UseTextOptions = true;
      this.labelControlPermission.Appearance.TextOptions.VAlignment =
        DevExpress.Utils.VertAlignment.Top;
      this.labelControlPermission.Appearance.TextOptions.WordWrap =
        DevExpress.Utils.WordWrap.NoWrap;
      this.labelControlPermission.AutoSizeMode =
        LabelAutoSizeMode.None;
      this.labelControlPermission.Location = new System.Drawing.Point(4, 60);
      this.labelControlPermission.Name = "labelControlPermission";
      this.labelControlPermission.Size = new System.Drawing.Size(319, 17);
      this.labelControlPermission.TabIndex = 7;
      this.labelControlPermission.Text =
        "License for this driver is not available!";
      // 
      // ConfigurationControl
      // 
      this.AutoScaleDimensions =
        new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode =
        System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxCalibInterval);
      this.Controls.Add(this.colibriGroupControlSpecular);
      this.Controls.Add(this.labelControlPermission);
      this.Name = "ConfigurationControl";
      this.Size = new System.Drawing.Size(320, 57);
      this.Load +=
        new System.EventHandler(this.ConfigurationControl_Load);
      ((System.ComponentModel.ISupportInitialize)this
        .colibriGroupControlSpecular).EndInit();
      this.colibriGroupControlSpecular.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)this
        .comboBoxEditSpecular.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.groupBoxCalibInterval)
        .EndInit();
      this.groupBoxCalibInterval.ResumeLayout(false);
      this.groupBoxCalibInterval.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this
        .spinEditCalibrationInterval.Properties).EndInit();
      this.ResumeLayout(false);
    }
  }
}
