/*
 * Wraps a QcSpectrumChartStatic chart in a user control and adds a collapsible panel of check
 * boxes, spin editors and a legend-position combo that drive the chart's display flags and axis
 * ranges. Calls that set data or take images pass straight through to the inner chart. Each
 * control handler copies its value into the chart and calls UpdateView, which redraws and, when a
 * settings name is set, copies the ranges and control states into the named settings object;
 * assigning SettingsName runs LoadUserSettings, which copies the other way. The supressUpdate flag
 * is shared by these paths so that writing to controls from code does not redraw or write back
 * mid-load. Mouse handlers add NPlot interactions on a Ctrl or Shift press, remove them on
 * release, and copy the resulting axis ranges into the spin editors.
 */
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls;
using Selratia.UI.Charts;
using C5;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Selratia.Controls
{
    public class QCSpectrumChart : Selratia.Controls.UI.DetachableUserControl, Selratia.Print.IRepaintable
    {
        /// <summary>
        /// While true, UpdateView returns at once and the four spin-editor handlers ignore value
        /// changes. Check box and combo handlers still run and still push their values into the
        /// chart; only the redraw and the write-back are skipped.
        /// </summary>
        private bool supressUpdate;

        /// <summary>
        /// Key for the per-chart settings object. Null or empty means settings are neither loaded
        /// nor written back.
        /// </summary>
        private string settingsName = null;
        /// <summary>
        /// The same set reference is also handed to the inner chart, so both always hold one
        /// instance.
        /// </summary>
        private System.Collections.Generic.HashSet<System.Guid> selectedSampleOids = null;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.PanelControl panelLegend;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowAll;
        private DevExpress.XtraEditors.CheckEdit checkBoxSampleOverBlack;
        private DevExpress.XtraEditors.CheckEdit checkBoxSampleOverWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxStdOverBlack;
        private DevExpress.XtraEditors.CheckEdit checkBoxStdOverWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxHighlightSelected;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.PanelControl panelOverBlack;
        private DevExpress.XtraEditors.PanelControl panelWhite;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowBG;
        private DevExpress.XtraEditors.PanelControl panelBar;
        private DevExpress.XtraEditors.LabelControl labelSpectrumRange;
        private DevExpress.XtraEditors.LabelControl label5;
        private Selratia.Controls.UI.SnapSpinEdit spinEditYMax;
        private Selratia.Controls.UI.SnapSpinEdit spinEditYMin;
        private Selratia.Controls.UI.SnapSpinEdit spinEditXMax;
        private Selratia.Controls.UI.SnapSpinEdit spinEditXMin;
        private DevExpress.XtraEditors.CheckEdit checkEditExpand;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private Selratia.UI.Charts.QcSpectrumChartStatic qcSpectrumChartStatic;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLegendPosition;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.CheckEdit checkBoxShowLegend;
        private DevExpress.XtraEditors.CheckEdit checkBoxAbsorbanceInsteadOfTransmittance;
        private DevExpress.XtraEditors.CheckEdit checkEditAutoZoom;
        
        /// <summary>
        /// The plot-surface events are hooked after InitializeComponent because
        /// qcSpectrumChartStatic, and with it plotSurface2D1, only exists once that call has run.
        /// </summary>
        public QCSpectrumChart()
            : base()
        {
            InitializeComponent();
            this.qcSpectrumChartStatic.plotSurface2D1.DoubleClick += plotSurface2D1_DoubleClick;
            this.qcSpectrumChartStatic.plotSurface2D1.KeyUp += plotSurface2D1_KeyUp;
            this.qcSpectrumChartStatic.plotSurface2D1.MouseDown += plotSurface2D1_MouseDown;
            this.qcSpectrumChartStatic.plotSurface2D1.MouseUp += plotSurface2D1_MouseUp;
            this.qcSpectrumChartStatic.plotSurface2D1.MouseEnter += plotSurface2D1_MouseEnter;
            C5.Windows.Utils.DevExpressHelperWin.SetImagesFromSkin(this.checkEditExpand);
        }

        /// <summary>
        /// Applies the stored ranges straight to the chart, then sets the controls. Their change
        /// handlers push each flag into the chart, while their UpdateView calls return early
        /// because of the flag. The spin editors are synced last from the chart's ranges.
        /// </summary>
        private void LoadUserSettings()
        {
            // Needed before any Checked assignment: without it, setting checkBoxHighlightSelected
            // would run UpdateView, which writes every control's current, not yet loaded, value
            // into the same settings object and overwrites the stored values still to be read.
            supressUpdate = true;

            if (!string.IsNullOrEmpty(settingsName))
            {
                UserSettings.CMSpectrumChartConfig userSettingsObject = UserSettings.Instance.GetCMSpectrumChartConfig(settingsName);

                this.qcSpectrumChartStatic.XMin = userSettingsObject.CMSpectrum_Xmin;
                this.qcSpectrumChartStatic.XMax = userSettingsObject.CMSpectrum_Xmax;
                this.qcSpectrumChartStatic.YMin = userSettingsObject.CMSpectrum_Ymin;
                this.qcSpectrumChartStatic.YMax = userSettingsObject.CMSpectrum_Ymax;
                
                this.checkBoxHighlightSelected.Checked = userSettingsObject.CMSpectrum_HighlightSelected;
                this.checkBoxShowAll.Checked = userSettingsObject.CMSpectrum_ShowAll;

                this.checkEditAutoZoom.Checked = userSettingsObject.CMSpectrum_AutoZoom;

                this.checkBoxStdOverWhite.Checked = userSettingsObject.CMSpectrum_ShowStandardOverWhite;
                this.checkBoxStdOverBlack.Checked = userSettingsObject.CMSpectrum_ShowStandardOverBlack;
                this.checkBoxSampleOverWhite.Checked = userSettingsObject.CMSpectrum_ShowPhysicalOverWhite;
                this.checkBoxSampleOverBlack.Checked = userSettingsObject.CMSpectrum_ShowPhysicalOverBlack;
                this.checkBoxShowBG.Checked = userSettingsObject.CMSpectrum_ShowBackground;
                this.checkEditExpand.Checked = userSettingsObject.CMSpectrum_IsExpanded;

                this.checkBoxShowLegend.Checked = userSettingsObject.CMSpectrum_ShowLegend;
                // The stored int is formatted with the invariant culture to match the combo's item
                // strings, because UpdateView and the combo handler read it back with int.Parse.
                this.comboBoxEditLegendPosition.EditValue = userSettingsObject.CMSpectrum_LegendPosition.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // UpdateMinMaxValues restores the flag it found, so the spin editors are set while
                // suppression is still on.
                UpdateMinMaxValues();
            }

            // Cleared on both paths, including when no settings name is set.
            supressUpdate = false;
        }

        #region Interface IQCSpectrumChart Members
        /// <summary>
        /// The data and image members below forward unchanged to the inner chart and do not call
        /// UpdateView themselves.
        /// </summary>
        public void SetResult(IResult result, IResultSequence resultSequence, ILimit limit, ISlot slot)
        {
            this.qcSpectrumChartStatic.SetResult(result, resultSequence, limit, slot);
        }

        public void SetResult(IResult result, IResultSequence resultSequence, ILimit limit, ISlot slot, bool showInactiveSamples, ResultSequenceListFilter filter)
        {
            this.qcSpectrumChartStatic.SetResult(result, resultSequence, limit, slot, showInactiveSamples, filter);
        }

        public void SetPhysicalSamples(ISlot slot, System.Collections.Generic.IList<ISample> sampleList, System.Collections.Generic.IList<int> indexes, ISample sample, int selectedIndex)
        {
            this.qcSpectrumChartStatic.SetPhysicalSamples(slot, sampleList, indexes, sample, selectedIndex);
        }

        public void SetMeasurements(ISpectrumMeas standardMeas, System.Collections.Generic.List<ISpectrumMeas> sampleMeasList)
        {
            this.qcSpectrumChartStatic.SetMeasurements(standardMeas, sampleMeasList);
        }

        public System.Drawing.Image GetImage()
        {
            return this.qcSpectrumChartStatic.GetImage();
        }

        public System.Drawing.Bitmap GetImage(int width, int height)
        {
            return this.qcSpectrumChartStatic.GetImage(width, height);
        }

        public void Clear()
        {
            this.qcSpectrumChartStatic.Clear();
        }

        /// <summary>
        /// A null label leaves the current text unchanged. An empty string is still applied.
        /// </summary>
        public void SetStandardLabelText(string labelText)
        {
            if (labelText != null)
            {
                label1.Text = labelText;
            }
        }

        #endregion

        #region Properties

        [System.ComponentModel.Category("QCSpectrumChart")]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsReflectance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.qcSpectrumChartStatic.IsReflectance;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.qcSpectrumChartStatic.IsReflectance = value;
            }
        }

        [System.ComponentModel.Category("QCSpectrumChart")]
        [System.ComponentModel.DefaultValue(null)]
        public string SettingsName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.settingsName;
            }
            // Every assignment reloads, even when the name is the same as before.
            set
            {
                this.settingsName = value;
                this.LoadUserSettings();
            }
        }

        [System.ComponentModel.Category("QCSpectrumChart")]
        [System.ComponentModel.DefaultValue(false)]
        public bool PrintMode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.qcSpectrumChartStatic.PrintMode;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                this.qcSpectrumChartStatic.PrintMode = value;
            }
        }

        /// <summary>
        /// Gets or sets shows legend of each plotted item or not
        /// </summary>

        [System.ComponentModel.Category("Chart: Common")]
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowLegend
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.qcSpectrumChartStatic.ShowLegend;
            }
            set
            {
                this.qcSpectrumChartStatic.ShowLegend = value;
            }
        }

        [System.ComponentModel.Category("Chart: Common")]
        [System.ComponentModel.DefaultValue(null)]
        public string Title
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.qcSpectrumChartStatic.Title;
            }
            set
            {
                this.qcSpectrumChartStatic.Title = value;
            }
        }

        /// <summary>
        /// Hidden from designer serialization because the set is runtime data.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.HashSet<System.Guid> SelectedSampleOids
        {
            get
            {
                return selectedSampleOids;
            }
            // The setter compares by reference, so only a different set instance triggers the
            // update. Changing the contents of the current set in place does not redraw.
            set
            {
                if (!object.ReferenceEquals(selectedSampleOids, value))
                {
                    selectedSampleOids = value;
                    qcSpectrumChartStatic.SelectedSampleOids = value;
                    this.UpdateView();
                }
            }
        }
        #endregion

        #region View


        /// <summary>
        /// Central refresh used by almost every handler. It lays out the panel, lets the chart
        /// rebuild, syncs the two dependent controls, records the state under the settings name,
        /// and repaints.
        /// </summary>
        private void UpdateView()
        {
            if (supressUpdate) return;

            // 90 shows the settings panel and 0 collapses it completely.
            this.panelLegend.Height = this.checkEditExpand.Checked ? 90 : 0;

            this.qcSpectrumChartStatic.UpdateView();

            // This reads chart state produced by the UpdateView call just before it, so it must
            // come after that call.
            this.checkBoxStdOverBlack.Visible = qcSpectrumChartStatic.StdOverBlackVisible;
            // Absorbance can only be chosen in non-reflectance mode.
            this.checkBoxAbsorbanceInsteadOfTransmittance.Enabled = !this.qcSpectrumChartStatic.IsReflectance;

            // Writes the chart ranges and every control state into the settings object returned
            // for this name, the reverse of LoadUserSettings.
            if (!string.IsNullOrEmpty(settingsName))
            {
                UserSettings.CMSpectrumChartConfig userSettingsObject = UserSettings.Instance.GetCMSpectrumChartConfig(settingsName);

                userSettingsObject.CMSpectrum_Xmin = this.qcSpectrumChartStatic.XMin;
                userSettingsObject.CMSpectrum_Xmax = this.qcSpectrumChartStatic.XMax;
                userSettingsObject.CMSpectrum_Ymin = this.qcSpectrumChartStatic.YMin;
                userSettingsObject.CMSpectrum_Ymax = this.qcSpectrumChartStatic.YMax;

                userSettingsObject.CMSpectrum_HighlightSelected = this.checkBoxHighlightSelected.Checked;
                userSettingsObject.CMSpectrum_ShowAll = this.checkBoxShowAll.Checked;
                userSettingsObject.CMSpectrum_AutoZoom = this.checkEditAutoZoom.Checked;

                userSettingsObject.CMSpectrum_ShowBackground = this.checkBoxShowBG.Checked;
                userSettingsObject.CMSpectrum_IsExpanded = this.checkEditExpand.Checked;

                userSettingsObject.CMSpectrum_ShowStandardOverWhite = this.checkBoxStdOverWhite.Checked;
                userSettingsObject.CMSpectrum_ShowStandardOverBlack = this.checkBoxStdOverBlack.Checked;
                userSettingsObject.CMSpectrum_ShowPhysicalOverWhite = this.checkBoxSampleOverWhite.Checked;
                userSettingsObject.CMSpectrum_ShowPhysicalOverBlack = this.checkBoxSampleOverBlack.Checked;

                userSettingsObject.CMSpectrum_ShowLegend = this.checkBoxShowLegend.Checked;
                // Requires the combo to hold a numeric string, the same format LoadUserSettings
                // writes into it.
                userSettingsObject.CMSpectrum_LegendPosition = int.Parse((string)comboBoxEditLegendPosition.EditValue);
            }

            this.qcSpectrumChartStatic.plotSurface2D1.Refresh();
        }

        /// <summary>
        /// Copies the chart's four range values into the spin editors as strings while suppressed,
        /// so their handlers do not re-apply them. The previous flag value is restored, not
        /// cleared, so a call made inside LoadUserSettings stays suppressed. ToString here and
        /// double.Parse in the handlers both use the current culture, so the values round-trip.
        /// </summary>
        private void UpdateMinMaxValues()
        {
            bool updateSupp = supressUpdate;
            supressUpdate = true;

            double XMin = qcSpectrumChartStatic.XMin;
            this.spinEditXMin.EditValue = XMin.ToString();
            double XMax = qcSpectrumChartStatic.XMax;
            this.spinEditXMax.EditValue = XMax.ToString();
            double YMin = qcSpectrumChartStatic.YMin;
            this.spinEditYMin.EditValue = YMin.ToString();
            double YMax = qcSpectrumChartStatic.YMax;
            this.spinEditYMax.EditValue = YMax.ToString();

            supressUpdate = updateSupp;
        }
        #endregion

        #region Events
        /// <summary>
        /// Home drops any drag or rubber-band interaction left on the surface and redraws.
        /// </summary>
        internal void plotSurface2D1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Home)
            {
                this.ClearAllInteractions();
                this.UpdateView();
            }
        }

        /// <summary>
        /// Giving the surface focus on mouse enter lets keys such as Home reach it without a click
        /// first.
        /// </summary>
        void plotSurface2D1_MouseEnter(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.plotSurface2D1.Select();
        }

        /// <summary>
        /// Each interaction is removed and its reference nulled, so the next Ctrl or Shift press in
        /// MouseDown creates and adds a fresh one.
        /// </summary>
        private void ClearAllInteractions()
        {
            this.qcSpectrumChartStatic.plotSurface2D1.RemoveInteraction(this.qcSpectrumChartStatic.HorizontalDrag);
            this.qcSpectrumChartStatic.HorizontalDrag = null;
            this.qcSpectrumChartStatic.plotSurface2D1.RemoveInteraction(this.qcSpectrumChartStatic.VerticalDrag);
            this.qcSpectrumChartStatic.VerticalDrag = null;
            this.qcSpectrumChartStatic.plotSurface2D1.RemoveInteraction(this.qcSpectrumChartStatic.RubberBandSelection);
            this.qcSpectrumChartStatic.RubberBandSelection = null;
        }

        /// <summary>
        /// A drag or rubber-band zoom changes the axis world ranges, so they are copied into the
        /// spin editors. The flag is not set here: each assignment runs that editor's handler,
        /// which sets the chart range, calls UpdateView and moves the partner's bound. For example,
        /// a new X minimum of 450 sets spinEditXMax's minimum to 460.
        /// </summary>
        private void plotSurface2D1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ClearAllInteractions();

            // An axis that is null leaves its two editors unchanged.
            if (this.qcSpectrumChartStatic.plotSurface2D1.XAxis1 != null)
            {
                this.spinEditXMin.EditValue = this.qcSpectrumChartStatic.plotSurface2D1.XAxis1.WorldMin;
                this.spinEditXMax.EditValue = this.qcSpectrumChartStatic.plotSurface2D1.XAxis1.WorldMax;
            }

            if (this.qcSpectrumChartStatic.plotSurface2D1.YAxis1 != null)
            {
                this.spinEditYMin.EditValue = this.qcSpectrumChartStatic.plotSurface2D1.YAxis1.WorldMin;
                this.spinEditYMax.EditValue = this.qcSpectrumChartStatic.plotSurface2D1.YAxis1.WorldMax;
            }
        }

        /// <summary>
        /// Ctrl adds horizontal and vertical drag interactions, and Shift adds rubber-band
        /// selection. Each is created only while its reference is null, so repeated presses do not
        /// add duplicates. DoMouseDown passes this same press to the surface so the interactions
        /// just added receive it. With Ctrl and Shift held together, both blocks run and
        /// DoMouseDown is called twice.
        /// </summary>
        private void plotSurface2D1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
            {
                this.Select();
                this.Focus();
                {

                    if (this.qcSpectrumChartStatic.HorizontalDrag == null)
                    {
                        this.qcSpectrumChartStatic.HorizontalDrag = new NPlot.Windows.PlotSurface2D.Interactions.HorizontalDrag();
                        this.qcSpectrumChartStatic.plotSurface2D1.AddInteraction(this.qcSpectrumChartStatic.HorizontalDrag);
                    }

                    if (this.qcSpectrumChartStatic.VerticalDrag == null)
                    {
                        this.qcSpectrumChartStatic.VerticalDrag = new NPlot.Windows.PlotSurface2D.Interactions.VerticalDrag();
                        this.qcSpectrumChartStatic.plotSurface2D1.AddInteraction(this.qcSpectrumChartStatic.VerticalDrag);
                    }

                    this.qcSpectrumChartStatic.plotSurface2D1.DoMouseDown(e);
                }
            }

            if ((Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
            {
                this.Select();
                this.Focus();
                {
                    if (this.qcSpectrumChartStatic.RubberBandSelection == null)
                    {
                        this.qcSpectrumChartStatic.RubberBandSelection = new NPlot.Windows.PlotSurface2D.Interactions.RubberBandSelection();
                        this.qcSpectrumChartStatic.plotSurface2D1.AddInteraction(this.qcSpectrumChartStatic.RubberBandSelection);
                    }

                    this.qcSpectrumChartStatic.plotSurface2D1.DoMouseDown(e);
                }
            }
        }

        /// <summary>
        /// Ctrl+double-click hands the chart image to the PNG save helper and leaves the ranges
        /// alone. A plain double-click resets the view to X 380 to 730 and Y 0 to 1 for absorbance
        /// or 0 to 100 for transmittance. It then syncs the editors under suppression, so their
        /// handlers do not fire, and redraws once.
        /// </summary>
        private void plotSurface2D1_DoubleClick(object sender, EventArgs e)
        {
            if ((Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
            {
                C5.Windows.Utils.
                    PNGSaver.AskForNameAndSave(qcSpectrumChartStatic.GetImage());
                return;
            }

            this.qcSpectrumChartStatic.XMin = 380;
            this.qcSpectrumChartStatic.XMax = 730;
            this.qcSpectrumChartStatic.YMin = 0;
            this.qcSpectrumChartStatic.YMax = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? 1 : 100;

            UpdateMinMaxValues();

            this.UpdateView();
        }

        /// <summary>
        /// In the designer nothing is drawn. At runtime the first UpdateView sets the panel height
        /// and, if a settings name is set, records the state.
        /// </summary>
        private void QCSpectrumChart_Load(object sender, EventArgs e)
        {
            if (this.DesignMode) return;
            this.UpdateView();
        }

        /// <summary>
        /// This and the next three handlers follow the same pattern: copy one display flag into the
        /// chart, then redraw.
        /// </summary>
        private void checkBoxStdOverWhite_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.StdOverWhite = checkBoxStdOverWhite.Checked;
            this.UpdateView();
        }

        private void checkBoxStdOverBlack_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.StdOverBlack = checkBoxStdOverBlack.Checked;
            this.UpdateView();
        }

        private void checkBoxSampleOverWhite_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.SampleOverWhite = checkBoxSampleOverWhite.Checked;
            this.UpdateView();
        }

        private void checkBoxSampleOverBlack_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.SampleOverBlack = checkBoxSampleOverBlack.Checked;
            this.UpdateView();
        }

        /// <summary>
        /// Only the panel height depends on this box, and UpdateView sets it.
        /// </summary>
        private void checkEditExpand_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateView();
        }

        /// <summary>
        /// After applying the new minimum, XMax's lower bound is kept 10 above it. For example, an
        /// XMin of 400 makes 410 the lowest allowed XMax.
        /// </summary>
        private void spinEditXMin_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate) return;
            this.qcSpectrumChartStatic.XMin = double.Parse(this.spinEditXMin.EditValue.ToString());
            this.UpdateView();
            this.spinEditXMax.Properties.MinValue = (decimal)this.qcSpectrumChartStatic.XMin + 10;
        }

        /// <summary>
        /// Mirror of the XMin handler: an XMax of 700 caps XMin at 690.
        /// </summary>
        private void spinEditXMax_EditValueChanged(object sender, System.EventArgs e)
        {
            if (supressUpdate) return;
            this.qcSpectrumChartStatic.XMax = double.Parse(this.spinEditXMax.EditValue.ToString());
            this.UpdateView();
            this.spinEditXMin.Properties.MaxValue = (decimal)this.qcSpectrumChartStatic.XMax - 10;
        }

        /// <summary>
        /// The gap kept between Y minimum and maximum depends on scale: 0.05 in absorbance and 5 in
        /// transmittance. For example, a YMin of 0 lets YMax go down to 0.05 or 5.
        /// </summary>
        private void spinEditYMin_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate) return;
            this.qcSpectrumChartStatic.YMin = double.Parse(this.spinEditYMin.EditValue.ToString());
            this.UpdateView();
            this.spinEditYMax.Properties.MinValue = checkBoxAbsorbanceInsteadOfTransmittance.Checked ?
                (decimal)this.qcSpectrumChartStatic.YMin + 0.05M : (decimal)this.qcSpectrumChartStatic.YMin + 5;
        }

        /// <summary>
        /// Mirror of the YMin handler: a YMax of 100 in transmittance caps YMin at 95.
        /// </summary>
        private void spinEditYMax_EditValueChanged(object sender, EventArgs e)
        {
            if (supressUpdate) return;
            this.qcSpectrumChartStatic.YMax = double.Parse(this.spinEditYMax.EditValue.ToString());
            this.UpdateView();
            this.spinEditYMin.Properties.MaxValue = checkBoxAbsorbanceInsteadOfTransmittance.Checked ?
                (decimal)this.qcSpectrumChartStatic.YMax - 0.05M : (decimal)this.qcSpectrumChartStatic.YMax - 5;
        }

        private void checkBoxShowBG_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.ShowBg = checkBoxShowBG.Checked;
            this.UpdateView();
        }

        private void checkBoxShowAll_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.ShowAll = checkBoxShowAll.Checked;
            this.UpdateView();
        }

        private void checkBoxHighlightSelected_CheckedChanged(object sender, System.EventArgs e)
        {
            this.qcSpectrumChartStatic.HighlightSelected = checkBoxHighlightSelected.Checked;
            this.UpdateView();
        }

        /// <summary>
        /// Paint the current bitmap into the given graphics instance.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        public void Repaint(Graphics g, Rectangle bounds)
        {
            // Printing delegates to the inner chart's own repaint.
            qcSpectrumChartStatic.Repaint(g, bounds);
        }

        /// <summary>
        /// The legend position is pushed together with the visibility, so turning the legend on
        /// uses the combo's current choice. The position is skipped while the combo has no value.
        /// </summary>
        private void checkBoxShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            this.qcSpectrumChartStatic.ShowLegend = this.checkBoxShowLegend.Checked;
            if (comboBoxEditLegendPosition.EditValue != null)
                this.qcSpectrumChartStatic.LegendPosition = int.Parse((string)comboBoxEditLegendPosition.EditValue);
            this.UpdateView();
        }

        /// <summary>
        /// Combo items must be numeric strings, because the chart takes the position as an int.
        /// </summary>
        private void comboBoxEditLegendPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.qcSpectrumChartStatic.LegendPosition = int.Parse((string)comboBoxEditLegendPosition.EditValue);
            this.UpdateView();
        }

        /// <summary>
        /// Switching scale changes the unit label ("%" for transmittance, blank for absorbance) and
        /// resets Y to 0 to 1 or 0 to 100. The editor values are set without suppression, so their
        /// handlers re-apply the same values and recompute the partner bounds, using the gap for
        /// the new scale because the box is already toggled. Steps, formats and float mode switch
        /// between 0.05 with two decimals and 10 with whole numbers.
        /// </summary>
        private void checkBoxAbsorbanceInsteadOfTransmittance_CheckedChanged(object sender, EventArgs e)
        {
            labelSpectrumRange.Text = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? "" : "%";
            this.qcSpectrumChartStatic.AbsorbanceInsteadOfTransmittance = checkBoxAbsorbanceInsteadOfTransmittance.Checked;
            this.qcSpectrumChartStatic.YMin = 0;
            this.qcSpectrumChartStatic.YMax = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? 1 : 100;
            this.spinEditYMin.EditValue = this.qcSpectrumChartStatic.YMin;
            this.spinEditYMax.EditValue = this.qcSpectrumChartStatic.YMax;
            
            this.spinEditYMin.Properties.Increment = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? 0.05M : 10M;
            this.spinEditYMax.Properties.Increment = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? 0.05M : 10M;
            
            this.spinEditYMin.Properties.EditFormat.FormatString = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? "f2" : "f0";
            this.spinEditYMax.Properties.EditFormat.FormatString = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? "f2" : "f0";

            this.spinEditYMin.Properties.DisplayFormat.FormatString = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? "f2" : "f0";
            this.spinEditYMax.Properties.DisplayFormat.FormatString = checkBoxAbsorbanceInsteadOfTransmittance.Checked ? "f2" : "f0";
            
            this.spinEditYMin.Properties.IsFloatValue = checkBoxAbsorbanceInsteadOfTransmittance.Checked;
            this.spinEditYMax.Properties.IsFloatValue = checkBoxAbsorbanceInsteadOfTransmittance.Checked;

            this.UpdateView();
        }

        /// <summary>
        /// While auto zoom is on, the Y range editors and their unit label are hidden. The chart
        /// flag is set before the redraw.
        /// </summary>
        private void checkEditAutoZoom_CheckedChanged(object sender, EventArgs e)
        {
            this.qcSpectrumChartStatic.AutoZoomOrdinal = checkEditAutoZoom.Checked;
            labelSpectrumRange.Visible = !checkEditAutoZoom.Checked;
            this.spinEditYMin.Visible = !checkEditAutoZoom.Checked;
            this.spinEditYMax.Visible = !checkEditAutoZoom.Checked;
            this.UpdateView();
        }
        #endregion

        /// <summary>
        /// Disposes the designer's component container, then lets the base class dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies localized resources and wires each control's change
        /// handler. Because the handlers are attached here, they already fire when LoadUserSettings
        /// sets the controls later. Initial X editors run from 300 to 900 in steps of 10, and Y
        /// editors top out at 200. The chart starts in transmittance with no legend and legend
        /// position 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCSpectrumChart));
            this.panelLegend = new DevExpress.XtraEditors.PanelControl();
            this.checkEditAutoZoom = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxAbsorbanceInsteadOfTransmittance = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditLegendPosition = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelSpectrumRange = new DevExpress.XtraEditors.LabelControl();
            this.checkBoxShowBG = new DevExpress.XtraEditors.CheckEdit();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.checkBoxShowLegend = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditYMax = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditYMin = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditXMax = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditXMin = new Selratia.Controls.UI.SnapSpinEdit();
            this.panelWhite = new DevExpress.XtraEditors.PanelControl();
            this.panelOverBlack = new DevExpress.XtraEditors.PanelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.checkBoxHighlightSelected = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxShowAll = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxSampleOverBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxSampleOverWhite = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxStdOverBlack = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxStdOverWhite = new DevExpress.XtraEditors.CheckEdit();
            this.qcSpectrumChartStatic = new Selratia.UI.Charts.QcSpectrumChartStatic();
            this.panelBar = new DevExpress.XtraEditors.PanelControl();
            this.checkEditExpand = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelLegend)).BeginInit();
            this.panelLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoZoom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAbsorbanceInsteadOfTransmittance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendPosition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowBG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowLegend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWhite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelOverBlack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxHighlightSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverBlack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelBar)).BeginInit();
            this.panelBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLegend
            // 
            this.panelLegend.Controls.Add(this.checkEditAutoZoom);
            this.panelLegend.Controls.Add(this.checkBoxAbsorbanceInsteadOfTransmittance);
            this.panelLegend.Controls.Add(this.comboBoxEditLegendPosition);
            this.panelLegend.Controls.Add(this.labelSpectrumRange);
            this.panelLegend.Controls.Add(this.checkBoxShowBG);
            this.panelLegend.Controls.Add(this.label7);
            this.panelLegend.Controls.Add(this.label5);
            this.panelLegend.Controls.Add(this.checkBoxShowLegend);
            this.panelLegend.Controls.Add(this.spinEditYMax);
            this.panelLegend.Controls.Add(this.spinEditYMin);
            this.panelLegend.Controls.Add(this.spinEditXMax);
            this.panelLegend.Controls.Add(this.spinEditXMin);
            this.panelLegend.Controls.Add(this.panelWhite);
            this.panelLegend.Controls.Add(this.panelOverBlack);
            this.panelLegend.Controls.Add(this.label2);
            this.panelLegend.Controls.Add(this.label1);
            this.panelLegend.Controls.Add(this.checkBoxHighlightSelected);
            this.panelLegend.Controls.Add(this.checkBoxShowAll);
            this.panelLegend.Controls.Add(this.checkBoxSampleOverBlack);
            this.panelLegend.Controls.Add(this.checkBoxSampleOverWhite);
            this.panelLegend.Controls.Add(this.checkBoxStdOverBlack);
            this.panelLegend.Controls.Add(this.checkBoxStdOverWhite);
            resources.ApplyResources(this.panelLegend, "panelLegend");
            this.panelLegend.Name = "panelLegend";
            // 
            // checkEditAutoZoom
            // 
            resources.ApplyResources(this.checkEditAutoZoom, "checkEditAutoZoom");
            this.checkEditAutoZoom.Name = "checkEditAutoZoom";
            this.checkEditAutoZoom.Properties.Caption = resources.GetString("checkEditAutoZoom.Properties.Caption");
            this.checkEditAutoZoom.CheckedChanged += new System.EventHandler(this.checkEditAutoZoom_CheckedChanged);
            // 
            // checkBoxAbsorbanceInsteadOfTransmittance
            // 
            resources.ApplyResources(this.checkBoxAbsorbanceInsteadOfTransmittance, "checkBoxAbsorbanceInsteadOfTransmittance");
            this.checkBoxAbsorbanceInsteadOfTransmittance.Name = "checkBoxAbsorbanceInsteadOfTransmittance";
            this.checkBoxAbsorbanceInsteadOfTransmittance.Properties.Caption = resources.GetString("checkBoxAbsorbanceInsteadOfTransmittance.Properties.Caption");
            this.checkBoxAbsorbanceInsteadOfTransmittance.CheckedChanged += new System.EventHandler(this.checkBoxAbsorbanceInsteadOfTransmittance_CheckedChanged);
            // 
            // comboBoxEditLegendPosition
            // 
            resources.ApplyResources(this.comboBoxEditLegendPosition, "comboBoxEditLegendPosition");
            this.comboBoxEditLegendPosition.Name = "comboBoxEditLegendPosition";
            this.comboBoxEditLegendPosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditLegendPosition.Properties.Buttons"))))});
            this.comboBoxEditLegendPosition.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditLegendPosition.Properties.Items"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items1"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items2"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items3"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items4"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items5"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items6"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items7"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items8"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items9"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items10"),
            resources.GetString("comboBoxEditLegendPosition.Properties.Items11")});
            this.comboBoxEditLegendPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLegendPosition_SelectedIndexChanged);
            // 
            // labelSpectrumRange
            // 
            resources.ApplyResources(this.labelSpectrumRange, "labelSpectrumRange");
            this.labelSpectrumRange.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label6.Appearance.Font")));
            this.labelSpectrumRange.Name = "labelSpectrumRange";
            // 
            // checkBoxShowBG
            // 
            resources.ApplyResources(this.checkBoxShowBG, "checkBoxShowBG");
            this.checkBoxShowBG.Name = "checkBoxShowBG";
            this.checkBoxShowBG.Properties.Caption = resources.GetString("checkBoxShowBG.Properties.Caption");
            this.checkBoxShowBG.CheckedChanged += new System.EventHandler(this.checkBoxShowBG_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
            this.label5.Name = "label5";
            // 
            // checkBoxShowLegend
            // 
            resources.ApplyResources(this.checkBoxShowLegend, "checkBoxShowLegend");
            this.checkBoxShowLegend.Name = "checkBoxShowLegend";
            this.checkBoxShowLegend.Properties.Caption = resources.GetString("checkBoxShowLegend.Properties.Caption");
            this.checkBoxShowLegend.CheckedChanged += new System.EventHandler(this.checkBoxShowLegend_CheckedChanged);
            // 
            // spinEditYMax
            // 
            resources.ApplyResources(this.spinEditYMax, "spinEditYMax");
            this.spinEditYMax.DoubleValue = 100D;
            this.spinEditYMax.IntValue = 100;
            this.spinEditYMax.Name = "spinEditYMax";
            this.spinEditYMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditYMax.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditYMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMax.Properties.EditFormat.FormatString = "f0";
            this.spinEditYMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMax.Properties.IsFloatValue = false;
            this.spinEditYMax.Properties.Mask.EditMask = resources.GetString("spinEditYMax.Properties.Mask.EditMask");
            this.spinEditYMax.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.spinEditYMax.EditValueChanged += new System.EventHandler(this.spinEditYMax_EditValueChanged);
            // 
            // spinEditYMin
            // 
            resources.ApplyResources(this.spinEditYMin, "spinEditYMin");
            this.spinEditYMin.DoubleValue = 0D;
            this.spinEditYMin.Name = "spinEditYMin";
            this.spinEditYMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditYMin.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditYMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMin.Properties.EditFormat.FormatString = "f0";
            this.spinEditYMin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditYMin.Properties.IsFloatValue = false;
            this.spinEditYMin.Properties.Mask.EditMask = resources.GetString("spinEditYMin.Properties.Mask.EditMask");
            this.spinEditYMin.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.spinEditYMin.EditValueChanged += new System.EventHandler(this.spinEditYMin_EditValueChanged);
            // 
            // spinEditXMax
            // 
            resources.ApplyResources(this.spinEditXMax, "spinEditXMax");
            this.spinEditXMax.DoubleValue = 700D;
            this.spinEditXMax.IntValue = 700;
            this.spinEditXMax.Name = "spinEditXMax";
            this.spinEditXMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditXMax.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditXMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMax.Properties.EditFormat.FormatString = "f0";
            this.spinEditXMax.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMax.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditXMax.Properties.IsFloatValue = false;
            this.spinEditXMax.Properties.Mask.EditMask = resources.GetString("spinEditXMax.Properties.Mask.EditMask");
            this.spinEditXMax.Properties.MaxValue = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.spinEditXMax.Properties.MinValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinEditXMax.EditValueChanged += new System.EventHandler(this.spinEditXMax_EditValueChanged);
            // 
            // spinEditXMin
            // 
            resources.ApplyResources(this.spinEditXMin, "spinEditXMin");
            this.spinEditXMin.DoubleValue = 400D;
            this.spinEditXMin.IntValue = 400;
            this.spinEditXMin.Name = "spinEditXMin";
            this.spinEditXMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditXMin.Properties.DisplayFormat.FormatString = "f0";
            this.spinEditXMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMin.Properties.EditFormat.FormatString = "f0";
            this.spinEditXMin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditXMin.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditXMin.Properties.IsFloatValue = false;
            this.spinEditXMin.Properties.Mask.EditMask = resources.GetString("spinEditXMin.Properties.Mask.EditMask");
            this.spinEditXMin.Properties.MaxValue = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.spinEditXMin.Properties.MinValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinEditXMin.EditValueChanged += new System.EventHandler(this.spinEditXMin_EditValueChanged);
            // 
            // panelWhite
            // 
            resources.ApplyResources(this.panelWhite, "panelWhite");
            this.panelWhite.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelWhite.Appearance.BackColor")));
            this.panelWhite.Appearance.Options.UseBackColor = true;
            this.panelWhite.LookAndFeel.SkinName = "Black";
            this.panelWhite.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.panelWhite.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelWhite.Name = "panelWhite";
            // 
            // panelOverBlack
            // 
            resources.ApplyResources(this.panelOverBlack, "panelOverBlack");
            this.panelOverBlack.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelOverBlack.Appearance.BackColor")));
            this.panelOverBlack.Appearance.Options.UseBackColor = true;
            this.panelOverBlack.LookAndFeel.SkinName = "Black";
            this.panelOverBlack.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.panelOverBlack.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelOverBlack.Name = "panelOverBlack";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
            this.label1.Name = "label1";
            // 
            // checkBoxHighlightSelected
            // 
            resources.ApplyResources(this.checkBoxHighlightSelected, "checkBoxHighlightSelected");
            this.checkBoxHighlightSelected.Name = "checkBoxHighlightSelected";
            this.checkBoxHighlightSelected.Properties.AccessibleRole = System.Windows.Forms.AccessibleRole.Default;
            this.checkBoxHighlightSelected.Properties.Caption = resources.GetString("checkBoxHighlightSelected.Properties.Caption");
            this.checkBoxHighlightSelected.CheckedChanged += new System.EventHandler(this.checkBoxHighlightSelected_CheckedChanged);
            // 
            // checkBoxShowAll
            // 
            resources.ApplyResources(this.checkBoxShowAll, "checkBoxShowAll");
            this.checkBoxShowAll.Name = "checkBoxShowAll";
            this.checkBoxShowAll.Properties.Caption = resources.GetString("checkBoxShowAll.Properties.Caption");
            this.checkBoxShowAll.CheckedChanged += new System.EventHandler(this.checkBoxShowAll_CheckedChanged);
            // 
            // checkBoxSampleOverBlack
            // 
            resources.ApplyResources(this.checkBoxSampleOverBlack, "checkBoxSampleOverBlack");
            this.checkBoxSampleOverBlack.Name = "checkBoxSampleOverBlack";
            this.checkBoxSampleOverBlack.CheckedChanged += new System.EventHandler(this.checkBoxSampleOverBlack_CheckedChanged);
            // 
            // checkBoxSampleOverWhite
            // 
            resources.ApplyResources(this.checkBoxSampleOverWhite, "checkBoxSampleOverWhite");
            this.checkBoxSampleOverWhite.Name = "checkBoxSampleOverWhite";
            this.checkBoxSampleOverWhite.CheckedChanged += new System.EventHandler(this.checkBoxSampleOverWhite_CheckedChanged);
            // 
            // checkBoxStdOverBlack
            // 
            resources.ApplyResources(this.checkBoxStdOverBlack, "checkBoxStdOverBlack");
            this.checkBoxStdOverBlack.Name = "checkBoxStdOverBlack";
            this.checkBoxStdOverBlack.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxStdOverBlack.Properties.Appearance.Font")));
            this.checkBoxStdOverBlack.Properties.Appearance.Options.UseFont = true;
            this.checkBoxStdOverBlack.CheckedChanged += new System.EventHandler(this.checkBoxStdOverBlack_CheckedChanged);
            // 
            // checkBoxStdOverWhite
            // 
            resources.ApplyResources(this.checkBoxStdOverWhite, "checkBoxStdOverWhite");
            this.checkBoxStdOverWhite.Name = "checkBoxStdOverWhite";
            this.checkBoxStdOverWhite.CheckedChanged += new System.EventHandler(this.checkBoxStdOverWhite_CheckedChanged);
            // 
            // qcSpectrumChartStatic
            // 
            this.qcSpectrumChartStatic.AbsorbanceInsteadOfTransmittance = false;
            this.qcSpectrumChartStatic.AutoZoomOrdinal = false;
            resources.ApplyResources(this.qcSpectrumChartStatic, "qcSpectrumChartStatic");
            this.qcSpectrumChartStatic.LegendPosition = 1;
            this.qcSpectrumChartStatic.Name = "qcSpectrumChartStatic";
            this.qcSpectrumChartStatic.SelectedSampleOids = null;
            this.qcSpectrumChartStatic.ShowLegend = false;
            // 
            // panelBar
            // 
            resources.ApplyResources(this.panelBar, "panelBar");
            this.panelBar.Controls.Add(this.checkEditExpand);
            this.panelBar.Name = "panelBar";
            // 
            // checkEditExpand
            // 
            resources.ApplyResources(this.checkEditExpand, "checkEditExpand");
            this.checkEditExpand.Name = "checkEditExpand";
            this.checkEditExpand.Properties.Caption = resources.GetString("checkEditExpand.Properties.Caption");
            this.checkEditExpand.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.checkEditExpand.CheckedChanged += new System.EventHandler(this.checkEditExpand_CheckedChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.panelBar);
            this.panelControl1.Controls.Add(this.qcSpectrumChartStatic);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // QCSpectrumChart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelLegend);
            this.Name = "QCSpectrumChart";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.QCSpectrumChart_Load);
            this.Controls.SetChildIndex(this.panelLegend, 0);
            this.Controls.SetChildIndex(this.panelControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.panelLegend)).EndInit();
            this.panelLegend.ResumeLayout(false);
            this.panelLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoZoom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAbsorbanceInsteadOfTransmittance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendPosition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowBG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowLegend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditYMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditXMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWhite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelOverBlack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxHighlightSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxShowAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxSampleOverWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverBlack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxStdOverWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelBar)).EndInit();
            this.panelBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
