/*
 * A popup dialog that edits or creates one expert-system group, option or key row, picked by
 * TaskController.EditMode and read from TaskController.SelectedExpertItem. The Load handler fits
 * the title, label, validators, visible fields and height to that mode. For edit modes it copies
 * the row's values into the controls; for new modes it sets the row's OID to Guid.Empty. The OK
 * handler validates, writes the fields back into the same row object and gives new rows a
 * sequential GUID. Because the row is changed in place and Load reads both TaskController values,
 * both must be set before the form is shown.
 */
using System;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Constants = Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Validators;

namespace Selratia.Admin
{
	public class EditExpertSystemItemForm : PopupForm
	{
		/// <summary>
		/// Localized text source for the title and the item label.
		/// </summary>
		private readonly Literals literals;

		private FormValidator formValidator;
		/// <summary>
		/// A validator is switched off for a mode by setting its ControlToValidate to null in Load.
		/// </summary>
		private RequiredFieldValidator reqItem;
		private RequiredFieldValidator reqDefaultValue;
		/// <summary>
		/// Pattern ^[a-zA-Z0-9]+$ accepts one or more ASCII letters or digits. Load detaches it in
		/// group and option modes, so only keys are held to it.
		/// </summary>
		private RegularExpressionValidator regexpItem;

		private DevExpress.XtraEditors.LabelControl labelItem;
		private DevExpress.XtraEditors.TextEdit textEditItem;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.PanelControl panelButtons;
		private DevExpress.XtraEditors.LabelControl labelLimitKind;
		private DevExpress.XtraEditors.LabelControl labelDefaultValue;
		private DevExpress.XtraEditors.LabelControl labelRemarks;
		private DevExpress.XtraEditors.TextEdit textEditDefaultValue;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxLimitKind;
		private DevExpress.XtraEditors.MemoEdit memoEdit;
		private DevExpress.XtraEditors.PanelControl panelData;

		public EditExpertSystemItemForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Set form icon
			ImageLoader imageLoader = ImageLoader.Instance;
			this.Icon = imageLoader.GetColorantSetIcon();

			literals = Literals.Instance;
		}

		private void EditExpertSystemItemForm_Load(object sender, EventArgs e)
		{
			// Each branch casts with "as". If the selected item is not the expected row type, item
			// is null and the first member access throws NullReferenceException.
			if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.EDIT_GROUP)
			{
				ExpertSystemAdminDS.ExpertGroupRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertGroupRow;

				this.Text = literals.GetLiteral("EDIT_GROUP");

				this.labelItem.Text = literals.GetLiteral("GROUP");
				this.textEditItem.Text = item.Name;
				this.regexpItem.ControlToValidate = null;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.NEW_GROUP)
			{
				ExpertSystemAdminDS.ExpertGroupRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertGroupRow;
				// Guid.Empty marks the row as new until OK assigns a real OID. If the dialog is
				// cancelled, the row keeps Guid.Empty.
				item.ExpertGroup_OID = Guid.Empty;

				this.Text = literals.GetLiteral("NEW_GROUP");

				this.labelItem.Text = literals.GetLiteral("GROUP");
				this.regexpItem.ControlToValidate = null;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.EDIT_OPTION)
			{
				ExpertSystemAdminDS.ExpertOptionRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertOptionRow;	

				this.Text = literals.GetLiteral("EDIT_OPTION");

				this.labelItem.Text = literals.GetLiteral("OPTION");
				this.textEditItem.Text = item.Name;
				this.regexpItem.ControlToValidate = null;
				
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.NEW_OPTION)
			{
				ExpertSystemAdminDS.ExpertOptionRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertOptionRow;
				item.ExpertOption_OID = Guid.Empty;

				this.Text = literals.GetLiteral("NEW_OPTION");

				this.labelItem.Text = literals.GetLiteral("OPTION");
				this.regexpItem.ControlToValidate = null;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.EDIT_KEY)
			{
				ExpertSystemAdminDS.ExpertKeyRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertKeyRow;
		
				this.Text = literals.GetLiteral("EDIT_KEY");

				this.labelItem.Text = literals.GetLiteral("KEY");
				this.textEditItem.Text = item.ExpertKey;
				// Keys are capped at 8 characters, the same MaxLength the designer gives the
				// default value box.
				this.textEditItem.Properties.MaxLength = 8;

				// LimitKind is stored 1-based while the combo index is 0-based. For example,
				// LimitKind 2 selects index 1, the second of the three items.
				this.comboBoxLimitKind.SelectedIndex = item.LimitKind - 1;
				this.textEditDefaultValue.EditValue = item.DefaultValue;
				this.memoEdit.Text = item.Memo;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.NEW_KEY)
			{
				ExpertSystemAdminDS.ExpertKeyRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertKeyRow;
				item.ExpertKey_OID = Guid.Empty;								

				this.Text = literals.GetLiteral("NEW_KEY");

				this.labelItem.Text = literals.GetLiteral("KEY");
				this.textEditItem.Properties.MaxLength = 8;
			}

