using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System.Drawing;
using System.Windows.Forms;

namespace VelleVik
{
    partial class ConfigurationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            var resources = new ComponentResourceManager(typeof(ConfigurationControl));
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.groupControlWavelengths = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupWavelengths = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWavelengths)).BeginInit();
            this.groupControlWavelengths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Appearance.BackColor = Color.FromArgb(235, 236, 239);
            this.xtraTabControl1.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new XtraTabPage[] { this.xtraTabPage1 });
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Appearance.PageClient.BackColor = Color.FromArgb(235, 236, 239);
            this.xtraTabPage1.Appearance.PageClient.Options.UseBackColor = true;
            this.xtraTabPage1.Controls.Add(this.groupControlWavelengths);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // groupControlWavelengths
            // 
            this.groupControlWavelengths.Controls.Add(this.radioGroupWavelengths);
            resources.ApplyResources(this.groupControlWavelengths, "groupControlWavelengths");
            this.groupControlWavelengths.Name = "groupControlWavelengths";
            // 
            // radioGroupWavelengths
            // 
            resources.ApplyResources(this.radioGroupWavelengths, "radioGroupWavelengths");
            this.radioGroupWavelengths.Name = "radioGroupWavelengths";
            this.radioGroupWavelengths.Properties.Appearance.BackColor = Color.Transparent;
            this.radioGroupWavelengths.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupWavelengths.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupWavelengths.SelectedIndexChanged += new System.EventHandler(this.RadioGroupWavelengthsSelectedIndexChanged);
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWavelengths)).EndInit();
            this.groupControlWavelengths.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWavelengths.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private XtraTabControl xtraTabControl1;
        private XtraTabPage xtraTabPage1;
        private GroupControl groupControlWavelengths;
        private RadioGroup radioGroupWavelengths;
    }
}
