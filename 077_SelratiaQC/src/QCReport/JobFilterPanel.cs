/*
 * Collects job search criteria: free-text name, id and partner boxes, optional status and slot
 * lists, creation and modification date ranges, and a result cap. The status, slot and both date
 * checkboxes switch their editors on and off through UpdateEnabling, and the filter getters treat
 * a disabled editor as "no filter", returning null or an open-ended date. The status list is
 * filled in the constructor, but the slot list stays empty until InitData is called.
 */
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;


namespace Selratia.QC.QCReport
{
    public partial class JobFilterPanel : XtraUserControl
    {
        public JobFilterPanel()
        {
            InitializeComponent();
            comboBoxEditStatus.Properties.Items.AddRange(LifeCycleStatus.ALL_STATES);
            // Localizer.Active is static, so this swaps the localizer for DevExpress editors
            // across the whole application, not just this panel.
            DevExpress.XtraEditors.Controls.Localizer.Active = new Translator();
            // Runs once here so the editors start out matching the checkboxes' initial states.
            UpdateEnabling();
        }

        public void InitData()
        {
            if (!DesignMode)
            {
                // AddRange appends, so calling InitData a second time lists every slot twice.
                comboBoxEditSlot.Properties.Items.AddRange(ColibriBusinessObjectFactory.GetAllSlots());
            }
        }

        private void checkEditModificationDate_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateEnabling();
        }

        /// <summary>
        /// The Enabled flags set here are what the filter getters below read to decide whether a
        /// criterion applies.
        /// </summary>
        private void UpdateEnabling()
        {
            comboBoxEditStatus.Enabled=checkEditStatus.Checked;
            comboBoxEditSlot.Enabled = checkEditSlot.Checked;
            dateEditModificationFrom.Enabled=checkEditModificationDate.Checked;
            dateEditModificationTo.Enabled=checkEditModificationDate.Checked;
            dateEditCreationFrom.Enabled=checkEditCreationDate.Checked;
            dateEditCreationTo.Enabled=checkEditCreationDate.Checked;
        }

        private void checkEditCreationDate_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateEnabling();
        }

        private void checkEditStatus_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateEnabling();
        }

        public TextEdit TextEditJobName
        {
            get { return textEditJobName; }
        }

        public TextEdit TextEditJobId
        {
            get { return textEditJobId; }
        }

        public TextEdit TextEditPartner
        {
            get { return textEditPartner; }
        }

        public ILifeCycleStatus LifeCycleStatusFilter
        {
            // Yields null when the status box is unchecked, and also when it is checked but
            // nothing is selected.
            get { return comboBoxEditStatus.Enabled?(ILifeCycleStatus)comboBoxEditStatus.SelectedItem:null; }
        }

        public Selratia.Biz.Interfaces.ISlot SlotFilter
        {
            get { return comboBoxEditSlot.Enabled ? (Selratia.Biz.Interfaces.ISlot)comboBoxEditSlot.SelectedItem : null; }
        }

        public bool CheckEditCreationDateChecked
        {
            get { return checkEditCreationDate.Checked; }
        }

        public bool CheckEditModificationDateChecked
        {
            get { return checkEditModificationDate.Checked; }
        }

        public DateTime CreationDateFrom
        {
            // An unchecked box or an empty editor gives DateTime.MinValue, which leaves the lower
            // bound open.
            get { return dateEditCreationFrom.Enabled && dateEditCreationFrom.EditValue!=null?(DateTime)dateEditCreationFrom.EditValue:DateTime.MinValue; }
        }

        public DateTime CreationDateTo
        {
            // Adding one day takes in the whole chosen day: picking 5 March returns 6 March 00:00,
            // so a job stamped 5 March 23:59 lies below this bound.
            get { return dateEditCreationTo.Enabled && dateEditCreationTo.EditValue!=null?((DateTime)dateEditCreationTo.EditValue).AddDays(1):DateTime.MaxValue; }
        }

        public DateTime ModificationDateFrom
        {
            get { return dateEditModificationFrom.Enabled && dateEditModificationFrom.EditValue != null?(DateTime)dateEditModificationFrom.EditValue:DateTime.MinValue; }
        }

        public DateTime ModificationDateTo
        {
            get { return dateEditModificationTo.Enabled && dateEditModificationTo.EditValue != null?((DateTime)dateEditModificationTo.EditValue).AddDays(1):DateTime.MaxValue; }
        }

        private void checkEditSlot_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateEnabling();
        }

        private void spinEditMaxResults_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // Hides zero so the box looks empty; only a boxed decimal zero matches here.
            if (object.Equals(e.Value, 0M))
            {
                e.DisplayText = string.Empty;
            }
        }

        public int MaxResults
        {
            get
            {
                // The designer caps the spin editor at int.MaxValue and forbids fractions, so this
                // cast fits; a blank box reads as 0.
                return (int)spinEditMaxResults.Value;
            }
        }
    }
}
