/*
 * Shows a modal dialog that edits one colorant set through an embedded
 * ColorantSetPropertiesControl. The form keeps none of the data itself: ColorantSetBO,
 * ColorantSetRow and Mode pass straight through to the control. Set them before showing the form,
 * because the Load handler then initializes the control from them. OK hands validation and saving
 * to the control, and Cancel rolls back edits on the row. The optional Load button picks an
 * existing set, clones it, and switches the dialog to editing that new copy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain;
using Constants = Selratia.Domain.Constants;
using Selratia.Data.ColorantSet;
using Selratia.Localization.Abstractions;
using Selratia.Controls.UI;

namespace Selratia.Admin
{
    /// <summary>
    /// Summary description for ColorantSetPropertiesForm.
    /// </summary>
    public class ColorantSetPropertiesForm : BaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.SimpleButton buttonLoad;
        private Selratia.Controls.ColorantSetPropertiesControl colorantSetPropertiesControl;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.BusinessObject.ColorantSetBO ColorantSetBO
        {
            get => colorantSetPropertiesControl.ColorantSetBO;
            set => colorantSetPropertiesControl.ColorantSetBO = value;
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetDS.ColorantSetRow ColorantSetRow
        {
            get => colorantSetPropertiesControl.ColorantSetRow;
            set => colorantSetPropertiesControl.ColorantSetRow = value;
        }


        public ColorantSetPropertiesForm()
        {
            InitializeComponent();
            // Links the control's validator to this form; it must follow InitializeComponent,
            // because the control does not exist until then.
            colorantSetPropertiesControl.formValidator.HostingForm = this;
        }


        private void ColorantSetPropertiesForm_Load(object sender, System.EventArgs e)
        {
            // Runs once, when the form is first shown, so values assigned to the properties before
            // ShowDialog are already in place.
            colorantSetPropertiesControl.InitFromColorantSet();
        }


        [DefaultValue(Constants.COLORANTSET_EDITOR_MODE.EDIT_COLORANTSET)]
        public Constants.COLORANTSET_EDITOR_MODE Mode
        {
            get => colorantSetPropertiesControl.Mode;
            set => colorantSetPropertiesControl.Mode = value;
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Throws away uncommitted changes on the row. This needs ColorantSetRow to be non-null
            // when Cancel is pressed.
            ColorantSetRow.CancelEdit();
            DialogResult = DialogResult.Cancel;
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The control's return value decides whether the dialog closes; returning
            // DialogResult.None keeps it open for correction.
            DialogResult = colorantSetPropertiesControl.ValidateAndUpdateColorantSet();
        }


        [DefaultValue(false)]
        public bool ShowLoadButton
        {
            get => buttonLoad.Visible;
            set
            {
                buttonLoad.Visible = value;
            }
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            UseWaitCursor = true;

            using ColorantSetSelectionForm dlg = new();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                ColorantSetBO = dlg.ColorantSetBO;
                // The form edits only the first row of the set's table.
                ColorantSetRow = ColorantSetBO.ColorantSet[0];

                // Clones the chosen set into the same folder, naming it with the localized copy
                // prefix, a space and the original name, e.g. a set named Base becomes the prefix
                // followed by " Base".
                Guid s = Selratia.Data.ColorantSet.ColorantSets.CloneColorantSet(ColorantSetRow.ColorantSet_OID,
                    Literals.Instance["COPY_OF"] + " " + ColorantSetRow.Name, ColorantSetRow.Folder_OID, true);

                // Reloads from the new id, so later edits go to the copy and not to the chosen
                // original.
                ColorantSetBO = ColorantSets.GetColorantSetBo(s);
                ColorantSetRow = ColorantSetBO.ColorantSet[0];


                // The mode is set before the control is initialized again, so it initializes as a
                // new set.
                Mode = Constants.COLORANTSET_EDITOR_MODE.EDIT_NEW_COLORANTSET;

                colorantSetPropertiesControl.InitFromColorantSet();
                // Once the copy exists, neither Cancel nor a second load is offered.
                buttonCancel.Enabled = false;
                buttonLoad.Enabled = false;
            }
            UseWaitCursor = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorantSetPropertiesForm));
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.buttonLoad = new DevExpress.XtraEditors.SimpleButton();
            this.colorantSetPropertiesControl = new Selratia.Controls.ColorantSetPropertiesControl();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            this.colorantSetPropertiesControl.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.colorantSetPropertiesControl, "colorantSetPropertiesControl");
            this.colorantSetPropertiesControl.Name = "colorantSetPropertiesControl";
            this.AcceptButton = this.buttonOK;
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.colorantSetPropertiesControl);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ColorantSetPropertiesForm";
            this.Load += new System.EventHandler(this.ColorantSetPropertiesForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
