/*
 * Wraps a spectrum chart with spin editors for the axis ranges and check boxes for which curves to
 * show, and keeps both in step with a settings record looked up by name. Assigning SettingsName
 * loads that record into the chart and the editors while updates are suppressed. After that, each
 * editor handler pushes its value into the chart and calls UpdateView, which redraws the chart and
 * writes the current state back into the record. Chart ViewChanged events copy the chart's ranges
 * back into the spin editors.
 */
using Selratia.Controls.UI;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Selratia.Admin
{
    public enum INGREDIENT_FILTER
    {
        All,
        Binder,
        White,
        Black,
        Colorant,
        Additive,
        Effect,
        LeftOver
    }

    public partial class SpectrumChartControl : DetachableUserControl
    {
        /// <summary>
        /// Key for the settings record; both LoadUserSettings and UpdateView look the record up
        /// with it.
        /// </summary>
        string settingsName;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SettingsName
        {
            [DebuggerStepThrough]
            get { return settingsName; }
            set
            {
                // The setter reloads at once, so assigning a name replaces the current ranges and
                // visibility with the stored ones.
                settingsName = value;
                LoadUserSettings();
            }
        }

        /// <summary>
        /// Set only while LoadUserSettings fills the editors. Those assignments fire handlers that
        /// call UpdateView, which returns early, so a half-loaded state is never written back into
        /// the record.
        /// </summary>
        bool supressUpdate;
        bool showOverWhite = true;
        bool showOverBlack = true;
        bool showPredicted = true;
        /// <summary>
        /// Height from the designer layout, kept so that expanding can restore the legend after
        /// collapsing set it to 0.
        /// </summary>
        readonly int panelLegendHeight;

        public SpectrumChartControl()
        {
            InitializeComponent();

            C5.Windows.Utils.DevExpressHelperWin.SetImagesFromSkin(this.checkEditExpand);
            // Must follow InitializeComponent, because panelLegend exists only after that call.
            panelLegendHeight = this.panelLegend.Height;
        }

        private void SpectrumChartControl_Load(object sender, EventArgs e)
        {
            // Skipped in the designer because UpdateView reads the user settings.
            if (!this.DesignMode)
            {
                UpdateView();
            }
        }

        private void LoadUserSettings()
        {
            this.supressUpdate = true;
            // The chart's own flag is raised for the same span and lowered just before this
            // control's flag.
            chart.supressUpdate = true;
            var config = Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.GetCSESpectrumChartConfig(settingsName);

            showOverWhite = config.CSESpectrum_ShowStandardOverWhite;
            showOverBlack = config.CSESpectrum_ShowStandardOverBlack;
            showPredicted = config.CSESpectrum_ShowPredictedOverWhite;

            chart.XMin = config.CSESpectrum_Xmin;
            chart.XMax = config.CSESpectrum_Xmax;
            chart.YMinLeft = config.CSESpectrum_Ymin;
            chart.YMaxLeft = config.CSESpectrum_Ymax;
            chart.ShowOverWhiteSpectraStandard = showOverWhite;
            chart.ShowOverBlackSpectraStandard = showOverBlack;
            // A predicted curve shows only when its background and the predicted flag are both on;
            // with showOverWhite true and showPredicted false, the over-white predicted curve is
            // hidden.
            chart.ShowOverWhiteSpectraPredicted = showOverWhite && showPredicted;
            chart.ShowOverBlackSpectraPredicted = showOverBlack && showPredicted;
            // Values are set as strings; the handlers read them back with EditValue.ToString and
            // double.Parse, so strings and doubles both work.
            this.spinEditXMin.EditValue = chart.XMin.ToString();
            this.spinEditXMax.EditValue = chart.XMax.ToString();
            this.spinEditYMin.EditValue = chart.YMinLeft.ToString();
            this.spinEditYMax.EditValue = chart.YMaxLeft.ToString();
            this.checkBoxShowOverWhite.Checked = showOverWhite;
            this.checkBoxShowOverBlack.Checked = showOverBlack;
            // Loaded from the over-white predicted setting alone; UpdateView writes this one box
            // into both predicted settings.
            this.checkBoxShowPredicted.Checked = config.CSESpectrum_ShowPredictedOverWhite;
            this.checkBoxShowSelected.Checked = config.CSESpectrum_ShowSelected;
            this.checkEditExpand.Checked = config.CSESpectrum_IsExpanded;
            chart.supressUpdate = false;
            this.supressUpdate = false;
            // Subscribed only after the editors hold the loaded values.
            chart.ViewChanged += chart_ViewChanged;
        }

        [DebuggerStepThrough]
        public Selratia.Controls.UI.SpectrumChart GetChart()
        {
            return chart;
        }

        public void UpdateView()
        {

            // Early exit used while settings are being loaded.
            if (this.supressUpdate)
            {
                return;
            }

            // Update height of legend panel when expand is toggled
            this.panelLegend.Height = checkEditExpand.Checked ? panelLegendHeight : 0;
            chart.UpdateView();

            // Copies the chart ranges and all check box states into the record for settingsName.
            var config = Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.GetCSESpectrumChartConfig(settingsName);
            config.CSESpectrum_Xmin = chart.XMin;
            config.CSESpectrum_Xmax = chart.XMax;
            config.CSESpectrum_Ymin = chart.YMinLeft;
            config.CSESpectrum_Ymax = chart.YMaxLeft;
            config.CSESpectrum_ShowStandardOverWhite = this.checkBoxShowOverWhite.Checked;
            config.CSESpectrum_ShowStandardOverBlack = this.checkBoxShowOverBlack.Checked;
            config.CSESpectrum_ShowPredictedOverWhite = this.checkBoxShowPredicted.Checked;
            config.CSESpectrum_ShowPredictedOverBlack = this.checkBoxShowPredicted.Checked;
            config.CSESpectrum_ShowSelected = this.checkBoxShowSelected.Checked;
            config.CSESpectrum_IsExpanded = this.checkEditExpand.Checked;
        }

        private void checkEditExpand_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void spinEditXMin_EditValueChanged(object sender, EventArgs e)
        {
            chart.XMin = double.Parse(this.spinEditXMin.EditValue.ToString());
            UpdateView();
            // Keeps XMax at least 5 above XMin. For example, XMin 400 makes 405 the lowest XMax.
            this.spinEditXMax.Properties.MinValue = (decimal)chart.XMin + 5;
        }

        private void spinEditXMax_EditValueChanged(object sender, EventArgs e)
        {
            chart.XMax = double.Parse(this.spinEditXMax.EditValue.ToString());
            UpdateView();
            // Mirror rule: XMax 700 makes 695 the highest XMin.
            this.spinEditXMin.Properties.MaxValue = (decimal)chart.XMax - 5;
        }

        private void spinEditYMin_EditValueChanged(object sender, EventArgs e)
        {
            chart.YMinLeft = double.Parse(this.spinEditYMin.EditValue.ToString());
            UpdateView();
            // The Y axes keep a gap of at least 1. For example, YMin 20 makes 21 the lowest YMax.
            this.spinEditYMax.Properties.MinValue = (decimal)chart.YMinLeft + 1;
        }

        private void spinEditYMax_EditValueChanged(object sender, EventArgs e)
        {
            chart.YMaxLeft = double.Parse(this.spinEditYMax.EditValue.ToString());
            UpdateView();
            this.spinEditYMin.Properties.MaxValue = (decimal)chart.YMaxLeft - 1;
        }

        private void checkBoxShowOverWhite_CheckedChanged(object sender, EventArgs e)
        {
            showOverWhite = checkBoxShowOverWhite.Checked;
            chart.ShowOverWhiteSpectraStandard = showOverWhite;
            chart.ShowOverWhiteSpectraPredicted = showOverWhite && showPredicted;
            UpdateView();
        }

        private void checkBoxShowOverBlack_CheckedChanged(object sender, EventArgs e)
        {
            showOverBlack = checkBoxShowOverBlack.Checked;
            chart.ShowOverBlackSpectraStandard = showOverBlack;
            chart.ShowOverBlackSpectraPredicted = showOverBlack && showPredicted;
            UpdateView();
        }

        /// <summary>
        /// Like the other visibility handlers, this calls UpdateView. Toggling this box changes the
        /// predicted curves on the chart, redraws the chart and writes the config.
        /// </summary>
        private void checkBoxShowPredicted_CheckedChanged(object sender, EventArgs e)
        {
            showPredicted = checkBoxShowPredicted.Checked;
            chart.ShowOverWhiteSpectraPredicted = showOverWhite && showPredicted;
            chart.ShowOverBlackSpectraPredicted = showOverBlack && showPredicted;
            UpdateView();
        }

        private void checkBoxShowSelected_CheckedChanged(object sender, EventArgs e)
        {
            // The sender cast relies on this handler being wired only to checkBoxShowSelected.
            chart.ShowSelectedOnly = (sender as DevExpress.XtraEditors.CheckEdit).Checked;
            UpdateView();
        }

        /// <summary>
        /// Each assignment that changes an editor's value fires that editor's EditValueChanged
        /// handler. The handler sets the same value on the chart and calls UpdateView, so a range
        /// change made on the chart is also written into the settings record.
        /// </summary>
        private void chart_ViewChanged(object sender, EventArgs e)
        {
            this.spinEditXMin.EditValue = chart.XMin;
            this.spinEditXMax.EditValue = chart.XMax;
            this.spinEditYMin.EditValue = chart.YMinLeft;
            this.spinEditYMax.EditValue = chart.YMaxLeft;
        }
    }
}
