namespace Selratia.Controls.UI
{
    public partial class DetachableUserControl : DevExpress.XtraEditors.XtraUserControl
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
            this.panelControl = new Selratia.Controls.UI.TransparentPanel();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.BackColor = System.Drawing.Color.Transparent;
            this.panelControl.Location = new System.Drawing.Point(1, 1);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(15, 15);
            this.panelControl.TabIndex = 2;
            this.panelControl.MouseLeave += new System.EventHandler(this.panelControlDetacher_MouseLeave);
            this.panelControl.Click += new System.EventHandler(this.panelControlDetacher_Click);
            this.panelControl.MouseEnter += new System.EventHandler(this.panelControlDetacher_MouseEnter);
            // 
            // DetachableUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Name = "DetachableUserControl";
            this.Size = new System.Drawing.Size(300, 250);
            this.Load += new System.EventHandler(this.DetachableUserControl_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