			// This is appended after the mode branches set the text. If no mode matched, the
			// designer text gets the suffix.
			this.labelItem.Text += " :";

			// Non-key modes hide the key-only fields and detach reqDefaultValue, so the empty,
			// hidden default value cannot fail validation. The form then shrinks to 140.
			if ((TaskController.EditMode != Constants.COLORANTSET_EDIT_MODE.NEW_KEY) &&
				(TaskController.EditMode != Constants.COLORANTSET_EDIT_MODE.EDIT_KEY))
			{
				this.labelLimitKind.Visible = false;
				this.labelDefaultValue.Visible = false;
				this.labelRemarks.Visible = false;
				this.comboBoxLimitKind.Visible = false;
				this.textEditDefaultValue.Visible = false;
				this.memoEdit.Visible = false;
				this.reqDefaultValue.ControlToValidate = null;
				this.Height = 140;
			}

			else
			{
				// Key modes widen the item box to match the default value box and grow the form to
				// 320 to show the extra fields.
				this.textEditItem.Width = this.textEditDefaultValue.Width;
				this.Height = 320;
			}

			this.textEditItem.Focus();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Validation runs before any row is touched. Setting DialogResult to None keeps the
			// dialog open so the user can correct the input.
			this.formValidator.Validate();

			if (!(this.formValidator.IsValid))
			{
				this.DialogResult = DialogResult.None;
				this.Cursor = Cursors.Default;
				return;
			}

