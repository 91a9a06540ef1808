/*
 * A DevExpress settings panel that edits two fields of the first Configuration row of a
 * Spectro2GuideConfig dataset: the calibration interval and the specular component. On Load it
 * fills both combo boxes from that row, and user selections are then written straight back into
 * it. The calibration-required label and the specular controls depend on a driver looked up
 * through the hosting form each time, so they only reflect a device once the control sits on such
 * a form.
 */
using Lorvenex.Instruments.Spectro2Guide;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvleRel
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Holds the constructor argument only if it is a Spectro2GuideConfig; any other DataSet
        /// leaves this null.
        /// </summary>
        private readonly Spectro2GuideConfig configuration = null;

        private IContainer components;

        private LabelControl labelSpecularComponent;

        private LabelControl labelCalibrationInterval;

        private ComboBoxEdit comboBoxSpecularComponent;

        private ComboBoxEdit comboBoxCalibrationInterval;

        private LabelControl labelCalibrationRequired;

        private LabelControl labelControlCalibrationIntervalUnit;

        public override DataSet ConfigurationDS => this.configuration;

        /// <summary>
        /// All reads and writes target row 0, so the Configuration table must hold at least one row
        /// before Load.
        /// </summary>
        private Spectro2GuideConfig.ConfigurationRow ConfigurationRow => this.configuration.Configuration[0];

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();

            this.configuration = configuration as Spectro2GuideConfig;
        }

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            this.InitializeCalibrationInterval();

            this.InitializeSpecularComponent();
        }

        private void InitializeCalibrationInterval()
        {
            List<int> lstElements = CalibrationInterval.CompatibleElements();

            // A stored value missing from the compatible list is added so it can still be shown as
            // selected; e.g. a list of 10, 20, 40 and a stored 30 becomes 10, 20, 30, 40 after
            // sorting.
            if (!lstElements.Contains(this.ConfigurationRow.CalibrationInterval))
            {
                lstElements.Add(this.ConfigurationRow.CalibrationInterval);
            }

            lstElements.Sort();

            this.comboBoxCalibrationInterval.Properties.Items.AddRange(lstElements);

            // If this raises the interval change events, SetCalibrationInterval sees a value equal
            // to the row's and returns without writing.
            this.comboBoxCalibrationInterval.SelectedItem = this.ConfigurationRow.CalibrationInterval;

            this.UpdateGuiCalibrationRequired();
        }

        private void InitializeSpecularComponent()
        {
            this.comboBoxSpecularComponent.Properties.Items.AddRange(MeasurementConditionMode.D8Elements());

            // The handler is detached while the initial item is set, so loading does not write
            // SpecularComponent back and turn a null field into the Default id.
            this.comboBoxSpecularComponent.SelectedIndexChanged -= new EventHandler(this.OnComboBoxSpecularComponentSelectedIndexChanged);
            // Both a null field and an unknown or non-D8 id end up showing Default.
            this.comboBoxSpecularComponent.SelectedItem = this.ConfigurationRow.IsSpecularComponentNull() ? MeasurementConditionMode.Default : MeasurementConditionMode.FromIdOrDefault(this.ConfigurationRow.SpecularComponent);
            this.comboBoxSpecularComponent.SelectedIndexChanged += new EventHandler(this.OnComboBoxSpecularComponentSelectedIndexChanged);

            // With a single D8 mode there is nothing to choose, so the combo is disabled.
            this.comboBoxSpecularComponent.Enabled = this.comboBoxSpecularComponent.Properties.Items.Count > 1;

            this.UpdateSpecularComponentVisibility();
        }

        public void UpdateSpecularComponentVisibility()
        {
            EvleRelSpectroDriver currentDriver = this.CurrentDriver();

            // Both controls appear only for a D8 device; with no form or another driver type they
            // are hidden.
            if (currentDriver != null && currentDriver.IsD8Device)
            {
                this.labelSpecularComponent.Show();
                this.comboBoxSpecularComponent.Show();
            }
            else
            {
                this.labelSpecularComponent.Hide();
                this.comboBoxSpecularComponent.Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private EvleRelSpectroDriver CurrentDriver()
        {
            // Null when the control is not on a form, the form lacks IHasSpectroDriverForm, or its
            // Driver is not an EvleRelSpectroDriver.
            return (this.FindForm() as Selratia.Spectrometer.Legacy.Abstractions.IHasSpectroDriverForm)?.Driver as EvleRelSpectroDriver;
        }

        public void UpdateGuiCalibrationRequired()
        {
            // A missing driver counts as not needing calibration, which hides the label.
            this.labelCalibrationRequired.Visible = this.CurrentDriver()?.NeedsCalibration ?? false;
        }

        /// <summary>
        /// Saves the new calibration interval.
        /// </summary>
        private void SetCalibrationInterval()
        {
            // Determine if anything changed.
            string calibrationIntervalStr = this.comboBoxCalibrationInterval.EditValue?.ToString();

            // Empty or non-integer text leaves the row unchanged.
            if (string.IsNullOrEmpty(calibrationIntervalStr))
                return;

            if (!int.TryParse(calibrationIntervalStr, out int parsedInterval))
                return;

            // Negative input is stored as its absolute value, e.g. "-30" becomes 30.
            int calibrationInterval = Math.Abs(parsedInterval);

            // Returning on an equal value makes a second event for the same selection a no-op.
            if (calibrationInterval == this.ConfigurationRow.CalibrationInterval)
                return;

            // Update configuration.
            this.ConfigurationRow.CalibrationInterval = calibrationInterval;

            // Update GUI.
            this.UpdateGuiCalibrationRequired();
        }

        private void OnComboBoxCalibrationIntervalSelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetCalibrationInterval();
        }

        /// <summary>
        /// Wired to SelectedValueChanged, so this and the index handler can both run for one
        /// selection.
        /// </summary>
        private void OnComboBoxCalibrationIntervalEditValueChanged(object sender, EventArgs e)
        {
            this.SetCalibrationInterval();
        }

        private void OnComboBoxSpecularComponentSelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast relies on the item being a MeasurementConditionMode; the text editor is
            // disabled, so only list items can be chosen.
            this.ConfigurationRow.SpecularComponent = ((MeasurementConditionMode)this.comboBoxSpecularComponent.EditValue).Id;

            this.UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// Built before the constructor stores the dataset; that is fine because row access happens
        /// only from Load onward.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationControl));
            this.labelSpecularComponent = new LabelControl();
            this.labelCalibrationInterval = new LabelControl();
            this.comboBoxSpecularComponent = new ComboBoxEdit();
            this.comboBoxCalibrationInterval = new ComboBoxEdit();
            this.labelCalibrationRequired = new LabelControl();
            this.labelControlCalibrationIntervalUnit = new LabelControl();
            ((ISupportInitialize)this.comboBoxSpecularComponent.Properties).BeginInit();
            ((ISupportInitialize)this.comboBoxCalibrationInterval.Properties).BeginInit();
            this.SuspendLayout();
            //
            // labelSpecularComponent
            //
            resources.ApplyResources(this.labelSpecularComponent, "labelSpecularComponent");
            this.labelSpecularComponent.Name = "labelSpecularComponent";
            //
            // labelCalibrationInterval
            //
            resources.ApplyResources(this.labelCalibrationInterval, "labelCalibrationInterval");
            this.labelCalibrationInterval.Name = "labelCalibrationInterval";
            //
            // comboBoxSpecularComponent
            //
            resources.ApplyResources(this.comboBoxSpecularComponent, "comboBoxSpecularComponent");
            this.comboBoxSpecularComponent.Name = "comboBoxSpecularComponent";
            this.comboBoxSpecularComponent.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("comboBoxSpecularComponent.Properties.Buttons"))});
            this.comboBoxSpecularComponent.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.comboBoxSpecularComponent.SelectedIndexChanged += new EventHandler(this.OnComboBoxSpecularComponentSelectedIndexChanged);
            //
            // comboBoxCalibrationInterval
            //
            resources.ApplyResources(this.comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            this.comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            this.comboBoxCalibrationInterval.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))});
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatType = FormatType.Numeric;
            this.comboBoxCalibrationInterval.ShowToolTips = false;
            this.comboBoxCalibrationInterval.SelectedIndexChanged += new EventHandler(this.OnComboBoxCalibrationIntervalSelectedIndexChanged);
            this.comboBoxCalibrationInterval.SelectedValueChanged += new EventHandler(this.OnComboBoxCalibrationIntervalEditValueChanged);
            //
            // labelCalibrationRequired
            //
            this.labelCalibrationRequired.Appearance.ForeColor = (Color)resources.GetObject("labelCalibrationRequired.Appearance.ForeColor");
            this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
            //
            // labelControlCalibrationIntervalUnit
            //
            resources.ApplyResources(this.labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
            this.labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
            //
            // ConfigurationControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelCalibrationRequired);
            this.Controls.Add(this.labelControlCalibrationIntervalUnit);
            this.Controls.Add(this.comboBoxSpecularComponent);
            this.Controls.Add(this.comboBoxCalibrationInterval);
            this.Controls.Add(this.labelSpecularComponent);
            this.Controls.Add(this.labelCalibrationInterval);
            this.Name = "ConfigurationControl";
            this.Load += new EventHandler(this.ConfigurationControl_Load);
            ((ISupportInitialize)this.comboBoxSpecularComponent.Properties).EndInit();
            ((ISupportInitialize)this.comboBoxCalibrationInterval.Properties).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
