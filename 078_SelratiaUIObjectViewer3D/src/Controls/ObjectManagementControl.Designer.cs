namespace Selratia.UI.ObjectViewer3D.Controls
{
    partial class ObjectManagementControl
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectManagementControl));
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // ObjectManagementControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButton1);
            this.Name = "ObjectManagementControl";
            this.Load += new System.EventHandler(this.ObjectManagementControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ObjectManagementControl_Paint);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
