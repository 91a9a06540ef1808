namespace Selratia.Mosaic.CIELab3D
{
  partial class CieLab3DControl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private SafeGLControl glControl1;
    private System.Windows.Forms.Label labelNoOpenGL;
    private System.Windows.Forms.Panel panelNoOpenGL;
    private System.Windows.Forms.TextBox textBoxInfo;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelNoOpenGL = new System.Windows.Forms.Panel();
      this.labelNoOpenGL = new System.Windows.Forms.Label();
      this.textBoxInfo = new System.Windows.Forms.TextBox();
      this.glControl1 = new SafeGLControl();
      this.panelNoOpenGL.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelNoOpenGL
      // 
      this.panelNoOpenGL.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.panelNoOpenGL.Controls.Add(this.labelNoOpenGL);
      this.panelNoOpenGL.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelNoOpenGL.Location = new System.Drawing.Point(0, 0);
      this.panelNoOpenGL.Name = "panelNoOpenGL";
      this.panelNoOpenGL.Size = new System.Drawing.Size(150, 150);
      this.panelNoOpenGL.TabIndex = 1;
      this.panelNoOpenGL.Visible = false;
      // 
      // labelNoOpenGL
      // 
      this.labelNoOpenGL.AutoSize = true;
      this.labelNoOpenGL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelNoOpenGL.ForeColor = System.Drawing.Color.Red;
      this.labelNoOpenGL.Location = new System.Drawing.Point(24, 25);
      this.labelNoOpenGL.Name = "labelNoOpenGL";
      this.labelNoOpenGL.Size = new System.Drawing.Size(84, 13);
      this.labelNoOpenGL.TabIndex = 2;
      this.labelNoOpenGL.Text = "3D not available";
      this.labelNoOpenGL.Visible = false;
      // 
      // textBoxInfo
      // 
      this.textBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxInfo.BackColor = System.Drawing.Color.White;
      this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBoxInfo.ForeColor = System.Drawing.Color.Red;
      this.textBoxInfo.Location = new System.Drawing.Point(0, 0);
      this.textBoxInfo.Multiline = true;
      this.textBoxInfo.Name = "textBoxInfo";
      this.textBoxInfo.ReadOnly = true;
      this.textBoxInfo.Size = new System.Drawing.Size(150, 16);
      this.textBoxInfo.TabIndex = 2;
      this.textBoxInfo.Text = "Test";
      this.textBoxInfo.Visible = false;
      // 
      // glControl1
      // 
      this.glControl1.Location = new System.Drawing.Point(0, 0);
      this.glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.glControl1.API = OpenTK.Windowing.Common.ContextAPI.OpenGL;
      this.glControl1.APIVersion = new System.Version(3, 3, 0, 0);
      this.glControl1.Flags = OpenTK.Windowing.Common.ContextFlags.Default;
      this.glControl1.IsEventDriven = true;
      this.glControl1.Location = new System.Drawing.Point(12, 27);
      this.glControl1.Name = "glControl";
      this.glControl1.Profile = OpenTK.Windowing.Common.ContextProfile.Core;
      this.glControl1.Size = new System.Drawing.Size(379, 211);
      this.glControl1.TabIndex = 0;
      this.glControl1.Text = "glControl1";
      this.glControl1.Load += new System.EventHandler(this.CIELab3DControl_Load);
      this.glControl1.Resize += new System.EventHandler(this.CIELab3DControl_Resize);
      this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.CIELab3DControl_Paint);
      this.glControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CIELab3DControl_MouseClick);
      this.glControl1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CIELab3DControl_MouseDoubleClick);
      this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CIELab3DControl_MouseDown);
      this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CIELab3DControl_MouseMove);
      this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CIELab3DControl_MouseUp);
      this.glControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.CIELab3DControl_MouseWheel);
      // 
      // CIELab3DControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textBoxInfo);
      this.Controls.Add(this.panelNoOpenGL);
      this.Controls.Add(this.glControl1);
      this.Name = "CieLab3DControl";
      this.panelNoOpenGL.ResumeLayout(false);
      this.panelNoOpenGL.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
