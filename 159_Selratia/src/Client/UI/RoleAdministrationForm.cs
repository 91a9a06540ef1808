/*
 * A dialog hosting the role administration control, with a header panel and a Cancel button. The
 * constructor taking a MainController builds the UI, sets the image, icon and localized title, and
 * passes the controller to the control. Any close raises FormClosing, which calls the control's
 * save handler, so closing through Cancel also saves.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Localization.Abstractions;
using Selratia.Images;
using Selratia.Client.UI;

namespace Selratia.Client.UI
{
    [SuppressMessage("Roslynator", "RCS1194", Justification = "<Pending>")]
    public class RoleAdministrationForm : Controls.UI.RootForm2
    {
        #region fields

        private MainController mainController;
        private IContainer components;
        private PanelControl panel1;
        private Selratia.Database.ctrlRoleAdministration ctrlRoleAdministration;
        private SimpleButton btnCancel;
        #endregion

        #region constructors

        /// <summary>
        /// This constructor creates no child controls and attaches no handlers. Only the
        /// MainController constructor builds the UI.
        /// </summary>
        public RoleAdministrationForm()
        {
        }

        public RoleAdministrationForm(MainController mainController)
        {
            this.mainController = mainController;
            InitializeComponent();

            var loader = ImageLoader.Instance;
            panel1.ContentImage = loader.GetAdministrationImage();
            this.Icon = loader.GetAdministrationIcon();
            this.Text = Literals.Instance.GetLiteral("ROLE_ADMINISTRATION");

            // This call must follow InitializeComponent, because that is where
            // ctrlRoleAdministration is created.
            ctrlRoleAdministration.Init(mainController);
        }

        #endregion

        #region event handling


        /// <summary>
        /// Close raises FormClosing, so this path also reaches the control's save handler.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region properties

        /// <summary>
        /// Hidden keeps the designer from serializing the controller into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MainController MainController
        {
            get { return mainController; }
            set { mainController = value; }
        }

        #endregion

        private void RoleAdministrationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The FormClosingEventArgs is passed as the save handler's EventArgs. The
            // null-conditional call skips the save when the control was never created.
            ctrlRoleAdministration?.simpleButtonSave_Click(sender, e);
        }

        #region Windows Form Designer generated code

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoleAdministrationForm));
            panel1 = new PanelControl();
            btnCancel = new SimpleButton();
            ctrlRoleAdministration = new Selratia.Database.ctrlRoleAdministration();
            ((System.ComponentModel.ISupportInitialize)panel1).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Appearance.BackColor = System.Drawing.Color.White;
            panel1.Appearance.Options.UseBackColor = true;
            panel1.ContentImageAlignment = System.Drawing.ContentAlignment.TopCenter;
            Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // ctrlRoleAdministration
            // 

            Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, ctrlRoleAdministration, "ctrlRoleAdministration");
            ctrlRoleAdministration.Name = "ctrlRoleAdministration";
            // 
            // RoleAdministrationForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this, "$this");
            Controls.Add(ctrlRoleAdministration);
            Controls.Add(btnCancel);
            Controls.Add(panel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RoleAdministrationForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            FormClosing += RoleAdministrationForm_FormClosing;
            ((System.ComponentModel.ISupportInitialize)panel1).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
