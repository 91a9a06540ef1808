/*
 * Modal picker for one of four environment maps, returned through SelectedMap with DialogResult
 * OK. After InitializeComponent creates the buttons, SetEnvironmentMapImages loads each button
 * picture from an embedded JPEG, and the default choice is then set to "1". Each picture button
 * has its own handler that passes a fixed string to ButtonClick, which stores it and closes the
 * form. The cancel button closes with Cancel and leaves the default in place.
 */
#nullable disable warnings
#nullable enable annotations

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Selratia.UI.ObjectViewer3D.Controls.EnvironmentMapSelector;
public class EnvironmentMapSelectorForm : Form
{
    public EnvironmentMapSelectorForm()
    {
        InitializeComponent();
        SetEnvironmentMapImages();
        // This value is kept when the user cancels, so callers should check DialogResult first.
        SelectedMap = "1";
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedMap { get; set; }

    private void ButtonClick(string map)
    {
        SelectedMap = map;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// The returned value is fixed here rather than taken from the button caption, so b3 yields "3"
    /// whatever its Text is.
    /// </summary>
    private void b1_Click(object sender, EventArgs e) => ButtonClick("1");
    private void b2_Click(object sender, EventArgs e) => ButtonClick("2");
    private void b3_Click(object sender, EventArgs e) => ButtonClick("3");
    private void b4_Click(object sender, EventArgs e) => ButtonClick("4");

    /// <summary>
    /// InitializeComponent assigns no Image to these buttons, so a missing resource (null stream)
    /// leaves that button without a picture. The streams are not disposed, since GDI+ may read from
    /// them while the image is shown.
    /// </summary>
    private void SetEnvironmentMapImages()
    {
        var currentAssembly = Assembly.GetExecutingAssembly();
        var imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.EnvironmentMapSelector.b1.Image.jpg");
        if (imageStream is not null)
        {
            b1.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.EnvironmentMapSelector.b2.Image.jpg");
        if (imageStream is not null)
        {
            b2.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.EnvironmentMapSelector.b3.Image.jpg");
        if (imageStream is not null)
        {
            b3.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.EnvironmentMapSelector.b4.Image.jpg");
        if (imageStream is not null)
        {
            b4.Image = Image.FromStream(imageStream);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }

#region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EnvironmentMapSelectorForm));
            this.b2 = new DevExpress.XtraEditors.SimpleButton();
            this.b3 = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.b1 = new DevExpress.XtraEditors.SimpleButton();
            this.b4 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // b2
            // 
            this.b2.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b2, "b2");
            this.b2.Name = "b2";
            this.b2.Click += new System.EventHandler(this.b2_Click);
            // 
            // b3
            // 
            this.b3.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b3, "b3");
            this.b3.Name = "b3";
            this.b3.Click += new System.EventHandler(this.b3_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            // 
            // b1
            // 
            this.b1.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b1, "b1");
            this.b1.Name = "b1";
            this.b1.Click += new System.EventHandler(this.b1_Click);
            // 
            // b4
            // 
            this.b4.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b4, "b4");
            this.b4.Name = "b4";
            this.b4.Click += new System.EventHandler(this.b4_Click);
            // 
            // EnvironmentMapSelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.b4);
            this.Controls.Add(this.b3);
            this.Controls.Add(this.b1);
            this.Controls.Add(this.b2);
            this.Name = "EnvironmentMapSelector";
            this.ResumeLayout(false);

    }

#endregion

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.SimpleButton b2;
    private DevExpress.XtraEditors.SimpleButton b3;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.SimpleButton b1;
    private DevExpress.XtraEditors.SimpleButton b4;
}
