/*
 * Stacks ColorPreviewControl strips vertically for a standard under given spectrum conditions. The
 * top strip shows the standard's own measurement, and one strip follows for each breakdown level.
 * SetStandard stores both inputs and rebuilds. UpdateData can also be called alone, and it
 * discards the old strips before building new ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Selratia.Biz.Interfaces;

using DevExpress.XtraEditors;

namespace Selratia.Controls.UI
{
    public class MeasurementPreviewControl : XtraUserControl
    {
        private IStandard standard;

        private ISpectrumConditions spectrumConditions;

        private IContainer components;

        private readonly List<ColorPreviewControl> colorPreviewControls = new List<ColorPreviewControl>();

        public MeasurementPreviewControl()
        {
            this.InitializeComponent();
        }

        public void SetStandard(IStandard standard, ISpectrumConditions spectrumConditions)
        {
            this.standard = standard;
            this.spectrumConditions = spectrumConditions;
            this.UpdateData();
        }

        public void UpdateData()
        {
            // Children are removed before they are disposed, so no disposed control stays in
            // Controls.
            this.Controls.Clear();

            foreach (ColorPreviewControl control in this.colorPreviewControls)
            {
                control.Dispose();
            }

            this.colorPreviewControls.Clear();

            // A null standard leaves the control empty.
            if (this.standard == null)
            {
                return;
            }

            IEnumerator<IDependentStandard> breakdownLevels = this.standard.BreakdownLevelEnum;
            while (breakdownLevels.MoveNext())
            {
                IDependentStandard dStandard = breakdownLevels.Current;
                // Each dependent standard is measured under the same spectrum conditions as the
                // main one.
                ISpectrumMeas measurement = dStandard.SpectrumMeasCollection.GetMeasurement(this.spectrumConditions);
                ColorPreviewControl control = new ColorPreviewControl();
                control.Horizontal = true;
                control.SetSpectrumMeas(measurement, dStandard.BreakdownLevel);
                this.colorPreviewControls.Add(control);
            }

            ISpectrumMeas m = this.standard.SpectrumMeasCollection.GetMeasurement(this.spectrumConditions);
            ColorPreviewControl c = new ColorPreviewControl();
            c.Horizontal = true;
            // When breakdown levels exist, the top strip is given level 100; when there are none,
            // it gets no level.
            if (this.colorPreviewControls.Count > 0)
            {
                c.SetSpectrumMeas(m, 100);
            }
            else
            {
                c.SetSpectrumMeas(m);
            }

            // Inserting at index 0 makes the standard's own strip the top one.
            this.colorPreviewControls.Insert(0, c);

            int ctr = 0;
            double yCoor = 0;
            foreach (ColorPreviewControl control in this.colorPreviewControls)
            {
                // The remaining height is split evenly over the remaining strips. Example: with
                // Height 100 and 3 strips, each gets 33.33, giving y values 0, 33 and 67. Only the
                // output is rounded, so the strips cover the whole height without drift.
                double height = (this.Height - yCoor) / (this.colorPreviewControls.Count - ctr);
                control.Bounds = new Rectangle(0, (int)Math.Round(yCoor), this.Width, (int)Math.Round(height));
                yCoor += height;
                this.Controls.Add(control);
                ctr++;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MeasurementPreviewControl));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "MeasurementPreviewControl";
            this.ResumeLayout(false);
        }
    }
}
