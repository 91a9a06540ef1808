/*
 * Shows one sample row from a SampleDS and lets the user edit its name, memo, technology and
 * substrate factor, writing accepted edits straight back into that same DataRow. The constructor
 * stores the row and builds the controls, then Init fills the sample panel only when the row is a
 * SampleDS.SampleRow. Permission depends on the sample type and is checked against the current
 * user's claims principal; it decides whether OK and the editors are enabled. The technology
 * lookup shows the substrate factor panel only while key 3 is selected. Cancel closes the form
 * without touching the row.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Data;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings;
using Selratia.Controls.UI;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Validators;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Extensions;
using DevExpress.XtraEditors.Repository;

namespace Selratia.DataBrowser
{
    /// <summary>
    /// Form for viewing and editing the properties of a sample.
    /// </summary>
    public class PropertiesForm : RootForm2
    {
        /// <summary>
        /// The row being edited; btnOk_Click changes it in place rather than working on a copy.
        /// </summary>
        private readonly DataRow dr;
        private RequiredFieldValidator reqName;
        private RequiredFieldValidator reqTechnology;
        private SnapSpinEdit textEditSubstrateFactor;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private PanelControl panelSample;
        private TextEdit txtOID;
        private TextEdit txtName;
        private MemoEdit memoEdit;
        private TextEdit txtCreationDate;
        private TextEdit txtModificationDate;
        private LookUpEdit lookUpTechnology;
        private PanelControl panelSubstrateFactor;
        private LabelControl label1;
        private System.ComponentModel.Container components;
        /// <summary>
        /// With a null row, Init fills nothing because null is not a SampleRow.
        /// </summary>
        public PropertiesForm()
            : this(null)
        {

        }

        private readonly Literals lit;
        public PropertiesForm(DataRow dr)
        {
            this.dr = dr;

            // Set before Init runs, because InitSamplePanel reads captions from it.
            lit = Selratia.Localization.Abstractions.Literals.Instance;

            InitializeComponent();
            LiteralsService.UntranslateLookUpEdits(this, lookUpTechnology);
            Init();
        }

        /// <summary>
        /// Initialize the form.
        /// </summary>
        private void Init()
        {
            // The cast to SampleRow in the other methods relies on this check having passed.
            if (dr is SampleDS.SampleRow)
            {
                InitSamplePanel();
            }
        }

        /// <summary>
        /// Initialize the sample panel.
        /// </summary>
        private void InitSamplePanel()
        {
            // Without permission the user can still view the values but cannot accept changes.
            btnOk.Enabled = CheckSamplePermission();

            ValuePairDS technology = new ValuePairDS();


            // Keys are added in the order 1, 5, 3, 7, which is the order the list shows; key 3 is
            // the one that reveals the substrate factor panel.
            technology.KeyValuePair.AddKeyValuePairRow(1,
                lit.GetLiteral("DIFFUSE_SCATTERER"));
            technology.KeyValuePair.AddKeyValuePairRow(5,
                lit.GetLiteral("METAL_MIRROR"));
            technology.KeyValuePair.AddKeyValuePairRow(3,
                lit.GetLiteral("UNCOATED_PAPER"));
            technology.KeyValuePair.AddKeyValuePairRow(7,
                lit.GetLiteral("TRANSPARENT"));

            lookUpTechnology.Properties.BeginUpdate();
            lookUpTechnology.Properties.DataSource = technology.KeyValuePair;
            lookUpTechnology.Properties.ValueMember = "Key";
            lookUpTechnology.Properties.DisplayMember = "Value";
            lookUpTechnology.Properties.EndUpdate();

            var sampleRow = (SampleDS.SampleRow)dr;

            if (!sampleRow.IsTechnologyNull())
            {
                // The list has no key 8, so a stored 8 is shown as 1; pressing OK on a type 1 or 8
                // sample then stores 1.
                if (sampleRow.Technology.Equals(8))
                {
                    lookUpTechnology.EditValue = 1;
                }
                else
                {
                    lookUpTechnology.EditValue = sampleRow.Technology;
                }

            }

            // A null factor shows as 0 (formatted "0.0"); the spin editor is capped at 200.
            textEditSubstrateFactor.Value = (decimal)(sampleRow.IsSubstrateFactorNull() ? 0d : sampleRow.SubstrateFactor);
            txtOID.Text = sampleRow.Sample_OID.ToString();
            txtName.Text = sampleRow.Name;
            if (!sampleRow.IsMemoNull()) { memoEdit.Text = sampleRow.Memo; }
            txtCreationDate.Text = sampleRow.CreationDate.ToString();
            if (!sampleRow.IsModificationDateNull()) { txtModificationDate.Text = sampleRow.ModificationDate.ToString(); }

            txtName.Properties.Enabled = CheckSamplePermission();
            memoEdit.Properties.Enabled = CheckSamplePermission();

            // Only sample types 1 and 8 may change technology; every other type keeps the lookup
            // disabled whatever the permission.
            if (sampleRow.SampleType == 1 || sampleRow.SampleType == 8)
            {
                lookUpTechnology.Properties.Enabled = CheckSamplePermission();
            }
            else
            {
                lookUpTechnology.Properties.Enabled = false;
            }

            // btnOk_Click uses this visibility to decide whether the row may be cast and written.
            panelSample.Visible = true;
        }

        /// <summary>
        /// Validate the sample panel.
        /// </summary>
        /// <returns>Whether or not the sample panel is valid.</returns>
        private bool ValidateSamplePanel()
        {
            reqName.Validate();
            if (!reqName.IsValid)
            {
                return false;
            }

            // Technology is required only for the types whose lookup is editable, matching the
            // check in InitSamplePanel.
            if (((SampleDS.SampleRow)dr).SampleType == 1 || ((SampleDS.SampleRow)dr).SampleType == 8)
            {
                reqTechnology.Validate();
                if (!reqTechnology.IsValid)
                {
                    return false;
                }
            }

            return true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (panelSample.Visible)
            {
                // On a failed validation the form stays open and the row is left unchanged.
                if (!ValidateSamplePanel()) return;
                SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)dr;
                sampleRow.Name = (string)txtName.EditValue;
                sampleRow.Memo = (string)memoEdit.EditValue;
                if (sampleRow.SampleType == 1 || sampleRow.SampleType == 8)
                {
                    // reqTechnology has already passed for these types, so the lookup holds a key.
                    // The substrate factor is written even when its panel is hidden.
                    sampleRow.Technology = (int)lookUpTechnology.EditValue;
                    sampleRow.SubstrateFactor = (double)textEditSubstrateFactor.Value;
                }
                // The stamp is taken in UTC.
                sampleRow.ModificationDate = DateTime.UtcNow;
            }

            Close();
        }

        /// <summary>
        /// Check permission to perform an operation over a sample.
        /// </summary>
        /// <returns>Whether or not permission was granted.</returns>
        private bool CheckSamplePermission()
        {
            var userState = ObjectFactory.Create<IUserState>();
            ClaimsPrincipal principal = userState.Principal;

            // Each editable sample type maps to one write permission; any other type falls through
            // to false, which leaves the form read-only.
            switch (((SampleDS.SampleRow)dr).SampleType)
            {
                case 1:
                    return principal.HasColibriPermission(Permission.SubstrateW);
                case 3:
                    return principal.HasColibriPermission(Permission.StandardRw);
                case 2:
                    return principal.HasColibriPermission(Permission.CatalogW);
                case 8:
                    return principal.HasColibriPermission(Permission.CalibrationSubstrateW);
            }

            return false;
        }

        private void lookUpTechnology_EditValueChanged(object sender, EventArgs e)
        {
            // Static Equals compares the boxed key by value, so a null selection hides the panel.
            panelSubstrateFactor.Visible = Equals(lookUpTechnology.EditValue, 3);
        }

        /// <summary>
        /// Dispose and unload the form.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// btnCancel carries DialogResult.Cancel and is the form's CancelButton, while btnOk has no
        /// DialogResult and closes only through its handler after validation. The two validators
        /// are bound to txtName and lookUpTechnology.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesForm));
            btnCancel = new SimpleButton();
            btnOk = new SimpleButton();
            panelSample = new PanelControl();
            panelSubstrateFactor = new PanelControl();
            textEditSubstrateFactor = new SnapSpinEdit();
            label1 = new LabelControl();
            lookUpTechnology = new LookUpEdit();
            txtModificationDate = new TextEdit();
            txtCreationDate = new TextEdit();
            memoEdit = new MemoEdit();
            txtName = new TextEdit();
            txtOID = new TextEdit();
            reqName = new RequiredFieldValidator();
            reqTechnology = new RequiredFieldValidator();
            var labelControl5 = new LabelControl();
            var lblModificationDate = new LabelControl();
            var lblCreationDate = new LabelControl();
            var lblTechnology = new LabelControl();
            var lblMemo = new LabelControl();
            var lblName = new LabelControl();
            var lblSample_OID = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)panelSample).BeginInit();
            panelSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelSubstrateFactor).BeginInit();
            panelSubstrateFactor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)textEditSubstrateFactor.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lookUpTechnology.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtModificationDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtCreationDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)memoEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtOID.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)reqName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)reqTechnology).BeginInit();
            SuspendLayout();
            // 
            // labelControl5
            // 
            resources.ApplyResources(labelControl5, "labelSubstracteFactor");
            labelControl5.Name = "labelSubstracteFactor";
            // 
            // lblModificationDate
            // 
            resources.ApplyResources(lblModificationDate, "lblModificationDate");
            lblModificationDate.Name = "lblModificationDate";
            // 
            // lblCreationDate
            // 
            resources.ApplyResources(lblCreationDate, "lblCreationDate");
            lblCreationDate.Name = "lblCreationDate";
            // 
            // lblTechnology
            // 
            resources.ApplyResources(lblTechnology, "lblTechnology");
            lblTechnology.Name = "lblTechnology";
            // 
            // lblMemo
            // 
            resources.ApplyResources(lblMemo, "lblMemo");
            lblMemo.Name = "lblMemo";
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // lblSample_OID
            // 
            resources.ApplyResources(lblSample_OID, "lblSample_OID");
            lblSample_OID.Name = "lblSample_OID";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.LookAndFeel.UseDefaultLookAndFeel = false;
            btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.LookAndFeel.UseDefaultLookAndFeel = false;
            btnOk.Name = "btnOk";
            btnOk.Click += btnOk_Click;
            // 
            // panelSample
            // 
            panelSample.Controls.Add(panelSubstrateFactor);
            panelSample.Controls.Add(lookUpTechnology);
            panelSample.Controls.Add(txtModificationDate);
            panelSample.Controls.Add(txtCreationDate);
            panelSample.Controls.Add(lblModificationDate);
            panelSample.Controls.Add(lblCreationDate);
            panelSample.Controls.Add(lblTechnology);
            panelSample.Controls.Add(memoEdit);
            panelSample.Controls.Add(lblMemo);
            panelSample.Controls.Add(txtName);
            panelSample.Controls.Add(lblName);
            panelSample.Controls.Add(txtOID);
            panelSample.Controls.Add(lblSample_OID);
            resources.ApplyResources(panelSample, "panelSample");
            panelSample.Name = "panelSample";
            // 
            // panelSubstrateFactor
            // 
            panelSubstrateFactor.Controls.Add(textEditSubstrateFactor);
            panelSubstrateFactor.Controls.Add(labelControl5);
            panelSubstrateFactor.Controls.Add(label1);
            resources.ApplyResources(panelSubstrateFactor, "panelSubstrateFactor");
            panelSubstrateFactor.Name = "panelSubstrateFactor";
            // 
            // textEditSubstrateFactor
            // 
            resources.ApplyResources(textEditSubstrateFactor, "textEditSubstrateFactor");
            textEditSubstrateFactor.Name = "textEditSubstrateFactor";
            textEditSubstrateFactor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            textEditSubstrateFactor.Properties.DisplayFormat.FormatString = "f1";
            textEditSubstrateFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditSubstrateFactor.Properties.EditFormat.FormatString = "f1";
            textEditSubstrateFactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditSubstrateFactor.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // lookUpTechnology
            // 
            resources.ApplyResources(lookUpTechnology, "lookUpTechnology");
            lookUpTechnology.Name = "lookUpTechnology";
            lookUpTechnology.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            lookUpTechnology.Properties.Columns.AddRange(new LookUpColumnInfo[] { new LookUpColumnInfo("Value") });
            lookUpTechnology.Properties.NullText = resources.GetString("lookUpTechnology.Properties.NullText");
            lookUpTechnology.Properties.ShowHeader = false;
            lookUpTechnology.EditValueChanged += lookUpTechnology_EditValueChanged;
            // 
            // txtModificationDate
            // 
            resources.ApplyResources(txtModificationDate, "txtModificationDate");
            txtModificationDate.Name = "txtModificationDate";
            // 
            // txtCreationDate
            // 
            resources.ApplyResources(txtCreationDate, "txtCreationDate");
            txtCreationDate.Name = "txtCreationDate";
            // 
            // memoEdit
            // 
            resources.ApplyResources(memoEdit, "memoEdit");
            memoEdit.Name = "memoEdit";
            // 
            // txtName
            // 
            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";
            // 
            // txtOID
            // 
            resources.ApplyResources(txtOID, "txtOID");
            txtOID.Name = "txtOID";
            txtOID.Properties.ReadOnly = true;
            // 
            // reqName
            // 
            reqName.ControlToValidate = txtName;
            resources.ApplyResources(reqName, "reqName");
            reqName.Icon = (System.Drawing.Icon)resources.GetObject("reqName.Icon");
            // 
            // reqTechnology
            // 
            reqTechnology.ControlToValidate = lookUpTechnology;
            resources.ApplyResources(reqTechnology, "reqTechnology");
            reqTechnology.Icon = (System.Drawing.Icon)resources.GetObject("reqTechnology.Icon");
            // 
            // PropertiesForm
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(panelSample);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "PropertiesForm";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)panelSample).EndInit();
            panelSample.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelSubstrateFactor).EndInit();
            panelSubstrateFactor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)textEditSubstrateFactor.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lookUpTechnology.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtModificationDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtCreationDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)memoEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtOID.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)reqName).EndInit();
            ((System.ComponentModel.ISupportInitialize)reqTechnology).EndInit();
            ResumeLayout(false);

        }
        #endregion
    }
}
