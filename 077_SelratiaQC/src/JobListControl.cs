/*
 * Lists the jobs stored under the current job of the shared QcData model and lets the user edit
 * the selected one or create a new one. Both buttons open QCMainForm modally on the chosen job and
 * refresh the list after the dialog closes. The QCData setter subscribes to the model's
 * value-changed event, and events that concern no child or the current job trigger the same
 * refresh through UpdateData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Biz.Interfaces;





using Selratia.QC.Interfaces;
using Selratia.QC.Model;


using Selratia.Domain.Notification;

namespace Selratia.QC
{
    public class JobListControl : DevExpress.XtraEditors.XtraUserControl, IQCDataAccessor
    {
        #region Data
        /// <summary>
        /// Shared QC model; it is assigned through QCData so that the event subscription is kept in
        /// step.
        /// </summary>
        QcData qcData = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Selratia.Controls.UI.JobGrid jobGrid1;
        private DevExpress.XtraEditors.SimpleButton editJobButton;
        private DevExpress.XtraEditors.SimpleButton createJobButton;
        #endregion Data

        #region Construction/Destruction
        public JobListControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #endregion Construction/Destruction

        #region Event-Handling
        /// <summary>
        /// Does nothing when no row is selected. ShowDialog blocks until the editor closes, so the
        /// refresh afterwards reflects any edits.
        /// </summary>
        private void editJobButton_Click(object sender, EventArgs e)
        {
            IJob Job = jobGrid1.SelectedJob;

            if (Job == null)
                return;

            QCMainForm QCMainForm = new QCMainForm();
            QCMainForm.BO = Job;
            QCMainForm.ShowDialog();
            UpdateData();
        }

        /// <summary>
        /// Requires QCData and its Job to be set, because the new job is built from the current
        /// job's template.
        /// </summary>
        private void createJobButton_Click(object sender, EventArgs e)
        {
            IJob Job = QCData.Job.CreateJobFromTemplate();
            QCMainForm QCMainForm = new QCMainForm();
            QCMainForm.BO = Job;

            QCMainForm.ShowDialog();

            UpdateData();
        }
        #endregion Event-Handling

        #region Public Methods

        #region IQCDataAccessor Members
        #region Properties
        /// <summary>
        /// Get/set the QCData. All Functionality is routed through here.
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
                // Detaches from the old model first, so only the current model calls back; null
                // leaves the control detached.
                if (qcData != null)
                    qcData.OnValueChanged -= new ValueChangedEventHandler(_qcData_OnValueChanged);

                qcData = value;

                if (qcData == null)
                    return;

                qcData.OnValueChanged += new ValueChangedEventHandler(_qcData_OnValueChanged);
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Unhooked even when not disposing, so the model keeps no callback into this control.
            if (qcData != null)
                qcData.OnValueChanged -= new ValueChangedEventHandler(_qcData_OnValueChanged);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Events about another child object are ignored; only model-wide events or events about
        /// the current job refresh the list.
        /// </summary>
        public void _qcData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            if ((ev.child == null) || (ev.child == QCData.Job))
            {
                this.UpdateData();
            }

        }

        /// <summary>
        /// Does nothing while QCData or its Job is null, leaving the grid as it was. Otherwise it
        /// reloads the grid with the QcJob folders under the current job's OID.
        /// </summary>
        public void UpdateData()
        {
            if (QCData != null && QCData.Job != null)
            {
                IList<IFolder> folders = new FolderCollectionImpl(FolderType.QcJob).GetChildrenOfFolder(new List<IFolder>(), QCData.Job.OID);
                jobGrid1.SetData(folders.GetEnumerator());
            }
        }
        #endregion Methods
        #endregion IQCDataAccessor Members
        #endregion Public Methods

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobListControl));
			editJobButton = new DevExpress.XtraEditors.SimpleButton();
			createJobButton = new DevExpress.XtraEditors.SimpleButton();
			jobGrid1 = new Selratia.Controls.UI.JobGrid();
			SuspendLayout();
			// 
			// editJobButton
			// 
			resources.ApplyResources(editJobButton, "editJobButton");
			editJobButton.Name = "editJobButton";
			editJobButton.Click += new System.EventHandler(editJobButton_Click);
			// 
			// createJobButton
			// 
			resources.ApplyResources(createJobButton, "createJobButton");
			createJobButton.Name = "createJobButton";
			createJobButton.Click += new System.EventHandler(createJobButton_Click);
			// 
			// jobGrid1
			// 
			resources.ApplyResources(jobGrid1, "jobGrid1");
			jobGrid1.Name = "jobGrid1";
			jobGrid1.ReadOnly = false;
			// 
			// JobListControl
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(createJobButton);
			Controls.Add(editJobButton);
			Controls.Add(jobGrid1);
			Name = "JobListControl";
			resources.ApplyResources(this, "$this");
			ResumeLayout(false);
		}
        #endregion Component Designer generated code
    }
}
