using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// The optical data tab of the calibration sample editor: a title naming the ingredient(s)
    /// over a <see cref="SpectrumChart"/> that shows their omega/tau and K/S curves. The colorant
    /// alone is shown, or, in binder mode, the binder with the white and black it was calibrated
    /// with.
    /// </summary>
    public class OpticalDataChartControl : DetachableUserControl
    {
        private readonly LabelControl labelTitle;
        private readonly SpectrumChart chart;
        private bool binderMode;

        public OpticalDataChartControl()
        {
            labelTitle = new LabelControl { Dock = DockStyle.Top, Name = "labelTitle" };
            chart = new SpectrumChart
            {
                Dock = DockStyle.Fill,
                Name = "chart",
                ShowChartEvenWithoutOpticalData = true,
            };
            Controls.Add(chart);
            Controls.Add(labelTitle);
            ApplyBinderMode();
        }

        /// <summary>
        /// The name of the per-user chart settings of this tab (the designer sets one per tab).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SettingsName { get; set; }

        public SpectrumChart Chart
        {
            [DebuggerStepThrough]
            get { return chart; }
        }

        [DebuggerStepThrough]
        public SpectrumChart GetChart()
        {
            return chart;
        }

        public void SetTitle(string title)
        {
            labelTitle.Text = title;
        }

        /// <summary>
        /// In binder mode the white and black curves (the chart's second and third ingredient)
        /// are shown beside the binder; otherwise only the first ingredient is shown.
        /// </summary>
        public void SetBinderMode(bool isBinder)
        {
            binderMode = isBinder;
            ApplyBinderMode();
        }

        private void ApplyBinderMode()
        {
            chart.supressUpdate = true;
            chart.ShowColorant = true;
            chart.ShowWhite = binderMode;
            chart.ShowBlack = binderMode;
            chart.supressUpdate = false;
        }

        public void UpdateView()
        {
            chart.UpdateView();
        }
    }
}
