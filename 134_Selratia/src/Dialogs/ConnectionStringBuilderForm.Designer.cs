using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Selratia.Dialogs
{
    partial class ConnectionStringBuilderForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionStringBuilderForm));
            this.buttonOK = new SimpleButton();
            this.buttonCancel = new SimpleButton();
            this.checkEditSQLServer = new CheckEdit();
            LabelControl label14 = new LabelControl();
            LabelControl label13 = new LabelControl();
            LabelControl label11 = new LabelControl();
            LabelControl label12 = new LabelControl();
            this.checkEditOLEDB = new CheckEdit();
            this.checkEditODBC = new CheckEdit();
            this.simpleButtonCheck = new SimpleButton();
            this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
            this.textEditUserId = new DevExpress.XtraEditors.TextEdit();
            this.textEditDatabase = new DevExpress.XtraEditors.TextEdit();
            this.textEditServer = new DevExpress.XtraEditors.TextEdit();
            this.groupControlProvider = new DevExpress.XtraEditors.GroupControl();
            this.checkEditFirebird = new CheckEdit();
            this.groupControlProperties = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonHelp = new SimpleButton();
            LabelControl labelControl1 = new LabelControl();
            LabelControl label1 = new LabelControl();
            this.textEditMisc = new DevExpress.XtraEditors.TextEdit();
            this.labelConnectionString = new LabelControl();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.panelTrafficLight = new DevExpress.XtraEditors.PanelControl();
            this.labelErrorText = new LabelControl();
            this.tableLayoutPanelStatus = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSQLServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOLEDB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditODBC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlProvider)).BeginInit();
            this.groupControlProvider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFirebird.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlProperties)).BeginInit();
            this.groupControlProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMisc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTrafficLight)).BeginInit();
            this.tableLayoutPanelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.LookAndFeel.UseDefaultLookAndFeel = false;
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // checkEditSQLServer
            // 
            resources.ApplyResources(this.checkEditSQLServer, "checkEditSQLServer");
            this.checkEditSQLServer.Name = "checkEditSQLServer";
            this.checkEditSQLServer.Properties.Caption = resources.GetString("checkEditSQLServer.Properties.Caption");
            this.checkEditSQLServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditSQLServer.Properties.RadioGroupIndex = 7;
            this.checkEditSQLServer.CheckedChanged += checkEdit_CheckedChanged;
            // 
            // checkEditOLEDB
            // 
            resources.ApplyResources(this.checkEditOLEDB, "checkEditOLEDB");
            this.checkEditOLEDB.Name = "checkEditOLEDB";
            this.checkEditOLEDB.Properties.Caption = resources.GetString("checkEditOLEDB.Properties.Caption");
            this.checkEditOLEDB.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditOLEDB.Properties.RadioGroupIndex = 7;
            this.checkEditOLEDB.TabStop = false;
            this.checkEditOLEDB.CheckedChanged += checkEdit_CheckedChanged;
            // 
            // checkEditODBC
            // 
            resources.ApplyResources(this.checkEditODBC, "checkEditODBC");
            this.checkEditODBC.Name = "checkEditODBC";
            this.checkEditODBC.Properties.Caption = resources.GetString("checkEditODBC.Properties.Caption");
            this.checkEditODBC.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditODBC.Properties.RadioGroupIndex = 7;
            this.checkEditODBC.TabStop = false;
            this.checkEditODBC.CheckedChanged += checkEdit_CheckedChanged;
            // 
            // simpleButtonCheck
            // 
            resources.ApplyResources(this.simpleButtonCheck, "simpleButtonCheck");
            this.simpleButtonCheck.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButtonCheck.Name = "simpleButtonCheck";
            this.simpleButtonCheck.Click += new System.EventHandler(this.simpleButtonCheck_Click);
            // 
            // textEditPassword
            // 
            resources.ApplyResources(this.textEditPassword, "textEditPassword");
            this.textEditPassword.Name = "textEditPassword";
            this.textEditPassword.EditValueChanged += new System.EventHandler(this.textEdit_EditValueChanged);
            // 
            // textEditUserId
            // 
            resources.ApplyResources(this.textEditUserId, "textEditUserId");
            this.textEditUserId.Name = "textEditUserId";
            this.textEditUserId.EditValueChanged += new System.EventHandler(this.textEdit_EditValueChanged);
            // 
            // textEditDatabase
            // 
            resources.ApplyResources(this.textEditDatabase, "textEditDatabase");
            this.textEditDatabase.Name = "textEditDatabase";
            this.textEditDatabase.EditValueChanged += new System.EventHandler(this.textEdit_EditValueChanged);
            // 
            // textEditServer
            // 
            resources.ApplyResources(this.textEditServer, "textEditServer");
            this.textEditServer.Name = "textEditServer";
            this.textEditServer.EditValueChanged += new System.EventHandler(this.textEdit_EditValueChanged);
            // 
            // groupControlProvider
            // 
            this.groupControlProvider.Controls.Add(this.checkEditFirebird);
            this.groupControlProvider.Controls.Add(this.checkEditSQLServer);
            this.groupControlProvider.Controls.Add(this.checkEditOLEDB);
            this.groupControlProvider.Controls.Add(this.checkEditODBC);
            resources.ApplyResources(this.groupControlProvider, "groupControlProvider");
            this.groupControlProvider.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControlProvider.Name = "groupControlProvider";
            // 
            // checkEditFirebird
            // 
            resources.ApplyResources(this.checkEditFirebird, "checkEditFirebird");
            this.checkEditFirebird.Name = "checkEditFirebird";
            this.checkEditFirebird.Properties.Caption = resources.GetString("checkEditFirebird.Properties.Caption");
            this.checkEditFirebird.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditFirebird.Properties.RadioGroupIndex = 7;
            this.checkEditFirebird.TabStop = false;
            this.checkEditFirebird.CheckedChanged += checkEdit_CheckedChanged;
            // 
            // groupControlProperties
            // 
            resources.ApplyResources(this.groupControlProperties, "groupControlProperties");
            this.groupControlProperties.Controls.Add(this.simpleButtonHelp);
            this.groupControlProperties.Controls.Add(this.textEditMisc);
            this.groupControlProperties.Controls.Add(label1);
            this.groupControlProperties.Controls.Add(label11);
            this.groupControlProperties.Controls.Add(label12);
            this.groupControlProperties.Controls.Add(this.textEditPassword);
            this.groupControlProperties.Controls.Add(label13);
            this.groupControlProperties.Controls.Add(this.textEditUserId);
            this.groupControlProperties.Controls.Add(label14);
            this.groupControlProperties.Controls.Add(this.textEditDatabase);
            this.groupControlProperties.Controls.Add(this.textEditServer);
            this.groupControlProperties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControlProperties.Name = "groupControlProperties";
            // 
            // simpleButtonHelp
            // 
            this.simpleButtonHelp.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonHelp.Appearance.Font")));
            this.simpleButtonHelp.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.simpleButtonHelp, "simpleButtonHelp");
            this.simpleButtonHelp.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButtonHelp.Name = "simpleButtonHelp";
            this.simpleButtonHelp.Click += new System.EventHandler(this.simpleButtonHelp_Click);
            // 
            // textEditMisc
            // 
            resources.ApplyResources(this.textEditMisc, "textEditMisc");
            this.textEditMisc.Name = "textEditMisc";
            this.textEditMisc.EditValueChanged += new System.EventHandler(this.textEdit_EditValueChanged);
            // 
            // labelConnectionString
            // 
            this.labelConnectionString.Appearance.Options.UseTextOptions = true;
            this.labelConnectionString.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelConnectionString.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.labelConnectionString, "labelConnectionString");
            this.labelConnectionString.Name = "labelConnectionString";
            // 
            // imageCollection
            // 
            resources.ApplyResources(this.imageCollection, "imageCollection");
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            // 
            // panelTrafficLight
            // 
            resources.ApplyResources(this.panelTrafficLight, "panelTrafficLight");
            this.panelTrafficLight.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelTrafficLight.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelTrafficLight.Name = "panelTrafficLight";
            // 
            // labelErrorText
            // 
            this.labelErrorText.Appearance.Options.UseTextOptions = true;
            this.labelErrorText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this.labelErrorText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.labelErrorText, "labelErrorText");
            this.labelErrorText.Name = "labelErrorText";
            // 
            // tableLayoutPanelStatus
            // 
            resources.ApplyResources(this.tableLayoutPanelStatus, "tableLayoutPanelStatus");
            this.tableLayoutPanelStatus.Controls.Add(this.labelConnectionString, 0, 0);
            this.tableLayoutPanelStatus.Controls.Add(this.labelErrorText, 0, 1);
            this.tableLayoutPanelStatus.Name = "tableLayoutPanelStatus";
            // 
            // ConnectionStringBuilderForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanelStatus);
            this.Controls.Add(this.panelTrafficLight);
            this.Controls.Add(labelControl1);
            this.Controls.Add(this.groupControlProperties);
            this.Controls.Add(this.groupControlProvider);
            this.Controls.Add(this.simpleButtonCheck);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.IconOptions.ShowIcon = false;
            this.Name = "ConnectionStringBuilderForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ConnectionStringBuilderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSQLServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOLEDB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditODBC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlProvider)).EndInit();
            this.groupControlProvider.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFirebird.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlProperties)).EndInit();
            this.groupControlProperties.ResumeLayout(false);
            this.groupControlProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMisc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTrafficLight)).EndInit();
            this.tableLayoutPanelStatus.ResumeLayout(false);
            this.tableLayoutPanelStatus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private SimpleButton buttonOK;
        private SimpleButton buttonCancel;
        private CheckEdit checkEditSQLServer;
        private CheckEdit checkEditOLEDB;
        private CheckEdit checkEditODBC;
        private SimpleButton simpleButtonCheck;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.TextEdit textEditUserId;
        private DevExpress.XtraEditors.TextEdit textEditDatabase;
        private DevExpress.XtraEditors.TextEdit textEditServer;
        private DevExpress.XtraEditors.GroupControl groupControlProvider;
        private DevExpress.XtraEditors.GroupControl groupControlProperties;
        private DevExpress.XtraEditors.TextEdit textEditMisc;
        private LabelControl labelConnectionString;
        private CheckEdit checkEditFirebird;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraEditors.PanelControl panelTrafficLight;
        private LabelControl labelErrorText;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelStatus;
        private SimpleButton simpleButtonHelp;
    }
}
