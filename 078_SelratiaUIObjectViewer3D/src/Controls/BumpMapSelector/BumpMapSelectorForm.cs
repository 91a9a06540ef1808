/*
 * Modal picker that returns a bump map choice through SelectedMap and DialogResult. The
 * constructor builds eleven picture buttons and a cancel button, replaces each button image with
 * an embedded JPEG when the assembly carries one, and then sets the default choice. Every picture
 * button shares button_Click, which passes the clicked button's Text to ButtonClick to store the
 * choice and close with OK. The cancel button closes with Cancel and leaves SelectedMap untouched,
 * so callers should check DialogResult before reading it.
 */
#nullable disable
#nullable enable annotations

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector;
public class BumpMapSelectorForm : Form
{
    public BumpMapSelectorForm()
    {
        InitializeComponent();
        // Must run after InitializeComponent, because the buttons are created there and are null
        // before it.
        SetBumpMapImages();
        // This default is what a caller reads when the user cancels or closes the form without
        // picking.
        SelectedMap = "2";
    }

    /// <summary>
    /// Hidden from designer serialization, so the designer never writes a value for it into
    /// InitializeComponent.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedMap { get; set; }

    /// <summary>
    /// Setting DialogResult before Close makes ShowDialog return OK, and the caller reads the
    /// stored map after the form closes.
    /// </summary>
    private void ButtonClick(string map)
    {
        SelectedMap = map;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void button_Click(object sender, EventArgs e)
    {
        // Events from any other sender type are ignored, and the form stays open.
        if (sender is DevExpress.XtraEditors.SimpleButton)
        {
            // The button's caption becomes the returned value, so changing a button's Text in the
            // resources changes what the caller receives.
            var text = (sender as DevExpress.XtraEditors.SimpleButton).Text;
            ButtonClick(text);
        }
    }

    /// <summary>
    /// Each lookup uses the manifest name "&lt;namespace&gt;.bN.Image.jpg". An absent resource
    /// gives a null stream, and the button keeps any image InitializeComponent gave it (b2 has none
    /// set there). The streams are left open because GDI+ may read from them for the image's
    /// lifetime.
    /// </summary>
    private void SetBumpMapImages()
    {
        var currentAssembly = Assembly.GetExecutingAssembly();
        var imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b1.Image.jpg");
        if (imageStream is not null)
        {
            b1.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b2.Image.jpg");
        if (imageStream is not null)
        {
            b2.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b3.Image.jpg");
        if (imageStream is not null)
        {
            b3.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b4.Image.jpg");
        if (imageStream is not null)
        {
            b4.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b5.Image.jpg");
        if (imageStream is not null)
        {
            b5.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b6.Image.jpg");
        if (imageStream is not null)
        {
            b6.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b7.Image.jpg");
        if (imageStream is not null)
        {
            b7.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b8.Image.jpg");
        if (imageStream is not null)
        {
            b8.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b9.Image.jpg");
        if (imageStream is not null)
        {
            b9.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b10.Image.jpg");
        if (imageStream is not null)
        {
            b10.Image = Image.FromStream(imageStream);
        }

        imageStream = currentAssembly.GetManifestResourceStream("Selratia.UI.ObjectViewer3D.Controls.BumpMapSelector.b11.Image.jpg");
        if (imageStream is not null)
        {
            b11.Image = Image.FromStream(imageStream);
        }
    }

    /// <summary>
    /// Disposes the designer container when present, then lets the base form dispose its child
    /// controls.
    /// </summary>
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BumpMapSelectorForm));
            this.b2 = new DevExpress.XtraEditors.SimpleButton();
            this.b1 = new DevExpress.XtraEditors.SimpleButton();
            this.b4 = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.b3 = new DevExpress.XtraEditors.SimpleButton();
            this.b6 = new DevExpress.XtraEditors.SimpleButton();
            this.b7 = new DevExpress.XtraEditors.SimpleButton();
            this.b8 = new DevExpress.XtraEditors.SimpleButton();
            this.b5 = new DevExpress.XtraEditors.SimpleButton();
            this.b9 = new DevExpress.XtraEditors.SimpleButton();
            this.b11 = new DevExpress.XtraEditors.SimpleButton();
            this.b10 = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // b2
            // 
            this.b2.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b2, "b2");
            this.b2.Name = "b2";
            this.b2.Click += new System.EventHandler(this.button_Click);
            // 
            // b1
            // 
            this.b1.Image = ((System.Drawing.Image)(resources.GetObject("b1.Image")));
            this.b1.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b1, "b1");
            this.b1.Name = "b1";
            this.b1.Click += new System.EventHandler(this.button_Click);
            // 
            // b4
            // 
            this.b4.Image = ((System.Drawing.Image)(resources.GetObject("b4.Image")));
            this.b4.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b4, "b4");
            this.b4.Name = "b4";
            this.b4.Click += new System.EventHandler(this.button_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            // 
            // b3
            // 
            this.b3.Image = ((System.Drawing.Image)(resources.GetObject("b3.Image")));
            this.b3.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b3, "b3");
            this.b3.Name = "b3";
            this.b3.Click += new System.EventHandler(this.button_Click);
            // 
            // b6
            // 
            this.b6.Image = ((System.Drawing.Image)(resources.GetObject("b6.Image")));
            this.b6.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b6, "b6");
            this.b6.Name = "b6";
            this.b6.Click += new System.EventHandler(this.button_Click);
            // 
            // b7
            // 
            this.b7.Image = ((System.Drawing.Image)(resources.GetObject("b7.Image")));
            this.b7.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b7, "b7");
            this.b7.Name = "b7";
            this.b7.Click += new System.EventHandler(this.button_Click);
            // 
            // b8
            // 
            this.b8.Image = ((System.Drawing.Image)(resources.GetObject("b8.Image")));
            this.b8.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b8, "b8");
            this.b8.Name = "b8";
            this.b8.Click += new System.EventHandler(this.button_Click);
            // 
            // b5
            // 
            this.b5.Image = ((System.Drawing.Image)(resources.GetObject("b5.Image")));
            this.b5.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b5, "b5");
            this.b5.Name = "b5";
            this.b5.Click += new System.EventHandler(this.button_Click);
            // 
            // b9
            // 
            this.b9.Image = ((System.Drawing.Image)(resources.GetObject("b9.Image")));
            this.b9.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b9, "b9");
            this.b9.Name = "b9";
            this.b9.Click += new System.EventHandler(this.button_Click);
            // 
            // b11
            // 
            this.b11.Image = ((System.Drawing.Image)(resources.GetObject("b11.Image")));
            this.b11.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b11, "b11");
            this.b11.Name = "b11";
            this.b11.Click += new System.EventHandler(this.button_Click);
            // 
            // b10
            // 
            this.b10.Image = ((System.Drawing.Image)(resources.GetObject("b10.Image")));
            this.b10.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.b10, "b10");
            this.b10.Name = "b10";
            this.b10.Click += new System.EventHandler(this.button_Click);
            // 
            // BumpMapSelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.b9);
            this.Controls.Add(this.b5);
            this.Controls.Add(this.b1);
            this.Controls.Add(this.b8);
            this.Controls.Add(this.b11);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.b7);
            this.Controls.Add(this.b10);
            this.Controls.Add(this.b4);
            this.Controls.Add(this.b6);
            this.Controls.Add(this.b3);
            this.Controls.Add(this.b2);
            this.Name = "BumpMapSelector";
            this.ResumeLayout(false);

    }

#endregion

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.SimpleButton b2;
    private DevExpress.XtraEditors.SimpleButton b1;
    private DevExpress.XtraEditors.SimpleButton b4;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.SimpleButton b3;
    private DevExpress.XtraEditors.SimpleButton b6;
    private DevExpress.XtraEditors.SimpleButton b7;
    private DevExpress.XtraEditors.SimpleButton b8;
    private DevExpress.XtraEditors.SimpleButton b5;
    private DevExpress.XtraEditors.SimpleButton b9;
    private DevExpress.XtraEditors.SimpleButton b11;
    private DevExpress.XtraEditors.SimpleButton b10;
}
