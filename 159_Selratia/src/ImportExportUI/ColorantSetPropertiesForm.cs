using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Controls;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain;
using Selratia.Localization.Abstractions;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Data.ColorantSet;
using Constants = Selratia.Domain.Constants;

namespace Selratia.ImportExportUI
{
    /// <summary> Forms which allow for user interaction in which the colorantset properties can
    /// be viewed and edited. The user has the ability to view new or existing colorant sets
    /// </summary>
    public class ColorantSetPropertiesForm : RootForm2
    {
        #region component declarations

        /// <summary>
        /// Always null; Dispose tolerates that through the null-conditional call.
        /// </summary>
        private readonly IContainer components = null;

        #endregion

        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.SimpleButton buttonLoad;
        private ColorantSetPropertiesControl colorantSetPropertiesControl;

        #region Properties

        /// <summary>
        /// Gets or sets the colorant set BO.
        /// </summary>
        /// <value>The colorant set BO.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetBO ColorantSetBO
        {
            // Trivial forwards to the embedded control, so the debugger steps over them.
            [DebuggerStepThrough]
            get => colorantSetPropertiesControl.ColorantSetBO;
            [DebuggerStepThrough]
            set => colorantSetPropertiesControl.ColorantSetBO = value;
        }

        /// <summary>
        /// Gets or sets the colorant set row.
        /// </summary>
        /// <value>The colorant set row.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorantSetDS.ColorantSetRow ColorantSetRow
        {
            [DebuggerStepThrough]
            get => colorantSetPropertiesControl.ColorantSetRow;
            [DebuggerStepThrough]
            set => colorantSetPropertiesControl.ColorantSetRow = value;
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        [DefaultValue(Constants.COLORANTSET_EDITOR_MODE.DEFAULT)]
        public Constants.COLORANTSET_EDITOR_MODE Mode
        {
            [DebuggerStepThrough]
            get => colorantSetPropertiesControl.Mode;
            [DebuggerStepThrough]
            set => colorantSetPropertiesControl.Mode = value;
        }

        /// <summary>
        /// Gets or sets the value indicating whether the load button is visible
        /// </summary>
        [DefaultValue(false)]
        public bool ShowLoadButton
        {
            // Control.Visible reads false while the form itself is not shown, even when set to
            // true.
            get => buttonLoad.Visible;
            set => buttonLoad.Visible = value;
        }

        #endregion

        #region c'tor

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorantSetPropertiesForm"/> class.
        /// </summary>
        public ColorantSetPropertiesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            // Hook the form validator to the container validator (ui.validators)
            //
            colorantSetPropertiesControl.formValidator.HostingForm = this;
        }

        #endregion

        /// <summary>
        /// Handles the Load event of the ColorantSetPropertiesForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ColorantSetPropertiesForm_Load(object sender, EventArgs e)
        {
            // BO, row and Mode must be assigned before the dialog is shown, because they are read
            // here.
            colorantSetPropertiesControl.InitFromColorantSet();
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            //
            //	Undo changes made to the row in the dataset because the user cancelled the form
            //
            colorantSetPropertiesControl.ColorantSetRow.CancelEdit();

            // CancelEdit runs first so the row's pending edits are reverted before the dialog
            // closes.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the Click event of the buttonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The control decides the result. If it returns DialogResult.None, the modal dialog
            // stays open for corrections.
            DialogResult = colorantSetPropertiesControl.ValidateAndUpdateColorantSet();
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            var frm = new ColorantSetSelectionForm();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                colorantSetPropertiesControl.ColorantSetBO = frm.ColorantSetBO;
                // The editor always works on the first row of the BO.
                colorantSetPropertiesControl.ColorantSetRow = colorantSetPropertiesControl.ColorantSetBO.ColorantSet[0];
                // copy cscan for user to edit in new records space
                var oid = ColorantSets.CloneColorantSet(colorantSetPropertiesControl.ColorantSetRow.ColorantSet_OID,
                    Literals.Instance["COPY_OF"] + " " + colorantSetPropertiesControl.ColorantSetRow.Name,
                    colorantSetPropertiesControl.ColorantSetRow.Folder_OID, true);
                // then return cloned column bo's and cloned row to the panel 
                colorantSetPropertiesControl.ColorantSetBO = ColorantSets.GetColorantSetBo(oid);
                // Reloaded by the new oid, so BO and row refer to the clone rather than to the
                // selected set.
                colorantSetPropertiesControl.ColorantSetRow = colorantSetPropertiesControl.ColorantSetBO.ColorantSet[0];
                // BO, row and Mode are all set before InitFromColorantSet, which builds the UI
                // from them.
                colorantSetPropertiesControl.Mode = Constants.COLORANTSET_EDITOR_MODE.EDIT_NEW_COLORANTSET;
                colorantSetPropertiesControl.InitFromColorantSet();

                // Disabling Load stops a second copy being made. Since the control box is hidden,
                // disabling Cancel leaves OK as the button that closes the dialog.
                buttonCancel.Enabled = false;
                buttonLoad.Enabled = false;
            }
            frm.Dispose();
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows generated code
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
            this.colorantSetPropertiesControl = new ColorantSetPropertiesControl();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonLoad
            // 
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // colorantSetPropertiesControl
            // 
            this.colorantSetPropertiesControl.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.colorantSetPropertiesControl, "colorantSetPropertiesControl");
            this.colorantSetPropertiesControl.Name = "colorantSetPropertiesControl";
            // 
            // ColorantSetPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.colorantSetPropertiesControl);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ColorantSetPropertiesForm";
            this.Load += new System.EventHandler(this.ColorantSetPropertiesForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
