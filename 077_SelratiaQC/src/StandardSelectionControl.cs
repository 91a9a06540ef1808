/*
 * Shows the job's dependent standards from the shared QcData in a SampleGrid and keeps that list
 * in step with it. Assigning QCData moves the OnValueChanged subscription to the new data and
 * reloads; later changes reload the grid unless they are slot, pass/fail strategy or status
 * events. Adding, editing and removing all follow one order: change the job, set NeedSaving,
 * reload the grid, then call FireUpdateStandard so the other pages see the new list. Disposal
 * detaches the handler from the data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Interfaces.Windows;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using Selratia.Domain.Constants;
using Selratia.Domain.Notification;
using Selratia.EditSample;
using Selratia.QC.Model;
using Selratia.Ui.Message.Windows;
using Selratia.XtraGrid;

namespace Selratia.QC
{
    /// <summary>
    /// The standards page of the QC editor: lists the job's dependent standards, adds a stored
    /// standard (rejected without a measurement compatible with the job's slot), edits the
    /// highlighted one and removes standards through the grid's remove button. Every change marks
    /// the QC data as needing saving and tells the other pages through FireUpdateStandard.
    /// </summary>
    public class StandardSelectionControl : XtraUserControl, INavigationBarControl, IReadOnly
    {
        private QcData qcData;
        private bool readOnly;

        private GroupControl groupControlStandards;
        private SampleGrid standardGrid;
        private SimpleButton addExistingStandardButton;
        private SimpleButton editStandardButton;

        public StandardSelectionControl()
        {
            InitializeComponent();
            // The grid's remove button calls into this remover, which needs the page itself to
            // reach its data and reload the grid.
            standardGrid.SetSampleRemover(new StandardRemover(this));
            standardGrid.Grid.DoubleClick += standardGrid_DoubleClick;
            Disposed += StandardSelectionControl_Disposed;
        }

        /// <summary>
        /// Set at run time only; the page reloads whenever the data changes (slot, pass/fail
        /// strategy and status changes aside).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QcData QCData
        {
            get { return qcData; }
            set
            {
                // Detach from the previous data first; otherwise its changes would keep reloading
                // this page after it was replaced.
                if (qcData != null)
                {
                    qcData.OnValueChanged -= qcData_OnValueChanged;
                }
                qcData = value;
                if (qcData != null)
                {
                    qcData.OnValueChanged += qcData_OnValueChanged;
                }
                // Runs for a null value too, which leaves the grid empty.
                UpdateData();
            }
        }

        /// <summary>Shows the job's dependent standards; without data or job the grid is empty.</summary>
        public void UpdateData()
        {
            // Cleared before the null checks, so missing data or a missing job shows no rows
            // rather than the previous job's standards.
            standardGrid.Clear();
            if (qcData == null || qcData.Job == null)
            {
                return;
            }
            standardGrid.SetData(qcData.Job.DependentStandardList.GetEnumerator());
        }

        #region INavigationBarControl / IReadOnly

        public UserControl UserControl
        {
            get { return this; }
        }

        public IList<Control> VisibilityControlledControls
        {
            get { return null; }
        }

        public void UpdateVisibility()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                // Read-only hides only adding and removing; the edit button and double-click still
                // open a standard.
                addExistingStandardButton.Visible = !value;
                standardGrid.ShowRemoveButton = !value;
            }
        }

        #endregion

        private void qcData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            // Without this, an event raised during disposal would reload a grid that is already
            // disposed.
            if (IsDisposed)
            {
                return;
            }
            // Any event other than these three reloads the list.
            if (!qcData.IsUpdateSlotEvent(ev) &&
                !qcData.IsUpdatePassedFailedStrategyEvent(ev) &&
                !qcData.IsUpdateStatusEvent(ev))
            {
                UpdateData();
            }
        }

        private void StandardSelectionControl_Disposed(object sender, EventArgs e)
        {
            if (qcData != null)
            {
                qcData.OnValueChanged -= qcData_OnValueChanged;
            }
            // Also drops this handler from the page's own Disposed event.
            Disposed -= StandardSelectionControl_Disposed;
        }

        private void standardGrid_DoubleClick(object sender, EventArgs e)
        {
            EditHighlightedStandard();
        }

        private void editStandardButton_Click(object sender, EventArgs e)
        {
            EditHighlightedStandard();
        }

        /// <summary>
        /// Adds a stored standard chosen in the standard selection dialog (as the white base panel
        /// picks its standard).
        /// </summary>
        private void addExistingStandardButton_Click(object sender, EventArgs e)
        {
            if (qcData == null || qcData.Job == null)
            {
                return;
            }

            var ssf = new StandardSelectionForm();
            ssf.ShowDialog();
            ssf.Dispose();
            // A dialog closed without a choice leaves no samples, and nothing is added.
            if (ssf.Samples == null || ssf.Samples.Sample.Count < 1)
            {
                return;
            }

            // An existing SampleBO is reused; any other sample collection is wrapped in a new one.
            SampleBO sampleBO = ssf.Samples as SampleBO ?? new SampleBO(ssf.Samples);
            IDependentStandard standard = new SampleImpl(sampleBO);
            ISlot slot = qcData.Slot;
            // A count of 0 compatible measurements rejects the standard and names the slot in the
            // warning. Without a slot, the check is skipped and the standard is added.
            if (slot != null && standard.SpectrumMeasCollection.HasCompatibleSpectrumMeasForSlot(slot) == 0)
            {
                MessageBoxHelper.Instance.Warning("CANNOT_ADD_MEASUREMENT", slot.Name);
                return;
            }

            // The job is changed before the reload and the notification, so both already see the
            // new standard.
            qcData.Job.AddDependentStandard(standard);
            qcData.NeedSaving = true;
            UpdateData();
            qcData.FireUpdateStandard();
        }

        private void EditHighlightedStandard()
        {
            ISample sample = standardGrid.SelectedSample;
            if (qcData == null || qcData.Job == null || sample == null)
            {
                return;
            }
            var standardDefForm = new StandardDefForm();
            // NeedSaving is set once the edit form returns, whether or not anything was changed.
            standardDefForm.Edit(sample, TRI_STATE_BOOL.FALSE);
            qcData.NeedSaving = true;
            UpdateData();
            qcData.FireUpdateStandard();
        }

        /// <summary>Removes a standard from the job (the stored standard itself is kept).</summary>
        private class StandardRemover : ISampleRemover
        {
            private readonly StandardSelectionControl outer;

            public StandardRemover(StandardSelectionControl outer)
            {
                this.outer = outer;
            }

            public void RemoveSample(ISample sample)
            {
                // Samples that are not dependent standards, and pages without data or job, are
                // ignored.
                var standard = sample as IDependentStandard;
                if (standard == null || outer.qcData == null || outer.qcData.Job == null)
                {
                    return;
                }
                // Only the job's link to the standard is removed; the grid reload then drops its
                // row.
                outer.qcData.Job.RemoveDependentStandard(standard);
                outer.qcData.NeedSaving = true;
                outer.UpdateData();
                outer.qcData.FireUpdateStandard();
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardSelectionControl));
            this.groupControlStandards = new DevExpress.XtraEditors.GroupControl();
            this.standardGrid = new Selratia.XtraGrid.SampleGrid();
            this.addExistingStandardButton = new DevExpress.XtraEditors.SimpleButton();
            this.editStandardButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandards)).BeginInit();
            this.groupControlStandards.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControlStandards
            // 
            resources.ApplyResources(this.groupControlStandards, "groupControlStandards");
            this.groupControlStandards.Controls.Add(this.standardGrid);
            this.groupControlStandards.Controls.Add(this.addExistingStandardButton);
            this.groupControlStandards.Controls.Add(this.editStandardButton);
            this.groupControlStandards.Name = "groupControlStandards";
            // 
            // standardGrid
            // 
            resources.ApplyResources(this.standardGrid, "standardGrid");
            this.standardGrid.Name = "standardGrid";
            // 
            // addExistingStandardButton
            // 
            resources.ApplyResources(this.addExistingStandardButton, "addExistingStandardButton");
            this.addExistingStandardButton.Name = "addExistingStandardButton";
            this.addExistingStandardButton.Click += new System.EventHandler(this.addExistingStandardButton_Click);
            // 
            // editStandardButton
            // 
            resources.ApplyResources(this.editStandardButton, "editStandardButton");
            this.editStandardButton.Name = "editStandardButton";
            this.editStandardButton.Click += new System.EventHandler(this.editStandardButton_Click);
            // 
            // StandardSelectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupControlStandards);
            this.Name = "StandardSelectionControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandards)).EndInit();
            this.groupControlStandards.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
