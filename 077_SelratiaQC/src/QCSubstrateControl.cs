/*
 * Shows and changes the substrate of the QC job held by the assigned QcData. A four-item drop-down
 * (measure, select, edit, remove) drives the changes. Each action marks the data as needing
 * saving, replaces or edits the job's substrate, then calls UpdateSubstrate to refresh the name
 * box and colour preview. Changes made elsewhere reach the display through the OnValueChanged
 * event of QcData, which the QCData setter hooks and both the Dispose override and the Disposed
 * handler unhook. Every action does nothing when there is no job.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.DataView;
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
    /// <summary>
    /// Panel for the job's substrate: measure, select, edit or remove it, and preview the colour of
    /// its first measurement compatible with the job's slot. The substrate counterpart of
    /// <see cref="QCWhitebaseControl"/>; the job holds its substrate as a dependent standard result,
    /// so it is replaced through <see cref="IJob.SetSubstrate(ISubstrate)"/>.
    /// </summary>
    public class QCSubstrateControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private fields

        /// <summary>
        /// Fixed ids that identify the four drop-down entries.
        /// </summary>
        private static readonly Guid menuIdMeasureSubstrate = new Guid("{3F0B7C52-6A1E-4C1D-9E7A-0B5C2D8E4A11}");
        private static readonly Guid menuIdSelectSubstrate = new Guid("{8C4E2A17-2B9D-4F6A-A3C5-71E0D94B6C22}");
        private static readonly Guid menuIdEditSubstrate = new Guid("{D15A6E93-7C08-4B2E-8F41-9A6B3C0E5D33}");
        private static readonly Guid menuIdRemoveSubstrate = new Guid("{5B7D9F04-E3A2-4C8B-B6D1-2E4F8A1C7E44}");

        /// <summary>
        /// The data whose OnValueChanged event is hooked. It is replaced only through QCData, so
        /// the subscription always follows it.
        /// </summary>
        private QcData qcData;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupBoxSubstrate;
        private Selratia.Controls.ColorPreviewControl colorPreviewSubstrate;
        private Selratia.Controls.UI.SimpleDropDownButton simpleDropDownButtonSubstrate;
        private DevExpress.XtraEditors.TextEdit substrateTextBox;

        #endregion Private fields

        #region Public methods

        public QCSubstrateControl()
        {
            InitializeComponent();
            // Unhooking is also tied to the Disposed event, alongside the Dispose override.
            Disposed += new EventHandler(QCSubstrateControl_Disposed);
        }

        /// <summary>
        /// Menu items are added on load, so the localized literals are read once the control is
        /// being shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var literals = Literals.Instance;

            // The handlers read qcData.Job without checking qcData for null, so QCData must be set
            // before any menu item is used.
            simpleDropDownButtonSubstrate.AddMenuItem(menuIdMeasureSubstrate, literals["MEASURE_SUBSTRATE"], new SimpleDropDownButton.ButtonPressedEventHandler(measureSubstrateButton_Click));
            simpleDropDownButtonSubstrate.AddMenuItem(menuIdSelectSubstrate, literals["SELECT_SUBSTRATE"], new SimpleDropDownButton.ButtonPressedEventHandler(selectSubstrateButton_Click));
            simpleDropDownButtonSubstrate.AddMenuItem(menuIdEditSubstrate, literals["EDIT_SUBSTRATE"], new SimpleDropDownButton.ButtonPressedEventHandler(editSubstrateButton_Click));
            simpleDropDownButtonSubstrate.AddMenuItem(menuIdRemoveSubstrate, literals["REMOVE_SUBSTRATE"], new SimpleDropDownButton.ButtonPressedEventHandler(removeSubstrateButton_Click));
        }

        #endregion Public methods

        #region Properties

        /// <summary>
        /// Set at run time only; a null value unhooks the previous data and leaves the display as
        /// it was.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get
            {
                return qcData;
            }
            set
            {
                // Unhooking the old data first means the control never reacts to two data objects
                // at once.
                if (qcData != null)
                {
                    qcData.OnValueChanged -= qcData_OnValueChanged;
                }
                qcData = value;
                if (qcData != null)
                {
                    qcData.OnValueChanged += qcData_OnValueChanged;
                    // Redraws at once, so a newly assigned job is shown without waiting for a
                    // change event.
                    UpdateSubstrate();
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
                if (qcData != null)
                {
                    qcData.OnValueChanged -= qcData_OnValueChanged;
                }
            }
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Slot, pass/fail strategy and status updates are skipped; every other change redraws the
        /// substrate name and preview.
        /// </summary>
        private void qcData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            // The handler is hooked only while qcData is non-null, so qcData is used here without
            // a check.
            if (!qcData.IsUpdateSlotEvent(ev) &&
                !qcData.IsUpdatePassedFailedStrategyEvent(ev) &&
                !qcData.IsUpdateStatusEvent(ev))
            {
                UpdateSubstrate();
            }
        }

        private void QCSubstrateControl_Disposed(object sender, EventArgs e)
        {
            if (qcData != null)
            {
                qcData.OnValueChanged -= qcData_OnValueChanged;
            }
            // Removing this handler too leaves nothing attached to the control once it is
            // disposed.
            Disposed -= new EventHandler(QCSubstrateControl_Disposed);
        }

        /// <summary>
        /// Measures a new substrate with the current spectrometer driver and installs it as the
        /// job's substrate.
        /// </summary>
        private void measureSubstrateButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }
            // With no current driver the conditions stay null, and the slot check below is
            // skipped.
            SpectrumConditionsDS specConditions = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
            ISlot slot = qcData.Slot;
            // Measuring is refused when the job's slot has no entry compatible with the driver's
            // spectrum conditions. Without a slot, any conditions pass.
            if (specConditions != null && slot != null && !slot.ContainsCompatible(specConditions, true))
            {
                MessageBoxHelper.Instance.Warning("CANNOT_ADD_MEASUREMENT", slot.Name);
                return;
            }
            // Requests a white, or white and black, measurement according to MeasureType. The
            // first entry is used as the main measurement and a second one as its over-black
            // counterpart.
            var measurementDSs = Selratia.Spectrometer.Legacy.Biz.EMeasApi.MeasureSpectrum(MeasureType);
            // A null or empty result, or a first measurement without spectrum data, leaves both
            // the substrate and the display unchanged.
            if (measurementDSs != null && measurementDSs.Count > 0 && measurementDSs[0].Spectrum.Count > 0)
            {
                ISubstrate substrate = qcData.Job.Substrate;
                ISubstrate newSubstrate;
                if (substrate == null)
                {
                    // With no substrate yet, a new one is created to hold the measurement.
                    newSubstrate = ColibriBusinessObjectFactory.CreateSubstrate();
                }
                else
                {
                    // The copy keeps the substrate's other data; its old measurements are cleared
                    // so it holds only the fresh one.
                    newSubstrate = (ISubstrate)substrate.Clone(true, true, false, false, false);
                    newSubstrate.SpectrumMeasCollection.DeleteAll();
                }

                ISpectrumMeas measurement = newSubstrate.SpectrumMeasCollection.AddOrOverrideMeasurement(measurementDSs[0]);
                // The over-black data is attached only when a second non-empty spectrum came back
                // and the main measurement was added.
                if (measurementDSs.Count > 1 && measurementDSs[1].Spectrum.Count > 0 && measurement != null)
                {
                    measurement.AddOverBlackMeasurement(measurementDSs[1]);
                }

                qcData.NeedSaving = true;
                // The substrate is marked approved before the job receives it.
                newSubstrate.Status = SampleLifeCycleStatus.Approved;
                // A new or cloned object is installed, so the previous substrate object itself is
                // not changed.
                qcData.Job.SetSubstrate(newSubstrate);

                UpdateSubstrate();
            }
        }

        /// <summary>
        /// Picks a stored substrate in the substrate folders (as the substrate editor command
        /// does); a substrate without a measurement compatible with the job's slot is rejected.
        /// </summary>
        private void selectSubstrateButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }

            // The explorer shows only the substrate folders.
            var explorerForm = new FolderExplorerForm
            {
                ExplorerNodes = new ExplorerNode[] { new SubstrateFolderNode() },
                Text = Literals.Instance.GetLiteral("SELECT_SUBSTRATE"),
            };
            explorerForm.SetForceSelectItem("SELECT_A_SUBSTRATE");
            explorerForm.ShowDialog();
            // The selection is read before the form is disposed. No selection, or an item that is
            // not an ISubstrate, gives null and ends the action.
            var substrate = explorerForm.SelectedItem as ISubstrate;
            explorerForm.Dispose();
            if (substrate == null)
            {
                return;
            }

            ISlot slot = qcData.Slot;
            // HasCompatibleSpectrumMeasForSlot returns a count, and zero compatible measurements
            // rejects the substrate. Without a slot, every substrate is accepted.
            if (slot != null && substrate.SpectrumMeasCollection.HasCompatibleSpectrumMeasForSlot(slot) == 0)
            {
                MessageBoxHelper.Instance.Warning("CANNOT_ADD_MEASUREMENT", slot.Name);
                return;
            }
            qcData.NeedSaving = true;
            // The stored substrate object is installed as it is, whereas the measure action
            // installs a new object.
            qcData.Job.SetSubstrate(substrate);
            UpdateSubstrate();
        }

        private void removeSubstrateButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }
            qcData.NeedSaving = true;
            // Passing null removes the substrate, and UpdateSubstrate then clears the name and the
            // preview.
            qcData.Job.SetSubstrate(null);
            UpdateSubstrate();
        }

        /// <summary>
        /// An existing substrate is edited in place; with none a new substrate is created and
        /// installed after the edit form closes.
        /// </summary>
        private void editSubstrateButton_Click(object sender, SimpleButtonPressedEventArgs e)
        {
            if (qcData.Job == null)
            {
                return;
            }
            ISubstrate substrate = qcData.Job.Substrate;
            bool isNew = false;
            if (substrate == null)
            {
                // The new substrate exists only in memory here and is installed only after the
                // edit.
                substrate = ColibriBusinessObjectFactory.CreateSubstrate();
                isNew = true;
            }
            var form = new StandardDefForm();
            form.ShowControls(true, false, false, false, false);
            form.Edit(substrate, TRI_STATE_BOOL.DONT_CARE);
            // The data is marked as needing saving after every edit, whatever the user did in the
            // form.
            qcData.NeedSaving = true;
            if (isNew)
            {
                // An existing substrate was edited in place and already belongs to the job, so
                // only a new one has to be installed.
                qcData.Job.SetSubstrate(substrate);
            }
            UpdateSubstrate();
        }

        /// <summary>
        /// Shows the substrate name and previews its first measurement compatible with the job's
        /// slot; with no compatible measurement the preview is cleared but the name is shown.
        /// </summary>
        private void UpdateSubstrate()
        {
            IJob job = qcData.Job;
            if (job == null)
            {
                // Without a job, the name box and preview keep what they showed before.
                return;
            }
            ISubstrate substrate = job.Substrate;
            if (substrate == null)
            {
                substrateTextBox.Text = "";
                colorPreviewSubstrate.SetSpectrumMeas(null);
                return;
            }

            substrateTextBox.Text = substrate.Name;
            // The preview uses the first measurement compatible with the job's slot, not simply
            // the first one stored.
            IList<ISpectrumMeas> specMeass = substrate.SpectrumMeasCollection.GetCompatibleSpectrumMeas(job.Slot);
            colorPreviewSubstrate.SetSpectrumMeas(specMeass.Count > 0 ? specMeass[0] : null);
        }

        /// <summary>
        /// With no data or job this falls back to a white-only measurement.
        /// </summary>
        private MEASURE_TYPE MeasureType
        {
            get
            {
                if ((qcData != null) && (qcData.Job != null))
                {
                    // Job.MeasureBlackWhite decides whether the over-black measurement is
                    // requested as well.
                    return qcData.Job.MeasureBlackWhite
                               ? MEASURE_TYPE.WHITE_BLACK
                               : MEASURE_TYPE.WHITE;
                }
                return MEASURE_TYPE.WHITE;
            }
        }

        /// <summary>
        /// Places the name box, drop-down button and preview inside the group, using resources. The
        /// name box is left out of the tab order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCSubstrateControl));
            this.groupBoxSubstrate = new DevExpress.XtraEditors.GroupControl();
            this.substrateTextBox = new DevExpress.XtraEditors.TextEdit();
            this.simpleDropDownButtonSubstrate = new Selratia.Controls.UI.SimpleDropDownButton();
            this.colorPreviewSubstrate = new Selratia.Controls.ColorPreviewControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).BeginInit();
            this.groupBoxSubstrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.substrateTextBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxSubstrate
            // 
            resources.ApplyResources(this.groupBoxSubstrate, "groupBoxSubstrate");
            this.groupBoxSubstrate.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxSubstrate.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxSubstrate.Appearance.Options.UseBackColor = true;
            this.groupBoxSubstrate.Appearance.Options.UseForeColor = true;
            this.groupBoxSubstrate.Controls.Add(this.substrateTextBox);
            this.groupBoxSubstrate.Controls.Add(this.simpleDropDownButtonSubstrate);
            this.groupBoxSubstrate.Controls.Add(this.colorPreviewSubstrate);
            this.groupBoxSubstrate.Name = "groupBoxSubstrate";
            // 
            // substrateTextBox
            // 
            resources.ApplyResources(this.substrateTextBox, "substrateTextBox");
            this.substrateTextBox.Name = "substrateTextBox";
            this.substrateTextBox.TabStop = false;
            // 
            // simpleDropDownButtonSubstrate
            // 
            resources.ApplyResources(this.simpleDropDownButtonSubstrate, "simpleDropDownButtonSubstrate");
            this.simpleDropDownButtonSubstrate.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.simpleDropDownButtonSubstrate.Name = "simpleDropDownButtonSubstrate";
            // 
            // colorPreviewSubstrate
            // 
            this.colorPreviewSubstrate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.colorPreviewSubstrate, "colorPreviewSubstrate");
            this.colorPreviewSubstrate.Name = "colorPreviewSubstrate";
            // 
            // QCSubstrateControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxSubstrate);
            this.Name = "QCSubstrateControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSubstrate)).EndInit();
            this.groupBoxSubstrate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.substrateTextBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Private methods
    }
}
