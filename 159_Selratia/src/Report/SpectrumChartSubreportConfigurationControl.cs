/*
 * Loads one row of SpectrumChartSettingsDS into five editors when SpectrumChartSettingsDs is
 * assigned, and writes the editors back into the same data set when Apply runs, replacing the row
 * it held. The auto zoom check box decides whether the MinY and MaxY editors can be used, through
 * UpdateRangeEnabled, which both the property setter and the check box's CheckedChanged handler
 * call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using Selratia.Biz.Datasets;
using Selratia.Localization.Abstractions;

namespace Selratia.Report
{
    /// <summary>
    /// Edits a report's spectrum chart settings (SpectrumChartSettingsDS, one row): the number of
    /// spectra drawn, automatic zoom of the ordinate or a fixed range MinY..MaxY, and the legend.
    /// The subreport reads the other values only when MaxSpectra is set; Apply always writes them all.
    /// </summary>
    public class SpectrumChartSubreportConfigurationControl : ReportConfigurationControl
    {
        /// <summary>
        /// Starts as an empty data set, so Apply on a control whose property was never assigned
        /// still has a table to write into.
        /// </summary>
        private SpectrumChartSettingsDS spectrumChartSettingsDs = new SpectrumChartSettingsDS();

        private LabelControl labelControlMaxSpectra;
        private SpinEdit spinEditMaxSpectra;
        private CheckEdit checkEditAutoZoom;
        private LabelControl labelControlMinY;
        private SpinEdit spinEditMinY;
        private LabelControl labelControlMaxY;
        private SpinEdit spinEditMaxY;
        private CheckEdit checkEditShowLegend;

        public SpectrumChartSubreportConfigurationControl()
        {
            InitializeComponent();
        }

        public override void Apply()
        {
            base.Apply();

            // Clearing first keeps the table at exactly one row however often Apply runs, and that
            // row is the one the setter reads back at index 0.
            spectrumChartSettingsDs.SpectrumChartSettings.Clear();
            // The spin edits hold decimals; MaxSpectra is limited to whole numbers from 0 to 1000
            // in InitializeComponent, so the int cast drops nothing.
            spectrumChartSettingsDs.SpectrumChartSettings.AddSpectrumChartSettingsRow(
                (int)spinEditMaxSpectra.Value,
                checkEditAutoZoom.Checked,
                (double)spinEditMinY.Value,
                (double)spinEditMaxY.Value,
                checkEditShowLegend.Checked);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpectrumChartSettingsDS SpectrumChartSettingsDs
        {
            get { return spectrumChartSettingsDs; }
            set
            {
                spectrumChartSettingsDs = value;

                // Without a stored row the subreport's defaults show: 0 to 100, no auto zoom, no legend.
                int maxSpectra = 1;
                bool autoZoom = false;
                double minY = 0;
                double maxY = 100;
                bool showLegend = false;
                if (spectrumChartSettingsDs != null && spectrumChartSettingsDs.SpectrumChartSettings.Count > 0)
                {
                    SpectrumChartSettingsDS.SpectrumChartSettingsRow row = spectrumChartSettingsDs.SpectrumChartSettings[0];
                    // Each column is checked for null on its own, so a row with only some values
                    // stored keeps the defaults above for the rest; a null AutoZoom or ShowLegend
                    // counts as false.
                    maxSpectra = row.IsMaxSpectraNull() ? maxSpectra : row.MaxSpectra;
                    autoZoom = !row.IsAutoZoomNull() && row.AutoZoom;
                    minY = row.IsMinYNull() ? minY : row.MinY;
                    maxY = row.IsMaxYNull() ? maxY : row.MaxY;
                    showLegend = !row.IsShowLegendNull() && row.ShowLegend;
                }

                spinEditMaxSpectra.Value = maxSpectra;
                checkEditAutoZoom.Checked = autoZoom;
                spinEditMinY.Value = (decimal)minY;
                spinEditMaxY.Value = (decimal)maxY;
                checkEditShowLegend.Checked = showLegend;
                // Called directly because assigning Checked raises CheckedChanged only when the
                // value changes, and an unchanged check box would otherwise leave the range
                // editors as they were.
                UpdateRangeEnabled();
            }
        }

        private void checkEditAutoZoom_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRangeEnabled();
        }

        /// <summary>
        /// The fixed range is used only without automatic zoom.
        /// </summary>
        private void UpdateRangeEnabled()
        {
            spinEditMinY.Enabled = !checkEditAutoZoom.Checked;
            spinEditMaxY.Enabled = !checkEditAutoZoom.Checked;
        }

        /// <summary>
        /// Builds the editors with localized captions inside scrollableArea; the MaxY editor starts
        /// at 100, matching the setter's default, and the auto zoom box is wired to
        /// checkEditAutoZoom_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            Literals lit = Literals.Instance;
            this.labelControlMaxSpectra = new LabelControl();
            this.spinEditMaxSpectra = new SpinEdit();
            this.checkEditAutoZoom = new CheckEdit();
            this.labelControlMinY = new LabelControl();
            this.spinEditMinY = new SpinEdit();
            this.labelControlMaxY = new LabelControl();
            this.spinEditMaxY = new SpinEdit();
            this.checkEditShowLegend = new CheckEdit();
            ((ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            this.SuspendLayout();

            this.labelControlMaxSpectra.Location = new Point(5, 8);
            this.labelControlMaxSpectra.Name = "labelControlMaxSpectra";
            this.labelControlMaxSpectra.Text = lit.GetLiteral("MAX_SPECTRA");
            this.spinEditMaxSpectra.Location = new Point(150, 5);
            this.spinEditMaxSpectra.Name = "spinEditMaxSpectra";
            this.spinEditMaxSpectra.Properties.IsFloatValue = false;
            this.spinEditMaxSpectra.Properties.MinValue = 0;
            this.spinEditMaxSpectra.Properties.MaxValue = 1000;
            this.spinEditMaxSpectra.Width = 80;

            this.checkEditAutoZoom.Location = new Point(5, 32);
            this.checkEditAutoZoom.Name = "checkEditAutoZoom";
            this.checkEditAutoZoom.Properties.Caption = lit.GetLiteral("AUTO_ZOOM");
            this.checkEditAutoZoom.Width = 225;
            this.checkEditAutoZoom.CheckedChanged += new EventHandler(this.checkEditAutoZoom_CheckedChanged);

            this.labelControlMinY.Location = new Point(5, 60);
            this.labelControlMinY.Name = "labelControlMinY";
            this.labelControlMinY.Text = lit.GetLiteral("MIN_Y");
            this.spinEditMinY.Location = new Point(150, 57);
            this.spinEditMinY.Name = "spinEditMinY";
            this.spinEditMinY.Properties.MinValue = -1000;
            this.spinEditMinY.Properties.MaxValue = 1000;
            this.spinEditMinY.Width = 80;

            this.labelControlMaxY.Location = new Point(5, 86);
            this.labelControlMaxY.Name = "labelControlMaxY";
            this.labelControlMaxY.Text = lit.GetLiteral("MAX_Y");
            this.spinEditMaxY.Location = new Point(150, 83);
            this.spinEditMaxY.Name = "spinEditMaxY";
            this.spinEditMaxY.Properties.MinValue = -1000;
            this.spinEditMaxY.Properties.MaxValue = 1000;
            this.spinEditMaxY.Value = 100;
            this.spinEditMaxY.Width = 80;

            this.checkEditShowLegend.Location = new Point(5, 110);
            this.checkEditShowLegend.Name = "checkEditShowLegend";
            this.checkEditShowLegend.Properties.Caption = lit.GetLiteral("SHOW_LEGEND");
            this.checkEditShowLegend.Width = 225;

            this.scrollableArea.Controls.Add(this.labelControlMaxSpectra);
            this.scrollableArea.Controls.Add(this.spinEditMaxSpectra);
            this.scrollableArea.Controls.Add(this.checkEditAutoZoom);
            this.scrollableArea.Controls.Add(this.labelControlMinY);
            this.scrollableArea.Controls.Add(this.spinEditMinY);
            this.scrollableArea.Controls.Add(this.labelControlMaxY);
            this.scrollableArea.Controls.Add(this.spinEditMaxY);
            this.scrollableArea.Controls.Add(this.checkEditShowLegend);
            this.scrollableArea.MinimumSize = new Size(254, 140);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SpectrumChartSubreportConfigurationControl";
            ((ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