			if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.EDIT_GROUP)
			{
				ExpertSystemAdminDS.ExpertGroupRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertGroupRow;

				item.Name = textEditItem.Text;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.NEW_GROUP)
			{
				ExpertSystemAdminDS.ExpertGroupRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertGroupRow;

				item.ExpertGroup_OID = SequentialGuidCreator.NewGuid();
				item.Name = textEditItem.Text;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.EDIT_OPTION)
			{
				ExpertSystemAdminDS.ExpertOptionRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertOptionRow;

				item.Name = textEditItem.Text;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.NEW_OPTION)
			{
				ExpertSystemAdminDS.ExpertOptionRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertOptionRow;

				item.ExpertOption_OID = SequentialGuidCreator.NewGuid();
				item.Name = textEditItem.Text;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.EDIT_KEY)
			{
				ExpertSystemAdminDS.ExpertKeyRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertKeyRow;

				item.ExpertKey = textEditItem.Text;
				// This reverses the Load mapping: index 1 becomes LimitKind 2. With no selection,
				// SelectedIndex is -1, so LimitKind becomes 0.
				item.LimitKind = comboBoxLimitKind.SelectedIndex + 1;

				try
				{
					// Non-numeric text shows an error and keeps the dialog open. By this point
					// ExpertKey and LimitKind have already been written to the row.
					item.DefaultValue = Convert.ToDouble(textEditDefaultValue.EditValue);
				}

				catch(Exception)

				{
					this.textEditDefaultValue.ErrorText = "must be numeric"; 
					this.DialogResult = DialogResult.None;
					this.Cursor = Cursors.Default;
					return;
				}

				item.Memo = memoEdit.Text;
			}

			else if (TaskController.EditMode == Constants.COLORANTSET_EDIT_MODE.NEW_KEY)
			{
				ExpertSystemAdminDS.ExpertKeyRow item = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertKeyRow;

				item.ExpertKey_OID = SequentialGuidCreator.NewGuid();
				item.ExpertKey = textEditItem.Text;
				item.LimitKind = comboBoxLimitKind.SelectedIndex + 1;
				
				try
				{
					item.DefaultValue = Convert.ToDouble(textEditDefaultValue.EditValue);
				}

				catch(Exception)

				{
					// A new key whose default value does not convert gets 0 instead of blocking
					// the dialog.
					item.DefaultValue = 0; 
				}
				
				item.Memo = memoEdit.Text;
			}

			// This is reached only when the mode branch finished without returning. Setting OK
			// closes the modal dialog.
			this.DialogResult = DialogResult.OK;
			this.Cursor = Cursors.Default;
		}

		#region Windows-Designer Code

		/// <summary>
		/// The combo is filled with three resource strings and its text editor is disabled, so only
		/// listed choices can be picked. btnCancel returns Cancel, and AcceptButton and
		/// CancelButton map Enter and Esc to the two buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Admin.EditExpertSystemItemForm));
			this.labelItem = new DevExpress.XtraEditors.LabelControl();
			this.textEditItem = new DevExpress.XtraEditors.TextEdit();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.formValidator = new Selratia.Ui.Validators.FormValidator();
			this.reqItem = new Selratia.Ui.Validators.RequiredFieldValidator();
			this.panelButtons = new DevExpress.XtraEditors.PanelControl();
			this.panelData = new DevExpress.XtraEditors.PanelControl();
			this.memoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.textEditDefaultValue = new DevExpress.XtraEditors.TextEdit();
			this.comboBoxLimitKind = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelRemarks = new DevExpress.XtraEditors.LabelControl();
			this.labelDefaultValue = new DevExpress.XtraEditors.LabelControl();
			this.labelLimitKind = new DevExpress.XtraEditors.LabelControl();
			this.reqDefaultValue = new Selratia.Ui.Validators.RequiredFieldValidator();
			this.regexpItem = new Selratia.Ui.Validators.RegularExpressionValidator();
			((System.ComponentModel.ISupportInitialize)(this.textEditItem.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.formValidator)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.reqItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).BeginInit();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelData)).BeginInit();
			this.panelData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditDefaultValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxLimitKind.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.reqDefaultValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.regexpItem)).BeginInit();
			this.SuspendLayout();
			// 
			// labelItem
			// 
			resources.ApplyResources(this.labelItem, "labelItem");
			this.labelItem.Name = "labelItem";
			// 
			// textEditItem
			// 
			resources.ApplyResources(this.textEditItem, "textEditItem");
			this.textEditItem.Name = "textEditItem";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// formValidator
			// 
			this.formValidator.HostingForm = this;
			// 
			// reqItem
			// 
			this.reqItem.ControlToValidate = this.textEditItem;
			resources.ApplyResources(this.reqItem, "reqItem");
			this.reqItem.Icon = ((System.Drawing.Icon)(resources.GetObject("reqItem.Icon")));
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// panelData
			// 
			this.panelData.Controls.Add(this.memoEdit);
			this.panelData.Controls.Add(this.textEditDefaultValue);
			this.panelData.Controls.Add(this.comboBoxLimitKind);
			this.panelData.Controls.Add(this.labelRemarks);
			this.panelData.Controls.Add(this.labelDefaultValue);
			this.panelData.Controls.Add(this.labelLimitKind);
			this.panelData.Controls.Add(this.textEditItem);
			this.panelData.Controls.Add(this.labelItem);
			resources.ApplyResources(this.panelData, "panelData");
			this.panelData.Name = "panelData";
			// 
			// memoEdit
			// 
			resources.ApplyResources(this.memoEdit, "memoEdit");
			this.memoEdit.Name = "memoEdit";
			this.memoEdit.Properties.AcceptsReturn = false;
			this.memoEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			// 
			// textEditDefaultValue
			// 
			resources.ApplyResources(this.textEditDefaultValue, "textEditDefaultValue");
			this.textEditDefaultValue.Name = "textEditDefaultValue";
			this.textEditDefaultValue.Properties.MaxLength = 8;
			// 
			// comboBoxLimitKind
			// 
			resources.ApplyResources(this.comboBoxLimitKind, "comboBoxLimitKind");
			this.comboBoxLimitKind.Name = "comboBoxLimitKind";
			this.comboBoxLimitKind.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxLimitKind.Properties.Buttons"))))});
			this.comboBoxLimitKind.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxLimitKind.Properties.Items"),
            resources.GetString("comboBoxLimitKind.Properties.Items1"),
            resources.GetString("comboBoxLimitKind.Properties.Items2")});
			this.comboBoxLimitKind.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// labelRemarks
			// 
			resources.ApplyResources(this.labelRemarks, "labelRemarks");
			this.labelRemarks.Name = "labelRemarks";
			// 
			// labelDefaultValue
			// 
			resources.ApplyResources(this.labelDefaultValue, "labelDefaultValue");
			this.labelDefaultValue.Name = "labelDefaultValue";
			// 
			// labelLimitKind
			// 
			resources.ApplyResources(this.labelLimitKind, "labelLimitKind");
			this.labelLimitKind.Name = "labelLimitKind";
			// 
			// reqDefaultValue
			// 
			this.reqDefaultValue.ControlToValidate = this.textEditDefaultValue;
			resources.ApplyResources(this.reqDefaultValue, "reqDefaultValue");
			this.reqDefaultValue.Icon = ((System.Drawing.Icon)(resources.GetObject("reqDefaultValue.Icon")));
			// 
			// regexpItem
			// 
			this.regexpItem.ControlToValidate = this.textEditItem;
			resources.ApplyResources(this.regexpItem, "regexpItem");
			this.regexpItem.Icon = ((System.Drawing.Icon)(resources.GetObject("regexpItem.Icon")));
			this.regexpItem.ValidationExpression = "^[a-zA-Z0-9]+$";
			// 
			// EditExpertSystemItemForm
			// 
			this.AcceptButton = this.btnOK;
			this.Appearance.Options.UseBackColor = true;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelData);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "EditExpertSystemItemForm";
			this.Load += new System.EventHandler(this.EditExpertSystemItemForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.textEditItem.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.formValidator)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.reqItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelButtons)).EndInit();
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelData)).EndInit();
			this.panelData.ResumeLayout(false);
			this.panelData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditDefaultValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxLimitKind.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.reqDefaultValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.regexpItem)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Windows-Designer Code

	}
}
