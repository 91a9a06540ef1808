using System.Windows.Forms;
using Selratia.ExternalQC.Talmevia.Biz;

namespace Selratia.ExternalQC.Talmevia.UI
{
    partial class ExternalQCTalmeviaConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.TextEdit textEditAccount;
        private DevExpress.XtraEditors.TextEdit textEditService;
        private DevExpress.XtraEditors.TextEdit textEditWebserviceUrl;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEditSchema;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.TextEdit textEditQcAttributes;
        private DevExpress.XtraEditors.LabelControl labelControl4;

        public ExternalQCTalmeviaConfigurationForm()
        {
            InitializeComponent();

            var imageLoader = Selratia.Images.ImageLoader.Instance;
            Icon = imageLoader.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;

            externalQcTalmeviaConfiguration = new ExternalQcTalmeviaConfiguration();

            textEditWebserviceUrl.Text = externalQcTalmeviaConfiguration.QcWebServiceUrl;
            textEditService.Text = externalQcTalmeviaConfiguration.Service;
            textEditSchema.Text = externalQcTalmeviaConfiguration.Schema;
            textEditAccount.Text = externalQcTalmeviaConfiguration.Account;
            textEditPassword.Text = externalQcTalmeviaConfiguration.Password;
            textEditQcAttributes.Text = externalQcTalmeviaConfiguration.QcAttributes;
        }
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resource = new System.ComponentModel.ComponentResourceManager(typeof(ExternalQCTalmeviaConfigurationForm));
            textEditAccount = new DevExpress.XtraEditors.TextEdit();
            textEditService = new DevExpress.XtraEditors.TextEdit();
            textEditWebserviceUrl = new DevExpress.XtraEditors.TextEdit();
            textEditPassword = new DevExpress.XtraEditors.TextEdit();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            textEditSchema = new DevExpress.XtraEditors.TextEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            textEditQcAttributes = new DevExpress.XtraEditors.TextEdit();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)textEditAccount.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditService.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditWebserviceUrl.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditPassword.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditSchema.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditQcAttributes.Properties).BeginInit();
            SuspendLayout();
            // 
            // textEditAccount
            // 
            resource.ApplyResources(textEditAccount, "textEditAccount");
            textEditAccount.Name = "textEditAccount";
            textEditAccount.Properties.Appearance.Font = (System.Drawing.Font)resource.GetObject("textEditAccount.Properties.Appearance.Font");
            textEditAccount.Properties.Appearance.Options.UseFont = true;
            // 
            // textEditService
            // 
            resource.ApplyResources(textEditService, "textEditService");
            textEditService.Name = "textEditService";
            textEditService.Properties.Appearance.Font = (System.Drawing.Font)resource.GetObject("textEditService.Properties.Appearance.Font");
            textEditService.Properties.Appearance.Options.UseFont = true;
            // 
            // textEditWebserviceUrl
            // 
            resource.ApplyResources(textEditWebserviceUrl, "textEditWebserviceUrl");
            textEditWebserviceUrl.Name = "textEditWebserviceUrl";
            textEditWebserviceUrl.Properties.Appearance.Font = (System.Drawing.Font)resource.GetObject("textEditWebserviceUrl.Properties.Appearance.Font");
            textEditWebserviceUrl.Properties.Appearance.Options.UseFont = true;
            // 
            // textEditPassword
            // 
            resource.ApplyResources(textEditPassword, "textEditPassword");
            textEditPassword.Name = "textEditPassword";
            textEditPassword.Properties.Appearance.Font = (System.Drawing.Font)resource.GetObject("textEditPassword.Properties.Appearance.Font");
            textEditPassword.Properties.Appearance.Options.UseFont = true;
            textEditPassword.Properties.PasswordChar = '*';
            // 
            // labelControl6
            // 
            resource.ApplyResources(labelControl6, "labelControl6");
            labelControl6.Name = "labelControl6";
            // 
            // labelControl5
            // 
            resource.ApplyResources(labelControl5, "labelControl5");
            labelControl5.Name = "labelControl5";
            // 
            // labelControl3
            // 
            resource.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resource.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // textEditSchema
            // 
            resource.ApplyResources(textEditSchema, "textEditSchema");
            textEditSchema.Name = "textEditSchema";
            textEditSchema.Properties.Appearance.Font = (System.Drawing.Font)resource.GetObject("textEditSchema.Properties.Appearance.Font");
            textEditSchema.Properties.Appearance.Options.UseFont = true;
            // 
            // labelControl1
            // 
            resource.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // simpleButtonCancel
            // 
            resource.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Click += simpleButtonCancel_Click;
            // 
            // simpleButtonSave
            // 
            resource.ApplyResources(simpleButtonSave, "simpleButtonSave");
            simpleButtonSave.Name = "simpleButtonSave";
            simpleButtonSave.Click += simpleButtonSave_Click;
            // 
            // textEditQcAttributes
            // 
            resource.ApplyResources(textEditQcAttributes, "textEditQcAttributes");
            textEditQcAttributes.Name = "textEditQcAttributes";
            textEditQcAttributes.Properties.Appearance.Font = (System.Drawing.Font)resource.GetObject("textEditQcAttributes.Properties.Appearance.Font");
            textEditQcAttributes.Properties.Appearance.Options.UseFont = true;
            // 
            // labelControl4
            // 
            resource.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";
            // 
            // ExternalQCTalmeviaConfigurationForm
            // 
            resource.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(textEditQcAttributes);
            Controls.Add(labelControl4);
            Controls.Add(simpleButtonCancel);
            Controls.Add(simpleButtonSave);
            Controls.Add(textEditAccount);
            Controls.Add(textEditService);
            Controls.Add(textEditWebserviceUrl);
            Controls.Add(textEditPassword);
            Controls.Add(labelControl6);
            Controls.Add(labelControl5);
            Controls.Add(labelControl3);
            Controls.Add(labelControl2);
            Controls.Add(textEditSchema);
            Controls.Add(labelControl1);
            Name = "ExternalQCTalmeviaConfigurationForm";
            ((System.ComponentModel.ISupportInitialize)textEditAccount.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditService.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditWebserviceUrl.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditPassword.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditSchema.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditQcAttributes.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
