/*
 * A dialog that hosts the group administration control. The constructor that takes a
 * MainController sets the images, the localized title and the control's initial state. The Close
 * button applies the role settings through that controller before the form closes.
 */
using System;
using Selratia.Client.UI.Winforms;
using Selratia.Controls.UI;
using Selratia.Database;
using Selratia.Images;
using Selratia.Localization.Abstractions;

namespace Selratia.Client.UI
{
    public class GroupAdministrationForm : RootForm2
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panel1;
        private ctrlGroupAdministration ctrlGroupAdministration1;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private readonly Literals lit = Literals.Instance;

        public GroupAdministrationForm()
        {
        }

        private readonly MainController mainController;
        public GroupAdministrationForm(MainController mainController)
        {
            lit = Literals.Instance;
            this.mainController = mainController;
            InitializeComponent();

            ImageLoader imageLoader = ImageLoader.Instance;
            panel1.ContentImage = imageLoader.GetAdministrationImage();
            this.Icon = imageLoader.GetAdministrationIcon();
            // The title comes from the literal key rather than from the form resources.
            this.Text = lit.GetLiteral("GROUP_ADMINISTRATION");

            // Runs after InitializeComponent, since the control is created there.
            this.ctrlGroupAdministration1.Init();
        }

        /// <summary>
        /// Wired to btnClose, whose DialogResult is OK; it passes the stored controller to
        /// ctrlRoleAdministration.ApplySettings before closing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            ctrlRoleAdministration.ApplySettings(this.mainController);
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupAdministrationForm));
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlGroupAdministration1 = new ctrlGroupAdministration();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Appearance.BackColor = System.Drawing.Color.White;
            this.panel1.Appearance.Options.UseBackColor = true;
            this.panel1.ContentImageAlignment = System.Drawing.ContentAlignment.TopRight;
            LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnClose
            // 
            LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ctrlGroupAdministration1
            // 
            LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.ctrlGroupAdministration1, "ctrlGroupAdministration1");
            this.ctrlGroupAdministration1.Name = "ctrlGroupAdministration1";
            // 
            // GroupAdministrationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this, "$this");
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ctrlGroupAdministration1);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupAdministrationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
