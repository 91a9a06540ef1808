/*
 * Edits a job's standard limits through an embedded StandardLimitsControl, plus a check box that
 * makes the job's own limits take precedence. UpdateData loads the job's limit-holder standard and
 * slot, and snapshots both the limits table as XML and the flag. AcceptData writes the check box
 * and the child control back into the job. When the user navigates away, the snapshot is compared
 * with the job's current state, and any difference raises a value-changed notification on the
 * shared QcData. QcData value-changed events route to AcceptData, UpdateData or a slot-only
 * refresh.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using DevExpress.XtraEditors;

using Selratia.Domain.Notification;
using Selratia.Utils;
using Selratia.EditSample.Model;
using Selratia.Biz.Interfaces;
using Selratia.RecipeCalculation.VisibilityPopups;


using Selratia.Controls.UI;
using Selratia.QC.Interfaces;
using Selratia.QC.Model;

#endregion


namespace Selratia.QC {
	public partial class LimitsControl : XtraUserControl,
             IQCDataAccessor, INavigationBarControl, IReadOnly, INavigationBarListener {
		#region Fields
		QcData					qcData;
      bool                 readOnly          = false;

      /// <summary>
      /// XML text of the Sample_Limits table taken at the last UpdateData; HasChanges compares
      /// against it.
      /// </summary>
      string                 limits;

      /// <summary>
      /// Flag value taken at the last UpdateData, compared in HasChanges.
      /// </summary>
      bool                 jobBeforeStandardLimits;
		#endregion

		#region Construct / Destruct
       public LimitsControl() {
           InitializeComponent();
       }

       #endregion

       #region Properties
       public void UpdateData() {
           if (QCData == null)
                return;

           // job standard limits align
           if (QCData.Job != null) {
               // This is set before the child control is filled, so child controls are enabled or
               // disabled to match the job's flag.
               JobBeforeStandardLimits = QCData.Job.JobBeforeStandardLimits;
               IStandard standard = ((BusinessObject.JobImpl)QCData.Job).GetLimitHolderStandard(true);

               standardLimitsControl1.Slot = QCData.Job.Slot;
               standardLimitsControl1.StandardData = new StandardData(standard);

               // get current limits table
               using (StringWriter writer = new StringWriter()) {
                   standard.SampleDS.Sample_Limits.WriteXml(writer);
                   limits = writer.ToString();
               }

               // get current book/ job before align
               jobBeforeStandardLimits = QCData.Job.JobBeforeStandardLimits;
           }
           // The child refreshes even when there is no job, as long as QCData itself is set.
           standardLimitsControl1.UpdateData();
       }

       public void AcceptData() {
           // Nothing is written back unless a job is present.
           if (QCData.Job != null) {
               QCData.Job.JobBeforeStandardLimits = jobBeforeStandardLimitsCheckEdit.Checked;
               standardLimitsControl1.AcceptData();
           }
       }

		[
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public QcData QCData {
			get {
				return(qcData);
			}
			// The handler is moved from the old data object to the new one, so events from a
			// replaced QcData no longer reach this control.
			set {
				if(qcData!=null) {
					qcData.OnValueChanged -= _qcData_OnValueChanged;
				}

				qcData = value;
				UpdateData();
				
				if(qcData!=null) {
					qcData.OnValueChanged += _qcData_OnValueChanged;
				}
			}
		}
      #endregion

       protected override void Dispose( bool disposing ) {
          if( disposing ) {
             if(components != null) {
                components.Dispose();
             }
          }

          if(qcData!=null) {
             qcData.OnValueChanged -= _qcData_OnValueChanged;
          }
          base.Dispose( disposing );
       }

       #region Events
       /// <summary>
       /// An accept event pushes edits into the job; an event with no child, or with the job as its
       /// child, reloads everything; otherwise only a slot-update event is handled, and it
       /// refreshes the slot alone.
       /// </summary>
       void _qcData_OnValueChanged(object sender, ValueChangedEvent ev) {
          if (qcData.IsAcceptDataEvent(ev))
              AcceptData();
          else if (ev.child == null || ev.child == QCData.Job)
              UpdateData();
          else {
              if (QCData.IsUpdateSlotEvent(ev))
                  UpdateSlot();
          }
       }
       void UpdateSlot() {
           if (QCData != null && QCData.Job != null) {
               standardLimitsControl1.Slot = QCData.Job.Slot;
           }
       }
       #endregion
       #region IVisibilityController
       public IList<System.Windows.Forms.Control> VisibilityControlledControls {
           get {
               return new List<System.Windows.Forms.Control>() {jobBeforeStandardLimitsCheckEdit};
           }
       }
       public UserControl UserControl {
           get { return this; }
       }
       /// <summary>
       /// When visibility is ignored, the check box is enabled outright; otherwise the job's
       /// Visibility table decides its state.
       /// </summary>
       public void UpdateVisibility() {
           IList<System.Windows.Forms.Control> controls = this.VisibilityControlledControls;
           // if we are not in a job
           if (QCData.IgnoreVisibility) {
               VisibilityControl.EnableControls(controls);
           }
           else if (controls != null)
               VisibilityControl.ApplyDataTableToControls(
                   QCData.Job.BlobQCJobDS.Visibility, controls, true);
       }
       #endregion

       #region IReadonly       
       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public bool ReadOnly {
           get {
               return readOnly;
           }
           set {
               // Read-only is shown by disabling the whole control, not by locking individual
               // editors.
               Enabled = !value;
               this.readOnly = value;
           }
       }

       #endregion

       #region INavigationBarListener
       /// <summary>
       /// This always returns true, so leaving this control is never blocked; it only commits edits
       /// and reports changes.
       /// </summary>
       public bool Navigate(UserControl from, UserControl to) {
           if (QCData.Job == null)
               return true;
           
           if (from == this) {
               // give us a chance to accept any changes on us
               AcceptData();

               // if we have changes then fire data model OnValueChanged
               if (this.HasChanges) {
                   // The notification is fired only when the limits XML or the flag differs from
                   // the snapshot, which avoids spurious change events.
                   qcData.FireValueChanged(null);
               }
           }
           return true;
       }

       bool HasChanges {
           get {
               if (QCData.Job != null) {
                   IStandard standard = 
                       ((BusinessObject.JobImpl)QCData.Job).GetLimitHolderStandard(true);

                   string newLimits = null;
                   // get current table
                   using (StringWriter writer = new StringWriter()) {
                       standard.SampleDS.Sample_Limits.WriteXml(writer);
                       newLimits = writer.ToString();
                   }

                   // The comparison is on serialized text, so any difference in the written XML
                   // counts as a change.
                   return limits != newLimits ||
                          jobBeforeStandardLimits != QCData.Job.JobBeforeStandardLimits;
               }
               return false;
           }
       }
       #endregion

       private void jobBeforeStandardLimitsCheckEdit_CheckedChanged(object sender, System.EventArgs e) {
           JobBeforeStandardLimits = jobBeforeStandardLimitsCheckEdit.Checked;
       }

       [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public bool JobBeforeStandardLimits {
           // Every child control is enabled or disabled to match the value, and the check box is
           // then re-enabled so the user can always switch it back.
           set {
               foreach (Object control in Controls)
                   ((System.Windows.Forms.Control)control).Enabled = value;
               jobBeforeStandardLimitsCheckEdit.Enabled = true;
               jobBeforeStandardLimitsCheckEdit.Checked = value;
           }
       }
	}
}
