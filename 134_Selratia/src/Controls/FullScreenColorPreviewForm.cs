/*
 * Maximized form without a control box that shows one color preview filling its client area and
 * closes on a mouse click. A click on the form itself closes it directly, and a click on the
 * filling preview control closes it through that control's ParentForm. SetColorPreview only
 * forwards the value to the control, which exists once the constructor has run
 * InitializeComponent.
 */
using System.Windows.Forms;
using Selratia.Controls;

namespace Selratia.Controls
{
    public class FullScreenColorPreviewForm : Form
    {
        private FullScreenColorPreviewControl fullScreenColorPreviewControl;

        public FullScreenColorPreviewForm()
        {
            InitializeComponent();
            // The designer size of 100 by 100 is replaced by the form's size, and Dock Fill then
            // keeps the control covering the client area as the form changes size.
            fullScreenColorPreviewControl.Size = Size;
            fullScreenColorPreviewControl.Dock = DockStyle.Fill;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            Close();
        }

        public void SetColorPreview(string colorPreview)
        {            
            fullScreenColorPreviewControl.ColorPreview = colorPreview;            
        }

        #region Designer Section
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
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
            fullScreenColorPreviewControl = new FullScreenColorPreviewControl();
            SuspendLayout();
            // 
            // fullScreenColorPreviewControl
            // 
            fullScreenColorPreviewControl.Location = new System.Drawing.Point(1, 1);
            fullScreenColorPreviewControl.Margin = new Padding(4, 5, 4, 5);
            fullScreenColorPreviewControl.MinimumSize = new System.Drawing.Size(100, 100);
            fullScreenColorPreviewControl.Name = "fullScreenColorPreviewControl";
            fullScreenColorPreviewControl.Size = new System.Drawing.Size(100, 100);
            fullScreenColorPreviewControl.TabIndex = 0;
            // 
            // FullScreenColorPreviewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            ClientSize = new System.Drawing.Size(1200, 692);
            Controls.Add(fullScreenColorPreviewControl);            
            Margin = new Padding(4, 5, 4, 5);
            Name = "FullScreenColorPreviewForm";
            WindowState = FormWindowState.Maximized;
            ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
