/*
 * Edits one folder's name, memo and custom properties. On Load, PropagateData reads the folder
 * whose OID is in FolderOID into a new FolderDS through FolderDO. It fills the name and memo
 * editors from the first row and loads the custom properties for the folder's type into the
 * properties control. OK first asks that control to collect its values, and only if that succeeds
 * does it write name and memo back to the same row, save the folder dataset and then the
 * properties dataset. folderDo, folderDs and propertiesBo carry state from Load to the OK handler,
 * so FolderOID must be set before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Controls.UI;

namespace Selratia.DataBrowser
{
    public class FolderEditForm : RootForm2
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraEditors.MemoEdit memoEditMemo;
        private Selratia.Controls.UI.CustomPropertiesControl customPropsControl;

        /// <summary>
        /// Starts false, so the editors keep the enabled state set in InitializeComponent until
        /// ReadOnly is set to true.
        /// </summary>
        private bool readOnly = false;
        /// <summary>
        /// Created in PropagateData and reused by buttonOK_Click, so the save writes back the same
        /// dataset and row that were loaded.
        /// </summary>
        private Selratia.DataLayer.FolderDO folderDo;
        private Selratia.Biz.Datasets.FolderDS folderDs;
        /// <summary>
        /// Stays null when no folder row was found; the OK handler returns before using it in that
        /// case.
        /// </summary>
        private PropertiesBO propertiesBo;
        private Guid folderOid;

        public FolderEditForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hidden from designer serialization; it is read only when the form loads.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid FolderOID
        {
            [DebuggerStepThrough]
            get { return folderOid; }
            set { folderOid = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            [DebuggerStepThrough]
            get { return readOnly; }

            set
            {
                // Controls are touched only on an actual change, so setting false on a new form
                // does nothing.
                if (readOnly != value)
                {
                    readOnly = value;
                    textEditName.Enabled = !readOnly;
                    memoEditMemo.Enabled = !readOnly;
                    // The properties control gets its own flag instead of being disabled, turning
                    // off its edit fields.
                    customPropsControl.HasEditFields = !readOnly;
                }
            }
        }

        private void PropagateData()
        {
            folderDo = new Selratia.DataLayer.FolderDO();
            folderDs = new Selratia.Biz.Datasets.FolderDS();
            folderDo.GetFolders(folderDs, FolderOID);

            // An unknown OID leaves an empty form with a blank caption; propertiesBo is not
            // loaded.
            if (folderDs.Folder.Count == 0)
            {
                Text = "";
                textEditName.EditValue = "";
                memoEditMemo.EditValue = "";
                customPropsControl.Clear();
            }
            else
            {
                Selratia.Biz.Datasets.FolderDS.FolderRow folderRow = folderDs.Folder[0];
                textEditName.EditValue = folderRow.Name;
                Text = folderRow.Name;
                // Memo is a nullable column; null shows as an empty editor.
                memoEditMemo.EditValue = folderRow.IsMemoNull() ? "" : folderRow.Memo;
                Selratia.Domain.Constants.FolderType folderType =
                    Selratia.Domain.Constants.FolderType.GetFolderType(folderRow.FolderType);

                string customTypeName = folderType.CustomPropertiesType.Name;

                // Properties are looked up by the folder type's custom properties type name and
                // this folder's OID, and CreateMissingProperties is called with the same OID
                // before the object is given to the control.
                propertiesBo = PropertiesBO.LoadPropertiesFromDatabase(customTypeName, FolderOID);
                propertiesBo.CreateMissingProperties(FolderOID);
                customPropsControl.PropertiesBO = propertiesBo;
                customPropsControl.CustomPropertiesType =
                    Selratia.Domain.Constants.FolderType.GetFolderType(folderRow.FolderType).CustomPropertiesType;

                customPropsControl.ValidatePrivateProperties = true;
                // Called last, after PropertiesBO, CustomPropertiesType and
                // ValidatePrivateProperties are set on the control.
                customPropsControl.PropagateData();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The button also has DialogResult.Cancel and is the form's CancelButton, so Esc ends
            // here too.
            Cursor = Cursors.WaitCursor;
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // When CollectData returns false nothing is saved and the form stays open.
            if (customPropsControl.CollectData())
            {
                // With no loaded row there is nothing to save, and propertiesBo is null, so the
                // form just closes.
                if (folderDs.Folder.Count == 0)
                {
                    Close();
                    return;
                }
                Cursor = Cursors.WaitCursor;
                Selratia.Biz.Datasets.FolderDS.FolderRow folderRow =
                    folderDs.Folder[0];
                folderRow.Name = textEditName.EditValue.ToString();
                folderRow.Memo = memoEditMemo.EditValue.ToString();
                // The folder row is saved before the properties, which go through their own
                // CustomPropertiesDO that the using block disposes.
                folderDo.SaveFolders(folderDs);
                using (Selratia.DataLayer.CustomPropertiesDO customPropertiesDo = new Selratia.DataLayer.CustomPropertiesDO())
                {
                    customPropertiesDo.SaveProperty(propertiesBo.DataSet);
                }
                Close();
            }
        }        

        private void FolderEditForm_Load(object sender, EventArgs e)
        {
            // Wired to Load in InitializeComponent, so the data is read once each time the form
            // loads.
            PropagateData();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The two labels are locals, not fields; OK is the AcceptButton but has no DialogResult,
        /// so it closes only through Close in its handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FolderEditForm));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.memoEditMemo = new DevExpress.XtraEditors.MemoEdit();
            this.customPropsControl = new Selratia.Controls.UI.CustomPropertiesControl();

            DevExpress.XtraEditors.LabelControl labelControlName = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlMemo = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditMemo.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlName
            // 
            resources.ApplyResources(labelControlName, "labelControlName");
            labelControlName.Name = "labelControlName";
            // 
            // labelControlMemo
            // 
            resources.ApplyResources(labelControlMemo, "labelControlMemo");
            labelControlMemo.Name = "labelControlMemo";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            // 
            // memoEditMemo
            // 
            resources.ApplyResources(this.memoEditMemo, "memoEditMemo");
            this.memoEditMemo.Name = "memoEditMemo";
            this.memoEditMemo.UseOptimizedRendering = true;
            // 
            // customPropsControl
            // 
            resources.ApplyResources(this.customPropsControl, "customPropsControl");
            this.customPropsControl.Name = "customPropsControl";
            // 
            // FolderEditForm
            // 
            this.AcceptButton = this.buttonOK;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.customPropsControl);
            this.Controls.Add(this.memoEditMemo);
            this.Controls.Add(this.textEditName);
            this.Controls.Add(labelControlMemo);
            this.Controls.Add(labelControlName);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "FolderEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FolderEditForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditMemo.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
