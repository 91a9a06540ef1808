namespace Selratia.Controls.UI
{
    public partial class DetachedUserControlForm : RootForm2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetachedUserControlForm));
            this.replacementControl = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // replacementControl
            // 
            resources.ApplyResources(this.replacementControl, "replacementControl");
            this.replacementControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.replacementControl.LookAndFeel.UseDefaultLookAndFeel = true;
            this.replacementControl.Name = "replacementControl";
            this.replacementControl.Click += new System.EventHandler(this.replacementControl_Click);
            // 
            // DetachedUserControlForm
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.replacementControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetachedUserControlForm";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DetachedUserControlForm_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DetachedUserControlForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
