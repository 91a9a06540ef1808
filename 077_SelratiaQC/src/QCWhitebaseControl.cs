/*
 * Lets the user set the white base standard of the current QC job by measuring one, picking one
 * from a selection dialog, editing it, or removing it. These four actions are menu items on a
 * drop-down button and are added when the control loads. Setting QCData subscribes to that
 * object's change event and refreshes the display at once. Each action changes
 * qcData.Job.WhiteBase and then calls UpdateWhitebase, which shows the standard's name and a
 * colour preview of its first measurement compatible with the job's slot. The handlers read qcData
 * without a null check, so QCData must be set before any menu item is used.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using Selratia.Domain.Constants;
using Selratia.Domain.Notification;
using Selratia.EditSample;
using Selratia.Localization.Abstractions;
using Selratia.QC.Model;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.QC
{
    public class QCWhitebaseControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private fields

        /// <summary>
        /// Fixed identifiers for the four drop-down menu items.
        /// </summary>
        private static readonly Guid menuIdMeasureWhitebase = new Guid("{5539DE3A-173A-4a51-A8D7-2AAD8C8F3E0E}");
        private static readonly Guid menuIdSelectWhitebase = new Guid("{78B3E64A-FEE4-4092-94F0-2254D3BA9A50}");
        private static readonly Guid menuIdEditWhitebase = new Guid("{94941A50-AB65-48d5-A1F4-54CD41F461DC}");
        private static readonly Guid menuIdRemoveWhitebase = new Guid("{F276D691-DD79-4ac3-A40B-218B3CF714F5}");

        /// <summary>
        /// The current data source; the QCData setter keeps the change-event subscription on this
        /// instance alone.
        /// </summary>
        private QcData qcData;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupBoxWhitebase;
        private Selratia.Controls.ColorPreviewControl colorPreviewWhitebase;
        private Selratia.Controls.UI.SimpleDropDownButton simpleDropDownButtonWhitebase;
        private DevExpress.XtraEditors.TextEdit whitebaseTextBox;

        #endregion Private fields

        #region Public methods

        public QCWhitebaseControl()
        {
            InitializeComponent();
            Disposed += new EventHandler(QCWhitebaseControl_Disposed);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var literals = Literals.Instance;

            // Add standard listitem
            simpleDropDownButtonWhitebase.AddMenuItem(menuIdMeasureWhitebase, literals["MEASURE_WHITEBASE"], new SimpleDropDownButton.ButtonPressedEventHandler(measureWhitebaseButton_Click));
            // Menu labels are looked up by key in the localized literals.
            simpleDropDownButtonWhitebase.AddMenuItem(menuIdSelectWhitebase, literals["SELECT_WHITEBASE"], new SimpleDropDownButton.ButtonPressedEventHandler(selectWhitebaseButton_Click));
            simpleDropDownButtonWhitebase.AddMenuItem(menuIdEditWhitebase, literals["EDIT_WHITEBASE"], new SimpleDropDownButton.ButtonPressedEventHandler(editWhitebaseButton_Click));
            simpleDropDownButtonWhitebase.AddMenuItem(menuIdRemoveWhitebase, literals["REMOVE_WHITEBASE"], new SimpleDropDownButton.ButtonPressedEventHandler(removeWhitebaseButton_Click));
            simpleDropDownButtonWhitebase.DefaultMenuItemChanged += new SimpleDropDownButton.DefaultMenuItemChangedEventHandler(simpleDropDownButtonWhitebase_DefaultMenuItemChanged);
        }

        #endregion Public methods

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get
            {
                return qcData;
            }
            set
            {
                // The old instance is unsubscribed first, so replacing the data source stops
                // refreshes from the previous one.
                if (qcData != null)
                {
                    qcData.OnValueChanged -= qcData_OnValueChanged;
                }
                qcData = value;
                if (qcData != null)
                {
                    qcData.OnValueChanged += qcData_OnValueChanged;
                    // A new assignment fires no change event, so the display is refreshed here.
                    // Assigning null leaves the shown white base unchanged.
                    UpdateWhitebase();
                }
            }
        }

        #endregion Properties

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The Disposed handler also removes this subscription; removing a handler that is
                // no longer attached has no effect on a .NET event.
                if (qcData != null)
                {
                    qcData.OnValueChanged -= qcData_OnValueChanged;
                }

                if (simpleDropDownButtonWhitebase != null)
                {
                    simpleDropDownButtonWhitebase.DefaultMenuItemChanged -= new SimpleDropDownButton.DefaultMenuItemChangedEventHandler(simpleDropDownButtonWhitebase_DefaultMenuItemChanged);
                }
            }
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Private methods

        private void qcData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            // The display is refreshed on every value change except slot, passed/failed-strategy
            // and status updates.
            if (!qcData.IsUpdateSlotEvent(ev) &&
                !qcData.IsUpdatePassedFailedStrategyEvent(ev) &&
                !qcData.IsUpdateStatusEvent(ev))
            {
                UpdateWhitebase();
            }
        }

        private void QCWhitebaseControl_Disposed(object sender, EventArgs e)
        {
            if (qcData != null)
            {
                qcData.OnValueChanged -= qcData_OnValueChanged;
            }
            Disposed -= new EventHandler(QCWhitebaseControl_Disposed);
        }

        /// <summary>
        /// Measures a new white base. With an existing white base, it is cloned and its
        /// measurements are deleted, so the clone keeps its other data. Otherwise a new master
        /// standard is created. The result is marked Approved and the data is flagged as needing
        /// saving.
        /// </summary>
        private void measureWhitebaseButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }
            // With no current driver, specConditions is null and the slot compatibility check is
            // skipped.
            SpectrumConditionsDS specConditions = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
            ISlot slot = qcData.Slot;
            if (specConditions != null && slot != null && !slot.ContainsCompatible(specConditions, true))
            {
                MessageBoxHelper.Instance.Warning("CANNOT_ADD_MEASUREMENT", slot.Name);
                return;
            }
            var measurementDSs = Selratia.Spectrometer.Legacy.Biz.EMeasApi.MeasureSpectrum(MeasureType);
            // If the measurement returns no data sets, or the first one has an empty spectrum,
            // nothing changes.
            if (measurementDSs != null && measurementDSs.Count > 0 && measurementDSs[0].Spectrum.Count > 0)
            {
                IStandard wb = qcData.Job.WhiteBase;
                IStandard newStandard;
                if (wb == null)
                {
                    newStandard = (IStandard)ColibriBusinessObjectFactory.CreateMasterStandard();
                }
                else
                {
                    newStandard = (IStandard)wb.Clone(true, true, false, false, false);
                    newStandard.SpectrumMeasCollection.DeleteAll();
                }

                ISpectrumMeas measurement = newStandard.SpectrumMeasCollection.AddOrOverrideMeasurement(measurementDSs[0]);

                // A second non-empty data set, returned when MeasureType is WHITE_BLACK, is
                // attached as the over-black measurement of the first one. This only happens if
                // the first measurement was added.
                if (measurementDSs.Count > 1 && measurementDSs[1].Spectrum.Count > 0 && measurement != null)
                {
                    measurement.AddOverBlackMeasurement(measurementDSs[1]);
                }

                qcData.NeedSaving = true;
                newStandard.Status = SampleLifeCycleStatus.Approved;

                // The job receives the standard only after all its measurements and status are
                // set.
                qcData.Job.WhiteBase = newStandard;

                UpdateWhitebase();
            }
        }

        private void selectWhitebaseButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }

            StandardSelectionForm ssf = new StandardSelectionForm();
            ssf.ShowDialog();
            ssf.Dispose();
            // Closing the dialog without a selection, or selecting nothing, leaves the white base
            // unchanged.
            if (ssf.Samples == null || ssf.Samples.Sample.Count < 1)
            {
                return;
            }

            SampleBO sampleBO;
            // The selection is used directly if it is already a SampleBO; otherwise it is wrapped
            // in one.
            if (ssf.Samples is SampleBO)
            {
                sampleBO = (SampleBO)ssf.Samples;
            }
            else
            {
                sampleBO = new SampleBO(ssf.Samples);
            }

            IStandard standard = new SampleImpl(sampleBO);
            ISlot slot = qcData.Slot;
            // A standard with no measurement compatible with the job's slot is rejected with a
            // warning. When the job has no slot, any selection is accepted.
            if (slot != null && standard.SpectrumMeasCollection.HasCompatibleSpectrumMeasForSlot(slot) == 0)
            {
                MessageBoxHelper.Instance.Warning("CANNOT_ADD_MEASUREMENT", slot.Name);
                return;
            }
            qcData.Job.WhiteBase = standard;
            UpdateWhitebase();
        }

        private void removeWhitebaseButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }
            // After the white base is cleared, UpdateWhitebase blanks both the name box and the
            // preview.
            qcData.Job.WhiteBase = null;
            UpdateWhitebase();
        }

        private void editWhitebaseButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }
            // An existing white base is edited in place. When there is none, a new master standard
            // is edited and attached to the job only after the dialog closes. NeedSaving is set
            // whether or not anything was changed.
            IStandard standard = qcData.Job.WhiteBase;
            bool isNew = false;
            if (standard == null)
            {
                standard = ColibriBusinessObjectFactory.CreateMasterStandard();
                isNew = true;
            }
            var form = new StandardDefForm();
            form.ShowControls(true, false, false, false, false);
            form.Edit(standard, TRI_STATE_BOOL.DONT_CARE);
            qcData.NeedSaving = true;
            if (isNew)
            {
                qcData.Job.WhiteBase = standard;
            }
            UpdateWhitebase();
        }

        private void UpdateWhitebase()
        {
            // With no job, the display keeps whatever it showed before.
            IJob job = qcData.Job;
            if (job == null)
            {
                return;
            }
            IStandard wb = job.WhiteBase;
            if (wb == null)
            {
                whitebaseTextBox.Text = "";
                colorPreviewWhitebase.SetSpectrumMeas(null);
                return;
            }

            whitebaseTextBox.Text = wb.Name;
            IList<ISpectrumMeas> specMeass = wb.SpectrumMeasCollection.GetCompatibleSpectrumMeas(job.Slot);
            // Only the first measurement compatible with the slot is previewed; with none, the
            // preview is cleared.
            colorPreviewWhitebase.SetSpectrumMeas(specMeass.Count > 0 ? specMeass[0] : null);
        }

        /// <summary>
        /// Gives WHITE_BLACK when the job asks for black-and-white measurement. It gives WHITE
        /// otherwise, including when there is no data or no job.
        /// </summary>
        private MEASURE_TYPE MeasureType
        {
            get
            {
                if ((qcData != null) && (qcData.Job != null))
                {
                    return qcData.Job.MeasureBlackWhite
                               ? MEASURE_TYPE.WHITE_BLACK
                               : MEASURE_TYPE.WHITE;
                }
                return MEASURE_TYPE.WHITE;
            }
        }

        private static void simpleDropDownButtonWhitebase_DefaultMenuItemChanged(object sender, DefaultMenuItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// Layout and captions come from the resource file; the drop-down menu items are not
        /// created here but in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCWhitebaseControl));
            this.groupBoxWhitebase = new DevExpress.XtraEditors.GroupControl();
            this.whitebaseTextBox = new DevExpress.XtraEditors.TextEdit();
            this.simpleDropDownButtonWhitebase = new Selratia.Controls.UI.SimpleDropDownButton();
            this.colorPreviewWhitebase = new Selratia.Controls.ColorPreviewControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWhitebase)).BeginInit();
            this.groupBoxWhitebase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.whitebaseTextBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxWhitebase
            // 
            resources.ApplyResources(this.groupBoxWhitebase, "groupBoxWhitebase");
            this.groupBoxWhitebase.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxWhitebase.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxWhitebase.Appearance.Options.UseBackColor = true;
            this.groupBoxWhitebase.Appearance.Options.UseForeColor = true;
            this.groupBoxWhitebase.Controls.Add(this.whitebaseTextBox);
            this.groupBoxWhitebase.Controls.Add(this.simpleDropDownButtonWhitebase);
            this.groupBoxWhitebase.Controls.Add(this.colorPreviewWhitebase);
            this.groupBoxWhitebase.Name = "groupBoxWhitebase";
            // 
            // whitebaseTextBox
            // 
            resources.ApplyResources(this.whitebaseTextBox, "whitebaseTextBox");
            this.whitebaseTextBox.Name = "whitebaseTextBox";
            this.whitebaseTextBox.TabStop = false;
            // 
            // simpleDropDownButtonWhitebase
            // 
            resources.ApplyResources(this.simpleDropDownButtonWhitebase, "simpleDropDownButtonWhitebase");
            this.simpleDropDownButtonWhitebase.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.simpleDropDownButtonWhitebase.Name = "simpleDropDownButtonWhitebase";
            // 
            // colorPreviewWhitebase
            // 
            this.colorPreviewWhitebase.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.colorPreviewWhitebase, "colorPreviewWhitebase");
            this.colorPreviewWhitebase.Name = "colorPreviewWhitebase";
            // 
            // QCWhitebaseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxWhitebase);
            this.Name = "QCWhitebaseControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxWhitebase)).EndInit();
            this.groupBoxWhitebase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.whitebaseTextBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Private methods
    }
}
